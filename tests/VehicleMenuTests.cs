/*
 * Walks the vehicle menu from a fresh save. It browses with wrap-around, checks stat texts and
 * bars, buys a car at its exact price, chooses it and confirms that the menu reopens on it after a
 * race. Car returns the single active child of VehicleList and throws if none or several are
 * active. Stats joins the three percentage texts found in a log list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VehicleMenuTests {
    static string Car() { return GameObject.Find("Plane/VehicleList").transform.Cast<Transform>().Single(c => c.gameObject.activeSelf).name; }
    static string Stats(List<string> l) { return string.Join(" ", new[] { "TopSpeed", "Acceleration", "Drift" }.Select(s => Play.Text(l, s + "/Percentage"))); }

    [Fact]
    public void BrowseWrapShowStatsBuyAndChooseACarThatTheMenuReopensOn() {
        Play p = new Play();
        Assert.Equal("% 60 % 55 % 50", Stats(p.Do("wait 1")));
        // Vehicle0 is still locked on a fresh save, so the button starts as BUY.
        Assert.Equal("BUY", Play.Text(p.Start, "VehicleMenu/ChooseButton/Text"));
        List<string> l = p.Do("click VehicleMenu/NextButton", "wait 1");
        Assert.Equal("% 85 % 75 % 80", Stats(l));
        // The bar fill is the percentage over 100, so 85 becomes 0.85.
        Assert.Equal(0.85f, GameObject.Find("TopSpeed/Bar/Fill").GetComponent<Image>().fillAmount, 3);
        Assert.Equal("1,500", Play.Text(l, "CoinsToUnlockText"));
        Assert.True(Car() == "Vehicle1" && GameObject.Find("MainMenuCanvasGroup/LockItem"));
        // Next from Vehicle1 wraps back to Vehicle0, and Prev returns to Vehicle1.
        Assert.Equal("% 60 % 55 % 50", Stats(p.Do("click VehicleMenu/NextButton", "wait 1")));
        Assert.Equal("Vehicle0", Car());
        Assert.Equal("% 85 % 75 % 80", Stats(p.Do("click VehicleMenu/PrevButton", "wait 1")));
        Assert.Equal("Vehicle1", Car());

        // 1,499 coins are one short, so only the not-enough popup appears, with no buy popup, no
        // coins spent and Vehicle1 still locked.
        SaveManager.AddCoins(1499);
        l = p.Do("click VehicleMenu/ChooseButton", "click NotEnoughCoinsPopUp/OkButton");
        Assert.Equal("Not enough coins: 1,500 needed, you have 1,499", Play.Text(l, "NotEnoughCoinsPopUp/Message"));
        Assert.DoesNotContain(l, x => x.Contains("BuyPopUp") || x.Contains("BuyItem"));
        Assert.True(SaveManager.GetCoins() == 1499 && SaveManager.GetUnlockValue("Vehicle1") == 0);
        // One more coin makes exactly 1,500, so the purchase leaves 0 coins, unlocks Vehicle1,
        // hides the lock and reports an achievement and an analytics event.
        SaveManager.AddCoins(1);
        l = p.Do("click VehicleMenu/ChooseButton");
        Assert.Equal("Buy this car for 1,500 coins?", Play.Text(l, "BuyPopUp/Message"));
        l = p.Do("click BuyPopUp/ConfirmButton");
        Assert.Equal(0, SaveManager.GetCoins());
        Assert.Equal(1, SaveManager.GetUnlockValue("Vehicle1"));
        Assert.Contains("hidden: MenuCanvas/MainMenuCanvasGroup/LockItem", l);
        Assert.Contains("play games: achievement YOUR_ACHIEVEMENT_ID_04 100", l);
        Assert.Contains("analytics: event In-Game Store | Vehicle Purchase | Vehicle 1 | 1500", l);
        Assert.Equal("NEXT", Play.Text(l, "VehicleMenu/ChooseButton/Text"));
        Assert.Contains("shown: MenuCanvas/MainMenuCanvasGroup/LevelMenu", p.Do("click VehicleMenu/ChooseButton"));
        Assert.Equal(1, GameManager.selectedCarIndex);
        // After a race and a return to the menu, the menu reopens on the chosen Vehicle1 showing
        // NEXT, and Next still cycles to Vehicle0.
        l = p.Do("click LevelMenu/ChooseButton", "click BuyPopUp/ConfirmButton", "click LevelMenu/ChooseButton", "click PauseButton", "click PauseMenu/MainMenuButton", "wait 1");
        Assert.Equal("scene: MainMenu", l.FindLast(x => x.StartsWith("scene: ")));
        Assert.Equal("Vehicle1", Car());
        Assert.Equal("% 85 % 75 % 80 NEXT", Stats(l) + " " + Play.Text(l, "VehicleMenu/ChooseButton/Text"));
        p.Do("click VehicleMenu/NextButton");
        Assert.Equal("Vehicle0", Car());
    }
}
