using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the race time in scaled seconds and shows it as minutes, seconds and hundredths
/// ("01:23.45") until the game is finished.
/// </summary>
public class Timer : MonoBehaviour {

    private Text timerText;
    private float currentTime;
    private bool isGameFinished;

    private void Awake() {
        timerText = transform.Find("InGameCanvas/IndicatorGroup/TimerPanel/TimerText").GetComponent<Text>();
        currentTime = 0f;
        isGameFinished = false;
    }

    private void Update() {
        if (isGameFinished) {
            return;
        }

        // Scaled time, so the paused game (time scale near zero) hardly adds anything.
        currentTime += Time.deltaTime;
        timerText.text = GetTimer();
    }

    public float GetCurrentTime() {
        return currentTime;
    }

    public string GetTimer() {
        // Hundredths are cut, not rounded, so 59.999 s shows as "00:59.99" and never "00:60.00".
        int hundredths = Mathf.FloorToInt(currentTime * 100f);
        return string.Format("{0:00}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
    }

    public void SetIsGameFinished(bool condition) {
        isGameFinished = condition;
    }
}
