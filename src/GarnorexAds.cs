/*
 * Keeps one static interstitial ad ready: each Awake or scene load requests an ad, the loaded
 * event sets a flag, and closing an ad destroys it and requests another.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class GarnorexAds : MonoBehaviour 
{
	private static GoogleMobileAds.Api.InterstitialAd interstitialView;
	private static AdRequest adRequestor;
	private static bool isInterstitialLoaded;
	private static string interstitialID = null;

	private static GarnorexAds instance;
	
	public static GarnorexAds Instance {
		get {
			return instance;
		}
	}

	void Awake()
	{
		Initialization();
	}
	
	void Initialization()
	{
		instance = this;
		
		interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

		LoadInsterstitialAd();
	}

	void GetHashedId()
	{
	}
	
	void OnLevelWasLoaded(int level)
	{
		Initialization();
	}

	public static void LoadInsterstitialAd()
	{
		// The flag blocks new requests once an ad has loaded, until the close handler clears it.
		if(!isInterstitialLoaded)
		{
			// An ad still loading from an earlier request is destroyed before the next one.
			if(interstitialView != null)
				interstitialView.Destroy();
			interstitialView = new InterstitialAd(interstitialID);
			interstitialView.AdLoaded += HandleAdLoaded;
			interstitialView.AdClosed += HandleAdClosed;
			// The request registers the simulator as a test device.
			AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();
			interstitialView.LoadAd(request);
		}
	}

	public static void HandleAdLoaded(object sender, EventArgs args)
	{
		isInterstitialLoaded  = true;
	}

	public static void HandleAdClosed(object sender, EventArgs args)
	{
		interstitialView.Destroy();
		isInterstitialLoaded = false;
		LoadInsterstitialAd();
	}

	public static void ShowInterstitialAd(int percantage)
	{
		if (!SaveManager.GetRemoveAds()) 
		{
			try{
				// Any exception from the view is caught and only logged, so showing never throws
				// to the caller.
				if( interstitialView.IsLoaded() )
				{
					// Integer Range excludes its maximum, giving 1 to 99; with percantage 30,
					// values 1 to 30 show the ad.
					int randomValue = UnityEngine.Random.Range(1,100);
					
					if(randomValue <= percantage)
					{
						interstitialView.Show();
						GarnorexGoogleAnalytics.Instance.LogEvent("Ad Units", "Interstitial", percantage +"% Percentage",1);
					}
				}
			}catch(Exception e){
				Debug.Log(e.ToString());
			}
		}

	}
}
