/*
 * Checks the end of a race. Race seeds 100 coins and a saved best of 1000, then drives two laps of
 * Level01 against a chosen target time. Each test rebuilds the expected numbers from the Timer and
 * DriftCalculation components and compares them with the printed texts, the saved coins and best
 * score, and the leaderboard, analytics and ad lines. The last test calls SetHighestScore directly
 * to cover the achievement tiers and a tie.
 */
using System.Collections.Generic;
using StubEngine;
using UnityEngine;
using Xunit;

public class FinishTests {
    /// <summary>
    /// The 0,0 pattern groups thousands and pads to at least two digits, so 1000 prints as 1,000
    /// with a comma group separator and 0 prints as 00.
    /// </summary>
    static string F(float v) { return string.Format("{0:0,0}", v); }

    // 100 coins and a best of 1000 saved, then two laps of Level01 with a drift held over the line.
    static List<string> Race(Play p, int approxFinishTime) {
        SaveManager.AddCoins(100);
        SaveManager.LevelHighestScore = 1000;
        SaveManager.SetLevelScore("Level01");
        p.Do(RaceTests.ToLevelMenu);
        p.Do("click LevelMenu/ChooseButton");
        // Set after the level is chosen, on the race's own LapEngine, so the time bonus is
        // measured against this target.
        LapEngine.Instance.approxFinishTime = approxFinishTime;
        return p.Do("axis Vertical 1", "axis Horizontal 0.5", "wait 19", "press HandBrake", "wait 5", "wait 1");
    }

    [Fact]
    public void FinishShowsScoresSavesCoinsAndNewBest() {
        List<string> l = Race(new Play(), 25);
        Assert.Equal("Laps: 2/2", Play.Text(l, "LapText"));
        Transform cam = GameObject.Find("FinishCamera").transform, car = GameObject.Find("Vehicle0").transform;
        Assert.True(cam.GetComponent<FinishCamera>().enabled && cam.GetComponent<Camera>().enabled);
        Assert.False(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
        Assert.True(Vector3.Angle(cam.forward, car.position - cam.position) < 1f);

        float drift = car.GetComponent<DriftCalculation>().GetDriftScoreTotal();
        Timer timer = GameObject.Find("InGameCanvasGroup").GetComponent<Timer>();
        // Each second under the target is worth 431 points: finishing in 22 s against 25 gives a
        // bonus of 3 * 431 = 1293.
        float t = timer.GetCurrentTime(), bonus = (25 - t) * 431;
        // Drift and bonus are rounded up and turned into coins separately: a drift of 1000 gives
        // ceil(297.6) = 298 coins and the 1293 bonus gives ceil(384.8) = 385.
        int score = Mathf.CeilToInt(drift + bonus), coins = Mathf.CeilToInt(drift / 3.36f) + Mathf.CeilToInt(bonus / 3.36f);
        Assert.True(drift > 0 && t > 20 && t < 25);
        Assert.False(GameObject.FindGameObjectWithTag("DriftText").GetComponent<UnityEngine.UI.Text>().enabled);
        Assert.Equal("Drift: " + F(drift), Play.Text(l, "TotalPointText"));
        Assert.Contains("shown: MenuCanvas/InGameCanvasGroup/GameOverMenu", l);
        Assert.Equal("CITY CIRCUIT", Play.Text(l, "LevelNameText"));
        Assert.Equal(F(drift), Play.Text(l, "FinalDriftScoreText"));
        Assert.Equal(F(bonus), Play.Text(l, "FinalTimeBonusText"));
        Assert.Equal(F(score), Play.Text(l, "FinalScoreText"));
        Assert.Equal(F(coins), Play.Text(l, "FinalCoinText"));
        Assert.Equal(timer.GetTimer(), Play.Text(l, "FinalFinishTimeText"));
        Assert.Equal(F(score), Play.Text(l, "BestScoreText"));
        Assert.Equal("NEW", Play.Text(l, "NewPanel/Text"));
        Assert.Equal(100 + coins, SaveManager.GetCoins());
        Assert.Equal(score, SaveManager.GetLevelScore("Level01"));
        Assert.Contains("play games: score " + score + " to YOUR_LEADERBOARD_ID_01", l);
        // The timing is reported in whole milliseconds, truncated by the cast.
        Assert.Contains("analytics: timing Lap Completion | " + (long)(t * 1000) + " | Played Level: Level01 | Vehicle 0", l);
        Assert.Contains("analytics: event Lap Completion | Played Level: Level01 | Vehicle 0 | " + coins, l);
        Assert.Contains("ad: interstitial shown", l);
    }

    // Lap ~22 s: 10 s target is within the 20 s grace, 0 s is past it (tripled, score and coins clamp to 0).
    [Theory]
    [InlineData(10)]
    [InlineData(0)]
    public void TimeBonusGraceThenTripledPenaltyNeverBelowZero(int target) {
        List<string> l = Race(new Play(), target);
        float drift = GameObject.Find("Vehicle0").GetComponent<DriftCalculation>().GetDriftScoreTotal();
        float late = GameObject.Find("InGameCanvasGroup").GetComponent<Timer>().GetCurrentTime() - target;
        Assert.True(drift > 0 && late > 0);
        // Up to 20 s late the bonus shows 00; later, each second past the grace costs 3 * 431, so
        // 22 s late prints (20 - 22) * 3 * 431 = -2586, and the test expects score and coins of
        // 00.
        bool grace = late < 20;
        Assert.Equal(grace ? "00" : F((20 - late) * 3 * 431), Play.Text(l, "FinalTimeBonusText"));
        Assert.Equal(grace ? F(Mathf.CeilToInt(drift)) : "00", Play.Text(l, "FinalScoreText"));
        Assert.Equal(grace ? F(Mathf.CeilToInt(drift / 3.36f)) : "00", Play.Text(l, "FinalCoinText"));
        if (!grace) {
            // Nothing was earned, so coins stay at 100 and the old best of 1000 is kept and sent
            // to the leaderboard.
            Assert.Equal(100, SaveManager.GetCoins());
            Assert.Equal("1,000", Play.Text(l, "BestScoreText"));
            Assert.Null(Play.Text(l, "NewPanel/Text"));
                Assert.Contains("play games: score 1000 to YOUR_LEADERBOARD_ID_01", l);
        }
    }

    /// <summary>
    /// Tiers: 2499 earns no achievement, 2500 earns 09, 12000 earns 10 and 30000 earns 11; 0 means
    /// a new best without an achievement, and -1 a tie with the old best, which does not count as
    /// new.
    /// </summary>
    [Theory]
    [InlineData(2499f, 0f, 0)]
    [InlineData(2500f, 0f, 9)]
    [InlineData(12000f, 2500f, 10)]
    [InlineData(30000f, 0f, 11)]
    [InlineData(5000f, 5000f, -1)]
    public void BestScoreAchievementTiersAndTie(float score, float old, int achievement) {
        Play p = new Play();
        SaveManager.LevelHighestScore = old;
        SaveManager.SetLevelScore("Level01");
        p.Do(RaceTests.ToLevelMenu);
        p.Do("click LevelMenu/ChooseButton");
        GameObject newPanel = GameObject.Find("InGameCanvasGroup").GetComponent<InGameMenuManager>().NewTextPanel;
        // Hidden first, so that SetHighestScore showing it again marks a new best.
        newPanel.SetActive(false);
        // Remembers how many lines were printed, so only those from SetHighestScore are examined.
        int from = Engine.Printed.Count;
        LapEngine.Instance.SetHighestScore(score, old);
        List<string> l = Engine.Printed.GetRange(from, Engine.Printed.Count - from);
        Assert.Equal(achievement > 0 ? new[] { "play games: achievement YOUR_ACHIEVEMENT_ID_" + achievement.ToString("00") + " 100" } : new string[0],
            l.FindAll(s => s.StartsWith("play games: achievement")));
        bool isNew = achievement >= 0;
        Assert.Contains("play games: score " + (isNew ? score : old) + " to YOUR_LEADERBOARD_ID_01", l);
        Assert.Equal(isNew ? score : old, SaveManager.GetLevelScore("Level01"));
        Assert.Equal(isNew, newPanel.activeSelf);
    }
}
