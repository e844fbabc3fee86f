using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, on a fresh data folder, and drives it with the example's commands.
public class GameSession : IDisposable
{
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public GameSession()
	{
		Host.Quiet = true;
		Soomla.Store.StoreInventory.TakeItem("no_ads", Soomla.Store.StoreInventory.GetItemBalance("no_ads"));
		Umeng.Analytics.Records.Clear();
		Start();
	}

	// A new game process: the statics a real start begins with, then the example's start.
	void Start()
	{
		foreach (var f in typeof(Soomla.Store.StoreEvents).GetFields()) f.SetValue(null, null);
		typeof(GameGlobal).GetField("firstOpen", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
		ApplicationMgr.isTooltipShow = false;
		Play.Start(DataPath);
	}

	// The application closes and starts again on the same data folder.
	public void Restart()
	{
		Host.Quit();
		Start();
	}

	public string Do(params string[] lines)
	{
		return string.Concat(lines.Select(Play.Do));
	}

	public string Screen()
	{
		return Play.Screen();
	}

	// A new game that buys in the shop first, then fights on map 1's floor.
	public static GameSession Fight(int floor, params string[] shop)
	{
		var g = new GameSession();
		g.Do("load Shop", "wait 0.5");
		g.Do(shop);
		g.Fight(1, floor);
		return g;
	}

	// Picks a floor in the shop's gate list; inGateList taps come once the map's floors are shown.
	public void Fight(int map, int floor, params string[] inGateList)
	{
		Do("load Shop", "wait 0.5", "tap Tab1", "tap BtnGo#" + map);
		Do(inGateList);
		Do("tap Floor" + floor, "wait 0.5");
	}

	// The living enemies on the field.
	public static EnemyController[] Enemies()
	{
		return Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<EnemyController>()).Where(e => e && e.HitPoint > 0).ToArray();
	}

	// Reads a private field of an object.
	public static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	// Repeats a command until done, first closing any tutorial window that pauses play.
	public void Until(string command, Func<bool> done)
	{
		for (int i = 0; i < 80 && !done(); i++)
		{
			string tip = Screen().Split('\n').FirstOrDefault(l => l.EndsWith("/pic/close]"));
			Do(tip != null ? "tap " + tip.Trim().Trim('[', ']') : command);
		}
		Assert.True(done());
	}

	public void Dispose()
	{
		Host.Reset(DataPath);
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
