/*
 * Drives one race through pause and its exits. Pausing mutes the engine, swaps the in-game canvas
 * for the pause menu, hides GameManager's canvas group and stops time. Resume, restart and the
 * main menu button each bring the time scale back to 1. Restart also puts a new car at MAIN's
 * position in the Countdown state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PauseTests {
    [Fact]
    public void PauseFreezesAndMutesResumeRestartAndMainMenuUndoIt() {
        Play p = new Play();
        p.Do("click VehicleMenu/ChooseButton", "click BuyPopUp/ConfirmButton", "click VehicleMenu/ChooseButton",
            "click LevelMenu/ChooseButton", "click BuyPopUp/ConfirmButton", "click LevelMenu/ChooseButton", "axis Vertical 1", "wait 2");
        GameObject car = GameObject.Find("MAIN/Vehicle0");
        List<string> l = p.Do("click InGameCanvas/PauseButton");
        foreach (string line in new[] { "sound muted: EngineSound", "hidden: MenuCanvas/InGameCanvasGroup/InGameCanvas",
                "shown: MenuCanvas/InGameCanvasGroup/PauseMenu", "shown: MenuCanvas/TopMenuCanvasGroup" })
            Assert.Contains(line, l);
        Assert.Equal(0f, GameManager.Instance.GetComponent<CanvasGroup>().alpha);
        // Time is stopped, so a second of waiting must not move the car.
        Assert.True(Time.timeScale < 1e-6f);
        Vector3 at = car.transform.position;
        p.Do("wait 1");
        Assert.Equal(at, car.transform.position);
        l = p.Do("click PauseMenu/ResumeButton", "wait 0.5");
        foreach (string line in new[] { "sound unmuted: EngineSound", "shown: MenuCanvas/InGameCanvasGroup/InGameCanvas",
                "hidden: MenuCanvas/InGameCanvasGroup/PauseMenu", "hidden: MenuCanvas/TopMenuCanvasGroup" })
            Assert.Contains(line, l);
        Assert.Equal(1f, GameManager.Instance.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1f, Time.timeScale);
        // After resuming, half a second of throttle moves the car more than 1 unit.
        Assert.True((car.transform.position - at).magnitude > 1f);
        p.Do("axis Vertical 0", "click InGameCanvas/PauseButton", "click PauseMenu/RestartButton");
        // Restart destroys the old car, and a destroyed Unity object converts to false.
        Assert.False(car);
        car = GameObject.Find("MAIN/Vehicle0");
        Assert.True((car.transform.position - GameObject.Find("MAIN").transform.position).magnitude < 0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameObject.Find("MenuCanvas/InGameCanvasGroup/PauseMenu"));
        Assert.Equal(GameManager.GameState.Countdown, GameManager.Instance.State);
        l = p.Do("click InGameCanvas/PauseButton", "click PauseMenu/MainMenuButton", "wait 1");
        Assert.Contains("scene: MainMenu", l);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameManager.GameState.StartMenu, GameManager.Instance.State);
    }
}
