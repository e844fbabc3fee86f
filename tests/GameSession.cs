using System;
using System.IO;
using System.Linq;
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
		// One game process per session: the statics a real start begins with.
		foreach (var f in typeof(Soomla.Store.StoreEvents).GetFields()) f.SetValue(null, null);
		Soomla.Store.StoreInventory.TakeItem("no_ads", Soomla.Store.StoreInventory.GetItemBalance("no_ads"));
		ApplicationMgr.isTooltipShow = false;
		Umeng.Analytics.Records.Clear();
		Play.Start(DataPath);
	}

	// The application closes and starts again on the same data folder.
	public void Restart()
	{
		Host.Quit();
		Play.Start(DataPath);
	}

	public string Do(params string[] lines)
	{
		return string.Concat(lines.Select(Play.Do));
	}

	public string Screen()
	{
		return Play.Screen();
	}

	public void Dispose()
	{
		Host.Reset(DataPath);
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
