/*
 * Wraps one interstitial ad on a lazily created object that is kept across scene loads. Initialize
 * must run before loading or showing an ad. Each close requests the next ad, then calls the
 * caller's callback once.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Caltevia.Utils
{
	public class AdHelper : MonoBehaviour
	{
		private static AdHelper _instance;

		private InterstitialAd interstitial;

		private Action onAdClosed;

		public static AdHelper Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject container = new GameObject("AdHelper");
					_instance = container.AddComponent<AdHelper>();
					DontDestroyOnLoad(container);
				}
				return _instance;
			}
		}

		public void Initialize()
		{
			interstitial = new InterstitialAd("interstitial");
			interstitial.OnAdClosed += OnFullScreenAdClosed;
		}

		public void PrepareFullScreenAd()
		{
			if (!IsFullScreenAdsAvailable())
			{
				interstitial.LoadAd(new AdRequest.Builder().Build());
			}
		}

		public bool IsFullScreenAdsAvailable()
		{
			return interstitial != null && interstitial.IsLoaded();
		}

		public void ShowFullScreenAd(Action onClosed)
		{
			onAdClosed = onClosed;
			interstitial.Show();
		}

		/// <summary>
		/// The callback is cleared before it runs, so it fires at most once per show and may itself
		/// call ShowFullScreenAd to set a new one.
		/// </summary>
		private void OnFullScreenAdClosed(object sender, EventArgs args)
		{
			Action closed = onAdClosed;
			onAdClosed = null;
			PrepareFullScreenAd();
			if (closed != null)
			{
				closed();
			}
		}
	}
}
