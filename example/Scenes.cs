// Plays Unity's part for the example and the tests: builds each scene as its scene file would
// (plain objects, no art, the Inspector's values and each button's wiring), runs the frames, and
// makes a player's clicks, slides and picks.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ColorPicker;

public static class Scenes
{
    // What the screen shows and `finish` sets; a destroyed one compares equal to null.
    public static GameObject[] screens;
    /// <summary>
    /// The Menu's car holder, set in BuildMenu; Program tests it against null to tell the Menu from
    /// a track.
    /// </summary>
    public static Transform vehicles;
    /// <summary>
    /// Set by BuildTrack on each track load, together with aiCar, gameStart and lapCounter.
    /// </summary>
    public static VehicleBuilder playerCar;
    public static VehicleBuilder aiCar;
    public static GameStart gameStart;
    public static LapCounter lapCounter;
    /// <summary>
    /// Finish turns this panel on, and it is null until a track has been built, which Finish
    /// reports as no race.
    /// </summary>
    public static GameObject resultsPanel;

    /// <summary>
    /// The order is the one SceneController's scenes field and ConditionedClick's screen numbers
    /// get: 0 is the garage and 1 to 5 the screens its buttons open.
    /// </summary>
    public static readonly string[] screenNames = { "Garage", "Paint", "Rims", "Underglow", "Windows", "Upgrade" };

    // Starts the game as the player does: the Menu loads first.
    public static void Start()
    {
        // This is assigned before the first LoadScene so that the Menu is made by Build.
        SceneManager.buildScene = Build;
        SceneManager.LoadScene("Menu");
        // The frames let the load finish, since RunFrame completes a pending load first, and let
        // Start methods run before anything is printed.
        RunFrames();
    }

    // Enough frames for a fade, the fuel icon's blink and a scene load to end.
    public static void RunFrames()
    {
        // The count of 100 is fixed rather than a wait on any condition, so anything still running
        // after 100 frames is printed mid-way.
        for (int frame = 0; frame < 100; frame++)
        {
            EngineLoop.RunFrame();
        }
    }

    // A scene is read under an inactive root before its objects wake.
    public static void Build(string scene)
    {
        // The root is made inactive, so each AddComponent below sees activeInHierarchy false and
        // runs no Awake while fields are still unwired.
        GameObject root = new GameObject(scene);
        root.SetActive(false);
        AddCommon(root.transform);
        if (scene == "Menu")
        {
            BuildMenu(root.transform);
        }
        else
        {
            // Any name other than "Menu" is built as a track.
            BuildTrack(root.transform);
        }
        // Activating the root wakes the whole tree at once, with every field and listener already
        // in place.
        root.SetActive(true);

        // The race kit sets the cars up as the race starts.
        if (scene != "Menu")
        {
            // This comes after activation, so the cars' Awake and OnEnable have already run before
            // their build is set.
            playerCar.SetPower();
            aiCar.SetRandomBuild();
        }
    }

    static void AddCommon(Transform root)
    {
        // The EventSystem must exist because Click writes EventSystem.current's selection.
        Add<EventSystem>(root, "EventSystem");
        Add<RewardedVideoAds>(root, "Ads");

        Dialogs dialogs = Add<Dialogs>(root, "Dialogs");
        dialogs.gameObject.AddComponent<ShowDialog>();
        string[] messages = { "NOT ENOUGH MONEY", "THIS CAR IS LOCKED", "NOT ENOUGH FUEL", "NO AD TO SHOW" };
        dialogs.dialogs = new GameObject[messages.Length];
        for (int i = 0; i < messages.Length; i++)
        {
            // Panels start hidden, and their index follows the messages order that ShowDialog
            // relies on: 0 for money and 2 for fuel.
            GameObject panel = Child(dialogs.transform, "DialogPanel" + i, false);
            Label(panel.transform, "Dialog " + i, messages[i]);
            // panel is declared inside the loop, so each OK button hides its own panel.
            ButtonFor(panel.transform, "OK", () => panel.SetActive(false));
            dialogs.dialogs[i] = panel;
        }
    }

    static void BuildMenu(Transform root)
    {
        VehiclesHolder vehiclesHolder = Add<VehiclesHolder>(root, "Vehicles");
        vehicles = vehiclesHolder.transform;
        // Three cars with indices 0 to 2, and prices and videoAds are read by the same index, so
        // the first car costs 0.
        vehiclesHolder.vehicles = new GameObject[3];
        for (int i = 0; i < vehiclesHolder.vehicles.Length; i++)
        {
            vehiclesHolder.vehicles[i] = BuildCar(vehicles, "Car" + (i + 1), i, false).gameObject;
        }
        vehiclesHolder.prices = new[] { 0, 300, 600 };
        vehiclesHolder.videoAds = new[] { 0, 2, 3 };

        SceneController sceneController = Add<SceneController>(root, "Screens");
        GameObject loading = Child(sceneController.transform, "Loading", true);
        // Serialize reaches private fields by name, so a renamed field leaves GetField null and
        // SetValue throws.
        Serialize(sceneController, "loadingCanvas", loading);
        Serialize(sceneController, "loadingImage", loading.AddComponent<Image>());
        screens = new GameObject[screenNames.Length];
        for (int i = 0; i < screens.Length; i++)
        {
            // Every screen, the garage included, is built hidden.
            screens[i] = Child(sceneController.transform, screenNames[i], false);
            if (i > 0)
            {
                // Each screen but the garage gets a Back button. They all share the name "Back",
                // but Shown only finds the one on the active screen.
                ButtonFor(screens[i].transform, "Back", sceneController.ClickBack);
            }
        }
        Serialize(sceneController, "scenes", screens);

        Transform garage = screens[0].transform;
        GarageController garageController = garage.gameObject.AddComponent<GarageController>();
        garageController.VehiclesHolder = vehiclesHolder;
        garageController.uoc = Add<UltimateOrbitCamera>(root, "OrbitCamera");
        garageController.vehiclesParent = vehicles;
        garageController.unlockHolder = Child(garage, "Unlock", true);
        garageController.buyMoneyPrice = Label(garageController.unlockHolder.transform, "CarPrice", "");
        ButtonFor(garageController.unlockHolder.transform, "BuyMoney", garageController.ClickBuyMoney);
        garageController.buyVideos = ButtonFor(garageController.unlockHolder.transform, "BuyVideo", garageController.ClickBuyVideo).gameObject;
        Label(garageController.buyVideos.transform, "BuyVideoText", "");
        ButtonFor(garage, "Next", garageController.ClickNext);
        ButtonFor(garage, "Previous", garageController.ClickPrevious);

        // Ads was added to the root by AddCommon, so a direct Find on the root reaches it.
        RewardedVideoAds ads = root.Find("Ads").GetComponent<RewardedVideoAds>();
        ButtonFor(garage, "WatchForFuel", ads.ClickWatchVideoForFuel);
        ButtonFor(garage, "WatchForMoney", ads.ClickWatchVideoForMoney);

        ConditionedClick conditionedClick = sceneController.gameObject.AddComponent<ConditionedClick>();
        conditionedClick.SceneController = sceneController;
        conditionedClick.fuelIcon = Add<Image>(root, "FuelIcon");
        conditionedClick.animatedColor = new Color(1, 0, 0);
        conditionedClick.loadingGameCanvas = Child(root, "LoadingGame", false);
        Label(conditionedClick.loadingGameCanvas.transform, "LoadingGameText", "LOADING...");
        ButtonFor(garage, "Play", conditionedClick.ClickUnlockedCarPlay);
        for (int i = 1; i < screens.Length; i++)
        {
            // screen is copied per pass because the lambdas would otherwise all capture the shared
            // loop variable and open screen 6, which is past the end.
            int screen = i;
            ButtonFor(garage, screenNames[i], () => conditionedClick.ClickUnlockedCar(screen));
        }

        Transform paintScreen = screens[1].transform;
        CustomizeBodyColor paint = paintScreen.gameObject.AddComponent<CustomizeBodyColor>();
        paint.vehicleParent = vehicles;
        // The picker calls SetBodyColor on each change of colour.
        paint.colorPicker = Picker(paintScreen, "PaintPicker", paint.SetBodyColor);
        paint.price = 100;
        // Apply makes a button named "Apply" with a "Price" label under it and hands the label
        // back through textPrice.
        paint.applyButton = Apply(paintScreen, paint.ClickApply, out paint.textPrice);

        Transform rimsScreen = screens[2].transform;
        CustomizeRims rims = rimsScreen.gameObject.AddComponent<CustomizeRims>();
        rims.vehicleParent = vehicles;
        rims.colorBox = Child(rimsScreen, "ColorBox", true);
        rims.colorPicker = Picker(rims.colorBox.transform, "RimsPicker", rims.SetColor);
        rims.priceColor = 50;
        rims.priceRims = 200;
        rims.applyButton = Apply(rimsScreen, rims.ClickApply, out rims.textPrice);
        rims.titleText = Label(rimsScreen, "RimsTitle", "");
        ButtonFor(rimsScreen, "NextRims", rims.ClickNext);
        ButtonFor(rimsScreen, "PreviousRims", rims.ClickPrevious);

        Transform underglowScreen = screens[3].transform;
        CustomizeUnderglow underglow = underglowScreen.gameObject.AddComponent<CustomizeUnderglow>();
        underglow.vehicleParent = vehicles;
        underglow.colorPicker = Picker(underglowScreen, "GlowPicker", underglow.SetColor);
        underglow.price = 150;
        underglow.applyButton = Apply(underglowScreen, underglow.ClickApply, out underglow.textPrice);
        underglow.showHideButton = ButtonFor(underglowScreen, "ShowHide", underglow.ClickShowHideButton).gameObject;
        Label(underglow.showHideButton.transform, "ShowHideText", "SHOW UNDERGLOW");

        Transform windowsScreen = screens[4].transform;
        CustomizeWindows windows = windowsScreen.gameObject.AddComponent<CustomizeWindows>();
        windows.vehicleParent = vehicles;
        windows.slider = Add<Slider>(windowsScreen, "Tint");
        windows.slider.onValueChanged.AddListener(windows.SliderValueChange);
        windows.price = 80;
        windows.applyButton = Apply(windowsScreen, windows.ClickApply, out windows.textPrice);

        Transform upgradeScreen = screens[5].transform;
        Upgrade upgrade = upgradeScreen.gameObject.AddComponent<Upgrade>();
        upgrade.vehicleParent = vehicles;
        upgrade.slider = Add<Slider>(upgradeScreen, "Power");
        upgrade.price = 250;
        upgrade.upgradePomak = 0.5f;
        upgrade.upgradeButton = ButtonFor(upgradeScreen, "BuyUpgrade", upgrade.ClickUpgrade).gameObject;
        upgrade.textPrice = Label(upgrade.upgradeButton.transform, "Price", "");
    }

    static void BuildTrack(Transform root)
    {
        gameStart = Add<GameStart>(root, "Race");
        ButtonFor(gameStart.transform, "Restart", gameStart.ClickRestart);
        ButtonFor(gameStart.transform, "Exit", gameStart.ClickExitToMenu);

        // The track builds whichever car was last selected, with car 0 when no selection is saved.
        int player = PlayerPrefs.GetInt("Player_0_CarLastSelection", 0);
        playerCar = BuildCar(root, "PlayerCar", player, false);
        // The AI takes the next model, wrapping around, so player car 2 gives the AI car 0.
        aiCar = BuildCar(root, "AICar", (player + 1) % 3, true);

        TimeResult timeResult = Add<TimeResult>(root, "TimeResult");
        lapCounter = timeResult.gameObject.AddComponent<LapCounter>();
        // Four places, of which Finish writes only [0], the player's.
        lapCounter.carPosition = new int[4];
        timeResult.lapCounter = lapCounter;

        Canvas canvas = Add<Canvas>(root, "Canvas");
        resultsPanel = Child(canvas.transform, "ResultsPanel", false);
        Results results = resultsPanel.AddComponent<Results>();
        results.TimeResult = timeResult;
        results.levelSlider = Add<Slider>(resultsPanel.transform, "LevelSlider");
        results.levelUpMoreText = Label(resultsPanel.transform, "LevelUpMore", "");
        results.continueButton = Add<Button>(resultsPanel.transform, "Continue");
        results.continueClickPanel = Add<Button>(resultsPanel.transform, "ContinuePanel");
        results.mainUI = canvas;
        results.mobileUI = Child(canvas.transform, "MobileUI", true);
        results.rewardsCamera = Add<Camera>(root, "RewardsCamera");

        results.rewardsObjects = Child(root, "RewardsObjects", false);
        AnimationController animationController = results.rewardsObjects.AddComponent<AnimationController>();
        animationController.cubes = new GameObject[3];

        results.selectReward = Child(canvas.transform, "SelectReward", false);
        Transform selectReward = results.selectReward.transform;
        Rewards rewards = results.selectReward.AddComponent<Rewards>();
        rewards.rewardsButtons = new Image[3];
        rewards.rewardsText = new Text[3];
        rewards.doubleReward = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // box is copied per pass for the same reason as screen in BuildMenu: each box button
            // must keep its own number.
            int box = i;
            animationController.cubes[i] = Child(results.rewardsObjects.transform, "Cube" + (i + 1), true);
            rewards.rewardsButtons[i] = Add<Image>(selectReward, "Box" + (i + 1));
            // Half-transparent white.
            rewards.rewardsButtons[i].color = new Color(1, 1, 1, 0.5f);
            rewards.rewardsButtons[i].gameObject.AddComponent<Button>().onClick.AddListener(() => rewards.ClickReward(box));
            rewards.rewardsText[i] = Label(selectReward, "BoxText" + (i + 1), "");
            rewards.doubleReward[i] = Add<Button>(selectReward, "Double" + (i + 1));
        }
        rewards.nextRaceButton = Add<Button>(selectReward, "NextRace");
    }

    // A car as VehicleBuilder reads it: body with its materials and underglow, four wheels with
    // three rim styles each, and the acceleration sound.
    static VehicleBuilder BuildCar(Transform parent, string name, int index, bool ai)
    {
        GameObject car = Child(parent, name, true);
        Transform body = Child(Child(car.transform, "Body", true).transform, "body", true).transform;
        // The body renderer holds bodycolor first and windows second, and the underglow child has
        // its own single material.
        body.gameObject.AddComponent<MeshRenderer>().materials = new[] { new Material("bodycolor"), new Material("windows") };
        Add<MeshRenderer>(body, "underglow").materials = new[] { new Material("underglow") };

        GameObject[] wheels = new GameObject[4];
        for (int w = 0; w < wheels.Length; w++)
        {
            // Four wheels, each with three rim objects Rims1 to Rims3 under Rim/rims.
            wheels[w] = Child(car.transform, "Wheel" + w, true);
            Transform rims = Child(Child(wheels[w].transform, "Rim", true).transform, "rims", true).transform;
            for (int r = 0; r < 3; r++)
            {
                Add<MeshRenderer>(rims, "Rims" + (r + 1)).materials = new[] { new Material("rim") };
            }
        }
        Add<AudioSource>(Child(car.transform, "Audios", true).transform, "Acceleration");

        car.AddComponent<CarController>().Wheel_Z_Rotate = wheels;
        // Setting enabled syncs at once, but under the inactive build root no OnEnable runs until
        // the root is activated.
        car.AddComponent<CarAI>().enabled = ai;
        VehicleBuilder vehicleBuilder = car.AddComponent<VehicleBuilder>();
        vehicleBuilder.index = index;
        return vehicleBuilder;
    }

    /// <summary>
    /// A new object starts as a root. SetParent moves it under its parent before any component
    /// exists, so nothing can wake here.
    /// </summary>
    static GameObject Child(Transform parent, string name, bool active)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Add<T>(Transform parent, string name) where T : Component, new()
    {
        // The component is added after the child's own activity is set, so it wakes only when
        // everything above it is active.
        return Child(parent, name, true).AddComponent<T>();
    }

    static Text Label(Transform parent, string name, string text)
    {
        Text label = Add<Text>(parent, name);
        label.text = text;
        return label;
    }

    static Button ButtonFor(Transform parent, string name, UnityAction onClick)
    {
        Button button = Add<Button>(parent, name);
        button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject Apply(Transform screen, UnityAction onClick, out Text price)
    {
        // Every customize screen has a button named "Apply", and Click reaches the one on
        // whichever screen is shown.
        Button button = ButtonFor(screen, "Apply", onClick);
        price = Label(button.transform, "Price", "");
        return button.gameObject;
    }

    static ColorPickerControl Picker(Transform parent, string name, UnityAction<Color> onValueChanged)
    {
        ColorPickerControl picker = Add<ColorPickerControl>(parent, name);
        picker.onValueChanged.AddListener(onValueChanged);
        return picker;
    }

    // The Inspector sets private [SerializeField] fields too.
    static void Serialize(object target, string field, object value)
    {
        // NonPublic|Instance finds private fields declared on the target's own type.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // Every component T in the loaded scene, in hierarchy order.
    public static List<T> All<T>() where T : Component
    {
        List<T> found = new List<T>();
        // The walk is depth-first: each object comes before its children, and children come in the
        // order they were parented.
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Collect(root.transform, found);
        }
        return found;
    }

    static void Collect<T>(Transform parent, List<T> found) where T : Component
    {
        // GetComponent returns the first T on an object, so a second T on the same object is not
        // collected.
        T component = parent.GetComponent<T>();
        if (component != null)
        {
            found.Add(component);
        }
        foreach (Transform child in parent)
        {
            Collect(child, found);
        }
    }

    // The named one that is shown and enabled, as only such a one takes the mouse.
    static T Shown<T>(string name) where T : Behaviour
    {
        // Find returns null when nothing matches, and when names repeat the first match in
        // hierarchy order wins.
        return All<T>().Find(component => component.name == name && component.gameObject.activeInHierarchy && component.enabled);
    }

    public static bool Click(string name)
    {
        Button button = Shown<Button>(name);
        if (button == null)
        {
            return false;
        }
        // The selection is set before the listeners run, as a real click would, so a handler
        // reading currentSelectedGameObject sees this button.
        EventSystem.current.currentSelectedGameObject = button.gameObject;
        button.onClick.Invoke();
        return true;
    }

    // Drags in a few steps, as a mouse drag moves a slider.
    public static bool Slide(string name, float value)
    {
        Slider slider = Shown<Slider>(name);
        if (slider == null)
        {
            return false;
        }
        float start = slider.value;
        for (int step = 1; step <= 4; step++)
        {
            // A slide from 0 to 1 sets 0.25, 0.5, 0.75 and then 1, so value listeners hear each
            // step rather than one jump.
            slider.value = start + (value - start) * step / 4;
        }
        return true;
    }

    public static bool Pick(string name, string color)
    {
        ColorPickerControl picker = Shown<ColorPickerControl>(name);
        if (picker == null)
        {
            return false;
        }
        // The picker fires only on a real change, so picking the colour it already has runs no
        // listener but still counts as done.
        picker.CurrentColor = Helper.StringToColor(color);
        return true;
    }

    // The race ends with the player at place 1 to 4.
    public static bool Finish(int place)
    {
        if (resultsPanel == null)
        {
            return false;
        }
        // The place is written before the panel is shown, so whatever Results reads on waking
        // already holds it.
        lapCounter.carPosition[0] = place;
        resultsPanel.SetActive(true);
        return true;
    }
}
