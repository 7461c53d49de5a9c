using UnityEngine;

/// <summary>
/// Hands the game's events and timings on to the analytics SDK component.
/// </summary>
public class GarnorexGoogleAnalytics : MonoBehaviour {

    public GoogleAnalyticsV3 googleAnalytics;

    static GarnorexGoogleAnalytics instance;
    public static GarnorexGoogleAnalytics Instance {
        get { return instance; }
    }

    void Awake() {
        // As with GarnorexAds, the most recently woken instance is the one used.
        instance = this;
    }

    public void LogEvent(string category, string action, string label, long value) {
        googleAnalytics.LogEvent(category, action, label, value);
    }

    public void LogTiming(string category, long milliseconds, string name, string label) {
        googleAnalytics.LogTiming(category, milliseconds, name, label);
    }
}
