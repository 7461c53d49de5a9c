/*
 * Counts laps over checkpoints taken from this object's children. When the race ends, it turns
 * finish time and drift score into a final score and coins, shows the game-over menu, saves
 * results and reports the best score. Start numbers the checkpoints, links the HUD menu manager,
 * timer and finish camera, and polls for the tagged vehicle to get its drift calculator.
 * IncreaseTheLap advances the count and calls EndOfTheGame once the count passes lapCount, which
 * starts the WaitAtTheFinishLine coroutine. The static Instance is set in Awake, and the wrong-way
 * fade, previous-checkpoint and arrow methods are public for use during the race.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class LapEngine : MonoBehaviour
{
    public bool notLoop;

    private int rightCheckpoint;
    /// <summary>
    /// Index into checkPointArrayList read by GetPrevCheckPointLocation and
    /// GetPrevCheckPointRotation. Start sets it to the last child, so at least one checkpoint child
    /// is required.
    /// </summary>
    private int wrongWayCheckPoint;
    private int correctWayCheckPoint;

    public int lapCount = 1;
    /// <summary>
    /// Starts at 0; IncreaseTheLap ends the race once it exceeds lapCount.
    /// </summary>
    private int curLap;
    /// <summary>
    /// Compared directly with lapTimer.GetCurrentTime(), so finishing under it gives a positive
    /// timeSaved.
    /// </summary>
    public int approxFinishTime = 2;

    public int lapCoinMultiplier = 1;

    //Game Over Scene Variables
    private ObscuredFloat driftTimeBonus;
    private ObscuredFloat finalDriftScore;
    private ObscuredFloat timeSaved;
    private ObscuredFloat finalScore;
    private ObscuredInt coinCount;
    private ObscuredInt driftCoin = 0;
    private ObscuredInt timeCoin = 0;
    /// <summary>
    /// timeBonusMultiplier turns timeSaved into driftTimeBonus, and coinPercentageDivider divides
    /// both the drift score and the time bonus into coins.
    /// </summary>
    private int timeBonusMultiplier = 431;
    private float coinPercentageDivider = 3.36f;

    private List<Transform> checkPointArrayList;

    //Coin Managers
    InGameMenuManager inGameMenuManager;

    DriftCalculation driftCalculation;

    //CheckPoint
    Timer lapTimer;

    //Finish Camera
    FinishCamera finishCamera;

    //Colors for wrong way texts opacity settings
    Color32 redZeroOp = new Color32(255, 0, 0, 0);
    /// <summary>
    /// Fully transparent colours used to hide the wrong-way image and its text after the fade.
    /// </summary>
    Color32 zeroOp = new Color32(0, 0, 0, 0);

    //Singleton implementation
    private static LapEngine instance = null;
    public static LapEngine Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // Each LapEngine that wakes overwrites Instance, so the most recent one is the one other
        // code reaches.
        instance = this;
    }

    void Start()
    {
        inGameMenuManager = GameObject.Find("InGameCanvasGroup").GetComponent<InGameMenuManager>();
        lapTimer = GameObject.Find("InGameCanvasGroup").GetComponent<Timer>();
        finishCamera = GameObject.Find("FinishCamera").GetComponent<FinishCamera>();

        //Disable Finish Camera
        finishCamera.gameObject.GetComponent<Camera>().enabled = false;
        finishCamera.enabled = false;

        checkPointArrayList = new List<Transform>();

        // Checkpoint ids follow child order in the hierarchy, so reordering the children changes
        // which checkpoint is id 0.
        for (int i = 0; i < transform.childCount; i++)
        {
            checkPointArrayList.Add(transform.GetChild(i));
            transform.GetChild(i).GetComponent<CheckPoint>().CheckPointId = i;
        }
        rightCheckpoint = 0;
        correctWayCheckPoint = 0;

        // With three checkpoints this is 2; with none it would be -1.
        wrongWayCheckPoint = checkPointArrayList.Count - 1;

        curLap = 0;

        inGameMenuManager.LapCountText.text = "Laps: 0/" + lapCount;

        // The vehicle may appear after Start, so driftCalculation is filled in later by polling,
        // and EndOfTheGame needs it to be set by then.
        StartCoroutine(FindVehicleObject());
    }

    public void IncreaseTheLap()
    {

        curLap += 1;

        // The first increment enables the FinishCamera script, while its Camera component stays
        // disabled until CameraSettingsAtTheFinishLine.
        if (curLap == 1)
        {

            finishCamera.enabled = true;

        }

        // With lapCount 3, calls one to three set the text from Laps: 1/3 to Laps: 3/3, and the
        // fourth call ends the game, so lapCount + 1 increments are needed to finish.
        if (curLap <= lapCount)
        {

            inGameMenuManager.LapCountText.text = "Laps: " + curLap + "/" + lapCount;

        }
        else
        {

            EndOfTheGame();

        }

    }

    public void EndOfTheGame()
    {

        // Runs before the coroutine reads GetDriftScoreTotal, and the timer is marked finished
        // before GetCurrentTime is read there.
        driftCalculation.FinishDriftSuccesfully();

        lapTimer.SetIsGameFinished(true);
        CameraSettingsAtTheFinishLine();

        StartCoroutine(WaitAtTheFinishLine());

    }

    IEnumerator WaitAtTheFinishLine()
    {

        inGameMenuManager.DriftText.enabled = false;
        inGameMenuManager.DriftMultiplierText.enabled = false;


        float lapTotalTime = lapTimer.GetCurrentTime();

        // With approxFinishTime 60, a lap of 70 gives -10, which becomes 0. A lap of 90 gives -30,
        // which becomes (-30 + 20) * 3 = -30, and a lap of 50 keeps 10. So the first 20 over
        // target cost nothing and each unit beyond costs three.
        timeSaved = approxFinishTime - lapTotalTime;

        if (timeSaved < -20)
        {

            timeSaved = (timeSaved + 20) * 3;

        }
        else if (timeSaved < 0)
        {
            timeSaved = 0;
        }

        // driftTimeBonus can be negative: a timeSaved of -30 gives -12930, which lowers finalScore
        // before finalScore is floored at 0.
        driftTimeBonus = timeSaved * timeBonusMultiplier;
        finalDriftScore = driftCalculation.GetDriftScoreTotal();
        finalScore = Mathf.CeilToInt(finalDriftScore + driftTimeBonus);

        if (finalScore < 0)
        {

            finalScore = 0;

        }

        // Coins are computed from the unclamped parts. A drift score of 1000 with multiplier 1
        // gives ceil(297.6) = 298, and a bonus of -12930 gives ceil(-3848.2) = -3848. Only
        // driftCoin is floored at 0, so the sum can go negative and is then floored at 0.
        driftCoin = Mathf.CeilToInt(finalDriftScore / coinPercentageDivider * lapCoinMultiplier);
        timeCoin = Mathf.CeilToInt(driftTimeBonus / coinPercentageDivider * lapCoinMultiplier);

        if (driftCoin < 0)
        {

            driftCoin = 0;

        }

        coinCount = driftCoin + timeCoin;

        if (coinCount < 0)
        {

            coinCount = 0;

        }

        // Sends the lap time multiplied by 1000, then one event per customization slot and one
        // with a combined tag; items 2, 0 and 5 build the tag -2-0-5-.
        GarnorexGoogleAnalytics.Instance.LogTiming("Lap Completion", (long)(lapTotalTime * 1000), "Played Level: " + Application.loadedLevelName, "Vehicle " + GameManager.GetCarIndex());
        string customizationTag = string.Empty;
        int[] customizationItems = driftCalculation.transform.GetComponent<VehicleFeature>().CustomizationItemIndexes;

        for (int i = 0; i < customizationItems.Length; i++) {

            customizationTag = customizationTag + '-' + customizationItems[i];
            GarnorexGoogleAnalytics.Instance.LogEvent("Lap Completion(Cust)", "Cust-" + i + "--" + customizationItems[i], 
                "Vehicle " + GameManager.GetCarIndex(), 1
            );
        }
        customizationTag += '-';
        GarnorexGoogleAnalytics.Instance.LogEvent("Lap Completion", "Played Vehicle: " + GameManager.GetCarIndex(), 
            "Customization" + customizationTag, 1
        );
        // The final coin total is sent as this event's value.
        GarnorexGoogleAnalytics.Instance.LogEvent("Lap Completion", "Played Level: " + Application.loadedLevelName, "Vehicle " + GameManager.GetCarIndex(), (int)coinCount);

        // This wait uses scaled time and happens before ShowGameOverInterstitial freezes time, so
        // it completes normally.
        yield return new WaitForSeconds(1.4f);

        ObscuredFloat oldHighestScore = SaveManager.GetLevelScore(Application.loadedLevelName);
        // GameOverVisuals shows the old best and hides the new-best panel, and SetHighestScore
        // then overwrites both when the best is beaten. Calling them in the other order would hide
        // a new record.
        GameOverVisuals(oldHighestScore);

        AudioManager.Instance.playBuyItem();
        // Started just before the interstitial freezes time; AddCoinWithWait waits on real time,
        // so the coins are still added half a second later.
        StartCoroutine(AddCoinWithWait());
        inGameMenuManager.ShowGameOverInterstitial();

        SetHighestScore(finalScore, oldHighestScore);

    }

    private void GameOverVisuals(ObscuredFloat oldHighestScore)
    {

        inGameMenuManager.LevelNameText.text = GameManager.GetLevelName();

        inGameMenuManager.ScoreText.text = string.Format("{0:0,0}", finalScore);

        // The coin label is only rewritten when the multiplier is above 1; a multiplier of 2 shows
        // Coins(x2).
        if (lapCoinMultiplier > 1)
        {

            inGameMenuManager.GameOverScenerEarnedCoins.text = string.Format("Coins(x{0:G})", lapCoinMultiplier);
        }

        inGameMenuManager.FinalCoinText.text = string.Format("{0:0,0}", coinCount);

        inGameMenuManager.FinalDriftScoreText.text = string.Format("{0:0,0}", finalDriftScore);

        inGameMenuManager.FinalTimeBonusText.text = string.Format("{0:0,0}", driftTimeBonus);

        inGameMenuManager.FinalFinishTime.text = lapTimer.GetTimer();

        //Set The Highest Score In Game Over Scene
        inGameMenuManager.HighestScoreText.text = string.Format("{0:#,0}", oldHighestScore);

        inGameMenuManager.NewTextPanel.SetActive(false);
        inGameMenuManager.GoToGameOverMenu();

    }

    IEnumerator AddCoinWithWait()
    {
        float startTime = Time.realtimeSinceStartup;

        // Time.realtimeSinceStartup ignores timeScale, so this half-second wait still ends while
        // time is frozen at 1e-08.
        while (Time.realtimeSinceStartup < startTime + 0.5f)
        {
            yield return null;
        }

        SaveManager.AddCoins(coinCount);

    }

    public void SetHighestScore(float score, float oldHighestScore) {

        // Only a strictly higher score counts; an equal or lower one pushes the old best to the
        // leaderboard instead.
        if (score > oldHighestScore)
        {
            // A saved best of exactly 0 is taken as the level's first completion, so the played
            // level count rises once.
            if (oldHighestScore == 0f)
            {

                SaveManager.IncreasePlayedLevelCount();
            }

            // The else-if chain unlocks one achievement per call, the highest tier reached, so
            // 12000 unlocks 11 but not 10.
            if (score >= 30000)
            {

                GooglePlayServices.Instance.UnlockAchievement(12);

            }
            else if (score >= 10000)
            {

                GooglePlayServices.Instance.UnlockAchievement(11);

            }
            else if (score >= 2500)
            {

                GooglePlayServices.Instance.UnlockAchievement(10);

            }

            // The score is stored in LevelHighestScore before SetLevelScore runs, and
            // SetLevelScore is given only the level name.
            SaveManager.LevelHighestScore = score;

            GooglePlayServices.Instance.PushScoreToLeaderBoard(Application.loadedLevelName, score);

            inGameMenuManager.HighestScoreText.text = string.Format("{0:#,0}", score);
            inGameMenuManager.NewTextPanel.SetActive(true);
            SaveManager.SetLevelScore(Application.loadedLevelName);

        }
        else
        {
            GooglePlayServices.Instance.PushScoreToLeaderBoard(Application.loadedLevelName, oldHighestScore);
        }
    }

    public void CameraSettingsAtTheFinishLine() {

        // Camera.main is the enabled camera tagged MainCamera; it is switched off so that only the
        // finish camera renders.
        Camera.main.enabled = false;

        finishCamera.gameObject.GetComponent<Camera>().enabled = true;

    }

    public IEnumerator BeginFadeOfWrongWay()
    {

        inGameMenuManager.WrongWayImage.gameObject.SetActive(true);
        
        // Fades alpha toward 1 over about one second, and after two seconds the image and its text
        // are made transparent again. The fade is started rather than yielded on, so both run side
        // by side.
        StartCoroutine(SetFadeValues(1f, 1f));
        yield return new WaitForSeconds(2f);

        inGameMenuManager.WrongWayImage.color = redZeroOp;
        inGameMenuManager.WrongWayImage.gameObject.GetComponentInChildren<Text>().color = zeroOp;

    }

    public Vector3 GetPrevCheckPointLocation()
    {

        // Throws if wrongWayCheckPoint is outside the list, for example -1 when there are no
        // checkpoints.
        return checkPointArrayList[wrongWayCheckPoint].position;

    }

    public Quaternion GetPrevCheckPointRotation()
    {

        return checkPointArrayList[wrongWayCheckPoint].rotation;

    }

    IEnumerator SetFadeValues(float finalValue, float timeInterval)
    {

        inGameMenuManager.WrongWayImage.gameObject.GetComponentInChildren<Text>().color = Color.white;
        inGameMenuManager.WrongWayImage.color = redZeroOp;

        // Each frame lerps the current alpha toward finalValue by a growing fraction i, so alpha
        // approaches the target faster than linearly. With timeInterval 1 at 60 fps, i grows by
        // about 0.0167 per frame. Because i follows scaled deltaTime, the fade stalls while time
        // is frozen.
        for (float i = 0; i < 1; i += Time.deltaTime / timeInterval)
        {

            inGameMenuManager.WrongWayImage.color = new Color(inGameMenuManager.WrongWayImage.color.r, inGameMenuManager.WrongWayImage.color.g, 
                inGameMenuManager.WrongWayImage.color.b, Mathf.Lerp(inGameMenuManager.WrongWayImage.color.a, finalValue, i));

            yield return null;

        }

    }

    IEnumerator FindVehicleObject()
    {

        // Calls FindGameObjectWithTag every frame until an object tagged Vehicle exists.
        while (GameObject.FindGameObjectWithTag("Vehicle") == null)
        {

            yield return null;

        }

        driftCalculation = GameObject.FindGameObjectWithTag("Vehicle").GetComponent<DriftCalculation>();

    }

    public void ActivateArrows(int checkPointId)
    {
        // GetComponentsInChildren with true includes inactive children and the checkpoint's own
        // transform, so the checkpoint object itself is activated along with its arrows.
        foreach (Transform child in checkPointArrayList[checkPointId].GetComponentsInChildren<Transform>(true)) 
        {

            child.gameObject.SetActive(true);

        }
    }

    public void DeActivateArrows(int checkPointId)
    {
        // The list includes the checkpoint's own transform, so this deactivates the checkpoint
        // object itself as well as its arrows.
        foreach (Transform child in checkPointArrayList[checkPointId].GetComponentsInChildren<Transform>(true))
        {

            child.gameObject.SetActive(false);

        }
    }

    //  GETTERS SETTERS
    public List<Transform> CheckPointArrayList
    {
        get
        {
            return checkPointArrayList;
        }

        set
        {
            checkPointArrayList = value;
        }
    }

    public bool NotLoop
    {
        get
        {
            return notLoop;
        }

        set
        {
            notLoop = value;
        }
    }

    public int RightCheckpoint
    {
        get
        {
            return rightCheckpoint;
        }

        set
        {
            rightCheckpoint = value;
        }
    }

    public int WrongWayCheckPoint
    {
        get
        {
            return wrongWayCheckPoint;
        }

        set
        {
            wrongWayCheckPoint = value;
        }
    }

    public int CurLap
    {
        get
        {
            return curLap;
        }

        set
        {
            curLap = value;
        }
    }

    public int CorrectWayCheckPoint
    {
        get
        {
            return correctWayCheckPoint;
        }

        set
        {
            correctWayCheckPoint = value;
        }
    }
}
