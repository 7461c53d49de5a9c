// Stand-in for the Google Analytics SDK (GoogleAnalyticsV3): prints the events and timings it receives.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        StubEngine.Engine.Print("analytics: event " + eventCategory + " | " + eventAction + " | " + eventLabel + " | " + value);
    }

    public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        StubEngine.Engine.Print("analytics: timing " + timingCategory + " | " + timingInterval + " | " + timingName + " | " + timingLabel);
    }
}
