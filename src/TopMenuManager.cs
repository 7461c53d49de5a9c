using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar: the saved coins, and the settings and daily bonus screens it opens over the
/// current one, plus the Play Games achievements and leaderboard.
/// </summary>
public class TopMenuManager : MonoBehaviour {

    public Text coinsText;
    public GameObject settingsMenu;
    public GameObject dailyBonusMenu;

    GameObject openMenu;
    int previousState;

    void Update() {
        // Coins change from purchases, the daily bonus and the finish line.
        coinsText.text = string.Format("{0:#,0}", SaveManager.GetCoins());
    }

    // Hiding the bar, as a race does on resuming, closes its screen too.
    void OnDisable() {
        if (openMenu) {
            openMenu.SetActive(false);
            openMenu = null;
        }
    }

    public void OpenSettingsMenu() {
        OpenMenu(settingsMenu);
    }

    public void OpenDailyBonusMenu() {
        OpenMenu(dailyBonusMenu);
    }

    void OpenMenu(GameObject menu) {
        // The button of the open screen closes it.
        if (openMenu == menu) {
            UnloadTopMenu();
            return;
        }
        AudioManager.Instance.playClickEffect();
        if (openMenu)
            openMenu.SetActive(false);
        else
            previousState = GameManager.Instance.State;
        openMenu = menu;
        menu.SetActive(true);
        GameManager.Instance.State = GameManager.GameState.TopMenu;
    }

    /// <summary>
    /// Closes the open screen and restores the state before it. With none open in the level menu,
    /// it goes back to the vehicle menu.
    /// </summary>
    public void UnloadTopMenu() {
        if (openMenu) {
            AudioManager.Instance.playClickEffect();
            openMenu.SetActive(false);
            openMenu = null;
            GameManager.Instance.State = previousState;
        } else if (GameManager.Instance.State == GameManager.GameState.LevelMenu) {
            GameObject.Find("MenuCanvas/MainMenuCanvasGroup").GetComponent<MenuManager>().GoToVehicleMenu();
        }
    }

    public void ShowAchievements() {
        AudioManager.Instance.playClickEffect();
        GooglePlayServices.Instance.ShowAchievements();
    }

    public void ShowLeaderboard() {
        AudioManager.Instance.playClickEffect();
        GooglePlayServices.Instance.ShowLeaderBoard();
    }
}
