/*
 * Runs the daily-bonus panel: on enable it reads the last claim time and the saved day index,
 * labels the slots so the third is the current day, and either enables that slot or counts down on
 * it until the next claim is due. A claim in DailyBonus calls InitializeBonusses again, so the
 * newly saved time starts the countdown. Update decrements the shared timer fields, and the
 * coroutine writes them to the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusManager : MonoBehaviour {

    int earnInMinutes = 1440; //equals 24 hour

    DateTime localTime;
    DateTime prevTime;
    int currentBonusIndex;

    int dailyBonusCount;
    int bonusIndex;
    bool bonusAvailable;

    float timeLeft = 300.0f;
    Text timerText;
    float hours, minutes, seconds;
    bool stop = true;

    List<DailyBonus> dailyBonusses;
    void OnEnable() {

        InitializeBonusses();
    }

    public void InitializeBonusses() {
        CheckBonusSuitability();
        dailyBonusses = new List<DailyBonus>(transform.Find("ScrollRect/ContentPanel/OldBonusses").GetComponentsInChildren<DailyBonus>(true));
        dailyBonusses.AddRange(transform.Find("ScrollRect/ContentPanel/NewBonusses").GetComponentsInChildren<DailyBonus>(true));
        dailyBonusCount = dailyBonusses.Count;

        bonusIndex = SaveManager.GetBonusIndex();
        CreateButtons(bonusIndex);

        ActivateAvailableBonus();
    }

    void CreateButtons(int index) {
        // Slot i shows day index + i - 2, so slots 0 and 1 are the two previous days; with index 0
        // they get days -2 and -1 and are hidden below.
        for (int i = 0; i < dailyBonusCount; i++)
            dailyBonusses[i].SetBonusDetails((index + i) - 2);
        if (index > 1) {
            dailyBonusses[0].SetAsCompleted(true);
            dailyBonusses[1].SetAsCompleted(true);
        } else if (index > 0) {
            dailyBonusses[0].SetAsCompleted(false);
            dailyBonusses[1].SetAsCompleted(true);
        } else {
            dailyBonusses[0].SetAsCompleted(false);
            dailyBonusses[1].SetAsCompleted(false);
        }
    }

    void ActivateAvailableBonus() {
        if (bonusAvailable) {

            dailyBonusses[2].GetComponent<Button>().interactable = true;
            dailyBonusses[2].transform.Find("RemainingTime").gameObject.SetActive(false);
        } else {
            dailyBonusses[2].GetComponent<Button>().interactable = false;
            timerText = dailyBonusses[2].transform.Find("RemainingTime").GetComponent<Text>();
            timerText.gameObject.SetActive(true);

            // Seconds left until 24 hours after the last claim; a claim 10 hours ago gives 86400 -
            // 36000 = 50400, shown as 14:00:00.
            startTimer(((earnInMinutes * 60) - (float)(localTime - prevTime).TotalSeconds));
        }
    }

    void CheckBonusSuitability() {

        bonusAvailable = true;

        localTime = System.DateTime.Now;
        prevTime = DateTime.FromBinary(SaveManager.GetDateTime());

        // Between 24 and 48 hours since the last claim the bonus is open and the streak is kept;
        // past 48 hours the streak resets to day 0 and the saved time is backdated 24 hours; under
        // 24 hours it stays closed.
        if ((localTime - prevTime).TotalMinutes >= earnInMinutes) {
            if ((localTime - prevTime).TotalMinutes <= (earnInMinutes * 2)) {
                bonusAvailable = true;
                return;
            }
        }
        if ((localTime - prevTime).TotalMinutes > (earnInMinutes * 2)) {
            localTime = System.DateTime.Now - new System.TimeSpan(0, earnInMinutes, 0);
            SaveManager.SetDateTime(localTime.ToBinary());
            SaveManager.SetBonusIndex(0);
            bonusAvailable = true;
        } else {
            bonusAvailable = false;
        }
    }

    public void startTimer(float from) {
        stop = false;
        timeLeft = from;
        Update();
        StartCoroutine(updateCoroutine());
    }

    private void Update() {
        if (stop == true) {
            return;
        }
        timeLeft -= Time.deltaTime;
        hours = Mathf.Floor(timeLeft / 3600.0f);
        minutes = Mathf.Floor((timeLeft % 3600.0f) / 60.0f);
        seconds = Mathf.Floor(timeLeft % 60.0f);
        // C# % keeps the sign of the dividend, so once timeLeft drops below zero, say to -0.1, all
        // three floors become -1 and the timer ends.
        if (hours < 0.0f && minutes < 0.0f && seconds < 0.0f) {
            stop = true;
            bonusAvailable = true;
            timerText.gameObject.SetActive(false);
            ActivateAvailableBonus();
        }
    }

    IEnumerator updateCoroutine() {
        while (!stop) {
            timerText.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
