// The "MainMenu" scene: the kept managers, the services, the turntable with the cars, the garage
// cameras, and the menu canvas with its pages, top bar, pop-ups and faders.
using System.Reflection;
using StubEngine;
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.CrossPlatformInput;

public static class MainMenuScene {
    /// <summary>
    /// The kept managers are built first, then the services, the camera, the cars and the canvas.
    /// The cars must exist before the canvas because the menu buttons are wired straight to the
    /// VehicleListManager.
    /// </summary>
    public static void Build() {
        BuildGameManager();
        BuildAudioManager();
        Shared.BuildServices();
        new GameObject("FacebookManager").AddComponent<FacebookManager>();
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>();
        // The tag is what Unity's Camera.main looks for.
        mainCamera.tag = "MainCamera";

        // The turntable and the cars; only the first car is shown until VehicleListManager picks one.
        GameObject plane = new GameObject("Plane");
        // VehicleList is a child of the plane, so both cars turn with the Rotate component on the
        // turntable.
        plane.AddComponent<Rotate>().speed = 10f;
        GameObject vehicleList = new GameObject("VehicleList");
        vehicleList.transform.SetParent(plane.transform, false);
        VehicleListManager list = vehicleList.AddComponent<VehicleListManager>();
        Cars.Build(vehicleList.transform, 0);
        Cars.Build(vehicleList.transform, 1).SetActive(false);

        // The garage's views, one per slot; reported as screens so the camera changes show.
        Transform cameras = new GameObject("Cameras").transform;
        // The six views follow the same order as the garage slot tabs built in BuildGarage, from
        // body colour to caliper colour. Only BodyCamera starts active.
        string[] views = { "BodyCamera", "HoodCamera", "DoorCamera", "RimCamera", "RimColorCamera", "CaliperCamera" };
        for (int i = 0; i < views.Length; i++) {
            GameObject view = new GameObject(views[i]);
            view.transform.SetParent(cameras, false);
            view.AddComponent<Camera>();
            view.SetActive(i == 0);
            // Session's Diff reports a shown or hidden line for each object in UI.Screens, so each
            // switch between these cameras appears in the output.
            UI.Screens.Add(view);
        }

        Transform canvas = UI.Obj("MenuCanvas", null).transform;
        GameObject main = UI.Obj("MainMenuCanvasGroup", canvas);
        MenuManager menu = main.AddComponent<MenuManager>();
        // Each page object is stored on MenuManager in its own field, and the wiring between pages
        // goes through those fields.
        menu.vehicleMenu = BuildVehicleMenu(main.transform, menu, list);
        menu.customizationMenu = BuildGarage(main.transform, menu, list);
        menu.levelMenu = BuildLevelMenu(main.transform, menu);
        menu.lockItem = UI.Image("LockItem", main.transform).gameObject;
        // The lock image is tracked as a screen so its appearing and disappearing is reported.
        UI.Screens.Add(menu.lockItem);
        menu.coinsToUnlockText = UI.Text("CoinsToUnlockText", main.transform);
        Shared.BuildTopMenu(canvas);
        BuildPopUps(canvas);
        GameObject fader = UI.Image("Fader", canvas).gameObject;
        // The alpha is 0, so the fader starts fully transparent and does not cover the menu.
        fader.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        fader.AddComponent<Animator>();
        fader.AddComponent<Fader>();
        UI.Image("FaderForStart", canvas).gameObject.AddComponent<FaderForStart>();
    }

    // GameManager with its control-scheme prefabs (each with the HandBrake button and placeholder pedals).
    static void BuildGameManager() {
        GameObject go = new GameObject("GameManager");
        GameManager manager = go.AddComponent<GameManager>();
        go.AddComponent<QualityManager>();
        go.AddComponent<CanvasGroup>();
        // Every layout gets HandBrake first and then the listed parts in the given order. The
        // arrow scheme, for example, holds HandBrake, LeftArrow, RightArrow, Gas and Brake.
        manager.ArrowCarControl = Controls("ArrowCarControl", "LeftArrow", "RightArrow", "Gas", "Brake");
        manager.SteeringCarControl = Controls("SteeringCarControl", "SteeringWheel", "Gas", "Brake");
        manager.TiltCarControl = Controls("TiltCarControl", "Gas", "Brake");
    }

    static Transform Controls(string name, params string[] parts) {
        GameObject layout = UI.Obj(name, null);
        // Only HandBrake gets a behaviour. Every other part is just an image.
        UI.Image("HandBrake", layout.transform).gameObject.AddComponent<ButtonHandlerHandBrake>();
        foreach (string part in parts)
            UI.Image(part, layout.transform);
        // GameManager keeps the transform of what Engine.Prefab returns for the layout, not the
        // transform of the layout built here.
        return Engine.Prefab(layout).transform;
    }

    // Each AudioSource field gets its own child, named after the field (menuMusic: "MenuMusic").
    static void BuildAudioManager() {
        GameObject go = new GameObject("AudioManager");
        AudioManager audio = go.AddComponent<AudioManager>();
        // GetFields() with no arguments returns only public fields. The != check takes fields of
        // exactly the AudioSource type, so fields of any other type, derived types included, get
        // no child.
        foreach (FieldInfo field in typeof(AudioManager).GetFields()) {
            if (field.FieldType != typeof(AudioSource))
                continue;
            GameObject source = new GameObject(char.ToUpper(field.Name[0]) + field.Name.Substring(1));
            source.transform.SetParent(go.transform, false);
            // Each source is created on its own child object and written straight into the
            // manager's field.
            field.SetValue(audio, source.AddComponent<AudioSource>());
        }
    }

    static GameObject BuildVehicleMenu(Transform parent, MenuManager menu, VehicleListManager list) {
        GameObject page = UI.Screen("VehicleMenu", parent);
        Transform p = page.transform;
        UI.Button("PrevButton", p, list.PrevVehicle);
        UI.Button("NextButton", p, list.NextVehicle);
        // The button starts with an empty label. Label hands VehicleListManager the button's Text
        // child so it can write the choose or buy wording there.
        list.rightSideButtonText = Label(UI.Button("ChooseButton", p, list.ChooseOrBuyVehicle, ""));
        list.customizeButton = UI.Button("CustomizeButton", p, menu.GoToCustomizationMenu).gameObject;
        Transform stats = UI.Obj("Stats", p).transform;
        list.topSpeedImage = StatBar(stats, "TopSpeed");
        list.accelerationImage = StatBar(stats, "Acceleration");
        list.driftImage = StatBar(stats, "Drift");
        return page;
    }

    // NAME holds the "Percentage" text and "Bar/Fill", the image VehicleListManager fills.
    static Image StatBar(Transform parent, string name) {
        Transform holder = UI.Obj(name, parent).transform;
        UI.Text("Percentage", holder);
        // Only the Fill image is returned for VehicleListManager. The Percentage text is not
        // stored anywhere.
        return UI.Image("Fill", UI.Obj("Bar", holder).transform);
    }

    // The garage: six slot tabs, the item list, the basket price, BUY/SAVE and back; item button prefabs.
    static GameObject BuildGarage(Transform parent, MenuManager menu, VehicleListManager list) {
        GameObject page = UI.Screen("CustomizationMenu", parent, false);
        VehicleCustomization garage = page.AddComponent<VehicleCustomization>();
        Transform p = page.transform;
        garage.vehicleListManager = list;
        Transform tabs = UI.Obj("Tabs", p).transform;
        string[] slots = { "ColorTab", "HoodDecalTab", "DoorDecalTab", "RimTab", "RimColorTab", "CaliperColorTab" };
        for (int i = 0; i < slots.Length; i++) {
            // The loop variable i is copied into slot. Without the copy, every lambda would
            // capture the one shared i and would see 6 once the loop ended.
            int slot = i;
            UI.Button(slots[i], tabs, () => garage.CreateCustomizationButtonsFromInt(slot));
        }
        GameObject scroll = UI.Obj("ScrollRect", p);
        scroll.AddComponent<ScrollRect>();
        GameObject container = UI.Obj("ItemContainer", scroll.transform);
        // Only horizontal spacing is set, 10 between items.
        container.AddComponent<GridLayoutGroup>().spacing = new Vector2(10f, 0f);
        garage.customizationElementContainer = container;
        UI.Text("Price", UI.Obj("ShoppingCart", p).transform);
        garage.rightSideButtonText = Label(UI.Button("CheckoutButton", p, garage.CheckoutShoppingBasket, ""));
        // Back first returns to the vehicle menu and then discards the unsaved choices, in that
        // order.
        UI.Button("BackButton", p, () => { menu.GoToVehicleMenu(); garage.GoBackWithoutSaving(); });
        // The three colour buttons have no inner image. The decal and rim buttons get a named
        // image inside ImageContainer, for the sprite of the item they show.
        garage.colorButton = ItemButton("ColorButton", null);
        garage.rimColorButton = ItemButton("RimColorButton", null);
        garage.caliperColorButton = ItemButton("CaliperColorButton", null);
        garage.decalButton = ItemButton("DecalButton", "DecalImage");
        garage.rimButton = ItemButton("RimButton", "RimImage");
        return page;
    }

    static Transform ItemButton(string name, string imageName) {
        // The button is made with no parent and no action. It only serves as the source of a
        // prefab, so its actions are not wired here.
        Button button = UI.Button(name, null, null);
        button.gameObject.AddComponent<CustomizationIndex>();
        Image image = UI.Image("ImageContainer", button.transform);
        if (imageName != null)
            UI.Image(imageName, image.transform);
        UI.Text("CostText", UI.Image("CoinTextImageHolder", button.transform).transform);
        // The garage keeps the transform of what Engine.Prefab returns, not the transform of the
        // button built here.
        return Engine.Prefab(button.gameObject).transform;
    }

    static GameObject BuildLevelMenu(Transform parent, MenuManager menu) {
        GameObject page = UI.Screen("LevelMenu", parent, false);
        LevelManager levels = page.AddComponent<LevelManager>();
        Transform p = page.transform;
        // The levels are listed in the order added. Level01 is free and Level02 costs 5000.
        AddLevel(p, "Level01", "CITY CIRCUIT", 0);
        AddLevel(p, "Level02", "HARBOUR RUN", 5000);
        levels.levelImage = UI.Image("LevelImage", p);
        levels.levelOutlineImage = UI.Image("LevelOutlineImage", p);
        levels.levelNameText = UI.Text("LevelNameText", p);
        levels.levelHighestScoreText = UI.Text("LevelHighestScoreText", p);
        UI.Button("PrevButton", p, levels.PrevLevel);
        UI.Button("NextButton", p, levels.NextLevel);
        levels.rightSideButtonText = Label(UI.Button("ChooseButton", p, levels.ChooseOrBuyLevel, ""));
        Transform modes = UI.Obj("PlayModes", p).transform;
        ToggleGroup group = modes.gameObject.AddComponent<ToggleGroup>();
        // The two toggles share one ToggleGroup, and race mode starts on. Each handler ignores the
        // new value and just calls ChangePlayMode.
        levels.raceModeToggle = UI.Toggle("RaceModeToggle", modes, true, on => levels.ChangePlayMode(), group);
        levels.freeModeToggle = UI.Toggle("FreeModeToggle", modes, false, on => levels.ChangePlayMode(), group);
        UI.Button("BackButton", p, menu.GoToVehicleMenu);
        return page;
    }

    // The object's name is the level's scene.
    static void AddLevel(Transform parent, string scene, string levelName, int price) {
        // The object name doubles as the scene name, so it must match a name registered with
        // Engine.RegisterScene, as "Level01" and "Level02" are.
        Level level = UI.Obj(scene, parent).AddComponent<Level>();
        level.levelName = levelName;
        level.levelPrice = price;
        level.levelImageSprite = UI.Blank(scene + "Image");
        level.levelOutlineSprite = UI.Blank(scene + "Outline");
    }

    static void BuildPopUps(Transform canvas) {
        GameObject group = UI.Obj("PopUpCanvasGroup", canvas);
        PopUpManager popUps = group.AddComponent<PopUpManager>();
        Transform g = group.transform;
        // The out arguments write each message Text straight into its PopUpManager field. Buy and
        // basket get YES/NO, and not-enough-coins gets only OK.
        popUps.buyPopUp = PopUp(g, "BuyPopUp", popUps, true, out popUps.buyText);
        popUps.notEnoughCoinsPopUp = PopUp(g, "NotEnoughCoinsPopUp", popUps, false, out popUps.notEnoughCoinsText);
        popUps.basketPopUp = PopUp(g, "BasketPopUp", popUps, true, out popUps.basketText);
        Text quitText;
        // The quit message goes into a local, since no field receives it here. It is the only
        // pop-up message set when the scene is built.
        popUps.quitPopUp = PopUp(g, "QuitPopUp", popUps, true, out quitText);
        quitText.text = "Do you want to quit the game?";
    }

    // A pop-up with its message, and YES/NO (confirm, cancel) or OK (cancel).
    static GameObject PopUp(Transform parent, string name, PopUpManager popUps, bool confirm, out Text message) {
        GameObject popUp = UI.Screen(name, parent, false);
        message = UI.Text("Message", popUp.transform);
        if (confirm) {
            UI.Button("ConfirmButton", popUp.transform, popUps.ConfirmPopUp, "YES");
            UI.Button("CancelButton", popUp.transform, popUps.CancelPopUp, "NO");
        } else {
            // OK calls the same CancelPopUp as NO.
            UI.Button("OkButton", popUp.transform, popUps.CancelPopUp, "OK");
        }
        return popUp;
    }

    static Text Label(Button button) {
        // This assumes UI.Button gave the button a child named "Text". If that child is missing,
        // Find returns null and GetComponent throws a NullReferenceException.
        return button.transform.Find("Text").GetComponent<Text>();
    }
}
