/*
 * Drives one day slot of the daily-bonus list: it labels the slot with its day and coin reward
 * and, when claimed, records the claim, pays the coins and asks the DailyBonusManager four parents
 * up to rebuild the list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonus : MonoBehaviour {

    public int dayId;
    public int dayPrice = 2500;

    public void SetBonusDetails(int dayId) {
        this.dayId = dayId;
        // The reward grows by 1000 per day up to day index 6 and then stays at 7000; dayId 2 gives
        // 3000 and dayId 9 gives 7000.
        dayPrice = (dayId >= 7) ? 7000 : ((dayId + 1) * 1000);
        SetVisuals();
    }

    private void SetVisuals() {
        transform.Find("DayNumber").GetComponent<Text>().text = "DAY " + (dayId + 1);
        transform.Find("ImageAndCoinText/TextAndCoinIcon/CoinValueText").GetComponent<Text>().text = dayPrice.ToString();
    }

    public void SetAsCompleted(bool condition) {
        gameObject.SetActive(condition);
        transform.Find("CheckImage").gameObject.SetActive(condition);
    }

    public void ClaimBonus() {
        SaveManager.SetDateTime(System.DateTime.Now.ToBinary());
        SaveManager.SetBonusIndex(dayId + 1);
        AudioManager.Instance.playBuyItem();
        SaveManager.AddCoins(dayPrice);
        transform.GetComponent<Button>().interactable = false;
        transform.parent.parent.parent.parent.GetComponent<DailyBonusManager>().InitializeBonusses();
    }

    public void ActivateDeactivateTimeText(bool condition) {
        transform.Find("RemainingTime").gameObject.SetActive(condition);
    }
}
