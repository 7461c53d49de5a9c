using UnityEngine;

/// <summary>
/// Shows the loading panel while a level loads. Loading destroys this scene's copy, so the next
/// scene's panel starts hidden.
/// </summary>
public class LoadingScreen : MonoBehaviour {

    public GameObject loadingPanel;

    static LoadingScreen instance;
    public static LoadingScreen Instance {
        get { return instance; }
    }

    void Awake() {
        instance = this;
    }

    public void ShowLoadingScreenOfTheGame() {
        loadingPanel.SetActive(true);
    }
}
