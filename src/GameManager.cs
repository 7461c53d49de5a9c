/*
 * Keeps one persistent GameManager across scenes that holds the shared selections (car index,
 * level name, control option) in static fields, along with a global state number for the menus. On
 * each gameplay scene load it rebuilds the chosen control prefab as its own child, hands the car
 * index to the scene's CarMain and applies the skidmark setting; a menu scene clears those
 * controls and restores play mode. Update turns the Escape key into the back action that fits the
 * current state. The static setters reach the instance through the static field, so Awake must
 * have run first.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public static int selectedCarIndex = 0;
    public static string levelNameCur;

    /// <summary>
    /// Static, so the value survives scene changes and every path through State reads the same
    /// number; Update uses it to pick the Escape action.
    /// </summary>
    static int state = 0;/*0: MainMenu
                          *1: MenuCanvasManager; in 2: VehicleCustomization
                          *2: MenuCanvasManager; in 1: VehicleMenu
                          *3: TopMenuManagerManager
                          *4: PlayScene
                          *5: PlaySceneOptionMenu
                          *6: PopUpManager
                          *7: LevelMenuManager
                          *8: PlayPause
                        */

    public Transform ArrowCarControl;
    public Transform SteeringCarControl;
    public Transform TiltCarControl;

    public static int vehicleControlOption = 0;
    static GameManager instance;
    bool playMode;
    GameObject skidmarkObject;
    bool handBrakeSetting;

    public static GameManager Instance {
        get { return instance; }
    }

    void Awake() {
        if (instance) {
            DestroyImmediate(gameObject);
            return;
        } else {
            instance = this;
        }
        // Only the surviving instance resets the state to the start menu; a duplicate returns
        // before this.
        state = GameState.StartMenu;
        DontDestroyOnLoad(gameObject);


        playMode = true;
    }

    void OnLevelWasLoaded(int level) {
        if (Application.loadedLevelName != "MainMenu" && Application.loadedLevelName != "GarnorexLogo") {
            // Controls are rebuilt before the car is looked up, and SetVehicleControlSetting
            // destroys the previous scheme first.
            SetVehicleControlSetting(SaveManager.GetVehicleControlSetting());
            //Find the main in the stage (it can be null if designer added no car in the stage)
            GameObject main = GameObject.Find("MAIN");
            CarMain carMain = main != null ? main.GetComponent<CarMain>() : null;
            if (carMain != null) 
                carMain.startupCar = selectedCarIndex;
            

            skidmarkObject = GameObject.Find("Skidmarks");
            SetSkidmark(SaveManager.GetSkidmarkSetting());

            // With play mode off the scene runs without a race: checkpoints, traffic lights and
            // lap timers are switched off, and the scene must contain InGameCanvasGroup.
            if (GameManager.Instance.PlayMode == false) {
                GameObject checkPointList = GameObject.Find("CheckPointList");
                InGameMenuManager inGameMenuManager = GameObject.Find("InGameCanvasGroup").GetComponent<InGameMenuManager>();
                if (checkPointList != null)
                    checkPointList.SetActive(false);
                inGameMenuManager.DeactivateTrafficLights();
                inGameMenuManager.DisableTimerLapIndicators();
            }
        } else {
            GameManager.Instance.PlayMode = true;

            // Menu scenes keep no control scheme, so every child of this object is removed.
            foreach (Transform child in instance.transform) {
                Destroy(child.gameObject);
            }
        }
    }

    void Update() {

        if (Input.GetKeyDown(KeyCode.Escape)) {

            // In menu scenes the state picks the back action; in gameplay scenes only states 4, 5
            // and 8 respond, by opening the pause menu, resuming, or returning to the main menu.
            if (Application.loadedLevelName == "MainMenu" || Application.loadedLevelName == "GarnorexLogo") {
                switch (state) {
                    case GameState.StartMenu:
                        PopUpManager.Instance.ActivateQuitPopUp();
                        break;
                    case GameState.Customization:
                        GameObject mainMenuCanvasGroup = GameObject.Find("MenuCanvas/MainMenuCanvasGroup");
                        // Leaving customization returns to the vehicle menu and then discards
                        // unsaved changes.
                        mainMenuCanvasGroup.GetComponent<MenuManager>().GoToVehicleMenu();
                        mainMenuCanvasGroup.transform.Find("CustomizationMenu").GetComponent<VehicleCustomization>().GoBackWithoutSaving();
                        break;
                    case 2:
                        GameObject.Find("MenuCanvas/MainMenuCanvasGroup").GetComponent<MenuManager>().GoToVehicleMenu();
                        break;
                    case GameState.TopMenu:
                        GameObject.Find("MenuCanvas/TopMenuCanvasGroup").GetComponent<TopMenuManager>().UnloadTopMenu();
                        break;
                    case GameState.PopUp:
                        PopUpManager.Instance.CancelPopUp();
                        break;
                    case GameState.LevelMenu:
                        GameObject.Find("MenuCanvas/TopMenuCanvasGroup").GetComponent<TopMenuManager>().UnloadTopMenu();
                        break;
                    default:break;

                }
            } else if (state == GameState.Countdown) {
                GameObject.Find("MenuCanvas/InGameCanvasGroup").GetComponent<InGameMenuManager>().GoToPauseMenu();
            } else if (state == GameState.Pause) {
                GameObject.Find("MenuCanvas/InGameCanvasGroup").GetComponent<InGameMenuManager>().GoBackToTheGame();
            } else if (state == GameState.Finish) {
                GameObject.Find("MenuCanvas/InGameCanvasGroup").GetComponent<InGameMenuManager>().LoadMainMenu();
            }
        }
    }

    public static void SetLevelName(string levelName) { levelNameCur = levelName; }


    public static void SetSkidmark(bool condition) {
        // Scenes without a Skidmarks object leave a null reference, so the call does nothing
        // there.
        if (instance.skidmarkObject != null)
            instance.skidmarkObject.GetComponent<Skidmarks>().enabled = condition;
    }

    public void SetHandBrake(bool condition) {
        handBrakeSetting = condition;

        if (Application.loadedLevelName != "MainMenu" && Application.loadedLevelName != "GarnorexLogo") {
            // Expects the control scheme to be child 0 and to have a HandBrake child.
            transform.GetChild(0).Find("HandBrake").GetComponent<UnitySampleAssets.CrossPlatformInput.ButtonHandlerHandBrake>().BrakeSettings = handBrakeSetting;
        }
    }

    public static void SetVehicleControlSetting(int index) {
        GameManager.Instance.handBrakeSetting=SaveManager.GetHandBrakeSetting();
        vehicleControlOption = index;
        //Destroy the GameObject first
        foreach(Transform child in instance.transform){
            // Destroy takes effect at the end of the frame, so the old scheme and the new one are
            // both children until then.
            Destroy(child.gameObject);
        }

        if (Application.loadedLevelName != "MainMenu" && Application.loadedLevelName != "GarnorexLogo") {
            //Instantiate the new control scheme
            Transform control;
            // 0 selects arrow controls, 1 the steering wheel, and any other value tilt.
            if (index == 0)
                control = Instantiate(instance.ArrowCarControl, new Vector2(0, 0), Quaternion.identity) as Transform;
            else if (index == 1)
                control = Instantiate(instance.SteeringCarControl, new Vector2(0, 0), Quaternion.identity) as Transform;
            else
                control = Instantiate(instance.TiltCarControl, new Vector2(0, 0), Quaternion.identity) as Transform;

            // Passing false keeps the prefab's local position, rotation and scale under this
            // object rather than its world placement.
            control.SetParent(instance.transform, false);
            // Every control prefab needs a HandBrake child holding ButtonHandlerHandBrake for this
            // to succeed.
            control.Find("HandBrake").GetComponent<UnitySampleAssets.CrossPlatformInput.ButtonHandlerHandBrake>().BrakeSettings = Instance.handBrakeSetting;
        }
    }

    //Callback event for preventing play menus in Multi Player Mode
    public bool PlayMode {
        get { return playMode; }
        set { playMode = value;}
    }

    public static string GetLevelName() { return levelNameCur; }

    public int State {
        get { return state; }
        set { state = value;}
    }
    public static void SetCarIndex(int index) { selectedCarIndex = index; }
    public static int GetCarIndex() { return selectedCarIndex; }

    // Values of State, as in the table at the top.
    public static class GameState {
        public const int StartMenu = 0;
        public const int Customization = 1;
        public const int TopMenu = 3;
        public const int Countdown = 4;
        public const int Pause = 5;
        public const int PopUp = 6;
        public const int LevelMenu = 7;
        public const int Finish = 8;
    }

}
