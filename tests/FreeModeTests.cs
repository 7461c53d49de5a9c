/*
 * Checks free mode. The race omits checkpoints, the traffic light and the lap and timer panels,
 * shrinks the indicator group to 100 high and resets the car to a fixed point. A level whose MAIN
 * was removed still drops its checkpoints. Going back to the menu restores race mode.
 */
using System.Collections.Generic;
using StubEngine;
using UnityEngine;
using Xunit;

public class FreeModeTests {
    [Fact]
    public void FreeModeHasNoCheckpointsLightsLapOrTimerAndResetsToTheFixedPoint() {
        Play p = new Play();
        p.Do(RaceTests.ToLevelMenu);
        List<string> l = p.Do("click FreeModeToggle", "click LevelMenu/ChooseButton", "axis Vertical 1", "axis Horizontal 0.5", "wait 3");
        Assert.False(GameManager.Instance.PlayMode);
        Assert.Null(GameObject.Find("CheckPointList"));
        Assert.Null(GameObject.Find("InGameCanvas/TrafficLight"));
        Assert.Null(GameObject.Find("IndicatorGroup/LapPanel"));
        Assert.Null(GameObject.Find("IndicatorGroup/TimerPanel"));
        Assert.Equal(100f, GameObject.Find("InGameCanvas/IndicatorGroup").GetComponent<RectTransform>().sizeDelta.y);
        // The ?? makes this null only when neither the lap nor the timer text was printed.
        Assert.Null(Play.Text(l, "LapText") ?? Play.Text(l, "TimerText"));
        Assert.DoesNotContain("sound: CheckpointPass", l);
        Assert.DoesNotContain(l, line => line.StartsWith("log: ") && line.Contains("Exception: "));
        Assert.NotNull(Play.Text(l, "SpeedIndicator"));
        p.Do("axis Vertical 0", "click ResetButton");
        Assert.True(Vector3.Distance(new Vector3(145f, 22f, -120f), GameObject.Find("Vehicle0").transform.position) < 0.5f);
    }

    // The designer may leave a level without a car (no MAIN): the level is still set up.
    [Fact]
    public void ALevelWithoutMainStillTurnsTheCheckpointsOff() {
        Play p = new Play();
        // Builds Level01 and then deletes MAIN at once, so the level loads with no car.
        Engine.RegisterScene("NoCarLevel", () => { LevelScene.BuildLevel01(); Object.DestroyImmediate(GameObject.Find("MAIN")); });
        p.Do(RaceTests.ToLevelMenu);
        p.Do("click FreeModeToggle");
        Application.LoadLevel("NoCarLevel");
        p.Do("wait 0.1");
        Assert.Null(GameObject.Find("CheckPointList"));
    }

    [Fact]
    public void BackInTheMenuTheNextRaceHasCheckpointsAgain() {
        Play p = new Play();
        p.Do(RaceTests.ToLevelMenu);
        p.Do("click FreeModeToggle", "click LevelMenu/ChooseButton", "click PauseButton", "click PauseMenu/MainMenuButton");
        // Returning to the main menu turns race mode back on even though free mode was picked.
        Assert.True(GameManager.Instance.PlayMode);
        List<string> l = p.Do("click VehicleMenu/ChooseButton", "click LevelMenu/ChooseButton");
        Assert.True(GameObject.Find("CheckPointList").activeSelf);
        Assert.NotNull(GameObject.Find("InGameCanvas/TrafficLight"));
        Assert.Equal("Laps: 0/2", Play.Text(l, "LapText"));
    }
}
