/*
 * Drives full races through the Play harness and checks the HUD, checkpoints, drifting, resets and
 * the righting of a car on its side. Each test first calls Race, which saves the control,
 * handbrake and skidmark settings and then clicks through the menus into a level, so every scene
 * lookup has to come after it. Each test then sends axis, press, release and wait commands and
 * checks the log lines returned by that same Do call. Play.Text looks up a named object's text in
 * whichever log list it is given.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests {
    // Buys the free car and level on a fresh save and opens the level menu (its ChooseButton is then GO!).
    public static readonly string[] ToLevelMenu = { "click VehicleMenu/ChooseButton", "click BuyPopUp/ConfirmButton",
        "click VehicleMenu/ChooseButton", "click LevelMenu/ChooseButton", "click BuyPopUp/ConfirmButton" };

    /// <summary>
    /// The settings are saved before any click so that the level loads with them.
    /// SaveVehicleControlSetting takes no argument, so the scheme is set on
    /// GameManager.vehicleControlOption first. The last LevelMenu click is the GO! press that
    /// starts the race.
    /// </summary>
    static Play Race(int scheme, int handBrake, int skid) {
        Play p = new Play();
        GameManager.vehicleControlOption = scheme;
        SaveManager.SaveVehicleControlSetting();
        SaveManager.SaveHandBrakeSetting(handBrake);
        SaveManager.SaveSkidmarkSetting(skid);
        p.Do(ToLevelMenu);
        p.Do("click LevelMenu/ChooseButton");
        return p;
    }

    /// <summary>
    /// True while child i of CheckPointList is active.
    /// </summary>
    static bool Gate(int i) { return GameObject.Find("CheckPointList").transform.GetChild(i).gameObject.activeSelf; }

    [Fact]
    public void SavedSchemeDrivingHudCheckpointAndDrift() {
        Play p = Race(1, 1, 1);
        // Exactly one control scheme is created under GameManager. Scheme 1 gives
        // SteeringCarControl, and the handbrake and skidmarks are on because both settings were
        // saved as 1.
        Assert.Equal(1, GameManager.Instance.transform.childCount);
        Transform scheme = GameManager.Instance.transform.GetChild(0);
        Assert.Equal("SteeringCarControl(Clone)", scheme.name);
        Assert.True(scheme.Find("HandBrake").gameObject.activeSelf);
        Assert.True(GameObject.Find("Skidmarks").GetComponent<Skidmarks>().enabled);

        List<string> l = p.Do("axis Vertical 1", "axis Horizontal -1", "wait 3");
        // SpeedMS is in metres per second, and multiplying by 3.6 gives km/h, floored to match the
        // HUD. For example, 20.3 m/s becomes 73.08, which is shown as 73.
        string kmh = Mathf.FloorToInt(GameObject.Find("MAIN").GetComponent<CarMain>().SpeedMS * 3.6f).ToString();
        // The HUD reads the speed in FixedUpdate, so it may show the step before (1 km/h less).
        Assert.InRange(int.Parse(kmh) - int.Parse(Play.Text(l, "SpeedIndicator")), 0, 1);
        Assert.Equal(kmh, Play.Text(l, "DigitalSpeedometer/SpeedText"));
        Assert.Equal("5", Play.Text(l, "GearIndicator"));
        float rpm = GameObject.Find("Vehicle0").GetComponent<CarSound>().engineRPM;
        // The needle's y angle is engineRPM times 0.032, compared to one decimal place.
        Assert.Equal(rpm * 0.032f, GameObject.Find("GaugeBar/RPMNeedle").transform.localEulerAngles.y, 1);
        Assert.StartsWith("00:03.", Play.Text(l, "TimerText"));
        Assert.Equal("Laps: 1/2", Play.Text(l, "LapText"));
        // Three seconds of full throttle with left steer pass exactly one checkpoint, which leaves
        // gates 0 and 1 active and gate 7 inactive.
        Assert.Single(l, "sound: CheckpointPass");
        Assert.True(Gate(0) && Gate(1) && !Gate(7));

        // Holding the handbrake starts a drift whose text begins with "+". It is at x2 after 2 s
        // and at x3 with a larger score after 3 more seconds.
        l = p.Do("press HandBrake", "wait 2");
        string early = Play.Text(l, "DriftText");
        Assert.StartsWith("+", early);
        Assert.Equal("x2", Play.Text(l, "DriftTextMultiplier"));
        l = p.Do("wait 3");
        // Only the later score can carry a thousands comma, so only that one is stripped before
        // parsing.
        Assert.True(int.Parse(Play.Text(l, "DriftText").Substring(1).Replace(",", "")) > int.Parse(early.Substring(1)));
        Assert.Equal("x3", Play.Text(l, "DriftTextMultiplier"));
        l = p.Do("release HandBrake", "wait 1");
        // Once the drift ends, Substring(7) removes the seven-character "DRIFT +" prefix. What
        // remains must match the total line after "Drift: ".
        Assert.Equal("Drift: " + Play.Text(l, "DriftText").Substring(7), Play.Text(l, "TotalPointText"));
        Assert.Contains("play games: achievement YOUR_ACHIEVEMENT_ID_01 100", l);
    }

    [Theory]
    [InlineData(0, "ArrowCarControl(Clone)")]
    [InlineData(2, "TiltCarControl(Clone)")]
    public void SchemeHandBrakeAndSkidMarksFollowSettings(int option, string name) {
        // Schemes 0 and 2 are run with handbrake and skidmarks saved as 0. The HandBrake child
        // exists but is inactive, so pressing it is reported as no such object.
        Play p = Race(option, 0, 0);
        Transform scheme = GameManager.Instance.transform.GetChild(0);
        Assert.Equal(name, scheme.name);
        Assert.False(scheme.Find("HandBrake").gameObject.activeSelf);
        Assert.False(GameObject.Find("Skidmarks").GetComponent<Skidmarks>().enabled);
        Assert.Contains("no such object: HandBrake", p.Do("press HandBrake"));
    }

    [Theory]
    [InlineData(11.5f, "x5", 2)]
    [InlineData(27f, "x10", 3)]
    public void LongerDriftsStepTheMultiplierToItsAchievement(float seconds, string mult, int achievement) {
        // The drift is held for the given seconds after 3 s of driving. At 11.5 s it reaches x5
        // and achievement 02; at 27 s it reaches x10 and achievement 03. The loop requires that
        // exactly that one of achievements 01 to 03 is reported.
        Play p = Race(0, 1, 1);
        p.Do("axis Vertical 1", "axis Horizontal -1", "wait 3", "press HandBrake");
        Assert.Equal(mult, Play.Text(p.Do("wait " + seconds), "DriftTextMultiplier"));
        List<string> l = p.Do("release HandBrake", "wait 1");
        Assert.Equal("Drift: " + Play.Text(l, "DriftText").Substring(7), Play.Text(l, "TotalPointText"));
        for (int i = 1; i <= 3; i++)
            Assert.Equal(i == achievement, l.Contains("play games: achievement YOUR_ACHIEVEMENT_ID_0" + i + " 100"));
    }

    [Fact]
    public void CrashDuringDriftForfeitsIt() {
        Play p = Race(0, 1, 1);
        // Full steering before the handbrake makes the car crash about 3 s into the drift. The
        // text keeps "DRIFT +" but turns red (red channel above green), no total is reported, and
        // the stored drift total goes back to 0.
        p.Do("axis Vertical 1", "axis Horizontal 0.5", "wait 3", "axis Horizontal 1", "press HandBrake");
        Assert.Equal("x2", Play.Text(p.Do("wait 2"), "DriftTextMultiplier"));
        List<string> l = p.Do("wait 1");
        Text drift = GameObject.FindGameObjectWithTag("DriftText").GetComponent<Text>();
        Assert.StartsWith("DRIFT +", drift.text);
        Assert.True(((Color32)drift.color).r > ((Color32)drift.color).g);
        Assert.Null(Play.Text(l, "TotalPointText"));
        Assert.Equal(0f, GameObject.Find("Vehicle0").GetComponent<DriftCalculation>().GetDriftScoreTotal());
    }

    [Fact]
    public void OnlyTheNextGateCountsWrongWayWarnsResetReturnsToLastGate() {
        Play p = Race(0, 1, 1);
        // Two seconds of driving leave the lap at 1/2. Seven seconds in reverse show the wrong-way
        // image while the expected gate stays 0.
        Assert.Equal("Laps: 1/2", Play.Text(p.Do("axis Vertical 1", "axis Horizontal 0.5", "wait 2"), "LapText"));
        Assert.Contains("shown: MenuCanvas/InGameCanvasGroup/InGameCanvas/WrongWayImage", p.Do("axis Vertical -1", "wait 7"));
        Assert.Equal(0, LapEngine.Instance.CorrectWayCheckPoint);
        Assert.DoesNotContain("sound: CheckpointPass", p.Do("axis Vertical 1", "wait 3"));
        Assert.Equal(1, LapEngine.Instance.CurLap);
        Assert.Equal(1, LapEngine.Instance.CorrectWayCheckPoint);
        // ResetButton puts the car within 0.5 units of CheckPoint0, facing the gate's yaw rounded
        // to whole degrees.
        p.Do("click ResetButton");
        Transform car = GameObject.Find("Vehicle0").transform, gate = GameObject.Find("CheckPointList/CheckPoint0").transform;
        Assert.True(Vector3.Distance(gate.position, car.position) < 0.5f);
        Assert.Equal(gate.eulerAngles.y, car.eulerAngles.y, 0);
    }

    [Theory]
    [InlineData(90f, 0f)]
    [InlineData(45f, 45f)]
    public void CarOnItsSideIsRightedAfter2s(float roll, float after) {
        // A 90 degree roll is unchanged at 1.9 s and righted to 0 by 2.1 s, keeping its 30 degree
        // yaw. A 45 degree roll is left as it is, so it does not count as being on its side.
        Play p = Race(0, 1, 1);
        Transform car = GameObject.Find("Vehicle0").transform;
        car.rotation = Quaternion.Euler(0f, 30f, roll);
        p.Do("wait 1.9");
        Assert.Equal(roll, car.eulerAngles.z, 1);
        p.Do("wait 0.2");
        Assert.Equal(after, car.eulerAngles.z, 1);
        Assert.Equal(30f, car.eulerAngles.y, 1);
    }
}
