/*
 * Checks the main menu startup log and fader, and that the GameManager and AudioManager instances
 * survive a trip into a race and back. p.Start holds the log lines produced while the menu came
 * up.
 */
using System.Collections.Generic;
using StubEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests {
    /// <summary>
    /// This is the RaceTests menu path plus the GO! click and a one-second wait for the level to
    /// load.
    /// </summary>
    static readonly string[] ToRace = { "click VehicleMenu/ChooseButton", "click BuyPopUp/ConfirmButton", "click VehicleMenu/ChooseButton",
        "click LevelMenu/ChooseButton", "click BuyPopUp/ConfirmButton", "click LevelMenu/ChooseButton", "wait 1" };

    [Fact]
    public void MenuStartsWithMusicFadeAndServicesAndManagersOutliveLoads() {
        Play p = new Play();
        foreach (string line in new[] { "sound: MenuMusic", "play games: signed in", "facebook: initialized", "facebook: app activated",
                "facebook: event fb_mobile_activate_app" })
            Assert.Contains(line, p.Start);
        Image fader = GameObject.Find("MenuCanvas/FaderForStart").GetComponent<Image>();
        // The start fader begins fully opaque and is fully transparent by 2.5 s.
        Assert.Equal(1f, fader.color.a);
        p.Do("wait 2.5");
        Assert.Equal(0f, fader.color.a);
        // The instances are captured before the race. After returning to the menu they must be the
        // same objects, with exactly one root of each, so reloading the menu creates no second
        // manager.
        GameManager gm = GameManager.Instance;
        AudioManager am = AudioManager.Instance;
        List<string> race = p.Do(ToRace);
        Assert.Contains("sound stopped: MenuMusic", race);
        Assert.Contains("sound: InGameMusic", race);
        Assert.True(gm && am);
        List<string> menu = p.Do("click InGameCanvas/PauseButton", "click PauseMenu/MainMenuButton", "wait 1");
        Assert.Contains("scene: MainMenu", menu);
        Assert.Contains("sound: MenuMusic", menu);
        Assert.Same(gm, GameManager.Instance);
        Assert.Same(am, AudioManager.Instance);
        Assert.Single(Engine.Roots(), r => r.name == "GameManager");
        Assert.Single(Engine.Roots(), r => r.name == "AudioManager");
        Assert.Contains("ad: interstitial loaded", p.Start);
    }

    [Fact]
    public void AchievementsAndLeaderboardButtonsOpenTheirScreens() {
        Play p = new Play();
        Assert.Contains("play games: achievements opened", p.Do("click TopMenuCanvasGroup/AchievementsButton"));
        Assert.Contains("play games: leaderboard opened", p.Do("click TopMenuCanvasGroup/LeaderboardButton"));
    }
}
