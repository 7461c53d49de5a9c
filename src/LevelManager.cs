/*
 * Runs the main-menu level picker. The Level components under this object form a list that
 * NextLevel and PrevLevel step through with wrap-around, and each step refreshes the image, name,
 * best score, price and lock state. The level's GameObject name is the key for its saved score and
 * unlock value and is also the scene to load. A locked level sends a buy request to the popup,
 * whose confirmation event unlocks it, while an unlocked one saves the player's choices and loads
 * its scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

    public Image levelImage;
    public Image levelOutlineImage;

    public Text levelNameText;
    public Text levelHighestScoreText;
    public Text rightSideButtonText;
    public Toggle raceModeToggle;
    public Toggle freeModeToggle;

    private Level[] levelList;
    MenuManager menuManager;

    private int levelIndexCur;
    private Level level;

    void Start() 
    {
        // Subscribed once per component lifetime; the handler ignores any menu type other than
        // Levels.
        PopUpManager.Instance.OnConfirmationClicked += CheckoutLevelPurchase;
    }

    void OnEnable () 
    {
        // Re-read on every enable, so the saved last-played index must be a valid index into this
        // list.
        levelList = gameObject.GetComponentsInChildren<Level>();

        levelIndexCur = SaveManager.GetLastPlayedLevel();

        menuManager = GameObject.Find("MainMenuCanvasGroup").GetComponent<MenuManager>();

        InitLevelDetails();
    }

    public void NextLevel()
    {

        AudioManager.Instance.playClickEffect();

        // Wraps forward: with 4 levels, index 3 goes to 0.
        if (levelIndexCur < levelList.Length - 1)
        {

            levelIndexCur++;

        }
        else
        {

            levelIndexCur = 0;

        }

        InitLevelDetails();

    }

    public void ChangePlayMode() {

        // The free-mode check runs last, so it wins if both toggles are on, and if neither is on
        // PlayMode keeps its previous value.
        if (raceModeToggle.isOn) {
            GameManager.Instance.PlayMode = true;
        }

        if (freeModeToggle.isOn)
        {
            GameManager.Instance.PlayMode = false;
        }

    }

    public void PrevLevel()
    {

        AudioManager.Instance.playClickEffect();

        if (levelIndexCur > 0)
        {

            levelIndexCur--;

        }
        else
        {

            // Wraps backward: with 4 levels, index 0 goes to 3.
            levelIndexCur = levelList.Length - 1;

        }

        InitLevelDetails();

    }

    private void InitLevelDetails()
    {

        level = levelList[levelIndexCur];

        //Set Level Image
        levelImage.sprite = level.levelImageSprite;

        //Set Outline Image of the level
        levelOutlineImage.sprite = level.levelOutlineSprite;

        //Set Level Name Text
        levelNameText.text = level.levelName;

        //Set Level Highest Score Text

        level.LevelHighestScore = SaveManager.GetLevelScore(level.transform.name);
        // The best score is read using the GameObject name as key, not levelName, and is kept on
        // the Level.
        levelHighestScoreText.text = string.Format("{0:#,0}", level.LevelHighestScore);

        GameManager.SetLevelName(level.levelName);

        menuManager.SetCoinsToUnlock(level.levelPrice);

        // A locked level shows the lock item, hides both mode toggles and sets the button to BUY;
        // an unlocked one shows the toggles and sets GO!.
        ShowItemLock(isLevelLocked());
        SetRightSideButtonText(isLevelLocked());

    }

    public void CheckoutLevelPurchase(int menuType) {

        if (menuType == (int)MenuType.Levels)
        {
            // Checkout runs before the unlock is saved; the button text is then recomputed from
            // the saved value, turning BUY into GO!.
            PopUpManager.Instance.Checkout(level.levelPrice);
            UnlockLevel();
            GarnorexGoogleAnalytics.Instance.LogEvent("In-Game Store", "Level Purchase", level.transform.name, level.levelPrice);

            SetRightSideButtonText(isLevelLocked());
        }

    }

    private void UnlockLevel() {

        SaveManager.SaveUnlockValue(level.transform.name, 1);

        ShowItemLock(false);
    }

    private void ShowItemLock(bool condition)
    {
        menuManager.ActivateTheLockItem(condition);

        raceModeToggle.transform.gameObject.SetActive(!condition);
        freeModeToggle.transform.gameObject.SetActive(!condition);
    }

    private void SetRightSideButtonText(bool condition)
    {
        if (condition)
        {
            rightSideButtonText.text = "BUY";
        }
        else
        {
            rightSideButtonText.text = "GO!";
        }
    }

    /// <summary>
    /// True while the saved unlock value is not 1.
    /// </summary>
    private bool isLevelLocked()
    {
        if (SaveManager.GetUnlockValue(level.transform.name) == 1)
        {

            return false;
        }

        return true;

    }

    public void ChooseOrBuyLevel()
    {

        AudioManager.Instance.playClickEffect();

        if (!isLevelLocked())
        {

            StartTheGame();

        }
        else
        {

            PopUpManager.Instance.BuyAction(level.levelPrice, "Level");


        }

    }

    private void StartTheGame()
    {

        // Saves vehicle and level index before loading, so OnEnable can restore this level next
        // time. The scene is loaded by the level object's name, which must match a scene name.
        SaveManager.SaveLastPlayedVehicle(GameManager.selectedCarIndex);
        SaveManager.SaveLastPlayedLevel(levelIndexCur);

        LoadingScreen.Instance.ShowLoadingScreenOfTheGame();
        GameManager.Instance.State = GameManager.GameState.Countdown;
        Application.LoadLevel(level.transform.name);
    }
}
