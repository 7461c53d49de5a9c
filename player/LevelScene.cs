// The race scenes: a track of checkpoints on the circle a car drives with the gas held and the
// wheel at half (radius 40 m, turning right), a barrier straight ahead of the start, the cars,
// cameras and the in-game canvas with its HUD, pause and game-over menus.
using UnityEngine;
using UnityEngine.UI;

public static class LevelScene {
    const float Radius = 40f;

    // Level01: a loop of 8 gates, 2 laps. Gate 0 (the line) lies just ahead of the start.
    public static void BuildLevel01() {
        Build(Vector3.zero, 0f, new float[] { 15, 60, 105, 150, 195, 240, 285, 330 }, 2, 25, 1, false);
    }

    // Level02: a sprint over three quarters of the circle: start line, 3 gates and the finish.
    public static void BuildLevel02() {
        Build(new Vector3(200f, 0f, 0f), 180f, new float[] { 15, 80, 145, 210, 275 }, 1, 12, 2, true);
    }

    // A point of the driven circle, angle degrees round from the start pose, with the heading there.
    static Vector3 OnTrack(Vector3 start, float yaw, float angle) {
        float a = angle * Mathf.Deg2Rad;
        return start + Quaternion.Euler(0f, yaw, 0f) * new Vector3(Radius - Radius * Mathf.Cos(a), 0f, Radius * Mathf.Sin(a));
    }

    static void Build(Vector3 start, float yaw, float[] gates, int laps, int approxFinishTime, int coinMultiplier, bool notLoop) {
        Shared.BuildServices();

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.transform.position = start + Quaternion.Euler(0f, yaw, 0f) * new Vector3(0f, 3f, -8f);
        mainCamera.transform.rotation = Quaternion.Euler(10f, yaw, 0f);

        GameObject finishCamera = new GameObject("FinishCamera");
        finishCamera.AddComponent<Camera>();
        // Off until LapEngine turns it on at the first crossing, when the chosen car is on.
        finishCamera.AddComponent<FinishCamera>().enabled = false;
        finishCamera.transform.position = OnTrack(start, yaw, gates[notLoop ? gates.Length - 1 : 0]) + new Vector3(0f, 6f, 0f);

        new GameObject("Skidmarks").AddComponent<Skidmarks>();

        GameObject main = new GameObject("MAIN");
        main.AddComponent<CarMain>();
        main.transform.position = start;
        main.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        // CarMain turns on the chosen car at start.
        Cars.Build(main.transform, 0).SetActive(false);
        Cars.Build(main.transform, 1).SetActive(false);

        GameObject list = new GameObject("CheckPointList");
        LapEngine lapEngine = list.AddComponent<LapEngine>();
        lapEngine.lapCount = laps;
        lapEngine.approxFinishTime = approxFinishTime;
        lapEngine.lapCoinMultiplier = coinMultiplier;
        lapEngine.notLoop = notLoop;
        for (int i = 0; i < gates.Length; i++) {
            // Gates across the track, 20 m wide, 4 m deep, facing the way to drive (the respawn
            // pose). Only the next gate (0) and the last passed one (the last) start active.
            GameObject gate = new GameObject("CheckPoint" + i);
            gate.transform.SetParent(list.transform, false);
            gate.transform.position = OnTrack(start, yaw, gates[i]);
            gate.transform.rotation = Quaternion.Euler(0f, yaw + gates[i], 0f);
            BoxCollider box = gate.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 2f, 0f);
            box.size = new Vector3(20f, 6f, 4f);
            gate.AddComponent<CheckPoint>();
            GameObject arrow = new GameObject("Arrow");
            arrow.transform.SetParent(gate.transform, false);
            arrow.transform.localPosition = new Vector3(0f, 4f, 0f);
            arrow.AddComponent<MeshFilter>().mesh = Cars.Box("Arrow", new Vector3(2f, 0.2f, 2f));
            arrow.AddComponent<MeshRenderer>();
            gate.SetActive(i == 0 || i == gates.Length - 1);
        }

        // A wall 70 m straight ahead of the start, well off the circle: driving straight hits it.
        GameObject barrier = new GameObject("Barrier");
        barrier.transform.position = start + Quaternion.Euler(0f, yaw, 0f) * new Vector3(0f, 1f, 70f);
        barrier.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        barrier.AddComponent<BoxCollider>().size = new Vector3(30f, 2f, 2f);
        // An island in the middle of the circle, 40 m off the racing line, on the tight circle
        // (radius 20 m) that full steering drives: a car drifting round hits it.
        GameObject island = new GameObject("Island");
        island.transform.position = start + Quaternion.Euler(0f, yaw, 0f) * new Vector3(Radius, 1f, 0f);
        island.AddComponent<BoxCollider>().size = new Vector3(10f, 2f, 10f);

        BuildCanvas(main);
    }

    static void BuildCanvas(GameObject main) {
        GameObject menuCanvas = UI.Obj("MenuCanvas", null);
        GameObject group = UI.Obj("InGameCanvasGroup", menuCanvas.transform);
        InGameMenuManager manager = group.AddComponent<InGameMenuManager>();
        group.AddComponent<Timer>();

        Transform canvas = UI.Screen("InGameCanvas", group.transform).transform;
        Transform display = UI.Obj("DisplayPanel", canvas).transform;
        UI.Text("SpeedIndicator", display, "0");
        UI.Text("GearIndicator", display, "N");
        GameObject indicators = UI.Obj("IndicatorGroup", canvas);
        indicators.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 200f);
        UI.Text("LapText", UI.Obj("LapPanel", indicators.transform).transform);
        UI.Text("TimerText", UI.Obj("TimerPanel", indicators.transform).transform, "00:00.00");
        UI.Text("TotalPointText", UI.Obj("DriftPointPanel", indicators.transform).transform, "Drift: 0").gameObject.tag = "TotalPoint";
        UI.Image("TrafficLight", canvas);
        Transform drift = UI.Obj("DriftPanel", canvas).transform;
        Text driftText = UI.Text("DriftText", drift);
        driftText.gameObject.tag = "DriftText";
        driftText.fontSize = 40;
        Text multiplier = UI.Text("DriftTextMultiplier", drift);
        multiplier.gameObject.tag = "DriftTextMultiplier";
        multiplier.fontSize = 30;
        GameObject wrongWay = UI.Screen("WrongWayImage", canvas, false);
        wrongWay.AddComponent<Image>().color = new Color(1f, 0f, 0f, 0f);
        UI.Text("Text", wrongWay.transform, "WRONG WAY").color = new Color(0f, 0f, 0f, 0f);
        UI.Button("PauseButton", canvas, manager.GoToPauseMenu, "II");
        Button reset = UI.Button("ResetButton", canvas, null, "RESET");
        foreach (Transform car in main.transform)
            reset.onClick.AddListener(car.GetComponent<VehicleProblemSolver>().SetCarToCheckPointPos);

        GameObject pause = UI.Screen("PauseMenu", group.transform);
        UI.Text("Title", pause.transform, "PAUSED");
        UI.Button("ResumeButton", pause.transform, manager.GoBackToTheGame, "RESUME");
        UI.Button("RestartButton", pause.transform, manager.LoadCurrentLevel, "RESTART");
        UI.Button("MainMenuButton", pause.transform, manager.LoadMainMenu, "MAIN MENU");
        manager.pauseMenu = pause;

        GameObject over = UI.Screen("GameOverMenu", group.transform);
        UI.Text("LevelNameText", UI.Obj("LevelHeader", over.transform).transform);
        Transform score = UI.Obj("ScorePanel", over.transform).transform;
        UI.Text("FinalScoreText", UI.Obj("FinalScorePanel", score).transform);
        Transform cash = UI.Obj("FinalCashPanel", score).transform;
        UI.Text("CoinHeading", cash, "Coins");
        UI.Text("FinalCoinText", UI.Obj("MoneyContainer", cash).transform);
        Transform best = UI.Obj("BestPanel", score).transform;
        UI.Text("BestScoreText", UI.Obj("BestScorePanel", best).transform);
        UI.Text("Text", UI.Obj("NewPanel", best).transform, "NEW");
        Transform details = UI.Obj("LeftPanel", UI.Obj("DetailsPanel", over.transform).transform).transform;
        UI.Text("FinalDriftScoreText", UI.Obj("FinalDriftScorePanel", details).transform);
        UI.Text("FinalTimeBonusText", UI.Obj("FinalTimeBonusPanel", details).transform);
        UI.Text("FinalFinishTimeText", UI.Obj("FinalFinishTotalTime", details).transform);
        UI.Button("MainMenuButton", over.transform, manager.LoadMainMenu, "MAIN MENU");
        UI.Button("RestartButton", over.transform, manager.LoadCurrentLevel, "RESTART");
        manager.gameOverMenu = over;

        Shared.BuildTopMenu(menuCanvas.transform);
    }
}
