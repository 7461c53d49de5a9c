/*
 * Exercises the daily bonus pop-up. The claimable slot pays once, turns unclickable and counts
 * down from 24 hours. The time since the saved last claim decides whether the next day pays, must
 * still wait, or restarts the streak. The reward rises by 1000 a day up to a cap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyBonusTests {
    const string Today = "NewBonusses/Bonus2";

    [Fact]
    public void TodaysBonusIsClaimedOnceAndStartsTheCountdown() {
        Play p = new Play();
        p.Do("click TopMenuCanvasGroup/DailyBonusButton");
        Assert.True(GameObject.Find(Today).GetComponent<Button>().interactable);
        List<string> l = p.Do("click " + Today);
        Assert.Contains("sound: BuyItem", l);
        Assert.Equal(1000, SaveManager.GetCoins());
        Assert.Equal("1,000", Play.Text(l, "CoinsText"));
        Assert.Equal("DAY 1", Play.Text(l, "OldBonusses/Bonus1/DayNumber"));
        Assert.Equal("DAY 2", Play.Text(l, Today + "/DayNumber"));
        Assert.False(GameObject.Find(Today).GetComponent<Button>().interactable);
        Assert.Contains("not clickable: " + Today, p.Do("click " + Today));
        // One second after claiming, the countdown reads 23:59:5x; the lines printed at claim time
        // only need to fall within the first minute of the last hour.
        Assert.Matches(@"^23:59:5\d$", Play.Text(p.Do("wait 1"), Today + "/RemainingTime"));
        Assert.Matches(@"^23:59:[0-5]\d$", Play.Text(l, Today + "/RemainingTime"));
    }

    [Theory]
    [InlineData(30, "DAY 2", 2000)]
    [InlineData(20, "DAY 2", 0)]
    [InlineData(50, "DAY 1", 1000)]
    public void NextDayOpensFrom24To48HoursAfterAClaimAndTheStreakResetsLater(int hoursAgo, string day, int coins) {
        Play p = new Play();
        // Cases: 30 h ago is inside the 24 to 48 h window, so day 2 pays 2000; 20 h is too early,
        // pays nothing and leaves 4 h; 50 h is past 48 h, so the streak falls back to day 1 and
        // pays 1000.
        SaveManager.SetDateTime(DateTime.Now.AddHours(-hoursAgo).ToBinary());
        SaveManager.SetBonusIndex(1);
        List<string> l = p.Do("click TopMenuCanvasGroup/DailyBonusButton", "wait 0.5");
        Assert.Equal(day, Play.Text(l, Today + "/DayNumber"));
        p.Do("click " + Today);
        Assert.Equal(coins, SaveManager.GetCoins());
        if (coins == 0) {
            string[] t = Play.Text(l, Today + "/RemainingTime").Split(':');
            int left = int.Parse(t[0]) * 3600 + int.Parse(t[1]) * 60 + int.Parse(t[2]);
            Assert.InRange(left, 4 * 3600 - 5, 4 * 3600);
        }
    }

    [Theory]
    [InlineData(0, 1000)]
    [InlineData(6, 7000)]
    [InlineData(7, 7000)]
    public void RewardGrows1000ADayUpTo7000(int dayId, int reward) {
        new Play().Do("click TopMenuCanvasGroup/DailyBonusButton");
        DailyBonus bonus = GameObject.Find(Today).GetComponent<DailyBonus>();
        bonus.SetBonusDetails(dayId);
        Assert.Equal(reward, bonus.dayPrice);
        Assert.Equal(reward.ToString(), GameObject.Find(Today + "/ImageAndCoinText/TextAndCoinIcon/CoinValueText").GetComponent<Text>().text);
    }
}
