/*
 * Each test starts a GameSession on the Shop scene, plays scripted steps such as taps, waits,
 * pause and resume, and then checks screen text, Host.Log and store balances. A purchase only pays
 * once SoomlaStore.PayNextPurchaseForTest has been called before it. Without that call, the tests
 * expect only a tip that closes on resume.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// Store, ads and the game service, driven as the example drives them.
public class StoreTests
{
	/// <summary>
	/// Taps the buy button of the first money item. The same step is used for the unpaid attempt
	/// and the paid one.
	/// </summary>
	const string BankRow = "tap MoneyItem(Clone)/Item/BtnBuy";

	static GameSession Shop(params string[] lines)
	{
		var g = new GameSession();
		g.Do("load Shop", "wait 0.1");
		g.Do(lines);
		return g;
	}

	[Fact]
	public void GameServiceSignsInReportsNothingOffIPhoneAndShowsItsScreens()
	{
		using var g = Shop("tap ShowAchievements", "tap ShowLeaderboard");
		Assert.True(Social.localUser.authenticated);
		IAchievement[] reported = null;
		Social.LoadAchievements(a => reported = a);
		Assert.Empty(reported);
		Assert.Contains("Social.ShowAchievementsUI", Host.Log);
		Assert.Contains("Social.ShowLeaderboardUI", Host.Log);
	}

	[Fact]
	public void ABankPackIsCreditedOnlyWhenTheStorePays()
	{
		// "pause" comes right after the unpaid tap so the AppleTip can be seen before "resume"
		// clears it.
		using var g = Shop("tap Bank", BankRow, "pause");
		Assert.Contains("AppleTip/Text", g.Screen());
		g.Do("resume");
		Assert.DoesNotContain("AppleTip/Text", g.Screen());
		Assert.Equal(3000, ShopData.Instance.GetCoin());
		Assert.Equal(0, StoreInventory.GetItemBalance("no_ads"));

		SoomlaStore.PayNextPurchaseForTest();
		g.Do(BankRow);
		// 3000 starting coins plus the 3000 pack gives 6000. The same purchase also sets no_ads to
		// 1, so the interstitial count must not change.
		Assert.Contains("CoinNum: 6000", g.Screen());
		Assert.Equal(1, StoreInventory.GetItemBalance("no_ads"));
		Assert.Contains("event purchase 3000coins", Umeng.Analytics.Records);
		int shown = Host.Log.Count(l => l.StartsWith("Interstitial shown"));
		AdEventHandler.Instance.ShowInterstitial("");
		Assert.Equal(shown, Host.Log.Count(l => l.StartsWith("Interstitial shown")));

		// A refund of that pack resets no_ads to 0, and the next interstitial is shown again.
		StoreEvents.OnMarketRefund(new VirtualCurrencyPack("3000 coins", "", "3000coins", 3000, "currency_coin", new PurchaseWithMarket("3000coins", 0.99)));
		Assert.Equal(0, StoreInventory.GetItemBalance("no_ads"));
		AdEventHandler.Instance.ShowInterstitial("");
		Assert.Equal(shown + 1, Host.Log.Count(l => l.StartsWith("Interstitial shown")));
	}

	[Fact]
	public void TheFightsCoinPanelBuysThroughTheSameStore()
	{
		using var g = Shop("tap Tab1", "tap BtnGo", "tap Floor2", "wait 0.5", "tap AddCoins");
		// The coin panel in a fight freezes time, and Cancel restores it to 1. The paid pack gives
		// 3000 + 15000 = 18000.
		Assert.Equal(0f, Time.timeScale);
		g.Do("tap Coins15000", "pause");
		Assert.Contains("AppleTip/Text", g.Screen());
		g.Do("resume");
		Assert.DoesNotContain("AppleTip/Text", g.Screen());
		Assert.Equal(3000, ShopData.Instance.GetCoin());

		SoomlaStore.PayNextPurchaseForTest();
		g.Do("tap Coins15000", "tap TakeCoin/Cancel");
		Assert.Contains("NewHUD/Coins: 18000", g.Screen());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AnAdPaysFreeCoinsOnceThenTheCountdownHoldsAcrossARestart()
	{
		using var g = Shop("tap GetFreeCoins", "wait 1.5");
		// One ad gives 3000 + 500 = 3500. A second ad before the countdown ends pays nothing.
		Assert.Equal(3500, ShopData.Instance.GetCoin());
		Assert.Contains("GetFreeCoinTip/Text: You got free coins", g.Screen());
		g.Do("tap GetFreeCoins", "wait 1.5");
		Assert.Contains("FreeCoinTip/Text: No free coins yet", g.Screen());
		g.Restart();
		g.Do("load Shop", "wait 0.1", "tap GetFreeCoins", "wait 1.5");
		Assert.Contains("FreeCoinTip/Text: No free coins yet", g.Screen());
		Assert.Equal(3500, ShopData.Instance.GetCoin());
	}
}
