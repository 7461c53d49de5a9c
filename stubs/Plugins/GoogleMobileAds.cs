// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): an interstitial loads at once; Show prints it and closes it.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public readonly List<string> TestDevices;

        AdRequest(List<string> testDevices) { TestDevices = testDevices; }

        public class Builder
        {
            readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build() { return new AdRequest(new List<string>(testDevices)); }
        }
    }

    public class InterstitialAd
    {
        public readonly string AdUnitId;
        bool loaded;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            StubEngine.Engine.Print("ad: interstitial loaded");
            if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        // The person closes the ad at once.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            StubEngine.Engine.Print("ad: interstitial shown");
            if (AdClosed != null) AdClosed(this, EventArgs.Empty);
        }

        public void Destroy() { loaded = false; }
    }
}
