/*
 * Checks the level menu. It is reached by buying and choosing a car, and browses between CITY
 * CIRCUIT and HARBOUR RUN. A level can be bought only with enough coins, and GO loads it with the
 * chosen car, saves the last level and car, and reopens the menu on that level. The second test
 * covers wrap-around browsing, the lock overlay, and the race and free mode toggles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelMenuTests {
    /// <summary>
    /// Opens the buy pop-up for the current car, confirms it, then chooses the car to reach the
    /// level menu.
    /// </summary>
    static readonly string[] Open = { "click VehicleMenu/ChooseButton", "click BuyPopUp/ConfirmButton", "click VehicleMenu/ChooseButton" };
    static bool Shown(string path) { return GameObject.Find(path) != null; }
    static string Texts(List<string> l, params string[] ends) { return string.Join(" ", ends.Select(e => Play.Text(l, e))); }

    [Fact]
    public void BrowseBuyAndGoLoadTheLevelWithTheChosenCar() {
        Play p = new Play();
        // After Vehicle1's 1,500 this leaves 4,999, one short of the 5,000 level.
        SaveManager.AddCoins(6499);
        SaveManager.LevelHighestScore = 1234f;
        SaveManager.SetLevelScore("Level02");
        List<string> l = p.Do("click VehicleMenu/NextButton", Open[0], Open[1], Open[2]);
        // The saved 1234 belongs to Level02, so Level01 shows a best of 0.
        Assert.Equal("CITY CIRCUIT 0", Texts(l, "LevelNameText", "LevelHighestScoreText"));
        l = p.Do("click LevelMenu/NextButton", "click LevelMenu/ChooseButton", "click NotEnoughCoinsPopUp/OkButton");
        Assert.Equal("HARBOUR RUN 1,234 5,000", Texts(l, "LevelNameText", "LevelHighestScoreText", "CoinsToUnlockText"));
        Assert.Equal("Not enough coins: 5,000 needed, you have 4,999", Play.Text(l, "NotEnoughCoinsPopUp/Message"));
        Assert.True(SaveManager.GetCoins() == 4999 && SaveManager.GetUnlockValue("Level02") == 0);
        SaveManager.AddCoins(1);
        l = p.Do("click LevelMenu/ChooseButton");
        Assert.Equal("Buy this level for 5,000 coins?", Play.Text(l, "BuyPopUp/Message"));
        l = p.Do("click BuyPopUp/ConfirmButton");
        Assert.Equal(0, SaveManager.GetCoins());
        Assert.Equal(1, SaveManager.GetUnlockValue("Level02"));
        Assert.Contains("analytics: event In-Game Store | Level Purchase | Level02 | 5000", l);
        Assert.Contains("hidden: MenuCanvas/MainMenuCanvasGroup/LockItem", l);
        Assert.Equal("GO!", Play.Text(l, "LevelMenu/ChooseButton/Text"));

        GameObject panel = LoadingScreen.Instance.loadingPanel;
        l = p.Do("click LevelMenu/ChooseButton");
        Assert.True(panel.activeSelf);
        Assert.Contains("scene: Level02", l);
        Assert.True(Shown("MAIN/Vehicle1") && !Shown("MAIN/Vehicle0"));
        // Both are indexes from 0: level 1 is Level02 and car 1 is Vehicle1.
        Assert.True(SaveManager.GetLastPlayedLevel() == 1 && SaveManager.GetLastPlayedCar() == 1);
        // The race's scripts found the chosen car: pausing mutes its sounds.
        p.Do("wait 0.1", "click InGameCanvas/PauseButton");
        Assert.True(GameObject.Find("Vehicle1/VehicleAudioList/EngineSound").GetComponent<AudioSource>().mute);
        l = p.Do("click PauseMenu/MainMenuButton", "wait 0.5", "click VehicleMenu/ChooseButton");
        // Back in the menu, the level menu opens on the level last played, which is now owned.
        Assert.Equal("HARBOUR RUN GO!", Texts(l, "LevelNameText", "LevelMenu/ChooseButton/Text"));
    }

    [Fact]
    public void BrowsingWrapsAroundShowingLockedAndOwnedLevelsWhoseTogglesSetThePlayMode() {
        Play p = new Play();
        SaveManager.SaveUnlockValue("Level02", 1);
        p.Do(Open);
        List<string> l = p.Do("click LevelMenu/PrevButton");
        // Prev from the first level wraps round to HARBOUR RUN, which is owned, so it shows GO!.
        Assert.Equal("HARBOUR RUN GO!", Texts(l, "LevelNameText", "LevelMenu/ChooseButton/Text"));
        Assert.Contains("hidden: MenuCanvas/MainMenuCanvasGroup/LockItem", l);
        Toggle race = GameObject.Find("PlayModes/RaceModeToggle").GetComponent<Toggle>(), free = GameObject.Find("PlayModes/FreeModeToggle").GetComponent<Toggle>();
        p.Do("click PlayModes/FreeModeToggle");
        // Turning free mode on turns race mode off and clears PlayMode; turning race mode on does
        // the reverse.
        Assert.False(GameManager.Instance.PlayMode || race.isOn);
        p.Do("click PlayModes/RaceModeToggle");
        Assert.True(GameManager.Instance.PlayMode && race.isOn && !free.isOn);
        l = p.Do("click LevelMenu/NextButton");
        Assert.Equal("CITY CIRCUIT BUY", Texts(l, "LevelNameText", "LevelMenu/ChooseButton/Text"));
        Assert.Contains("shown: MenuCanvas/MainMenuCanvasGroup/LockItem", l);
        // A locked level hides both mode toggles.
        Assert.False(Shown("PlayModes/RaceModeToggle") || Shown("PlayModes/FreeModeToggle"));
    }
}
