/*
 * Checks the game through the example host, feeding the same lines a user would type and capturing
 * what the console prints. Assertions read Engine.objects, the game's static fields and
 * PlayerPrefs.txt. The assembly attribute turns off parallel runs because every test shares that
 * static state, the console writer and the file. NewRun resets the statics that Engine.Reset does
 * not touch, optionally wipes saved progress, and starts the game. The small readers then look
 * objects up by name: Get finds them whether shown or not, and Shown only when active in the
 * hierarchy.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game must do, driven through the example host as a user types it.
/// </summary>
public class GameTests
{
    /// <summary>
    /// A new run of the game: statics as a fresh process has them, saved progress wiped unless kept.
    /// </summary>
    static string NewRun(bool keepSaved = false)
    {
        // Deleting a file that does not exist is not an error, so a first run needs no check.
        // Keeping the file lets a test see what the previous run saved.
        if (!keepSaved)
        {
            File.Delete("PlayerPrefs.txt");
        }
        // These fields live outside Engine, so Engine.Reset leaves them as the last test set them;
        // clearing them makes each run start as a fresh process would.
        PlayerInfo.instantiatedGameObject = false;
        AdColony.videoAvailable = true;
        BikeFuel.doubleFuel = false;
        BikeFuel.powerShift = 0;
        ObjectivesManagerScript.isVehicleNeedInstantiation = false;
        return Capture(Program.Start);
    }

    static string Run(params string[] lines)
    {
        // Each line goes through Program.Do, so every click or field change is followed by at
        // least one frame, as at the prompt.
        return Capture(() => Array.ForEach(lines, Program.Do));
    }

    static string Capture(Action action)
    {
        // The real writer is put back in finally, so a failing line does not leave later output
        // captured.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>A live object by name, shown or not.</summary>
    static GameObject Get(string name)
    {
        // Single throws when there is no match or more than one, so every Get also asserts the
        // name is unique among live objects.
        return Engine.objects.Single(o => o.name == name);
    }

    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    static string TextOf(string name)
    {
        return Get(name).GetComponent<Text>().text;
    }

    static float SliderOf(string name)
    {
        return Get(name).GetComponent<Slider>().value;
    }

    [Fact]
    public void StartMakesOneManagerShowsTheMenuAndPreselectsVehicleZeroOnFirstLaunch()
    {
        string output = NewRun();

        // The prefab is not a live object, so exactly one match shows that a single manager was
        // instantiated into the scene.
        Assert.Single(Engine.objects, o => o.name == "playScreenManager");
        // The three ad calls must appear in this order on consecutive lines.
        Assert.Contains("AdmobManager: banner requested\nAdmobManager: banner shown\nAdmobManager: interstitial requested", output);
        Assert.True(Shown("playScreenPanel") && Shown("Camera_0"));
        Assert.False(Get("vehicleSelectionScreenPanel").activeSelf || Get("quitScreenPanel").activeSelf || Get("loadingpanel").activeSelf);
        Assert.Equal("0%", TextOf("refuelPercentageText"));
        Assert.True(Get("vehicle0").activeSelf);
        Assert.False(PlayerInfo.isGameStartedForFirstTime);
    }

    [Fact]
    public void PlayOpensTheGarageAndBackReturnsToTheMenu()
    {
        NewRun();

        string output = Run("OnPlayButton");
        Assert.True(Shown("vehicleSelectionScreenPanel"));
        Assert.False(Shown("playScreenPanel") || Shown("Camera_0"));
        Assert.Contains("AudioSource.PlayOneShot: click", output);
        Assert.Contains("IAS_Manager: main banners reset", output);

        output = Run("backButtonFun");
        Assert.True(Shown("playScreenPanel") && Shown("Camera_0"));
        Assert.False(Shown("vehicleSelectionScreenPanel"));
        Assert.Contains("AudioSource.PlayOneShot: warning", output);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        NewRun();

        string output = Run("OnMoreGames", "rateMeButton", "privacyPolicy");

        // All three buttons must open an http or https address.
        Assert.Equal(3, output.Split('\n').Count(l => l.StartsWith("Application.OpenURL: http")));
        Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=" + ProductInfo.BundleIdentifier + "\n", output);
    }

    [Fact]
    public void EscapeOpensAndClosesTheQuitDialogAndYesQuits()
    {
        NewRun();

        Run("Escape");
        // The quit dialog is expected to pause the game with timeScale 0; the second Escape
        // restores 1.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("quitScreenPanel"));
        Run("Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("quitScreenPanel"));

        Run("Escape", "noButton");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("quitScreenPanel"));
        Run("Escape");
        Assert.True(Shown("quitScreenPanel"));

        Assert.Contains("Application.Quit", Run("yesButton"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GarageShowsOneVehicleWithItsStatsAndPriceOrFree()
    {
        NewRun();
        Run("PlayerInfo.totalCash=250", "OnPlayButton", "vehiceThreeButtonFun");

        // Of the seven vehicles only the selected one, index 3, may be active.
        Assert.Equal(new[] { "vehicle3" }, Enumerable.Range(0, 7).Select(i => "vehicle" + i).Where(Shown));
        Assert.True(Shown("vehicleButtonHighlight3") && Shown("buyButton"));
        Assert.False(Shown("vehicleButtonHighlight0") || Shown("nextButton"));
        // These are index 3 of the host's tables: acceleration 6, handling 5, top speed 7.
        Assert.Equal(new float[] { 6, 5, 7 }, new[] { SliderOf("accelerationSlider"), SliderOf("handlingSlider"), SliderOf("topSpeedSlider") });
        Assert.Equal("$3000", TextOf("vehiclePriceValueText"));
        Assert.Equal("$250", TextOf("totalCashValueText"));
        // Selecting a locked vehicle does not make it current; only buying does.
        Assert.Equal(0, PlayerInfo.currentVehicle);

        Run("vehiceZeroButton");
        Assert.Equal("Free", TextOf("vehiclePriceValueText"));
        Assert.True(Shown("nextButton") && Shown("vehicle0"));
        Assert.False(Shown("buyButton"));
    }

    [Fact]
    public void CarouselStepsThroughAllSevenVehiclesAndWraps()
    {
        NewRun();
        Run("OnPlayButton");
        var garage = Get("playScreenManager").GetComponent<VehicleSelectionManager>();

        // Right from vehicle 0 steps 1 to 6 and wraps to 0. Left then starts from 0 and wraps to 6
        // first, ending back on 0.
        foreach (var (button, expected) in new[] { ("GarageRight", new[] { 1, 2, 3, 4, 5, 6, 0 }), ("GarageLeft", new[] { 6, 5, 4, 3, 2, 1, 0 }) })
        {
            foreach (int vehicle in expected)
            {
                Run(button);
                Assert.Equal(new[] { "vehicle" + vehicle }, Enumerable.Range(0, 7).Select(i => "vehicle" + i).Where(Shown));
                Assert.True(Shown("vehicleButtonHighlight" + vehicle));
                Assert.Equal(garage.vehiclesTopSpeedValue[vehicle], SliderOf("topSpeedSlider"));
                Assert.Equal(vehicle == 0 ? "Free" : "$" + garage.vehiclesPrice[vehicle], TextOf("vehiclePriceValueText"));
            }
        }
    }

    [Fact]
    public void BuyTakesExactCashAndUnlocksButTooLittleShowsTheError()
    {
        NewRun();
        Run("PlayerInfo.totalCash=3000", "OnPlayButton", "vehiceThreeButtonFun", "buyButtonFun");

        // Cash equal to the price is enough, and it leaves exactly 0.
        Assert.Equal(0, PlayerInfo.totalCash);
        Assert.Equal(1, PlayerInfo.unlockedVehicles[3]);
        Assert.Equal(3, PlayerInfo.currentVehicle);
        Assert.Equal("Free", TextOf("vehiclePriceValueText"));
        Assert.True(Shown("nextButton"));
        // The purchase must reach the file, not only the cached values.
        Assert.Contains("currentVehicle=3", File.ReadAllText("PlayerPrefs.txt"));

        // Vehicle 4 costs 5000 with 0 cash left, so the error dialog is expected and nothing
        // changes.
        Run("vehiceFourButtonFun", "buyButtonFun");
        Assert.True(Shown("errorDialogWindow"));
        Assert.Equal(0, PlayerInfo.unlockedVehicles[4]);
        Assert.Equal(3, PlayerInfo.currentVehicle);
        Run("errorContinueButtonFun");
        Assert.False(Shown("errorDialogWindow"));
    }

    [Fact]
    public void ProgressIsReadBackOnTheNextStartAndDeleteAndLoadReset()
    {
        NewRun();
        Run("PlayerInfo.totalCash=1500", "OnPlayButton", "vehiceOneButtonFun", "buyButtonFun");

        NewRun(keepSaved: true);
        // 1500 minus the 1000 price of vehicle 1 leaves 500, read back from the file by the new
        // run.
        Assert.Equal(500, PlayerInfo.totalCash);
        Assert.Equal(new[] { 1, 1, 0, 0, 0, 0, 0 }, PlayerInfo.unlockedVehicles);
        Assert.Equal(1, PlayerInfo.currentVehicle);
        // With vehicle 1 current, vehicle 0 is expected hidden at start.
        Assert.False(Get("vehicle0").activeSelf);

        Run("deleteButton");
        NewRun(keepSaved: true);
        Assert.Equal(0, PlayerInfo.totalCash);
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, PlayerInfo.unlockedVehicles);

        Run("loadButton");
        NewRun(keepSaved: true);
        // After loadButton the next run is expected to read 10000 cash.
        Assert.Equal(10000, PlayerInfo.totalCash);
    }

    [Fact]
    public void GarageVideoPaysOneHundredSavedOrGivesWayToItsMessage()
    {
        NewRun();
        // Two videos at 100 each give the $200 shown here and saved for the next run.
        Run("OnPlayButton", "watchVideoButtonFun", "watchVideoButtonFun");
        Assert.Equal("$200", TextOf("totalCashValueText"));
        NewRun(keepSaved: true);
        Assert.Equal(200, PlayerInfo.totalCash);

        Run("OnPlayButton", "AdColony.videoAvailable=false", "watchVideoButtonFun");
        Assert.Equal(200, PlayerInfo.totalCash);
        AssertGivesWayForThreeSeconds("watchVideoAddButton", "videoNotAvailableText");
    }

    /// <summary>Right after a click on button with no video, its message shows for 3 s.</summary>
    static void AssertGivesWayForThreeSeconds(string button, string message)
    {
        // The two waits bracket 3 s: the message is still up after 2.9 s and gone after 3.0 s.
        Assert.True(Shown(message));
        Assert.False(Shown(button));
        Run("wait 2.9");
        Assert.True(Shown(message));
        Run("wait 0.1");
        Assert.True(Shown(button));
        Assert.False(Shown(message));
    }

    [Fact]
    public void RefuelFillsThenContinueOrAVideoDoublesTheFuel()
    {
        NewRun();
        // By the next test's timings the level's controls return between 3.1 and 3.2 s, so 3.2 s
        // puts the game in the level.
        Run("OnPlayButton", "nextButtonFun", "wait 3.2");
        Assert.Contains("AdmobManager: banner shown", Run("UIManager.bikeFuel=true"));
        Assert.True(Shown("refuelWindow") && Shown("refuelText"));
        Assert.False(Shown("GUI_Controls") || Shown("CAR") || Shown("refuelContinueButton"));
        Run("wait 4.8");
        // After 4.8 s the slider, out of 100, must be between 95 and 99, and the continue button
        // shows only after another 0.3 s.
        Assert.InRange(SliderOf("reFuelSlider"), 95, 99);
        Assert.False(Shown("refuelContinueButton"));
        Run("wait 0.3");
        Assert.True(Shown("refuelContinueButton") && Shown("watchVideoAddButton_FuelScreen"));
        Assert.False(Shown("refuelText"));

        Run("watchVideoButtonFun_FuelScreen");
        Assert.Equal("200 %", TextOf("refuelPercentageText"));
        Assert.True(BikeFuel.doubleFuel);
        Assert.Equal(200, BikeFuel.powerShift);

        Assert.Contains("IAS_Manager: main banners reset", Run("fuelCOntinueButton"));
        Assert.True(ObjectivesManagerScript.isVehicleNeedInstantiation);
        Assert.True(Shown("loadingAdvert"));
        Assert.False(Shown("refuelWindow"));
        // After continue, the controls and car are expected back between 3.1 and 3.2 s.
        Run("wait 3.1");
        Assert.False(Shown("GUI_Controls") || Shown("CAR"));
        Run("wait 0.1");
        Assert.True(Shown("GUI_Controls") && Shown("CAR"));

        // Waiting 5.2 s passes the point where the refuel window's buttons appear, so the
        // fuel-screen video button can be clicked.
        Run("UIManager.bikeFuel=true", "wait 5.2", "AdColony.videoAvailable=false", "watchVideoButtonFun_FuelScreen");
        AssertGivesWayForThreeSeconds("watchVideoAddButton_FuelScreen", "videoNotAvailableText_FuelScreen");
    }

    [Fact]
    public void NextLoadsTheLevelAndBringsBackControlsAndCarAfterTheAdvert()
    {
        NewRun();
        Run("OnPlayButton", "nextButtonFun");
        // Do's Settle already ran the loading frame, so the level index is 1 right after the
        // click.
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("loadingpanel") && Shown("loadingAdvert"));

        // The loading panel is expected to hide between 0.9 and 1.0 s.
        Run("wait 0.9");
        Assert.True(Shown("loadingpanel"));
        Run("wait 0.1");
        Assert.False(Shown("loadingpanel"));

        // Counting from the load, the interstitial comes between 2.9 and 3.1 s and the controls
        // between 3.1 and 3.2 s.
        Assert.DoesNotContain("interstitial shown", Run("wait 1.9"));
        Assert.False(Shown("GUI_Controls"));
        Assert.Contains("AdmobManager: interstitial shown", Run("wait 0.2"));
        Assert.False(Shown("GUI_Controls"));
        Run("wait 0.1");
        Assert.True(Shown("GUI_Controls") && Shown("CAR"));
        Assert.False(Shown("loadingAdvert"));
    }

    [Fact]
    public void GarageButtonFromTheLevelReloadsSceneZeroWithTheGarageOpen()
    {
        NewRun();
        Run("OnPlayButton", "nextButtonFun", "wait 3.2", "UIManager.garrageButton=true");

        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Shown("vehicleSelectionScreenPanel"));
        // Camera_0 is live but inactive, which Get can see and Shown cannot.
        Assert.False(Shown("playScreenPanel") || Shown("loadingpanel") || Get("Camera_0").activeSelf);
        // Reloading scene 0 must not add a second manager.
        Assert.Single(Engine.objects, o => o.name == "playScreenManager");

        Run("nextButtonFun");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("loadingpanel"));
        Assert.False(Shown("GUI_Controls"));
    }

    [Fact]
    public void LevelFlagsRunOnceAndCheckRestartKeepsControlsOnForAWhile()
    {
        NewRun();
        Run("OnPlayButton", "nextButtonFun", "UIManager.objectiveFuel=true");
        var ui = Get("playScreenManager").GetComponent<UIManager>();
        Assert.False(UIManager.objectiveFuel);
        Assert.False(ui.interStitialCheck);

        Run("UIManager.checkRestart=true");
        Assert.True(Shown("GUI_Controls"));
        // checkRestart is expected to stay set after 0.2 s and clear by 0.3 s.
        Run("wait 0.2");
        Assert.True(ui.checkRestart);
        Run("wait 0.1");
        Assert.False(ui.checkRestart);
    }

    [Fact]
    public void DriveControlsShowControlTwoFirstAndSwap()
    {
        NewRun();
        Run("OnPlayButton", "nextButtonFun", "wait 3.2");

        Assert.True(Get("control2").activeSelf);
        Assert.False(Get("control1").activeSelf);
        Run("changeControls");
        Assert.True(Get("control1").activeSelf);
        Assert.False(Get("control2").activeSelf);
        Run("changeControls");
        Assert.True(Get("control2").activeSelf);
        Assert.False(Get("control1").activeSelf);
    }

    [Fact]
    public void FollowCameraReadsTheDistanceToTheTargetAndFollowsIt()
    {
        NewRun();
        Run("OnPlayButton", "nextButtonFun", "wait 0.1");

        Transform camera = Get("followCamera").transform;
        // The camera ends at (2, 2, 10), 2.83 from the car's centre; minus the radius 1 that gives
        // 1.83, formatted as "1.8".
        Assert.Equal(((float)Math.Sqrt(8) - 1).ToString("F1"), TextOf("distanceText"));
        Assert.Equal(new Vector3(2, 2, 10), camera.position);
        // The direction to the car is (-2, -2, 0), which normalizes to x and y of about -0.70711,
        // compared to 5 places.
        Assert.Equal(-1 / Math.Sqrt(2), camera.forward.x, 5);
        Assert.Equal(-1 / Math.Sqrt(2), camera.forward.y, 5);
    }
}
