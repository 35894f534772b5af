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

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }

	public class InterstitialAd
	{
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			loaded = Application.internetReachability != NetworkReachability.NotReachable;
		}

		public bool IsLoaded() { return loaded; }

		// Closed at once; an ad that is not loaded shows nothing.
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
