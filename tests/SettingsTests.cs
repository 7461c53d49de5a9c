/*
 * Checks that settings toggles are saved through SaveManager, take effect in a race, can change
 * during a pause and show their saved state when reopened. Shown reads the isOn state of each path
 * in Toggles in order, so the expected bool arrays follow that order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests {
    static readonly string[] Toggles = { "SettingsMenu/MusicToggle", "SettingsMenu/EffectsToggle", "SettingsMenu/SkidmarkToggle",
        "SettingsMenu/HandBrakeToggle", "ControlSettings/Steering", "QualitySettings/High", "ControlSettings/Arrows" };
    static bool[] Shown() { return Toggles.Select(t => GameObject.Find(t).GetComponent<Toggle>().isOn).ToArray(); }

    [Fact]
    public void SettingsAreSavedAppliedAndShownAgain() {
        Play p = new Play();
        p.Do("click TopMenuCanvasGroup/SettingsButton");
        // Music is on by default, so the first click stops MenuMusic. Once effects are turned off,
        // the later clicks play no ClickEffect.
        Assert.Contains("sound stopped: MenuMusic", p.Do("click SettingsMenu/MusicToggle"));
        p.Do("click SettingsMenu/EffectsToggle");
        List<string> l = p.Do("click SettingsMenu/SkidmarkToggle", "click SettingsMenu/HandBrakeToggle", "click ControlSettings/Steering", "click QualitySettings/High");
        Assert.DoesNotContain("sound: ClickEffect", l);
        Assert.Contains("quality: 2", l);
        // After the clicks, music and effects are saved as 0, skidmarks and handbrake as false,
        // Steering as control 1 and High as quality 2.
        Assert.Equal(new object[] { 0, 0, false, false, 1, 2 }, new object[] { SaveManager.GetMusicSetting(), SaveManager.GetAudioEffectSetting(),
            SaveManager.GetSkidmarkSetting(), SaveManager.GetHandBrakeSetting(), SaveManager.GetVehicleControlSetting(), SaveManager.GetQualitySetting() });
        // Enters a race with music off, so no InGameMusic plays, and with effects off, so the
        // engine sound is muted.
        l = p.Do("click SettingsMenu/CloseButton", "click VehicleMenu/ChooseButton", "click BuyPopUp/ConfirmButton", "click VehicleMenu/ChooseButton",
            "click LevelMenu/ChooseButton", "click BuyPopUp/ConfirmButton", "click LevelMenu/ChooseButton", "wait 1");
        Assert.DoesNotContain("sound: InGameMusic", l);
        Assert.Contains("sound muted: EngineSound", l);
        Transform scheme = GameManager.Instance.transform.GetChild(0);
        Assert.StartsWith("SteeringCarControl", scheme.name);
        GameObject handBrake = scheme.Find("HandBrake").gameObject;
        Skidmarks skidmarks = GameObject.Find("Skidmarks").GetComponent<Skidmarks>();
        Assert.False(handBrake.activeSelf || skidmarks.enabled);
        p.Do("click InGameCanvas/PauseButton", "click TopMenuCanvasGroup/SettingsButton");
        // The Music and Effects toggles read isOn true while both are saved as 0.
        Assert.Equal(new[] { true, true, false, false, true, true, false }, Shown());
        // Turning the handbrake and skidmarks on during the pause applies to the running race at
        // once.
        p.Do("click SettingsMenu/HandBrakeToggle", "click SettingsMenu/SkidmarkToggle");
        Assert.True(GameManager.Instance.transform.GetChild(0).Find("HandBrake").gameObject.activeSelf && skidmarks.enabled);
        p.Do("click PauseMenu/MainMenuButton", "wait 1", "click TopMenuCanvasGroup/SettingsButton");
        Assert.Equal(new[] { true, true, true, true, true, true, false }, Shown());
        // With music saved as 0, the next toggle click plays MenuMusic and saves 1.
        Assert.Contains("sound: MenuMusic", p.Do("click SettingsMenu/MusicToggle"));
        Assert.Equal(1, SaveManager.GetMusicSetting());
    }

    [Theory]
    [InlineData(-1, true)]
    [InlineData(0, false)]
    [InlineData(1, true)]
    [InlineData(2, true)]
    public void MusicAndEffectsAreOnFor1And2AndNeverSavedAndOffFor0(int saved, bool on) {
        // Passing -1 skips saving, and that case, 1 and 2 all count as on, while only 0 is off.
        // When on, a toggle click stops the music and saves 0; when off, it saves 1.
        Play p = new Play();
        if (saved >= 0) {
            SaveManager.SaveAudioMusicSetting(saved);
            SaveManager.SaveAudioEffectSetting(saved);
        }
        Assert.Equal(on, p.Do("click VehicleMenu/NextButton").Contains("sound: ClickEffect"));
        List<string> l = p.Do("click TopMenuCanvasGroup/SettingsButton", "click SettingsMenu/MusicToggle");
        Assert.Equal(on, l.Contains("sound stopped: MenuMusic"));
        Assert.Equal(on ? 0 : 1, SaveManager.GetMusicSetting());
    }
}
