/*
 * Connects a Unity scene object to Google Play Games through Unity's Social API. Awake stores the
 * component in a static field, exposed through Instance, and activates the platform. Start then
 * signs in the local user and logs whether it worked. Other code reaches the public methods
 * through Instance to open the leaderboard or achievements UI, to mark an achievement complete by
 * its number, or to post a score for a named level. Both reporting methods turn their input into
 * an ID with a switch and log any exception instead of passing it on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GooglePlayServices : MonoBehaviour {
    static Action<bool> onSignIn = null;
    static Action<bool> onUnlockAchievement = null;
    static Dictionary<string, int> _levelTimeDict;
    static Action<bool> onSubmitScore = null;

    /// <summary>
    /// Set by Awake, so it stays null until the component has awoken, and a later instance replaces
    /// an earlier one.
    /// </summary>
    static GooglePlayServices instance = null;
    public static GooglePlayServices Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;

        // Makes Play Games the platform behind Social, so every Social call in this class goes to
        // Google Play; Unity runs this in Awake, before the Authenticate call in Start.
        PlayGamesPlatform.Activate();
    }

    void Start()
    {
        // Sign-in is asynchronous; the callback only logs the outcome, and no other method here
        // checks it before calling Social.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Google Play Services: Authentication Succeed");
                try
                {
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.ToString());
                }
            }
            else
            {
                Debug.Log("Google Play Services: Authentication Failed");
            }
        });
    }



    public void ShowLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    ///index 1 - side part around the perimeter gives 25% of area.
    ///2 -- Vertical lines inside diving 25% of area.
    ///3 -- Horizontal lines inside diving out 50% of area.
    ///4 -- Make 3 intersection lines inside
    ///5 -- Make 4 intersection lines inside
    ///6 -- Make 5 or more intersection lines 
    ///7 -- Reach lvl 10
    ///8 -- Reach lvl 20
    ///9 -- Reach lvl 30
    ///10 -- Reach lvl 40
    ///11 -- Reach lvl 50
    ///12 -- Watch video for two extra hints
    public void UnlockAchievement(int index)
    {
        try
        {
            string achievementID = string.Empty;
            // Maps the documented index to an ID. From index 7 on, the ID suffix is one less than
            // the index; for example, index 7 (reach level 10) reports ID_06.
            switch (index)
            {
                case 1:
                    achievementID = "YOUR_ACHIEVEMENT_ID_01";
                    break;
                case 2:
                    achievementID = "YOUR_ACHIEVEMENT_ID_02";
                    break;
                case 3:
                    achievementID = "YOUR_ACHIEVEMENT_ID_03";
                    break;
                case 4:
                    achievementID = "YOUR_ACHIEVEMENT_ID_04";
                    break;
                case 5:
                    achievementID = "YOUR_ACHIEVEMENT_ID_05";
                    break;
                case 6:
                    break;
                case 7:
                    achievementID = "YOUR_ACHIEVEMENT_ID_06";
                    break;
                case 8:
                    achievementID = "YOUR_ACHIEVEMENT_ID_07";
                    break;
                case 9:
                    achievementID = "YOUR_ACHIEVEMENT_ID_08";
                    break;
                case 10:
                    achievementID = "YOUR_ACHIEVEMENT_ID_09";
                    break;
                case 11:
                    achievementID = "YOUR_ACHIEVEMENT_ID_10";
                    break;
                case 12:
                    achievementID = "YOUR_ACHIEVEMENT_ID_11";
                    break;
                default:
                    break;
            }

            // Progress of 100 reports the achievement as fully complete, and the success flag
            // passed to the callback is not used.
            Social.ReportProgress(achievementID, 100.0f, (bool success) =>
            {

            });
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }



    /// <summary>
    /// Push score to GPGS leader board of level when loose game
    /// </summary>
    /// <param name="levelName"></param>
    /// <param name="score"></param>
    public void PushScoreToLeaderBoard(string levelName, float score)
    {
        try
        {
            string leaderBoardID = string.Empty;
            // Matching is exact and case-sensitive, so a name such as "level01" falls through to
            // the default case and the ID stays empty.
            switch (levelName)
            {
                case "Level01":
                    leaderBoardID = "YOUR_LEADERBOARD_ID_01";
                    break;
                case "Level02":
                    leaderBoardID = "YOUR_LEADERBOARD_ID_02";
                    break;
                case "Level03":
                    leaderBoardID = "YOUR_LEADERBOARD_ID_03";
                    break;
                case "Level04":
                    leaderBoardID = "YOUR_LEADERBOARD_ID_04";
                    break;
                case "Level05":
                    leaderBoardID = "YOUR_LEADERBOARD_ID_05";
                    break;
                case "Level06":
                    leaderBoardID = "YOUR_LEADERBOARD_ID_06";
                    break;
                default:
                    break;

            }

            // The cast to long drops the fraction, so a score of 12.9 is reported as 12; the
            // callback ignores the success flag.
            Social.ReportScore((long)score, leaderBoardID, (bool success) =>
            {

            });
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }
}
