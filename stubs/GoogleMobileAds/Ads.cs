// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): interstitials that load unless offline; no real ads.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs { }

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			loaded = Application.internetReachability != NetworkReachability.NotReachable;
			if (loaded) {
				if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
			} else if (OnAdFailedToLoad != null)
				OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
		}

		public bool IsLoaded() { return loaded; }

		// Closed at once; an ad that is not loaded shows nothing.
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { loaded = false; }
	}
}
