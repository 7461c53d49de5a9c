using UnityEngine;

/// <summary>
/// Applies the saved quality level at start and saves the one picked in the settings.
/// </summary>
public class QualityManager : MonoBehaviour {

    void Start() {
        QualitySettings.SetQualityLevel(SaveManager.GetQualitySetting(), true);
    }

    public void SetQualitySettings(int index) {
        QualitySettings.SetQualityLevel(index, true);
        SaveManager.SaveQualitySetting(index);
    }
}
