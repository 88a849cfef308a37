/*
 * Drives the menu and in-game UI across scene 0 (menu, vehicle selection) and scene 1 (gameplay),
 * and controls ad display through AdmobManager and AdColony. Other scripts talk to it by setting
 * the static flags garrageButton, bikeFuel and objectiveFuel. Update polls those flags once per
 * frame and clears each one before acting, so every request is handled once. Update also toggles
 * the Escape pause panel, advances the loading bar while scene 1 loads asynchronously, and
 * animates the refuel meter. Coroutines then show the continue button, the advert overlay and the
 * watch-video retry. The AudioSource created in Start is static and is shared with
 * VehicleSelectionManager for button sounds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public GameObject CameraTest;
    /// <summary>
    /// The panels are switched in groups, and the show/hide calls below keep only one of the play,
    /// vehicle-selection, loading and quit panels in front at a time.
    /// </summary>
    public GameObject loadingpanel, quitScreenPanel;
    public GameObject playScreenPanel, vehicleSelectionScreenPanel;
    public Slider loadingBarSlider;

    public GameObject refuelWindow, refuelContinueButton, refuelText;
    /// <summary>
    /// Pause state for the Escape toggle: false means running, true means the quit panel is open
    /// and time is frozen.
    /// </summary>
    bool flag;
    /// <summary>
    /// Set by LoadLevel; while true, Update advances the loading bar and watches the async load.
    /// </summary>
    bool startLoadingCheck;
    bool stopLoadingCheck;
    /// <summary>
    /// Static request flags written by other scripts and consumed (reset to false) by Update on the
    /// next frame.
    /// </summary>
    public static bool garrageButton = false;
    public static bool bikeFuel = false;
    public static bool objectiveFuel = false;
    /// <summary>
    /// preCloseStatus is not used by any of the code here.
    /// </summary>
    private bool preCloseStatus;

    /// <summary>
    /// Scene-1 objects looked up by name in Update and cached; they stay null while scene 0 is
    /// loaded.
    /// </summary>
    GameObject guiIcons, playerCar;
    public bool guiCheck;

    public bool interStitialCheck;
    bool interstitialRequestCheck, interstitialPending;
    public GameObject watchVideoAddButton;
    public GameObject videoNotAvailableText;

    public GameObject fuelScreenVideoAddWindow, watchVideoAddButton_FuelScreen, videoNotAvailableText_FuelScreen;
    /// <summary>
    /// These two are always set in opposite states by the two watch-video handlers, so
    /// videoFinished can tell which screen asked for the reward.
    /// </summary>
    bool isGraarageScreenWatchVideoButtonCLicked, isFuelScreenWatchVideoButtonCLicked;


    /// <summary>
    /// Created in Start and shared with VehicleSelectionManager, whose sound methods depend on this
    /// Start having run first.
    /// </summary>
    public static AudioSource buttonAudioSource;
    public AudioClip[] soundClips;

    public Text refuelPercentageText;
    public Slider reFuelSlider;
    /// <summary>
    /// Refuel meter value on a 0 to 100 scale, shown by reFuelSlider and refuelPercentageText while
    /// refill is true.
    /// </summary>
    private float fuelAmount;
    private bool refill = false;

    public bool quitScreen = true, bannerPending = true;
    public GameObject loadingAdvert;
    Scene testScene;
    public bool checkRestart;

    void Awake()
    {
        // Runs in Awake so PlayerInfo is loaded before any Start method reads cash or unlocked
        // vehicles.
        PlayerInfo.Init();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Assigned only by the LoadLevel coroutine; Update reads async.isDone, so startLoadingCheck
    /// must not be set before this exists.
    /// </summary>
    AsyncOperation async;



    void Start()
    {
        CameraTest = GameObject.Find("Camera_0");
        AdmobManager.instance.RequestBanner();
        AdmobManager.instance.ShowBannerAd();
        AdmobManager.instance.RequestInterstitial(false);
        reFuelSlider.value = fuelAmount;
        refuelPercentageText.text = reFuelSlider.value.ToString() + "%";
        playScreenPanel.SetActive(true);
        vehicleSelectionScreenPanel.SetActive(false);
        quitScreenPanel.SetActive(false);
        loadingpanel.SetActive(false);
        buttonAudioSource = gameObject.AddComponent<AudioSource>();
        // soundClips needs at least three entries: 0 for clicks, 1 for warnings, 2 for the
        // objective pickup sound handed to BikeFuel.
        BikeFuel.objectiveCollectAudioClip = soundClips[2];
        // Registers videoFinished as the AdColony completion callback; it decides the reward from
        // the clicked-button flags.
        AdColony.OnVideoFinished = videoFinished;

    }

    void GuiCheck()
    {
        checkRestart = false;
    }

    void Update()
    {


        // Back in scene 0 with no camera reference, the menu camera is found again and hidden.
        if (Application.loadedLevel==0 && CameraTest==null)
        {
            CameraTest = GameObject.Find("Camera_0");
            CameraTest.SetActive(false);

        }

        // Keeps searching for GUI_Controls each frame until it exists, then hides it as soon as it
        // is found.
        if (guiIcons == null && Application.loadedLevel == 1)
        {
            guiIcons = GameObject.Find("GUI_Controls");
            if (guiIcons != null)
            {
                guiIcons.SetActive(false);
            }
        }

      

        // While checkRestart is true, the controls are re-shown every frame and GuiCheck is
        // scheduled 0.3 s later to clear the flag. Each extra scheduled call only clears it again.
        if(checkRestart && guiIcons!=null)
        {
            Invoke("GuiCheck", 0.3f);
          
                guiIcons.SetActive(true);
    

        }

        if (playerCar == null && Application.loadedLevel == 1)
        {
            playerCar = GameObject.Find("CAR");
        }

        // Escape alternates between pausing (timeScale 0, quit panel shown, HUD hidden) and
        // resuming; noButton also resumes and resets flag.
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.Escape))
        {

            if (flag == false)
            {
                Time.timeScale = 0;
                if (guiIcons != null)
                {
                    guiIcons.SetActive(false);
                }
                quitScreenPanel.SetActive(true);
                showBanner();
    

                flag = true;
            }
            else
            {
                Time.timeScale = 1;
                quitScreenPanel.SetActive(false);
                hideBanner();
                if (guiIcons != null)
                {
                    guiIcons.SetActive(true);
                }
                flag = false;
            }
            buttonClickSoundFun();
        }

        if (startLoadingCheck == true)
        {
            if (loadingBarSlider.value < 1)
            {
                // The bar rises by the frame time, so going from 0 to 1 takes roughly one second
                // of real frames, whatever the load progress.
                loadingBarSlider.value += Time.deltaTime;
                if (loadingBarSlider.value % 2 == 0)
                {
                    loadingBarSlider.value += 0.2f;
                }
            }
            // The panel closes only when both the bar is past 0.95 and the scene load has
            // finished. A load longer than the bar therefore keeps the panel up at full bar.
            if (loadingBarSlider.value > 0.95 && async.isDone)
            {
                startLoadingCheck = false;
                stopLoadingCheck = true;
            }

            if (stopLoadingCheck == true)
            {
                stopLoadingCheck = false;
                loadingpanel.SetActive(false);
            }
        }

        if (garrageButton == true)
        {
            garrageButton = false;
            // Synchronous reload of the menu scene, after which the vehicle selection panel is
            // opened directly instead of the play screen.
            Application.LoadLevel(0);
     
            loadingpanel.SetActive(false);
            playScreenPanel.SetActive(false);
            vehicleSelectionScreenPanel.SetActive(true);
            buttonClickSoundFun();

    

        }

        // Refuel request: HUD and car are hidden, the refuel window opens and the meter restarts
        // from 0.
        if (bikeFuel == true)
        {
            bikeFuel = false;

            refuelContinueButton.SetActive(false);
            refuelText.SetActive(true);
            if (guiIcons != null)
            {
                guiIcons.SetActive(false);
            }
            if (playerCar != null)
            {
                playerCar.SetActive(false);
            }
            refuelWindow.SetActive(true);
            AdmobManager.instance.RequestBanner();
            AdmobManager.instance.ShowBannerAd();

            showBanner();
            refill = true;
            fuelAmount = 0;
     
        }

        if (objectiveFuel == true)
        {
            objectiveFuel = false;
            interStitialCheck = true;
            showInterstitial();
    

        }

        if (refill == true)
        {
            reFuelSlider.value = fuelAmount;
            refuelPercentageText.text = reFuelSlider.value.ToString() + "%";
        }

        if (refill == true && fuelAmount<100)
        {
            // Gains 20 per second, so the meter goes from 0 to 100 in about 5 seconds (at 60 fps,
            // about 0.33 per frame).
            fuelAmount+= Time.deltaTime*20;
            if(fuelAmount%2==0)
            {
                fuelAmount ++;
            }

        }

        // refill is cleared here, so this branch runs once per refuel and starts the coroutine
        // only once.
        if (fuelAmount >= 100 && refill == true)
        {
            refill = false;
            StartCoroutine(waitAndActiveFuelContinueButton());
    

        }

    }

    public void ShowLoading_Advert()
    {
        StartCoroutine(LoadingAdvertPanel());
    }

    /// <summary>
    /// Shows the overlay for 3 s, shows the interstitial and requests the next one, then 0.2 s
    /// later removes the overlay. Last, it restores the HUD and car hidden by the refuel branch.
    /// </summary>
    IEnumerator LoadingAdvertPanel()
    {
        loadingAdvert.SetActive(true);
        yield return new WaitForSeconds(3f);
        AdmobManager.instance.ShowInterstitial();
        AdmobManager.instance.RequestInterstitial(false);

        yield return new WaitForSeconds(0.2f);
        loadingAdvert.SetActive(false);
        if (guiIcons != null)
        {
            guiIcons.SetActive(true);
        }

        if (playerCar != null)
        {
            playerCar.SetActive(true);
        }

    }

    IEnumerator waitAndLoadInterStitial()
    {
        yield return new WaitForSeconds(3f);
        interStitialCheck = true;
        AdmobManager.instance.ShowInterstitial();
        AdmobManager.instance.RequestInterstitial(false);
    }

    IEnumerator waitAndActiveFuelContinueButton()
    {
        yield return new WaitForSeconds(0.1f);
        refuelText.SetActive(false);
        fuelScreenVideoAddWindow.SetActive(true);
        refuelContinueButton.SetActive(true);
    }

    /// <summary>
    /// Leaves the refuel window and sets ObjectivesManagerScript.isVehicleNeedInstantiation to
    /// true. The advert coroutine re-enables the HUD and car after about 3.2 s.
    /// </summary>
    public void fuelCOntinueButton()
    {
        refill = false;


   
        ShowLoading_Advert();
        ObjectivesManagerScript.isVehicleNeedInstantiation = true;
        refuelWindow.SetActive(false);


        IAS_Manager.Instance.ResetMainBanners();    
        warningClickSoundFun();
        fuelScreenVideoAddWindow.SetActive(false);
    }



    /// <summary>
    /// showBanner and hideBanner only flip bannerPending; they make no ad calls themselves.
    /// </summary>
    public void showBanner()
    {
        if (bannerPending)
        {
          
            bannerPending = false;
        }
    }

    public void hideBanner()
    {
        if (!bannerPending)
        {
            bannerPending = true;
        }

    }

    /// <summary>
    /// Only changes flags: it consumes interStitialCheck and sets interstitialRequestCheck.
    /// </summary>
    public void showInterstitial()
    {
        if (interStitialCheck == true)
        {

            interstitialRequestCheck = true;
            interStitialCheck = false;
        }
    }


    void OnDestroy()
    {

    }



    IEnumerator FalseBooleanValue()
    {
        yield return new WaitForSeconds(0.000001f);
        flag = true;
    }

    public void OnPlayButton()
    {
        
        Debug.Log("Playbutton");
        playScreenPanel.SetActive(false);
        vehicleSelectionScreenPanel.SetActive(true);
        CameraTest.SetActive(false);
        buttonClickSoundFun();
        IAS_Manager.Instance.ResetMainBanners();

    }

    IEnumerator LoadLevel()
    {
        // Loads scene 1 asynchronously and resets the bar; Update then drives the bar and closes
        // the panel.
        async = Application.LoadLevelAsync(1);
        loadingBarSlider.value = 0;
        startLoadingCheck = true;
        yield return new WaitForSeconds(0.1f);
    }

    public void OnMoreGames()
    {
        buttonClickSoundFun();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void rateMeButton()
    {
        buttonClickSoundFun();
        Application.OpenURL(ProductInfo.RateMeUrl);
    }

    /// <summary>
    /// Mirrors the resume half of the Escape toggle so that Escape opens the panel again the next
    /// time it is pressed.
    /// </summary>
    public void noButton()
    {

        flag = false;
        quitScreenPanel.SetActive(false);
        if (guiIcons != null)
        {
            guiIcons.SetActive(true);
        }
        Time.timeScale = 1;
        buttonClickSoundFun();

    }

    public void yesButton()
    {
        buttonClickSoundFun();
        Application.Quit();
    }

    public void backButtonFun()
    {
        warningClickSoundFun();
        playScreenPanel.SetActive(true);
        CameraTest.SetActive(true);
        vehicleSelectionScreenPanel.SetActive(false);
        showBanner();
  

    }

    /// <summary>
    /// If no video is ready, the button is swapped for the not-available text for 3 s by
    /// refreshButton. When a video plays, the reward comes later through videoFinished.
    /// </summary>
    public void watchVideoButtonFun()
    {
        isGraarageScreenWatchVideoButtonCLicked = true;
        isFuelScreenWatchVideoButtonCLicked = false;
        buttonClickSoundFun();
        if (AdColony.IsVideoAvailable(ProductInfo.adcolonyZoneId))
        {
            AdColony.ShowVideoAd(ProductInfo.adcolonyZoneId);
        }
        else
        {
            watchVideoAddButton.SetActive(false);
            videoNotAvailableText.SetActive(true);
            StartCoroutine(refreshButton());
        }
    }

    void videoFinished(bool b)
    {


        // The garage reward adds 100 cash and saves it, for example 2500 becomes 2600.
        if (isGraarageScreenWatchVideoButtonCLicked)
        {
            PlayerInfo.totalCash += 100;
            PlayerInfo.SaveValues();
        }
        // The fuel-screen reward stops the meter animation so its text stays at 200 %, and sets
        // the BikeFuel double-fuel values.
        if (isFuelScreenWatchVideoButtonCLicked)
        {
            refill = false;
            refuelPercentageText.text = "200 %";
            BikeFuel.doubleFuel = true;
            BikeFuel.powerShift = 200;

        }

    }

    IEnumerator refreshButton()
    {
        yield return new WaitForSeconds(3f);
        watchVideoAddButton.SetActive(true);
        videoNotAvailableText.SetActive(false);
    }

    public void watchVideoButtonFun_FuelScreen()
    {
        isGraarageScreenWatchVideoButtonCLicked = false;
        isFuelScreenWatchVideoButtonCLicked = true;
        buttonClickSoundFun();
        if (AdColony.IsVideoAvailable(ProductInfo.adcolonyZoneId))
        {
            AdColony.ShowVideoAd(ProductInfo.adcolonyZoneId);
        }
        else
        {
            watchVideoAddButton_FuelScreen.SetActive(false);
            videoNotAvailableText_FuelScreen.SetActive(true);
            StartCoroutine(refreshButton_FuelScreen());
        }
    }
    IEnumerator refreshButton_FuelScreen()
    {
        yield return new WaitForSeconds(3f);
        watchVideoAddButton_FuelScreen.SetActive(true);
        videoNotAvailableText_FuelScreen.SetActive(false);
    }

    /// <summary>
    /// Order matters here: the advert overlay starts, the loading panel covers the selection panel,
    /// and only then does the async load of scene 1 begin.
    /// </summary>
    public void nextButtonFun()
    {
       
        ShowLoading_Advert();
        loadingpanel.SetActive(true);
        vehicleSelectionScreenPanel.SetActive(false);
        StartCoroutine(LoadLevel());
        buttonClickSoundFun();

    }

    public void buttonClickSoundFun()
    {

        buttonAudioSource.PlayOneShot(soundClips[0]);
    }

    public void warningClickSoundFun()
    {
        buttonAudioSource.PlayOneShot(soundClips[1]);
    }

    /// <summary>
    /// Erases every PlayerPrefs key and then rebuilds and saves PlayerInfo.
    /// </summary>
    public void deleteButton()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        PlayerInfo.Init();
        PlayerInfo.SaveValues();
    }
    /// <summary>
    /// Sets the balance to 10000 and saves it, then reloads PlayerInfo.
    /// </summary>
    public void loadButton()
    {
        PlayerInfo.totalCash = 10000;
        PlayerInfo.SaveValues();
        PlayerInfo.Init();
    }

    public void RefreshBanner()
    {


    }

    public void privacyPolicy()
    {
        Application.OpenURL("http://examplestudio.example/privacy.html");
    }
}
