// Stand-in for the Facebook SDK (FB, FBResult, namespace Facebook): Init succeeds, app events are printed.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { GET }

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
    public string Text { get; private set; }
    public string Error { get; private set; }
    public Texture2D Texture { get; }

    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }
}

public static class FB
{
    public static bool IsInitialized { get; private set; }
    public static string AppId { get { return "YOUR_FACEBOOK_APP_ID"; } }

    static FB() { StubEngine.Engine.OnReset.Add(() => IsInitialized = false); }

    /// <summary>
    /// Init completes and calls back at once in this stub; the SDK's Init finishes asynchronously.
    /// </summary>
    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
    {
        IsInitialized = true;
        StubEngine.Engine.Print("facebook: initialized");
        if (onInitComplete != null) onInitComplete();
    }

    public static void ActivateApp() { StubEngine.Engine.Print("facebook: app activated"); }

    /// <summary>
    /// This answers at once with empty text and no error, while the SDK sends a Graph API request
    /// and calls back later.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback = null)
    {
        if (callback != null) callback(new FBResult(string.Empty));
    }

    public static void GetDeepLink(FacebookDelegate callback)
    {
        if (callback != null) callback(new FBResult(string.Empty));
    }

    public static class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            StubEngine.Engine.Print("facebook: event " + logEvent);
        }
    }
}
