/*
 * These tests cover the start-up path, the escape exit dialog, analytics records and the skyline
 * scroller, each on a new GameSession. The session clears the analytics records before starting,
 * so each expected list begins with the start-up onResume.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void IntroPlaysTheMoviesThenLoadingShowsATip()
	{
		using var g = new GameSession();
		// Two seconds are enough for both intro movies to play and for the Loading scene to show a
		// tip.
		g.Do("wait 2");
		Assert.Contains("PlayMovie: logo.avi", Host.Log);
		Assert.Contains("PlayMovie: pt.avi", Host.Log);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Matches("Tip: Tip: ", g.Screen());
	}

	[Fact]
	public void EscapeOpensOneExitDialogNoResumesYesQuits()
	{
		using var g = new GameSession();
		// A second escape press must not open a second dialog. The dialog stops time, and No sets
		// the time scale back to 1.
		g.Do("wait 2", "key escape", "key escape");
		Assert.Single(Host.Objects, o => o.name == "ExitGame(Clone)");
		Assert.Equal(0f, Time.timeScale);
		g.Do("tap No");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain(Host.Objects, o => o.name == "ExitGame(Clone)");
		// Do returns the text the commands print, here the quit message; onKillProcess is then the
		// last record.
		Assert.Equal("the game quit\n", g.Do("key escape", "tap Yes"));
		Assert.Equal("onKillProcess", Umeng.Analytics.Records.Last());
	}

	[Fact]
	public void AnalyticsRecordsTheSessionAndPurchases()
	{
		using var g = new GameSession();
		// After the start-up onResume, the records follow pause and resume, and a paid store
		// purchase adds an event with the item code.
		g.Do("wait 2", "pause", "resume");
		Soomla.Store.SoomlaStore.PayNextPurchaseForTest();
		Soomla.Store.StoreInventory.BuyItem("3000coins");
		Assert.Equal(new[] { "onResume", "onPause", "onResume", "event purchase 3000coins" }, Umeng.Analytics.Records);
	}

	[Fact]
	public void AnalyticsFollowsThePauseFlagAfterTheStartupResume()
	{
		using var g = new GameSession();
		// A resume with no pause before it is still recorded as onResume.
		g.Do("wait 2", "resume", "pause", "resume");
		Assert.Equal(new[] { "onResume", "onResume", "onPause", "onResume" }, Umeng.Analytics.Records);
	}

	[Fact]
	public void TheSkylineBuildingsTakeTurnsWrappingAtTheLeftEdge()
	{
		using var g = new GameSession();
		g.Do("load Shop");
		var city = new GameObject("City").AddComponent<SlowBuildingMoving>();
		city.buiding1 = new GameObject("Building1");
		city.buiding2 = new GameObject("Building2");
		// At speed -1000 for 6 seconds, each building would move far past the left edge at -1502.
		// Staying between -1540 and 3004, twice positionx, shows that both wrap back.
		city.Speed = -1000f;
		city.left = -1502f;
		city.positionx = 1502f;
		g.Do("wait 6");
		Assert.InRange(city.buiding1.transform.localPosition.x, -1540f, 3004f);
		Assert.InRange(city.buiding2.transform.localPosition.x, -1540f, 3004f);
	}
}
