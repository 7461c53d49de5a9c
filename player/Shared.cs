// What every scene holds: the services (Play Games, ads, analytics, loading screen) and the top bar
// with its settings and daily bonus screens.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the objects every scene shares, and fills in the fields and button listeners that a
/// scene's inspector would otherwise set.
/// </summary>
public static class Shared {
    public static void BuildServices() {
        new GameObject("GooglePlayServices").AddComponent<GooglePlayServices>();
        new GameObject("GarnorexAds").AddComponent<GarnorexAds>();
        GameObject analytics = new GameObject("GarnorexGoogleAnalytics");
        // Both components sit on one object, and the wrapper's LogEvent and LogTiming hand every
        // call to the GoogleAnalyticsV3 assigned here.
        analytics.AddComponent<GarnorexGoogleAnalytics>().googleAnalytics = analytics.AddComponent<GoogleAnalyticsV3>();
        // The loading screen: the panel shows while a level loads.
        GameObject loading = UI.Obj("LoadingScreen", null);
        // The panel starts hidden. Because it is made with UI.Screen, the player reports each time
        // ShowLoadingScreenOfTheGame shows it.
        GameObject panel = UI.Screen("LoadingPanel", loading.transform, false);
        UI.Text("LoadingText", panel.transform, "LOADING...");
        // LoadingScreen's Awake runs during AddComponent, because this object is active. Awake
        // only records the instance, so it is fine that the panel is assigned afterwards.
        loading.AddComponent<LoadingScreen>().loadingPanel = panel;
    }

    public static GameObject BuildTopMenu(Transform menuCanvas) {
        GameObject top = UI.Screen("TopMenuCanvasGroup", menuCanvas);
        top.AddComponent<CanvasGroup>();
        TopMenuManager manager = top.AddComponent<TopMenuManager>();
        Transform t = top.transform;
        manager.coinsText = UI.Text("CoinsText", t);
        UI.Button("SettingsButton", t, manager.OpenSettingsMenu);
        UI.Button("DailyBonusButton", t, manager.OpenDailyBonusMenu);
        UI.Button("AchievementsButton", t, manager.ShowAchievements);
        UI.Button("LeaderboardButton", t, manager.ShowLeaderboard);
        // Both sub-menus start hidden and are children of the top bar. Each one's CloseButton
        // calls the same UnloadTopMenu.
        manager.settingsMenu = BuildSettings(t, manager);
        manager.dailyBonusMenu = BuildDailyBonus(t, manager);
        return top;
    }

    // Music and effects are mute toggles (on = muted); skid marks and hand brake start on, as saved by default.
    static GameObject BuildSettings(Transform parent, TopMenuManager manager) {
        GameObject menu = UI.Screen("SettingsMenu", parent, false);
        GameSettings settings = menu.AddComponent<GameSettings>();
        Transform t = menu.transform;
        // UI.Toggle sets isOn before it adds the listener, so building the menu does not call any
        // Change method. The lambdas drop the new value and call the settings methods with no
        // argument.
        settings.musicToggle = UI.Toggle("MusicToggle", t, false, on => settings.ChangeMusicSetting());
        settings.effectsToggle = UI.Toggle("EffectsToggle", t, false, on => settings.ChangeAudioEffectSetting());
        settings.skidmarkToggle = UI.Toggle("SkidmarkToggle", t, true, on => settings.ChangeSkidmarkSetting());
        settings.handBrakeToggle = UI.Toggle("HandBrakeToggle", t, true, on => settings.ChangeHandBrakeSetting());
        Transform horizontal = UI.Obj("SettingsHorizontal", t).transform;
        Options(horizontal, "ControlSettings", new[] { "Arrows", "Steering", "Tilt" }, settings.ChangeControlSetting);
        Options(horizontal, "QualitySettings", new[] { "Low", "Medium", "High" }, settings.ChangeQualitySetting);
        settings.vehicleControlTypeImage = UI.Image("VehicleControlTypeImage", t);
        UI.Button("CloseButton", t, manager.UnloadTopMenu);
        return menu;
    }

    // One toggle an option in a ToggleGroup; option i calls change(i). The first is on, as saved by default.
    static void Options(Transform parent, string name, string[] options, UnityAction<int> change) {
        GameObject holder = UI.Obj(name, parent);
        ToggleGroup group = holder.AddComponent<ToggleGroup>();
        for (int i = 0; i < options.Length; i++) {
            // The copy is needed because the lambda would otherwise capture the loop's single i.
            // With three options, every toggle would then call change(3).
            int index = i;
            // The lambda ignores on. So when the group switches the old option off, that toggle
            // also calls change, with its own index, as well as the newly chosen one.
            UI.Toggle(options[i], holder.transform, i == 0, on => change(index), group);
        }
    }

    // Two slots for the days claimed ("OldBonusses") and five from today on ("NewBonusses"); slot 2 is today.
    static GameObject BuildDailyBonus(Transform parent, TopMenuManager manager) {
        GameObject menu = UI.Screen("DailyBonusMenu", parent, false);
        menu.AddComponent<DailyBonusManager>();
        GameObject scroll = UI.Obj("ScrollRect", menu.transform);
        scroll.AddComponent<ScrollRect>();
        Transform content = UI.Obj("ContentPanel", scroll.transform).transform;
        // The slot numbers continue across both holders: OldBonusses gets Bonus0 and Bonus1, and
        // NewBonusses gets Bonus2 through Bonus6.
        BonusSlots(UI.Obj("OldBonusses", content).transform, 0, 2);
        BonusSlots(UI.Obj("NewBonusses", content).transform, 2, 5);
        UI.Button("CloseButton", menu.transform, manager.UnloadTopMenu);
        return menu;
    }

    static void BonusSlots(Transform parent, int first, int count) {
        for (int i = first; i < first + count; i++) {
            // The button is made with no click action because DailyBonus does not exist yet.
            // ClaimBonus is attached once the component has been added to the same object.
            Button button = UI.Button("Bonus" + i, parent, null);
            DailyBonus bonus = button.gameObject.AddComponent<DailyBonus>();
            button.onClick.AddListener(bonus.ClaimBonus);
            // Every slot starts unclickable, with its check image and remaining time hidden.
            button.interactable = false;
            Transform slot = button.transform;
            UI.Text("DayNumber", slot);
            // The coin value text is nested two levels deep, under ImageAndCoinText and then
            // TextAndCoinIcon.
            UI.Text("CoinValueText", UI.Obj("TextAndCoinIcon", UI.Obj("ImageAndCoinText", slot).transform).transform);
            UI.Image("CheckImage", slot).gameObject.SetActive(false);
            UI.Text("RemainingTime", slot).gameObject.SetActive(false);
        }
    }
}
