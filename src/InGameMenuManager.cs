/*
 * Drives the in-race HUD and the pause and game-over menus. Awake caches UI elements by hierarchy
 * path and hides every menu, and FixedUpdate refreshes speed and gear from the vehicle. The public
 * methods switch between play, pause and finish. Pausing and the game-over interstitial freeze
 * play by setting Time.timeScale to 1e-08, and resuming or loading a scene sets it back to 1. The
 * vehicle audio manager is found by a polling coroutine, so methods that mute or unmute vehicle
 * sound rely on it having been found. LapEngine fills the game-over texts through the properties
 * at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class InGameMenuManager : MonoBehaviour {

    //canvas Groups
    public GameObject gameOverMenu;
    public GameObject pauseMenu;
    /// <summary>
    /// Found by name in Awake while it is still active, then deactivated. GameObject.Find only
    /// returns active objects, so this cached reference is what lets GoToPauseMenu and
    /// GoToGameOverMenu show it again later.
    /// </summary>
    private GameObject topMenuCanvasGroup;
    /// <summary>
    /// Holds the two inspector-assigned menus so DisableAllInGameMenus can hide both in one loop;
    /// both fields must be assigned or that loop throws.
    /// </summary>
    private List<GameObject> menuList;


    //Texts
    private Text speedIndicatorText;
    private Text gearIndicatorText;

    private Text scoreText;
    private Text finalTimeBonusText;
    private Text finalDriftScoreText;
    private Text highestScoreText;
    private Text gameOverScenerEarnedCoins;
    private Text finalCoinText;
    private Text finalFinishTime;
    private Text levelNameText;
    private Text driftText;
    private Text driftMultiplierText;


    //Panels
    private GameObject newTextPanel;

    //Misc
    private GameObject trafficLights;
    /// <summary>
    /// Its height is set to 100 by DisableTimerLapIndicators once the lap and timer panels inside
    /// it are hidden.
    /// </summary>
    private RectTransform indicatorGroup;

    //Lap Count & timer Text
    private Text lapCountText;
    private Text timerText;

    //Wrong Way constants
    private Image wrongWayImage;


    //Audio Managers
    VehicleAudioManager vehicleAudioManager;

    //CarMainScript
    CarMain carMain;

    /// <summary>
    /// Every transform.Find path here is relative to this object. If a child is renamed or moved,
    /// Find returns null and the chained GetComponent throws, so the hierarchy and these strings
    /// must change together. Awake runs before any Start in the scene, which is what lets
    /// LapEngine.Start write to LapCountText.
    /// </summary>
    private void Awake()
    {
        //Adding Menus to List
        menuList = new List<GameObject>();

        menuList.Add(pauseMenu);
        menuList.Add(gameOverMenu);



        //Speed && Gear indicator objects
        speedIndicatorText = transform.Find("InGameCanvas/DisplayPanel/SpeedIndicator").GetComponent<Text>();
        gearIndicatorText = transform.Find("InGameCanvas/DisplayPanel/GearIndicator").GetComponent<Text>();

        //Indicator objects for some disable conditions
        indicatorGroup = transform.Find("InGameCanvas/IndicatorGroup").GetComponent<RectTransform>();
        trafficLights = transform.Find("InGameCanvas/TrafficLight").gameObject;

        // Unlike transform.Find, this searches the whole scene and only among active objects, so
        // TopMenuCanvasGroup must be active when this Awake runs.
        topMenuCanvasGroup = GameObject.Find("TopMenuCanvasGroup");
        // CarMain is read on every FixedUpdate, so an object named MAIN carrying CarMain must
        // already exist when this Awake runs.
        carMain = GameObject.Find("MAIN").GetComponent<CarMain>();

        //Drift Indicators
        driftText = transform.Find("InGameCanvas/DriftPanel/DriftText").GetComponent<Text>();
        driftMultiplierText = transform.Find("InGameCanvas/DriftPanel/DriftTextMultiplier").GetComponent<Text>();


        //Final Game Over Scores 
        finalTimeBonusText = transform.Find("GameOverMenu/DetailsPanel/LeftPanel/FinalTimeBonusPanel/FinalTimeBonusText").GetComponent<Text>();
        levelNameText = transform.Find("GameOverMenu/LevelHeader/LevelNameText").GetComponent<Text>();
        scoreText = transform.Find("GameOverMenu/ScorePanel/FinalScorePanel/FinalScoreText").GetComponent<Text>();
        finalCoinText = transform.Find("GameOverMenu/ScorePanel/FinalCashPanel/MoneyContainer/FinalCoinText").GetComponent<Text>();
        finalDriftScoreText = transform.Find("GameOverMenu/DetailsPanel/LeftPanel/FinalDriftScorePanel/FinalDriftScoreText").GetComponent<Text>();
        finalFinishTime = transform.Find("GameOverMenu/DetailsPanel/LeftPanel/FinalFinishTotalTime/FinalFinishTimeText").GetComponent<Text>();
        highestScoreText = transform.Find("GameOverMenu/ScorePanel/BestPanel/BestScorePanel/BestScoreText").GetComponent<Text>();
        newTextPanel = transform.Find("GameOverMenu/ScorePanel/BestPanel/NewPanel").gameObject;

        //Wrong way image
        wrongWayImage = transform.Find("InGameCanvas/WrongWayImage").GetComponent<Image>();

        //Earned earned coins with multiplication in game over 
        gameOverScenerEarnedCoins = transform.Find("GameOverMenu/ScorePanel/FinalCashPanel/CoinHeading").GetComponent<Text>();

        //lap counter & timer text
        lapCountText = transform.Find("InGameCanvas/IndicatorGroup/LapPanel/LapText").GetComponent<Text>();

        timerText = transform.Find("InGameCanvas/IndicatorGroup/TimerPanel/TimerText").GetComponent<Text>();

        // The coroutine keeps polling until the vehicle audio list exists, which may be after
        // Awake has finished.
        StartCoroutine("FindVehicleAudioManager");

        SaveManager.LoadVehicleControlSetting();

        // Hides both menus and the top menu group, then makes the GameManager canvas group fully
        // visible, so the race starts with only the HUD showing.
        DisableAllInGameMenus();
        GameManager.Instance.transform.GetComponent<CanvasGroup>().alpha = 1f;

    }

    /// <summary>
    /// Multiplies SpeedMS by 3.6, floors it, then drops the sign, so reversing never shows a minus.
    /// For example, 27.9 gives 100.44 and shows 100, while -5.5 gives -19.8, floors to -20 and
    /// shows 20.
    /// </summary>
    private void FixedUpdate()
    {
        //Indicator updates 
        speedIndicatorText.text = Mathf.Abs(Mathf.FloorToInt(carMain.SpeedMS * 3.6f)).ToString();
        gearIndicatorText.text = carMain.carGear;
    }

    /// <summary>
    /// Hides the lap and timer panels, which are the parents of their texts, and sets the indicator
    /// group's height to 100 while keeping its width.
    /// </summary>
    public void DisableTimerLapIndicators() {

        lapCountText.transform.parent.gameObject.SetActive(false);
        timerText.transform.parent.gameObject.SetActive(false);
        indicatorGroup.sizeDelta = new Vector2(indicatorGroup.sizeDelta.x, 100f);
    }

    private void DisableAllInGameMenus() {

        // Deactivates each registered menu; the top menu group is not in menuList, so it is hidden
        // separately below.
        for (int i = 0; i < menuList.Count; i++) {

            menuList[i].SetActive(false);
            
        }

        topMenuCanvasGroup.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the HUD canvas and sets the GameManager canvas group's alpha to match, 1 when
    /// shown and 0 when hidden. The canvas is looked up by path on each call rather than cached.
    /// </summary>
    private void SetActiveInGameVisuals(bool condition) {

        transform.Find("InGameCanvas").gameObject.SetActive(condition);

        if (condition) {

            GameManager.Instance.transform.GetComponent<CanvasGroup>().alpha = 1f;

        }
        else {

            GameManager.Instance.transform.GetComponent<CanvasGroup>().alpha = 0f;
        }

    }
    public void DeactivateTrafficLights() {

        // Skips the call when the reference is null.
        if (trafficLights != null) {

            trafficLights.SetActive(false);
        }
    }

    private IEnumerator FindVehicleAudioManager() {

        // Checks once per frame. Until the object exists, vehicleAudioManager stays null, so
        // pause, resume and the game-over interstitial depend on this loop having finished.
        while (GameObject.Find("VehicleAudioList") == null) {

            yield return null;
        }

        vehicleAudioManager = GameObject.Find("VehicleAudioList").GetComponent<VehicleAudioManager>();

        // Applies the current sound-effect setting as soon as the manager is found.
        vehicleAudioManager.VehicleSFXEnabler(AudioManager.Instance.audioEffectEnabled);
    }

    /// <summary>
    /// Shows the game-over menu and top group and sets the Finish state, but leaves timeScale
    /// alone. LapEngine calls ShowGameOverInterstitial separately to freeze play.
    /// </summary>
    public void GoToGameOverMenu() {

        gameOverMenu.SetActive(true);

        topMenuCanvasGroup.SetActive(true);

        GameManager.Instance.State = GameManager.GameState.Finish;

    }

    public void ShowGameOverInterstitial()
    {
        // Mutes vehicle sound before freezing time. At a timeScale near zero, waits on
        // WaitForSeconds or deltaTime stall, while waits based on real time still finish.
        vehicleAudioManager.VehicleSFXEnabler(false);
        Time.timeScale = 1e-08f;

        // This call passes 100, while the pause menu passes 20. The meaning of the argument is
        // decided inside GarnorexAds.
        GarnorexAds.ShowInterstitialAd(100);
    }

    /// <summary>
    /// Steps run in this order: vehicle SFX off, HUD and GameManager canvas hidden, pause menu and
    /// top group shown, state set to Pause, then time frozen before the interstitial call.
    /// </summary>
    public void GoToPauseMenu() {

        AudioManager.Instance.playClickEffect();
        vehicleAudioManager.VehicleSFXEnabler(false);
        SetActiveInGameVisuals(false);

        pauseMenu.SetActive(true);

        topMenuCanvasGroup.SetActive(true);

        GameManager.Instance.State = GameManager.GameState.Pause;

        Time.timeScale = 1e-08f;

        GarnorexAds.ShowInterstitialAd(20);

    }

    /// <summary>
    /// Undoes GoToPauseMenu. It restores vehicle sound from the saved effects setting rather than
    /// forcing it on, hides all menus, shows the HUD again and sets timeScale back to 1.
    /// </summary>
    public void GoBackToTheGame() {

        AudioManager.Instance.playClickEffect();
        vehicleAudioManager.VehicleSFXEnabler(AudioManager.Instance.audioEffectEnabled);
        DisableAllInGameMenus();
        SetActiveInGameVisuals(true);
        GameManager.Instance.State = GameManager.GameState.Countdown; //Countdown which actually equals to play since there is none
        Time.timeScale = 1f;
    }

    public void LoadCurrentLevel() {

        AudioManager.Instance.playClickEffect();
        // timeScale is global and persists across scene loads, so it is reset before loading.
        // Otherwise a reload started from the frozen pause or game-over menu would begin frozen.
        Time.timeScale = 1f;
        LoadingScreen.Instance.ShowLoadingScreenOfTheGame();
        GameManager.Instance.State = GameManager.GameState.Countdown; //Countdown which actually equals to play since there is none

        // Reloads the active scene by index, which rebuilds all scene objects, including lap and
        // score state.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void LoadMainMenu() {

        AudioManager.Instance.playClickEffect();
        Time.timeScale = 1f;
        LoadingScreen.Instance.ShowLoadingScreenOfTheGame();
        // Same timeScale reset and loading screen as LoadCurrentLevel, but sets the StartMenu
        // state and loads the scene named MainMenu.
        GameManager.Instance.State = GameManager.GameState.StartMenu;

        Application.LoadLevel("MainMenu");
    }

    //  getters setters
    
    public Text ScoreText
    {
        // These properties only expose the references cached in Awake; LapEngine writes lap count,
        // drift and game-over results through them.
        get
        {
            return scoreText;
        }

        set
        {
            scoreText = value;
        }
    }

    public Text FinalTimeBonusText
    {
        get
        {
            return finalTimeBonusText;
        }

        set
        {
            finalTimeBonusText = value;
        }
    }

    public Text FinalDriftScoreText
    {
        get
        {
            return finalDriftScoreText;
        }

        set
        {
            finalDriftScoreText = value;
        }
    }

    public Text HighestScoreText
    {
        get
        {
            return highestScoreText;
        }

        set
        {
            highestScoreText = value;
        }
    }

    public Text FinalCoinText
    {
        get
        {
            return finalCoinText;
        }

        set
        {
            finalCoinText = value;
        }
    }

    public Text FinalFinishTime
    {
        get
        {
            return finalFinishTime;
        }

        set
        {
            finalFinishTime = value;
        }
    }

    public GameObject NewTextPanel
    {
        get
        {
            return newTextPanel;
        }

        set
        {
            newTextPanel = value;
        }
    }

    public Text LevelNameText
    {
        get
        {
            return levelNameText;
        }

        set
        {
            levelNameText = value;
        }
    }

    public Text DriftText
    {
        get
        {
            return driftText;
        }

        set
        {
            driftText = value;
        }
    }

    public Text DriftMultiplierText
    {
        get
        {
            return driftMultiplierText;
        }

        set
        {
            driftMultiplierText = value;
        }
    }

    public Text GameOverScenerEarnedCoins
    {
        get
        {
            return gameOverScenerEarnedCoins;
        }

        set
        {
            gameOverScenerEarnedCoins = value;
        }
    }

    public Text LapCountText
    {
        get
        {
            return lapCountText;
        }

        set
        {
            lapCountText = value;
        }
    }

    public Image WrongWayImage
    {
        get
        {
            return wrongWayImage;
        }

        set
        {
            wrongWayImage = value;
        }
    }
}
