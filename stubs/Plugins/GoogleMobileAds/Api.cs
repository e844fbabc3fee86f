// Stand-in for the Google Mobile Ads plugin: an interstitial that loads at once and closes when shown.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder { public AdRequest Build() { return new AdRequest(); } }
	}
	public class AdSize { }
	public enum AdPosition { Top, Bottom }
	public class AdFailedToLoadEventArgs : EventArgs { public string Message; }
	public class CustomNativeEventArgs : EventArgs { }

	public class InterstitialAd
	{
		public readonly string AdUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }
		/// <summary>
		/// Raises OnAdLoaded inside this call; the real plugin loads over the network and reports
		/// later.
		/// </summary>
		public void LoadAd(AdRequest request) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			UnityEngine.Debug.Log("Interstitial shown: " + AdUnitId);
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
		public void Destroy() { loaded = false; }
	}
}
