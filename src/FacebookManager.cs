/*
 * Starts the Facebook SDK when the object wakes, or, if it is already up, reports an app
 * activation right away; the init callback does the same once initialization succeeds. Results of
 * the API and deep-link requests go to Callback, which only writes to the log.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour {

    public string ApiQuery = string.Empty;
    void Awake() {
        if (!FB.IsInitialized) {
            FB.Init(InitCallback, OnHideUnity);
        } else {
            FB.ActivateApp();
            CallAppEventLogEvent();
        }
    }

    private void InitCallback() {
        if (FB.IsInitialized) {
            FB.ActivateApp();
            CallAppEventLogEvent();
            Debug.Log("Facebook SDK is initialized");
        } else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown) {
        if (!isGameShown) {
            // Time nearly stops while the SDK hides the game and returns to normal speed when the
            // game is shown again.
            Time.timeScale = 0.00001f;
        } else {
            Time.timeScale = 1;
        }
    }

    protected void Callback(FBResult result) {
        // Checks the error first, then the text, then the texture, so a result carrying both an
        // error and text is logged as an error.
        if (!string.IsNullOrEmpty(result.Error)) {
            Debug.Log("Error Response:\n" + result.Error);
        } else if (!string.IsNullOrEmpty(result.Text)) {
            Debug.Log("Success Response:\n" + result.Text);
        } else if (result.Texture != null) {
            Debug.Log(result.Texture);
            Debug.Log("Success Response: texture\n");
        } else {
            Debug.Log("Empty Response\n");
        }
    }

    public void CallAppEventLogEvent() {
        var eventName = "fb_mobile_activate_app";
        float? eventValue = null;
        var parameters = new Dictionary<string, object>() { { "fb_description", "Application Activated" } };

        FB.AppEvents.LogEvent(eventName, eventValue, parameters);
        Callback(new FBResult("You may see results showing up at https://www.facebook.com/insights/" + FB.AppId + "?section=AppEvents", null));
    }

    private void CallFBAPI() { FB.API(this.ApiQuery, Facebook.HttpMethod.GET, Callback); }
    private void CallFBGetDeepLink() { FB.GetDeepLink(Callback); }
}
