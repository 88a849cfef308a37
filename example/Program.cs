/*
 * Runs the game's scripts from text lines in place of the Unity editor. Start resets the engine,
 * builds the play screen manager outside any scene, registers the two scene builders by build
 * index, loads scene 0 and runs one frame. Main then echoes each input line, hands it to Do, and
 * prints the active objects. It stops at end of input or once Engine.quit is set. Do turns a line
 * into one of four actions: a key press, a run of 0.02 s frames, a field assignment by reflection,
 * or a call of a parameterless public method on live scripts. Assignments and calls end with
 * Settle, so any scene load they request has finished before the screen is printed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game's scripts: builds the scenes that their fields describe, runs
/// frames of 0.02 s and takes clicks, keys, waits and the game's flags on standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Start has already run the frame that performs the scene 0 load, so the first screen
        // shows that scene.
        Start();
        Console.WriteLine(Screen());
        string line;
        // The quit flag is checked before reading, so after a click quits the game the host prints
        // one last screen and reads nothing more.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Do(line);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// Builds the play screen manager prefab, loads scene 0 and runs its first frame.
    /// </summary>
    public static void Start()
    {
        // Reset also drops the cached PlayerPrefs, so the first read after this start comes from
        // PlayerPrefs.txt again.
        Engine.Reset();
        GameObject prefab = PlayScreenManager();
        // Every load of scene 0 hands the same prefab to its GameManager; the position in this
        // array is the build index that LoadLevel takes.
        Engine.scenes = new Action[] { () => SceneZero(prefab), SceneOne };
        // LoadLevel only records the index; the Frame below performs the load at its start, then
        // sends Awake and Start to the new scripts.
        Application.LoadLevel(0);
        Engine.Frame();
    }

    /// <summary>
    /// A public method's name clicks that button; "Escape" presses the key; "wait S" runs S
    /// seconds; "Type.field=value" sets a field, static or on each live script of that type.
    /// </summary>
    public static void Do(string line)
    {
        // Splitting on both space and '=' turns "wait 2.9" into ["wait", "2.9"] and
        // "PlayerInfo.totalCash=250" into ["PlayerInfo.totalCash", "250"]. A line that yields more
        // than two words fails the field test below and is tried as a method name.
        string[] words = line.Trim().Split(' ', '=');
        if (words[0] == "Escape")
        {
            Engine.Press(KeyCode.Escape);
        }
        else if (words[0] == "wait")
        {
            // Each frame takes 0.02 s off the count, and the 0.001 margin absorbs rounding. "wait
            // 0.1" runs 5 frames (0.1, 0.08, 0.06, 0.04, 0.02); "wait 2.9" runs 145.
            for (double left = double.Parse(words[1], CultureInfo.InvariantCulture); left > 0.001; left -= 0.02)
            {
                Engine.Frame();
            }
        }
        else if (words.Length == 2 && words[0].Contains('.'))
        {
            string[] name = words[0].Split('.');
            // Only name[0], the part before the first dot, is looked up. A namespaced type
            // therefore cannot be named, and First throws if no loaded assembly has the type.
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name[0])).First(t => t != null);
            FieldInfo field = type.GetField(name[1]);
            // The text is converted with the invariant culture, so "true" becomes a bool and "250"
            // an int whatever the machine's locale.
            object value = Convert.ChangeType(words[1], field.FieldType, CultureInfo.InvariantCulture);
            // A static field is set once with a null target. An instance field is set on every
            // live component of that type, including those on inactive objects, because Live does
            // not filter by activity.
            foreach (object target in field.IsStatic ? new object[] { null } : Live().Where(type.IsInstanceOfType).ToArray())
            {
                field.SetValue(target, value);
            }
            Settle();
        }
        else
        {
            // Only scripts on active objects are clicked, as a visible button would be. The list
            // is copied first, so scripts created or destroyed by the calls do not disturb the
            // loop.
            foreach (MonoBehaviour script in Live().OfType<MonoBehaviour>().Where(s => s.gameObject.activeInHierarchy).ToList())
            {
                // GetMethod with empty parameter types finds only public parameterless methods;
                // scripts without one are skipped by the null check.
                script.GetType().GetMethod(words[0], Type.EmptyTypes)?.Invoke(script, null);
            }
            Settle();
        }
    }

    /// <summary>
    /// The names of the active objects, with the text of each Text and the value of each Slider.
    /// </summary>
    public static string Screen()
    {
        // Objects appear in Engine.objects order. Text is checked before Slider, so
        // refuelPercentageText prints as refuelPercentageText "0%" and a stat slider as, for
        // example, topSpeedSlider 7.
        return "shows: " + string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy).Select(o =>
            o.GetComponent<Text>() != null ? o.name + " \"" + o.GetComponent<Text>().text + "\""
            : o.GetComponent<Slider>() != null ? o.name + " " + o.GetComponent<Slider>().value
            : o.name));
    }

    /// <summary>
    /// Runs a frame, and one more while a scene load waits, so the screen shows the loaded scene.
    /// </summary>
    static void Settle()
    {
        // The do-while runs at least one frame. If a click requested a load, pendingLevel is still
        // set afterwards, so a second frame runs and performs the load at its start.
        do
        {
            Engine.Frame();
        }
        while (Engine.pendingLevel >= 0);
    }

    static Component[] Live()
    {
        // Objects made outside a scene, such as the prefab, are not in Engine.objects and so are
        // never reached.
        return Engine.objects.SelectMany(o => o.components).ToArray();
    }

    static GameObject PlayScreenManager()
    {
        // Start calls this while no scene is being built, so the whole tree stays out of
        // Engine.objects and its scripts get no messages.
        var root = Make("playScreenManager", null);
        var ui = root.AddComponent<UIManager>();
        var garage = root.AddComponent<VehicleSelectionManager>();
        // Both scripts share one array, whose clip names are what AudioSource.PlayOneShot prints.
        ui.soundClips = garage.soundClips = new[] { new AudioClip { name = "click" }, new AudioClip { name = "warning" }, new AudioClip { name = "objective" } };
        ui.playScreenPanel = Make("playScreenPanel", root);

        GameObject panel = ui.vehicleSelectionScreenPanel = Make("vehicleSelectionScreenPanel", root);
        garage.selectedVehicleButton = new GameObject[7];
        garage.vehiclesPrefab = new GameObject[7];
        // The seven buttons and vehicles line up by index with the seven-entry stat and price
        // tables below and with PlayerInfo.unlockedVehicles.
        for (int i = 0; i < 7; i++)
        {
            garage.selectedVehicleButton[i] = Make("vehicleButtonHighlight" + i, panel);
            garage.vehiclesPrefab[i] = Make("vehicle" + i, panel);
        }
        // Index 3, for example, costs 3000 and has acceleration 6, handling 5 and top speed 7,
        // which the garage test reads back.
        garage.vehiclesPrice = new[] { 0, 1000, 2000, 3000, 5000, 8000, 12000 };
        garage.vehiclesAccelerationValue = new[] { 3, 4, 5, 6, 7, 8, 9 };
        garage.vehicleHandlingValue = new[] { 4, 5, 4, 5, 7, 6, 8 };
        garage.vehiclesTopSpeedValue = new[] { 2, 3, 5, 7, 6, 8, 10 };
        // A maximum of 10 covers the largest stat in the tables; Slider clamps anything beyond it.
        garage.topSpeedSlider = MakeSlider("topSpeedSlider", panel, 10);
        garage.accelerationSlider = MakeSlider("accelerationSlider", panel, 10);
        garage.handlingSlider = MakeSlider("handlingSlider", panel, 10);
        garage.vehiclePriceValueText = MakeText("vehiclePriceValueText", panel, "");
        garage.totalCashValueText = MakeText("totalCashValueText", panel, "");
        garage.nextButton = Make("nextButton", panel);
        garage.buyButton = Make("buyButton", panel);
        garage.errorDialogWindow = Make("errorDialogWindow", panel);
        ui.watchVideoAddButton = Make("watchVideoAddButton", panel);
        ui.videoNotAvailableText = MakeText("videoNotAvailableText", panel, "Video not available").gameObject;
        ui.videoNotAvailableText.SetActive(false);

        ui.quitScreenPanel = Make("quitScreenPanel", root);
        ui.loadingpanel = Make("loadingpanel", root);
        ui.loadingBarSlider = MakeSlider("loadingBarSlider", ui.loadingpanel, 1);
        ui.loadingAdvert = Make("loadingAdvert", root);
        ui.loadingAdvert.SetActive(false);

        GameObject refuel = ui.refuelWindow = Make("refuelWindow", root);
        refuel.SetActive(false);
        ui.refuelText = Make("refuelText", refuel);
        ui.refuelPercentageText = MakeText("refuelPercentageText", refuel, "");
        ui.reFuelSlider = MakeSlider("reFuelSlider", refuel, 100);
        ui.refuelContinueButton = Make("refuelContinueButton", refuel);
        GameObject video = ui.fuelScreenVideoAddWindow = Make("fuelScreenVideoAddWindow", refuel);
        video.SetActive(false);
        ui.watchVideoAddButton_FuelScreen = Make("watchVideoAddButton_FuelScreen", video);
        ui.videoNotAvailableText_FuelScreen = MakeText("videoNotAvailableText_FuelScreen", video, "Video not available").gameObject;
        ui.videoNotAvailableText_FuelScreen.SetActive(false);
        return root;
    }

    static void SceneZero(GameObject playScreenManager)
    {
        Make("Camera_0", null);
        // Scene 0 objects are not kept, so each load of scene 0 rebuilds this GameManager and
        // hands it the same prefab.
        Make("GameManager", null).AddComponent<instantiateGameManager>().playScreenManager = playScreenManager;
    }

    static void SceneOne()
    {
        GameObject controls = Make("GUI_Controls", null);
        var drive = controls.AddComponent<carDriveButtonsController>();
        drive.control1 = Make("control1", controls);
        drive.control2 = Make("control2", controls);

        GameObject car = Make("CAR", null);
        // The car sits 10 units ahead of the camera's origin, inside a sphere of radius 1 that a
        // ray can hit.
        car.transform.position = new Vector3(0, 0, 10);
        car.AddComponent<Collider>().radius = 1;
        GameObject followCamera = Make("followCamera", null);
        followCamera.AddComponent<Rigidbody>();
        var distance = followCamera.AddComponent<Distance>();
        distance.Target_to_look_at = distance.Object_to_follow = car.transform;
        distance.textObject = MakeText("distanceText", null, "");
    }

    static GameObject Make(string name, GameObject parent)
    {
        var made = new GameObject(name);
        // A null parent makes a root object; SetParent also records the child in the parent's
        // list, which Instantiate walks.
        made.transform.SetParent(parent == null ? null : parent.transform);
        return made;
    }

    static Text MakeText(string name, GameObject parent, string text)
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Slider MakeSlider(string name, GameObject parent, float maxValue)
    {
        var slider = Make(name, parent).AddComponent<Slider>();
        slider.maxValue = maxValue;
        return slider;
    }
}
