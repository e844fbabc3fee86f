using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Interstitial ads. Made on first use and kept across scene loads. A plain ad (empty reward) is
/// skipped once "no_ads" is owned; a REWARD_COIN ad pays FreeCoinManager when it closes.
/// </summary>
public class AdEventHandler : MonoBehaviour {

	public const string REWARD_COIN = "coin";
	public string adUnitId = "interstitial";

	private static AdEventHandler _instance;
	private InterstitialAd interstitial;
	private string reward = string.Empty;

	public static AdEventHandler Instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject("AdEventHandler");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AdEventHandler>();
			}
			return _instance;
		}
	}

	public void RequestInterstitial () {
		if (interstitial != null)
			interstitial.Destroy();
		interstitial = new InterstitialAd(adUnitId);
		interstitial.OnAdClosed += HandleAdClosed;
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public bool IsLoaded () {
		return interstitial != null && interstitial.IsLoaded();
	}

	public void ShowInterstitial (string reward) {
		if (reward == string.Empty && !ZCStoreEventHandler.Instance.IsShowAds())
			return;
		if (IsLoaded()) {
			this.reward = reward;
			interstitial.Show();
		}
	}

	void HandleAdClosed (object sender, EventArgs args) {
		if (reward == REWARD_COIN)
			FreeCoinManager.Instance.GiveReward();
		reward = string.Empty;
		RequestInterstitial();
	}
}
