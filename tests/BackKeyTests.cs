/*
 * Checks that the escape key backs out of each menu state in turn. It closes customization and
 * drops a previewed colour, and cancels a buy pop-up without buying. It returns from the level
 * menu, closes settings, and at the top level opens the quit pop-up. The second test drives a race
 * to show that escape pauses and resumes, and that on the game-over menu it loads the main menu in
 * the StartMenu state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BackKeyTests {
    [Fact]
    public void BackKeyRoutesEveryMenuState() {
        Play p = new Play();
        Material body = GameObject.Find("Vehicle0/Body/BodyMesh").GetComponent<Renderer>().materials[0];
        Color saved = body.color;
        p.Do("click VehicleMenu/CustomizeButton", "click ItemContainer/ColorButton(Clone)#3");
        Assert.NotEqual(saved, body.color);
        List<string> l = p.Do("key escape");
        Assert.Contains("hidden: MenuCanvas/MainMenuCanvasGroup/CustomizationMenu", l);
        Assert.Contains("shown: MenuCanvas/MainMenuCanvasGroup/VehicleMenu", l);
        // Leaving without saving puts back the colour the body had before the preview.
        Assert.Equal(saved, body.color);
        p.Do("click VehicleMenu/ChooseButton");
        l = p.Do("key escape");
        Assert.Contains("hidden: MenuCanvas/PopUpCanvasGroup/BuyPopUp", l);
        // Cancelling must neither play the purchase sound nor unlock the car.
        Assert.DoesNotContain("sound: BuyItem", l);
        Assert.Equal(0, SaveManager.GetUnlockValue("Vehicle0"));
        // Reopens the buy pop-up, confirms the purchase, then chooses the now owned car to reach
        // the level menu.
        p.Do("click VehicleMenu/ChooseButton", "click BuyPopUp/ConfirmButton", "click VehicleMenu/ChooseButton");
        l = p.Do("key escape");
        Assert.Contains("hidden: MenuCanvas/MainMenuCanvasGroup/LevelMenu", l);
        Assert.Contains("shown: MenuCanvas/MainMenuCanvasGroup/VehicleMenu", l);
        p.Do("click TopMenuCanvasGroup/SettingsButton");
        Assert.Contains("hidden: MenuCanvas/TopMenuCanvasGroup/SettingsMenu", p.Do("key escape"));
        // With no menu left open, escape asks to quit instead of closing something.
        Assert.Contains("shown: MenuCanvas/PopUpCanvasGroup/QuitPopUp", p.Do("key escape"));
        Assert.Contains("app: quit", p.Do("click QuitPopUp/ConfirmButton"));
    }

    [Fact]
    public void BackKeyPausesResumesAndLeavesTheGameOverMenu() {
        Play p = new Play();
        p.Do("click VehicleMenu/ChooseButton", "click BuyPopUp/ConfirmButton", "click VehicleMenu/ChooseButton",
            "click LevelMenu/ChooseButton", "click BuyPopUp/ConfirmButton", "click LevelMenu/ChooseButton", "wait 1");
        Assert.Contains("shown: MenuCanvas/InGameCanvasGroup/PauseMenu", p.Do("key escape"));
        Assert.Equal(GameManager.GameState.Pause, GameManager.Instance.State);
        Assert.Contains("hidden: MenuCanvas/InGameCanvasGroup/PauseMenu", p.Do("key escape"));
        Assert.Equal(1f, Time.timeScale);
        // Holding throttle and steering for 30 s runs the race on until the game-over menu shows.
        Assert.Contains("shown: MenuCanvas/InGameCanvasGroup/GameOverMenu", p.Do("axis Vertical 1", "axis Horizontal 0.5", "wait 30"));
        List<string> l = p.Do("key escape");
        Assert.Contains("scene: MainMenu", l);
        Assert.Equal(GameManager.GameState.StartMenu, GameManager.Instance.State);
    }
}
