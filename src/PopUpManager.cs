using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu scene's pop-ups: buying a car, a level or the garage basket, too few coins, and
/// quitting. While one is open the state is PopUp; closing it restores the state before.
/// </summary>
public class PopUpManager : MonoBehaviour {

    public GameObject buyPopUp;
    public Text buyText;
    public GameObject notEnoughCoinsPopUp;
    public Text notEnoughCoinsText;
    public GameObject basketPopUp;
    public Text basketText;
    public GameObject quitPopUp;

    /// <summary>
    /// Raised with the confirmed pop-up's MenuType; each listener checks that it is its own.
    /// </summary>
    public event Action<int> OnConfirmationClicked;

    static PopUpManager instance;
    public static PopUpManager Instance {
        get { return instance; }
    }

    // The garage's slots, in the order of VehicleCustomization's basket.
    static readonly string[] slotNames = { "Color", "Hood decal", "Door decal", "Rims", "Rim color", "Caliper color" };

    GameObject openPopUp;
    int openMenuType;
    int previousState;
    string vehicleName;

    void Awake() {
        instance = this;
    }

    // itemType is "Car" or "Level".
    public void BuyAction(int price, string itemType) {
        if (SaveManager.GetCoins() < price) {
            ShowNotEnoughCoins(price);
            return;
        }
        buyText.text = "Buy this " + itemType.ToLower() + " for " + FormatCoins(price) + " coins?";
        OpenPopUp(buyPopUp, itemType == "Car" ? (int)MenuType.Vehicle : (int)MenuType.Levels);
    }

    public void SetVehicleNameForPopUp(string name) {
        vehicleName = name;
    }

    public void SetShoppingBasketText(int[] basketPrices, int vehiclePrice, int total) {
        if (SaveManager.GetCoins() < total) {
            ShowNotEnoughCoins(total);
            return;
        }
        string text = string.Empty;
        for (int i = 0; i < basketPrices.Length; i++) {
            if (basketPrices[i] > 0)
                text += slotNames[i] + ": " + FormatCoins(basketPrices[i]) + "\n";
        }
        // A locked car is bought with its basket.
        if (vehiclePrice > 0)
            text += vehicleName + ": " + FormatCoins(vehiclePrice) + "\n";
        basketText.text = text + "Total: " + FormatCoins(total) + " coins";
        OpenPopUp(basketPopUp, (int)MenuType.Customization);
    }

    public void Checkout(int price) {
        SaveManager.AddCoins(-price);
        AudioManager.Instance.playBuyItem();
    }

    public void ActivateQuitPopUp() {
        OpenPopUp(quitPopUp, (int)MenuType.Quit);
    }

    // The confirm buttons: the pop-up closes first, so listeners run in the state before it.
    public void ConfirmPopUp() {
        int menuType = openMenuType;
        AudioManager.Instance.playClickEffect();
        ClosePopUp();
        if (menuType == (int)MenuType.Quit) {
            Application.Quit();
        } else if (OnConfirmationClicked != null) {
            OnConfirmationClicked(menuType);
        }
    }

    // The cancel and OK buttons, and the back key.
    public void CancelPopUp() {
        AudioManager.Instance.playClickEffect();
        ClosePopUp();
    }

    void ShowNotEnoughCoins(int price) {
        notEnoughCoinsText.text = "Not enough coins: " + FormatCoins(price) + " needed, you have " + FormatCoins(SaveManager.GetCoins());
        // -1: nothing to confirm, only OK.
        OpenPopUp(notEnoughCoinsPopUp, -1);
    }

    void OpenPopUp(GameObject popUp, int menuType) {
        // A pop-up replacing another keeps the state from before the first.
        if (openPopUp)
            openPopUp.SetActive(false);
        else
            previousState = GameManager.Instance.State;
        openPopUp = popUp;
        openMenuType = menuType;
        popUp.SetActive(true);
        GameManager.Instance.State = GameManager.GameState.PopUp;
    }

    void ClosePopUp() {
        openPopUp.SetActive(false);
        openPopUp = null;
        GameManager.Instance.State = previousState;
    }

    // "#,0" so that 0 reads "0": 1500 gives "1,500".
    static string FormatCoins(int coins) {
        return string.Format("{0:#,0}", coins);
    }
}
