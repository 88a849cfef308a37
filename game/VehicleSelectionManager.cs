/*
 * Runs the garage screen, where the player browses seven vehicles, sees their stats and price, and
 * buys locked ones with PlayerInfo.totalCash. The arrays for buttons, prefabs, prices and stats
 * are parallel and indexed by vehicle number. Showing a vehicle hides every button highlight and
 * model, then enables the ones for that index. A vehicle becomes PlayerInfo.currentVehicle only
 * when its PlayerInfo.unlockedVehicles entry is 1, either on display or right after a purchase.
 * GarageRight and GarageLeft step CarNumber around the carousel and call the matching per-vehicle
 * method.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelectionManager : MonoBehaviour
{
    /// <summary>
    /// Parallel arrays: index i of each one describes vehicle i. vehiclesPrefab must be at least as
    /// long as selectedVehicleButton, because the hide loops index both by the same counter.
    /// </summary>
    public GameObject[] selectedVehicleButton;
    public int[] vehiclesPrice;
    public int[] vehiclesAccelerationValue;
    public int[] vehicleHandlingValue;
    public int[] vehiclesTopSpeedValue;
    public GameObject[] vehiclesPrefab;
    /// <summary>
    /// Index of the vehicle shown now, which is what buyButtonFun charges for and unlocks.
    /// </summary>
    int currentSelectedVehicle;
    public GameObject errorDialogWindow;
    public GameObject nextButton, buyButton;
    public Slider topSpeedSlider, accelerationSlider, handlingSlider;
    public Text vehiclePriceValueText, totalCashValueText;
    public AudioClip[] soundClips;
    public int CarNumber;
    /// <summary>
    /// Seven carousel positions (0 to 6), which GarageRight uses for its wrap test.
    /// </summary>
    int totalVehicles = 7;
    /// <summary>
    /// Sized once at field initialization from the length of PlayerInfo's unlock array; no method
    /// shown reads it.
    /// </summary>
    int[] unlockedVehicles = new int[PlayerInfo.unlockedVehicles.Length];

    void Awake()
    {


    }


    // Use this for initialization
    void Start()
    {
        errorDialogWindow.SetActive(false);
        totalCashValueText.text = "$" + PlayerInfo.totalCash.ToString();
        // Starts with every model and highlight hidden. Unless this is the first launch, nothing
        // is shown until a vehicle button or arrow is pressed.
        for (int i = 0; i < selectedVehicleButton.Length; i++)
        {
            selectedVehicleButton[i].SetActive(false);
            vehiclesPrefab[i].SetActive(false);

        }
        // On the very first launch the flag is cleared and vehicle 0 is shown and made current.
        if (PlayerInfo.isGameStartedForFirstTime)
        {
            PlayerInfo.isGameStartedForFirstTime = false;
            vehiceZeroButton();
        }


    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so cash changes made elsewhere, such as the video reward, appear
        // right away.
        totalCashValueText.text = "$" + PlayerInfo.totalCash.ToString();
    }

    /// <summary>
    /// Unlike the other vehicle methods, this one skips the unlock check: vehicle 0 is always shown
    /// as free, with Next enabled, and always becomes current.
    /// </summary>
    public void vehiceZeroButton()//car with vehicle key 0
    {
        buttonClickSoundFun();

        currentSelectedVehicle = 0;
        for (int i = 0; i < selectedVehicleButton.Length; i++)
        {
            Debug.Log("Car check Lets see " + selectedVehicleButton.Length + "Checking i cout " + i);
            selectedVehicleButton[i].SetActive(false);
            Debug.Log("Car check" + vehiclesPrefab[i]);
            vehiclesPrefab[i].SetActive(false);
        }
        vehiclesPrefab[currentSelectedVehicle].SetActive(true);
        selectedVehicleButton[currentSelectedVehicle].SetActive(true);

        accelerationSlider.value = vehiclesAccelerationValue[currentSelectedVehicle];
        topSpeedSlider.value = vehiclesTopSpeedValue[currentSelectedVehicle];
        handlingSlider.value = vehicleHandlingValue[currentSelectedVehicle];


        nextButton.SetActive(true);
        buyButton.SetActive(false);
        vehiclePriceValueText.text = "Free";
        PlayerInfo.currentVehicle = currentSelectedVehicle;

    }


    /// <summary>
    /// Same hide-all-then-show pattern for index 1, with the stat sliders filled from the parallel
    /// arrays.
    /// </summary>
    public void vehiceOneButtonFun()//car with vehicle key 1
    {
        buttonClickSoundFun();
        currentSelectedVehicle = 1;
        for (int i = 0; i < selectedVehicleButton.Length; i++)
        {
            selectedVehicleButton[i].SetActive(false);
            vehiclesPrefab[i].SetActive(false);

        }
        vehiclesPrefab[currentSelectedVehicle].SetActive(true);
        selectedVehicleButton[currentSelectedVehicle].SetActive(true);
        accelerationSlider.value = vehiclesAccelerationValue[currentSelectedVehicle];
        topSpeedSlider.value = vehiclesTopSpeedValue[currentSelectedVehicle];
        handlingSlider.value = vehicleHandlingValue[currentSelectedVehicle];
        // An unlock value of 1 means owned. Only then is the vehicle made current. A locked
        // vehicle shows Buy and its price and leaves currentVehicle at the last owned one.
        if (PlayerInfo.unlockedVehicles[currentSelectedVehicle] == 1)
        {
            nextButton.SetActive(true);
            buyButton.SetActive(false);
            vehiclePriceValueText.text = "Free";
            PlayerInfo.currentVehicle = currentSelectedVehicle;

        }
        else
        {
            nextButton.SetActive(false);
            buyButton.SetActive(true);
            vehiclePriceValueText.text = "$" + vehiclesPrice[currentSelectedVehicle].ToString();
        }

    }

    /// <summary>
    /// Same display and unlock logic as vehicle 1, for index 2.
    /// </summary>
    public void vehiceTwoButtonFun()//car with vehicle key 2
    {
        buttonClickSoundFun();
        currentSelectedVehicle = 2;

        for (int i = 0; i < selectedVehicleButton.Length; i++)
        {
            selectedVehicleButton[i].SetActive(false);
            vehiclesPrefab[i].SetActive(false);

        }
        vehiclesPrefab[currentSelectedVehicle].SetActive(true);
        selectedVehicleButton[currentSelectedVehicle].SetActive(true);
        accelerationSlider.value = vehiclesAccelerationValue[currentSelectedVehicle];
        topSpeedSlider.value = vehiclesTopSpeedValue[currentSelectedVehicle];
        handlingSlider.value = vehicleHandlingValue[currentSelectedVehicle];
        if (PlayerInfo.unlockedVehicles[currentSelectedVehicle] == 1)
        {
            nextButton.SetActive(true);
            buyButton.SetActive(false);
            vehiclePriceValueText.text = "Free";
            PlayerInfo.currentVehicle = currentSelectedVehicle;
        }
        else
        {
            nextButton.SetActive(false);
            buyButton.SetActive(true);
            vehiclePriceValueText.text = "$" + vehiclesPrice[currentSelectedVehicle].ToString();
        }

    }

    /// <summary>
    /// Same display and unlock logic, for index 3.
    /// </summary>
    public void vehiceThreeButtonFun()
    {
        buttonClickSoundFun();
        currentSelectedVehicle = 3;
        for (int i = 0; i < selectedVehicleButton.Length; i++)
        {
            selectedVehicleButton[i].SetActive(false);
            vehiclesPrefab[i].SetActive(false);

        }
        vehiclesPrefab[currentSelectedVehicle].SetActive(true);
        selectedVehicleButton[currentSelectedVehicle].SetActive(true);
        accelerationSlider.value = vehiclesAccelerationValue[currentSelectedVehicle];
        topSpeedSlider.value = vehiclesTopSpeedValue[currentSelectedVehicle];
        handlingSlider.value = vehicleHandlingValue[currentSelectedVehicle];
        if (PlayerInfo.unlockedVehicles[currentSelectedVehicle] == 1)
        {
            nextButton.SetActive(true);
            buyButton.SetActive(false);
            vehiclePriceValueText.text = "Free";
            PlayerInfo.currentVehicle = currentSelectedVehicle;
        }
        else
        {
            nextButton.SetActive(false);

            buyButton.SetActive(true);
            vehiclePriceValueText.text = "$" + vehiclesPrice[currentSelectedVehicle].ToString();
        }

    }

    /// <summary>
    /// Same display and unlock logic, for index 4.
    /// </summary>
    public void vehiceFourButtonFun()
    {
        buttonClickSoundFun();
        currentSelectedVehicle = 4;
        for (int i = 0; i < selectedVehicleButton.Length; i++)
        {
            selectedVehicleButton[i].SetActive(false);
            vehiclesPrefab[i].SetActive(false);

        }
        vehiclesPrefab[currentSelectedVehicle].SetActive(true);
        selectedVehicleButton[currentSelectedVehicle].SetActive(true);
        accelerationSlider.value = vehiclesAccelerationValue[currentSelectedVehicle];
        topSpeedSlider.value = vehiclesTopSpeedValue[currentSelectedVehicle];
        handlingSlider.value = vehicleHandlingValue[currentSelectedVehicle];
        if (PlayerInfo.unlockedVehicles[currentSelectedVehicle] == 1)
        {
            nextButton.SetActive(true);
            buyButton.SetActive(false);
            vehiclePriceValueText.text = "Free";
            PlayerInfo.currentVehicle = currentSelectedVehicle;
        }
        else
        {
            nextButton.SetActive(false);

            buyButton.SetActive(true);
            vehiclePriceValueText.text = "$" + vehiclesPrice[currentSelectedVehicle].ToString();
        }

    }

    /// <summary>
    /// Same display and unlock logic, for index 5.
    /// </summary>
    public void vehiceFiveButtonFun()
    {
        buttonClickSoundFun();
        currentSelectedVehicle = 5;
        for (int i = 0; i < selectedVehicleButton.Length; i++)
        {
            selectedVehicleButton[i].SetActive(false);
            vehiclesPrefab[i].SetActive(false);

        }
        vehiclesPrefab[currentSelectedVehicle].SetActive(true);
        selectedVehicleButton[currentSelectedVehicle].SetActive(true);
        accelerationSlider.value = vehiclesAccelerationValue[currentSelectedVehicle];
        topSpeedSlider.value = vehiclesTopSpeedValue[currentSelectedVehicle];
        handlingSlider.value = vehicleHandlingValue[currentSelectedVehicle];
        if (PlayerInfo.unlockedVehicles[currentSelectedVehicle] == 1)
        {
            nextButton.SetActive(true);
            buyButton.SetActive(false);
            vehiclePriceValueText.text = "Free";
            PlayerInfo.currentVehicle = currentSelectedVehicle;
        }
        else
        {
            nextButton.SetActive(false);

            buyButton.SetActive(true);
            vehiclePriceValueText.text = "$" + vehiclesPrice[currentSelectedVehicle].ToString();
        }

    }
    /// <summary>
    /// Same display and unlock logic, for index 6, the last carousel position.
    /// </summary>
    public void vehiceSixButtonFun()
    {
        buttonClickSoundFun();
        currentSelectedVehicle = 6;
        for (int i = 0; i < selectedVehicleButton.Length; i++)
        {
            selectedVehicleButton[i].SetActive(false);
            vehiclesPrefab[i].SetActive(false);

        }
        vehiclesPrefab[currentSelectedVehicle].SetActive(true);
        selectedVehicleButton[currentSelectedVehicle].SetActive(true);
        accelerationSlider.value = vehiclesAccelerationValue[currentSelectedVehicle];
        topSpeedSlider.value = vehiclesTopSpeedValue[currentSelectedVehicle];
        handlingSlider.value = vehicleHandlingValue[currentSelectedVehicle];
        if (PlayerInfo.unlockedVehicles[currentSelectedVehicle] == 1)
        {
            nextButton.SetActive(true);
            buyButton.SetActive(false);
            vehiclePriceValueText.text = "Free";
            PlayerInfo.currentVehicle = currentSelectedVehicle;
        }
        else
        {
            nextButton.SetActive(false);

            buyButton.SetActive(true);
            vehiclePriceValueText.text = "$" + vehiclesPrice[currentSelectedVehicle].ToString();
        }

    }

    /// <summary>
    /// Buys the shown vehicle when the balance covers its price. For example, with 5000 cash and a
    /// price of 3000, cash drops to 2000, the vehicle unlocks, becomes current and is saved.
    /// </summary>
    public void buyButtonFun()
    {
        buttonClickSoundFun();

        // An exact match is enough: with 3000 cash and a 3000 price the purchase goes through and
        // leaves 0.
        if (PlayerInfo.totalCash >= vehiclesPrice[currentSelectedVehicle])
        {
            PlayerInfo.totalCash -= vehiclesPrice[currentSelectedVehicle];
            PlayerInfo.unlockedVehicles[currentSelectedVehicle] = 1;
            PlayerInfo.currentVehicle = currentSelectedVehicle;
            PlayerInfo.SaveValues();
            updateVehicleStats();

        }
        else
        {
            // With too little cash nothing changes except that the error dialog opens;
            // errorContinueButtonFun closes it.
            errorDialogWindow.SetActive(true);

        }
    }

    public void errorContinueButtonFun()
    {
        warningClickSoundFun();
        errorDialogWindow.SetActive(false);
    }

    /// <summary>
    /// Redraws the cash label and the Next/Buy/price state after a purchase without re-running the
    /// model and slider setup.
    /// </summary>
    void updateVehicleStats()
    {
        totalCashValueText.text = "$" + PlayerInfo.totalCash.ToString();

        if (PlayerInfo.unlockedVehicles[currentSelectedVehicle] == 1)
        {
            nextButton.SetActive(true);
            buyButton.SetActive(false);
            vehiclePriceValueText.text = "Free";
        }
        else
        {
            nextButton.SetActive(false);
            buyButton.SetActive(true);
            vehiclePriceValueText.text = "$" + vehiclesPrice[currentSelectedVehicle].ToString();
        }
    }

    public void buttonClickSoundFun()
    {

        // Plays through the static AudioSource created in UIManager.Start, so the UIManager must
        // have started before any garage button is pressed.
        UIManager.buttonAudioSource.PlayOneShot(soundClips[0]);
    }

    public void warningClickSoundFun()
    {
        UIManager.buttonAudioSource.PlayOneShot(soundClips[1]);
    }

    /// <summary>
    /// CarNumber steps 0..6 and wraps from 6 to 0. It is the carousel position, and position N
    /// shows vehicle N.
    /// </summary>
    public void GarageRight()
    {
        if (CarNumber < totalVehicles - 1)
        {
            CarNumber++;
            if (CarNumber == 1)
            {
                vehiceOneButtonFun();
            }
            else if (CarNumber == 2)
            {
                vehiceTwoButtonFun();
            }
            else if (CarNumber == 3)
            {
                vehiceThreeButtonFun();
            }
            else if (CarNumber == 4)
            {
                vehiceFourButtonFun();
            }
            else if (CarNumber == 5)
            {
                vehiceFiveButtonFun();
            }
            else if (CarNumber == 6)
            {
                vehiceSixButtonFun();
            }
        }
        else if (CarNumber == 6)
        {
            CarNumber = 0;
            vehiceZeroButton();
        }
    }
    /// <summary>
    /// Mirror of GarageRight: steps down from 6 towards 0, and from 0 wraps to 6, so pressing left
    /// at vehicle 0 shows vehicle 6.
    /// </summary>
    public void GarageLeft()
    {
        if (CarNumber > 0)
        {
            CarNumber--;
            if (CarNumber == 0)
            {
                vehiceZeroButton();
            }
            else if (CarNumber == 1)
            {
                vehiceOneButtonFun();
            }
            else if (CarNumber == 2)
            {
                vehiceTwoButtonFun();
            }
            else if (CarNumber == 3)
            {
                vehiceThreeButtonFun();
            }
            else if (CarNumber == 4)
            {
                vehiceFourButtonFun();
            }
            else if (CarNumber == 5)
            {
                vehiceFiveButtonFun();
            }
        

        }
        else if (CarNumber == 0)
        {
            CarNumber = 6;
            vehiceSixButtonFun();
        }
    }

}
