using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches the main menu's pages (vehicle menu, garage, level menu) and shows the price and lock
/// of the car or level on show.
/// </summary>
public class MenuManager : MonoBehaviour {

    public GameObject vehicleMenu;
    public GameObject customizationMenu;
    public GameObject levelMenu;

    public Text coinsToUnlockText;
    public GameObject lockItem;

    // The vehicle menu's price and lock, shown again when coming back from the level menu.
    int vehiclePrice;
    bool vehicleLocked;

    // The home page; the back key then offers the quit pop-up.
    public void GoToVehicleMenu() {
        AudioManager.Instance.playClickEffect();
        ShowPage(vehicleMenu);
        SetCoinsToUnlock(vehiclePrice);
        ActivateTheLockItem(vehicleLocked);
        GameManager.Instance.State = GameManager.GameState.StartMenu;
    }

    // Its caller, the vehicle menu's choose button, plays the click.
    public void GoToLevelMenu() {
        ShowPage(levelMenu);
        GameManager.Instance.State = GameManager.GameState.LevelMenu;
    }

    // The vehicle menu's customize button; the garage loads the current car when enabled.
    public void GoToCustomizationMenu() {
        AudioManager.Instance.playClickEffect();
        ShowPage(customizationMenu);
        GameManager.Instance.State = GameManager.GameState.Customization;
    }

    void ShowPage(GameObject page) {
        // Pages are hidden before the new one is shown, so its OnEnable sees the others gone.
        if (page != vehicleMenu)
            vehicleMenu.SetActive(false);
        if (page != customizationMenu)
            customizationMenu.SetActive(false);
        if (page != levelMenu)
            levelMenu.SetActive(false);
        page.SetActive(true);
    }

    public void SetCoinsToUnlock(int price) {
        if (!levelMenu.activeSelf)
            vehiclePrice = price;
        coinsToUnlockText.text = string.Format("{0:0,0}", price);
    }

    // The price is shown only with the lock.
    public void ActivateTheLockItem(bool condition) {
        if (!levelMenu.activeSelf)
            vehicleLocked = condition;
        lockItem.SetActive(condition);
        coinsToUnlockText.gameObject.SetActive(condition);
    }
}
