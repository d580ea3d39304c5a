// One test for each thing the game offers a player, played through the example's scenes as a
// player clicks, then the rules and error paths these rest on.
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test reads and writes static state: PlayerPrefs, Data.selectedVehicle, the Advertisement
/// test fields and the scenes held by Scenes. This is why the assembly attribute turns off parallel
/// runs. xUnit builds a new instance for each test, so the constructor below resets that state
/// before every test.
/// </summary>
public class GameTests
{
    // A new save, and the game started as the player starts it.
    public GameTests()
    {
        // Static fields outlive the test instance, so the save, the chosen car and the ad outcome
        // are cleared here. Otherwise an earlier test's purchases or selection would leak into the
        // next one. The tests rely on this fresh state, for example car 0 selected and 5 fuel.
        PlayerPrefs.DeleteAll();
        Data.selectedVehicle = -1;
        // Ads finish by default. Only the skipped-ad test changes this outcome, and it also clears
        // isInitialized.
        Advertisement.testResult = ShowResult.Finished;
        Scenes.Start();
    }

    /// <summary>
    /// The assert fails with the control's name if the click did not land. RunFrames then lets
    /// deferred work finish before the caller asserts, such as the fade between screens or a scene
    /// that LoadScene only queued.
    /// </summary>
    static void Click(string name)
    {
        Assert.True(Scenes.Click(name), name + " cannot be clicked");
        Scenes.RunFrames();
    }

    static void Pick(string name, string color)
    {
        Assert.True(Scenes.Pick(name, color));
        Scenes.RunFrames();
    }

    /// <summary>
    /// LoadScene only records the name; the old roots are destroyed and the new scene is built on a
    /// later frame. Without RunFrames the active scene would still be the old one.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Scenes.RunFrames();
    }

    /// <summary>
    /// This takes the first Text with that name and returns it only while its object is active in
    /// the hierarchy. A hidden label therefore reads null, and the tests use null to mean "not
    /// shown".
    /// </summary>
    static string Shown(string name)
    {
        Text text = Scenes.All<Text>().Find(t => t.name == name && t.gameObject.activeInHierarchy);
        return text == null ? null : text.text;
    }

    /// <summary>
    /// A dialog counts as shown when its Text, named "Dialog " plus the number, is active.
    /// </summary>
    static bool DialogShown(int dialog)
    {
        return Shown("Dialog " + dialog) != null;
    }

    /// <summary>
    /// This returns the first entry of Scenes.screens whose own active flag is set.
    /// </summary>
    static string Screen()
    {
        return Array.Find(Scenes.screens, screen => screen.activeSelf).name;
    }

    /// <summary>
    /// The garage's cars are the children of Scenes.vehicles, in the same order as the vehicle
    /// indexes used by SaveSystem.
    /// </summary>
    static VehicleBuilder Car(int index)
    {
        return Scenes.vehicles.GetChild(index).GetComponent<VehicleBuilder>();
    }

    /// <summary>
    /// The body colour is read back in the six-digit form the tests compare against. After picking
    /// FF0000, this returns FF0000.
    /// </summary>
    static string Paint(VehicleBuilder car)
    {
        return Helper.ColorToString(car.materialBody.GetColor("_DiffuseColor"), false);
    }

    /// <summary>
    /// FindIndex gives the position of the first active front-left rim, or -1 when none is active.
    /// This matches the saved "Rims" index.
    /// </summary>
    static int ShownRims(VehicleBuilder car)
    {
        return car.rimsFL.FindIndex(rim => rim.gameObject.activeSelf);
    }

    static bool GlowShown(VehicleBuilder car)
    {
        return car.transform.Find("Body").Find("body").Find("underglow").gameObject.activeSelf;
    }

    /// <summary>
    /// The Rims click starts a fade, and one frame later a switch to another screen is requested
    /// while the fade runs. The screen still ends on Rims, so that second request is dropped.
    /// </summary>
    [Fact]
    public void ScreensSwitchBehindAFadeAndASwitchDuringTheFadeIsIgnored()
    {
        SceneController sceneController = Scenes.All<SceneController>()[0];
        Assert.True(Scenes.Click("Rims"));
        EngineLoop.RunFrame();
        sceneController.SwitchScene(3);
        Scenes.RunFrames();
        Assert.Equal("Rims", Screen());

        Click("Back");
        Assert.Equal("Garage", Screen());
    }

    /// <summary>
    /// Previous from car 0 wraps to car 2, the last of three. The camera then targets car 2 and car
    /// 0 is hidden. Reloading the menu keeps car 2, because the selection lives in a static field.
    /// Next from car 2 wraps to car 0, which is unlocked, so its price label is hidden.
    /// </summary>
    [Fact]
    public void BrowsingWrapsAndShowsALockedCarsPriceAndAds()
    {
        Click("Previous");
        Assert.Equal(2, Data.selectedVehicle);
        Assert.Same(Scenes.vehicles.GetChild(2), Scenes.All<UltimateOrbitCamera>()[0].target);
        Assert.False(Scenes.vehicles.GetChild(0).gameObject.activeSelf);
        Assert.Equal("600", Shown("CarPrice"));
        Assert.Equal("WATCH 3\nADS TO UNLOCK", Shown("BuyVideoText"));

        Load("Menu");
        Assert.Equal(2, Data.selectedVehicle);
        Assert.True(Scenes.vehicles.GetChild(2).gameObject.activeSelf);

        Click("Next");
        Assert.Equal(0, Data.selectedVehicle);
        Assert.Null(Shown("CarPrice"));
    }

    /// <summary>
    /// Car 1 costs 300. With 299 the purchase shows dialog 0 and changes nothing. With 299 + 1 =
    /// 300 it succeeds and leaves exactly 0.
    /// </summary>
    [Fact]
    public void BuyingACarTakesItsPriceAndTooLittleMoneyChangesNothing()
    {
        Click("Next");
        SaveSystem.AddMoney(299, false);
        Click("BuyMoney");
        Assert.True(DialogShown(0));
        Assert.Equal(299, SaveSystem.GetCurrentMoney());
        Assert.False(SaveSystem.IsVehicleUnlocked(1));

        SaveSystem.AddMoney(1, false);
        Click("BuyMoney");
        Assert.Equal(0, SaveSystem.GetCurrentMoney());
        Assert.True(SaveSystem.IsVehicleUnlocked(1));
        Assert.Null(Shown("CarPrice"));
    }

    /// <summary>
    /// Car 1 starts needing 2 ads. One watched ad brings the label to 1. After a reload the count
    /// is still 1 rather than re-seeded to 2, and the second ad brings it to 0 and unlocks the car.
    /// </summary>
    [Fact]
    public void AdsAreSeededOnceAndTheCarUnlocksWhenTheyRunOut()
    {
        Assert.Equal(2, SaveSystem.GetUnlockVehicleVideo(1));
        Click("Next");
        Click("BuyVideo");
        Assert.Equal("WATCH 1\nADS TO UNLOCK", Shown("BuyVideoText"));
        Assert.False(SaveSystem.IsVehicleUnlocked(1));

        Load("Menu");
        Assert.Equal(1, SaveSystem.GetUnlockVehicleVideo(1));
        Click("BuyVideo");
        Assert.True(SaveSystem.IsVehicleUnlocked(1));
        Assert.Equal(0, SaveSystem.GetUnlockVehicleVideo(1));
    }

    /// <summary>
    /// Car 0 is unlocked at start, so Paint opens. Car 1 is locked, so the garage stays and dialog
    /// 1 appears.
    /// </summary>
    [Fact]
    public void ACustomiseScreenOpensOnlyForAnUnlockedCar()
    {
        Click("Paint");
        Assert.Equal("Paint", Screen());
        Click("Back");

        Click("Next");
        Click("Paint");
        Assert.Equal("Garage", Screen());
        Assert.True(DialogShown(1));
    }

    /// <summary>
    /// After a single frame the fuel icon is already red, fuel has gone from 5 to 4 and the
    /// selection is saved. The track is only active after the remaining frames run.
    /// </summary>
    [Fact]
    public void PlaySavesTheCarSpendsFuelBlinksAndLoadsATrack()
    {
        Image fuelIcon = Scenes.All<Image>().Find(image => image.name == "FuelIcon");
        Assert.True(Scenes.Click("Play"));
        EngineLoop.RunFrame();
        Assert.Equal(new Color(1, 0, 0), fuelIcon.color);
        Assert.Equal(4, SaveSystem.GetCurrentFuel());
        Assert.Equal(0, PlayerPrefs.GetInt("Player_0_CarLastSelection", -1));

        Scenes.RunFrames();
        Assert.Contains(SceneManager.GetActiveScene().name, new[] { "Track1", "Track2", "Track3" });
    }

    /// <summary>
    /// With no fuel on a locked car, dialog 2 appears. The menu stays active and fuel stays at 0,
    /// not below.
    /// </summary>
    [Fact]
    public void PlayWithNoFuelOrALockedCarShowsItsDialogAndStays()
    {
        Click("Next");
        Click("Play");
        Assert.True(DialogShown(1));

        SaveSystem.AddFuel(-5, false);
        Click("Play");
        Assert.True(DialogShown(2));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, SaveSystem.GetCurrentFuel());
    }

    // On the second car: the screen previews on the car the garage shows.
    [Fact]
    public void PaintPreviewsOnTheShownCarAndApplyPaysAndSaves()
    {
        // The price label stays hidden until a colour is picked. Paying the 100 leaves 0 and hides
        // the price again.
        SaveSystem.UnlockVehicle(1);
        SaveSystem.AddMoney(100, false);
        Click("Next");
        Click("Paint");
        Assert.Null(Shown("Price"));

        Pick("PaintPicker", "FF0000");
        Assert.Equal("FF0000", Paint(Car(1)));
        Assert.Equal("FFFFFF", Paint(Car(0)));
        Assert.Equal("100", Shown("Price"));

        Click("Apply");
        Assert.Equal(0, SaveSystem.GetCurrentMoney());
        Assert.Equal("FF0000", SaveSystem.OwnedVehicleGetBodyColor(1));
        Assert.Null(Shown("Price"));
    }

    /// <summary>
    /// PreviousRims from rim 0 wraps to index 2, which is labelled one-based as "RIMS 3". An
    /// unowned rim refuses a colour, costs 200, and after purchase is saved white and shown as
    /// OWNED.
    /// </summary>
    [Fact]
    public void AnUnownedRimCostsPriceRimsAndTakesNoColour()
    {
        SaveSystem.AddMoney(200, false);
        Click("Rims");
        Click("PreviousRims");
        Assert.Equal("RIMS 3", Shown("RimsTitle"));
        Assert.Equal(2, ShownRims(Car(0)));
        Assert.Equal("200", Shown("Price"));
        Assert.False(Scenes.Pick("RimsPicker", "00FF00"));

        Click("Apply");
        Assert.Equal(0, SaveSystem.GetCurrentMoney());
        Assert.Equal(2, SaveSystem.OwnedVehicleGetCustomization(0, "Rims"));
        Assert.Equal("FFFFFF", SaveSystem.OwnedVehicleGetModPartColor(0, "Rims", 2));
        Assert.Equal("OWNED", Shown("Price"));
    }

    /// <summary>
    /// Rim 1 is owned through the save, so a new colour costs only 50. Stepping back to rim 0 shows
    /// OWNED, and equipping it spends nothing, so money stays at 0.
    /// </summary>
    [Fact]
    public void AnOwnedRimRecolouredCostsPriceColorAndUnchangedEquipsFree()
    {
        SaveSystem.AddMoney(50, false);
        SaveSystem.OwnedVehicleSetCustomization(0, "Rims", 1);
        Click("Rims");
        Pick("RimsPicker", "00FF00");
        Assert.Equal("50", Shown("Price"));
        Click("Apply");
        Assert.Equal(0, SaveSystem.GetCurrentMoney());
        Assert.Equal("00FF00", SaveSystem.OwnedVehicleGetModPartColor(0, "Rims", 1));

        Click("PreviousRims");
        Assert.Equal("OWNED", Shown("Price"));
        Click("Apply");
        Assert.Equal(0, SaveSystem.OwnedVehicleGetCustomization(0, "Rims"));
        Assert.Equal(0, SaveSystem.GetCurrentMoney());
    }

    /// <summary>
    /// The pick previews on the underglow's emissive colour, and applying it costs 150. Each
    /// ShowHide click flips the glow and swaps the label between SHOW and HIDE.
    /// </summary>
    [Fact]
    public void UnderglowPreviewsBuysAndShowsOrHides()
    {
        SaveSystem.AddMoney(150, false);
        Click("Underglow");
        Pick("GlowPicker", "0000FF");
        Assert.Equal("0000FF", Helper.ColorToString(Car(0).materialUnderglow.GetColor("_EmisColor"), false));
        Click("Apply");
        Assert.Equal("0000FF", SaveSystem.OwnedVehicleGetCustomizationString(0, "Underglow"));
        Assert.Equal(0, SaveSystem.GetCurrentMoney());

        Click("ShowHide");
        Assert.True(GlowShown(Car(0)));
        Assert.Equal("HIDE UNDERGLOW", Shown("ShowHideText"));
        Click("ShowHide");
        Assert.False(GlowShown(Car(0)));
        Assert.Equal("SHOW UNDERGLOW", Shown("ShowHideText"));
    }

    /// <summary>
    /// Moving the slider previews the tint straight away, compared to three decimals. Applying it
    /// saves 0.6 and costs 80.
    /// </summary>
    [Fact]
    public void WindowTintPreviewsTheSlidersTintAndBuysIt()
    {
        SaveSystem.AddMoney(80, false);
        Click("Windows");
        Assert.True(Scenes.Slide("Tint", 0.6f));
        Scenes.RunFrames();
        Assert.Equal(0.6f, Car(0).materialWindows.GetFloat("_Transparency"), 3);
        Assert.Equal("80", Shown("Price"));

        Click("Apply");
        Assert.Equal(0.6f, SaveSystem.OwnedVehicleGetWindowsTint(0), 3);
        Assert.Equal(0, SaveSystem.GetCurrentMoney());
    }

    /// <summary>
    /// 1500 covers six buys at 250. Five buys reach MAX UPGRADED at power 6, and the sixth is
    /// refused, leaving 1500 − 5 × 250 = 250.
    /// </summary>
    [Fact]
    public void UpgradeBuysPowerStepsUntilMaxUpgraded()
    {
        SaveSystem.AddMoney(250 * 6, false);
        Click("Upgrade");
        Slider power = Scenes.All<Slider>().Find(slider => slider.name == "Power");
        Assert.Equal(0, power.value);

        Click("BuyUpgrade");
        Assert.Equal(4f, SaveSystem.GetPower(0));
        Assert.Equal(25, power.value);
        for (int i = 0; i < 4; i++)
        {
            Click("BuyUpgrade");
        }
        Assert.Equal("MAX UPGRADED", Shown("Price"));
        Assert.Equal(6f, SaveSystem.GetPower(0));

        Click("BuyUpgrade");
        Assert.Equal(250, SaveSystem.GetCurrentMoney());
        Assert.Equal(6f, SaveSystem.GetPower(0));
    }

    /// <summary>
    /// The save is written directly before the menu loads, so the car is dressed from stored values
    /// alone. On the track, the player's MaxSpeed equals the saved power of 5. The AI car gets a
    /// random paint that is not white and a tint between 0.1 and 0.9.
    /// </summary>
    [Fact]
    public void CarsAreDressedFromTheSaveAndOnTheTrackTheAiCarAtRandom()
    {
        SaveSystem.OwnedVehicleSetBodyColor(0, "112233");
        SaveSystem.OwnedVehicleSetCustomization(0, "Rims", 1);
        SaveSystem.OwnedVehicleSetModPartColor(0, "Rims", 1, "445566");
        SaveSystem.OwnedVehicleSetWindowsTint(0, 0.3f);
        SaveSystem.OwnedVehicleSetCustomizationString(0, "Underglow", "778899");
        SaveSystem.SetUnderglowVisible(0, true);
        SaveSystem.SetPower(0, 5f);
        Load("Menu");
        VehicleBuilder car = Car(0);
        Assert.Equal("112233", Paint(car));
        Assert.Equal(1, ShownRims(car));
        Assert.Equal("445566", Helper.ColorToString(car.rimsFL[1].GetComponent<MeshRenderer>().materials[0].color, false));
        Assert.Equal(0.3f, car.materialWindows.GetFloat("_Transparency"));
        Assert.True(GlowShown(car));
        Assert.Equal("778899", Helper.ColorToString(car.materialUnderglow.GetColor("_EmisColor"), false));

        Load("Track1");
        Assert.Equal(5f, Scenes.playerCar.GetComponent<CarController>().MaxSpeed);
        Assert.True(Scenes.aiCar.GetComponent<CarAI>().enabled);
        Assert.NotEqual("FFFFFF", Paint(Scenes.aiCar));
        Assert.InRange(Scenes.aiCar.materialWindows.GetFloat("_Transparency"), 0.1f, 0.9f);
    }

    /// <summary>
    /// After three level-ups, Track2 sets speedIncrease to 3.56 and stores difficulty 2. Restart
    /// rebuilds the same track with a new GameStart and takes one fuel, 5 to 4.
    /// </summary>
    [Fact]
    public void RaceStartSetsTheDifficultyAndRestartCostsFuel()
    {
        for (int i = 0; i < 3; i++)
        {
            SaveSystem.IncreaseLevel(0, false);
        }
        Load("Track2");
        Assert.Equal(3.56f, Scenes.gameStart.speedIncrease, 3);
        Assert.Equal(2, PlayerPrefs.GetInt("DifficultyChoise", -1));

        GameStart before = Scenes.gameStart;
        Click("Restart");
        Assert.Equal("Track2", SceneManager.GetActiveScene().name);
        Assert.NotSame(before, Scenes.gameStart);
        Assert.Equal(4, SaveSystem.GetCurrentFuel());

        Click("Exit");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// With 0 fuel, Restart returns to the menu instead of reloading the track, and fuel stays at
    /// 0.
    /// </summary>
    [Fact]
    public void RestartWithNoFuelGoesToTheMenu()
    {
        SaveSystem.AddFuel(-5, false);
        Load("Track1");
        Click("Restart");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, SaveSystem.GetCurrentFuel());
    }

    /// <summary>
    /// First place pays 400 and counts one race, leaving 4 before the next level. Continue hides
    /// the results and shows the reward boxes.
    /// </summary>
    [Fact]
    public void ResultsPayThePlaceCountTheRaceAndContinueToTheRewards()
    {
        Load("Track1");
        Assert.True(Scenes.Finish(1));
        Scenes.RunFrames();
        Assert.Equal(400, SaveSystem.GetCurrentMoney());
        Assert.Equal(1, SaveSystem.GetNumberOfRaces());
        Assert.Equal("4 MORE RACES BEFORE NEXT LEVEL UP", Shown("LevelUpMore"));

        Click("Continue");
        Assert.False(Scenes.resultsPanel.activeSelf);
        Assert.NotNull(Scenes.All<Button>().Find(button => button.name == "Box1" && button.gameObject.activeInHierarchy));
    }

    /// <summary>
    /// With four races already counted, this race is the fifth. It raises the level to 1 and resets
    /// the counter to 5. Fourth place pays 50.
    /// </summary>
    [Fact]
    public void TheFifthRaceLevelsUp()
    {
        for (int i = 0; i < 4; i++)
        {
            SaveSystem.RacesNumberAdd(false, 0);
        }
        Load("Track1");
        Assert.True(Scenes.Finish(4));
        Scenes.RunFrames();
        Assert.Equal(50, SaveSystem.GetCurrentMoney());
        Assert.Equal(1, SaveSystem.GetCurrentLevel());
        Assert.Equal("5 MORE RACES BEFORE NEXT LEVEL UP", Shown("LevelUpMore"));
    }

    /// <summary>
    /// The box text reads as an amount and a kind. Fuel is 2 to 4 and money is 90 to 229. Each box
    /// and each double works once. The double adds the same amount again, checked here on the sum
    /// of money and fuel.
    /// </summary>
    [Fact]
    public void ARewardBoxPaysDoublesAfterAnotherAdAndLeadsToTheMenu()
    {
        Load("Track1");
        Scenes.Finish(2);
        Scenes.RunFrames();
        Click("Continue");
        int money = SaveSystem.GetCurrentMoney(), fuel = SaveSystem.GetCurrentFuel();

        Click("Box1");
        string[] reward = Shown("BoxText1").Split(' ');
        int amount = int.Parse(reward[0]);
        if (reward[1] == "FUEL")
        {
            Assert.InRange(amount, 2, 4);
            fuel += amount;
        }
        else
        {
            Assert.InRange(amount, 90, 229);
            money += amount;
        }
        Assert.Equal(money, SaveSystem.GetCurrentMoney());
        Assert.Equal(fuel, SaveSystem.GetCurrentFuel());
        Assert.False(Scenes.Click("Box1"));

        Click("Double1");
        Assert.Equal(money + fuel + amount, SaveSystem.GetCurrentMoney() + SaveSystem.GetCurrentFuel());
        Assert.False(Scenes.Click("Double1"));

        Click("NextRace");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The fuel ad adds 4 to the starting 5, and the money ad pays 150.
    /// </summary>
    [Fact]
    public void RewardedAdsPayFuelOrMoney()
    {
        Click("WatchForFuel");
        Assert.Equal(9, SaveSystem.GetCurrentFuel());
        Click("WatchForMoney");
        Assert.Equal(150, SaveSystem.GetCurrentMoney());
    }

    /// <summary>
    /// A skipped ad and an uninitialised ad service both show dialog 3 and pay nothing.
    /// </summary>
    [Fact]
    public void AnAdThatIsSkippedOrNotReadyShowsDialog3AndPaysNothing()
    {
        Advertisement.testResult = ShowResult.Skipped;
        Click("WatchForMoney");
        Assert.True(DialogShown(3));
        Click("OK");

        Advertisement.testResult = ShowResult.Finished;
        Advertisement.isInitialized = false;
        Click("WatchForMoney");
        Assert.True(DialogShown(3));
        Assert.Equal(0, SaveSystem.GetCurrentMoney());
    }
}
