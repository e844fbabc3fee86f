/*
 * ShopData keeps its data tables in each GameSession's own data folder, and these tests check that
 * they are stored and read back after a restart. Each test starts a fresh session and works on
 * ShopData.Instance and the ShopData.TJO dictionaries. It changes state through ShopData, or
 * through GameGlobal.SetNextGate after setting the Scene and Gate prefs. Restart starts the game
 * again on the same folder, so values asserted afterwards must come from the stored files.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
	/// <summary>
	/// The order must match ShopData.TJO.JsonDics, because the loop below pairs entry i with
	/// dictionary i. Splitting on spaces gives 23 names.
	/// </summary>
	static readonly string[] Tables = ("Weapon Scene1Monster Scene2Monster Accessory Achievement Bank Floor Gun Player PlayerGun PlayerSkill " +
		"PlayerSkin PlayerSpawnPosition PlayerUpgrade PlayerWeapon PowerUp RecommCrystal RecommGun RecommWeapon Skill Tutorial PlayerPowerup PlayerCrystal").Split(' ');

	/// <summary>
	/// The stored copy is a file named after the table, with no extension, in the session's data
	/// folder.
	/// </summary>
	static string Stored(GameSession g, string table)
	{
		return File.ReadAllText(Path.Combine(g.DataPath, table));
	}

	/// <summary>
	/// Joins a row's values with '*' so a whole row can be compared as one string. For example, the
	/// values 2, 2, 1, 1 become "2*2*1*1".
	/// </summary>
	static string Row(JSONObject row) { return string.Join("*", row.list); }

	[Fact]
	public void TablesAreStoredOnFirstStartAndChangesOutliveARestart()
	{
		using var g = new GameSession();
		ShopData s = ShopData.Instance;
		// After the first start, each table must already be on disk without REALID. Its dictionary
		// holds the bundled text's non-empty line count minus one, so 5 non-empty lines must load
		// 4 entries.
		for (int i = 0; i < Tables.Length; i++)
		{
			string text = ((TextAsset)Resources.Load("TXTData/" + Tables[i], typeof(TextAsset))).text;
			Assert.DoesNotContain("REALID", Stored(g, Tables[i]));
			Assert.Equal(text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length - 1, ShopData.TJO.JsonDics[i].Count);
		}
		// This snapshot shows that the changes below reach the file before any restart.
		string bundledPlayer = Stored(g, "Player");
		// Spending 1000 of the 3000 starting coins leaves the 2000 asserted after the restart.
		Assert.True(s.ConsumeCoin(1000, out int coin));
		s.SetLevel(3);
		ShopData.Instance.BuyWeapon("2");
		PlayerPrefs.SetInt("Scene", 1);
		PlayerPrefs.SetInt("Gate", 3);
		GameGlobal.SetNextGate();
		Assert.NotEqual(bundledPlayer, Stored(g, "Player"));

		// Restart creates a new ShopData instance, so s is stale and must be reassigned before
		// further reads.
		g.Restart();
		Assert.NotSame(s, ShopData.Instance);
		s = ShopData.Instance;
		var p = ShopData.TJO.PlayerDictionary["1"];
		// The Player row keeps the nickname, level 3 and 2000 coins written before the restart.
		Assert.Equal("1*1*Hunter*0*3*2000*200*1*11*1*2*2*2*0*0*0*1*1*0", Row(p));
		Assert.Equal("Hunter", p.GetField("NickName").str);
		Assert.Equal(2000, s.GetCoin());
		Assert.Equal(3, s.GetLevel());
		Assert.Equal("2*2*1*1", Row(ShopData.TJO.PlayerWeaponDictionary["2"]));
		Assert.Equal("4*4*1*1", Row(ShopData.TJO.FloorDictionary["4"]));
		// Rows the test never wrote must still read back with their bundled names and codes.
		Assert.Equal("Storm Sword", ShopData.TJO.WeaponDictionary["4"].GetField("Name").str);
		Assert.Equal("3000coins", ShopData.TJO.BankDictionary["1"].GetField("Code").str);
	}

	[Fact]
	public void AMissingTableIsStoredAgainWhileEarlierOnesExist()
	{
		using var g = new GameSession();
		Assert.NotNull(ShopData.Instance);
		// These counts are taken before the Tutorial file is deleted. After the restart, the
		// missing table is written again, and it and the later PlayerPowerup table must load the
		// same counts.
		int rows = ShopData.TJO.TutorialDictionary.Count, powerups = ShopData.TJO.PlayerPowerupDictionary.Count;
		File.Delete(Path.Combine(g.DataPath, "Tutorial"));
		g.Restart();
		Assert.NotNull(ShopData.Instance);
		Assert.True(File.Exists(Path.Combine(g.DataPath, "Tutorial")));
		Assert.Equal(new[] { rows, powerups }, new[] { ShopData.TJO.TutorialDictionary.Count, ShopData.TJO.PlayerPowerupDictionary.Count });
	}

	[Fact]
	public void TheFirstKillEarnsFirstBloodAndExpIsStillSavedAfterASceneLoad()
	{
		using var g = new GameSession();
		ShopData s = ShopData.Instance;
		// A single kill is enough to mark achievement 3 as got.
		s.SaveKilledEmeny(1);
		Assert.Equal(1, s.GetAchievementList().Single(a => a.ID == 3).IsGotIt);
		// Scene loads between the SetExp calls must not lose the experience; the last value, 20,
		// is the one read back.
		g.Do("load Loading", "wait 25");
		s.SetExp(5);
		g.Do("load Loading", "wait 21");
		s.SetExp(20);
		Assert.Equal(20, s.GetPlayerInfo().EXP);
	}

	[Fact]
	public void MoneyAboveTheBalanceIsRefusedAndPacksCreditTheirBankPrice()
	{
		using var g = new GameSession();
		ShopData s = ShopData.Instance;
		int coins = s.GetCoin(), gems = s.GetStone();
		// Asking for one more than the balance fails and still returns the unchanged balance
		// through the out value.
		Assert.False(s.ConsumeCoin(coins + 1, out int left));
		Assert.Equal(coins, left);
		Assert.False(s.ConsumeStone(gems + 1, out left));
		Assert.Equal(gems, left);
		Assert.Equal(coins, s.GetCoin());
		Assert.Equal(gems, s.GetStone());
		Assert.True(s.ConsumeStone(gems, out left));
		Assert.Equal(0, s.GetStone());

		// PurchaseMoney credits only the currency in the pack code. 15000coins adds 15000 coins
		// and leaves gems at 0, then 450gems takes gems from 0 to 450 without touching coins.
		ShopData.PurchaseMoney("15000coins");
		Assert.Equal(coins + 15000, s.GetCoin());
		Assert.Equal(0, s.GetStone());
		ShopData.PurchaseMoney("450gems");
		Assert.Equal(450, s.GetStone());
		Assert.Equal(coins + 15000, s.GetCoin());
	}

	[Fact]
	public void CrystalSlotsLimitTheEquippedCrystalsAndStopAtTen()
	{
		using var g = new GameSession();
		ShopData s = ShopData.Instance;
		Assert.Equal(1, ShopData.Instance.GetAccessorySlotCount());
		ShopData.Instance.BuyCrystal("1");
		ShopData.Instance.BuyCrystal("4");
		// A new game has one slot, so equipping crystal 4 after crystal 1 leaves only 4 equipped.
		s.SetCrystalInHand("1");
		s.SetCrystalInHand("4");
		Assert.Equal(new[] { 4 }, s.GetMyCrystalList().Where(c => c.Equipped == 1).Select(c => c.CrystalID));
		Assert.Equal(2, ShopData.Instance.BuyOnceAccessorySlot());
		s.SetCrystalInHand("1");
		Assert.Equal(2, s.GetMyCrystalList().Count(c => c.Equipped == 1));
		PlayerData pd = s.GetPlayerInfo();
		// With crystals 1 and 4 equipped, HP sits 400 above the level-1 health value and SP 50
		// above the base energy value.
		Assert.Equal(new[] { 400, 50 }, new[] { pd.HP - s.GetHealthValue(1), pd.SP - s.GetEnergyValue() });
		// Nine more purchases from 2 slots would reach 11, but the count stops at 10.
		for (int i = 0; i < 9; i++) ShopData.Instance.BuyOnceAccessorySlot();
		Assert.Equal(10, ShopData.Instance.GetAccessorySlotCount());
	}

	[Fact]
	public void ClearingTheHighestFloorUnlocksTheNextInPlace()
	{
		using var g = new GameSession();
		ShopData s = ShopData.Instance;
		// Clearing gate 2 of scene 1 leaves the maximum gate alone. Clearing gate 3 and then scene
		// 2 gate 1 together raise it by two.
		int open = s.GetMaxGate(), rows = ShopData.TJO.FloorDictionary.Count;
		PlayerPrefs.SetInt("Scene", 1);
		PlayerPrefs.SetInt("Gate", 2);
		GameGlobal.SetNextGate();
		Assert.Equal(open, s.GetMaxGate());
		PlayerPrefs.SetInt("Gate", 3);
		GameGlobal.SetNextGate();
		PlayerPrefs.SetInt("Scene", 2);
		PlayerPrefs.SetInt("Gate", 1);
		GameGlobal.SetNextGate();
		Assert.Equal(open + 2, s.GetMaxGate());
		// The Floor row count is unchanged, so unlocking updates existing rows in place.
		Assert.Equal(rows, ShopData.TJO.FloorDictionary.Count);
		Assert.Equal(new[] { 1, 2, 3, 4 }, ShopData.Instance.GetUnlockFloorByGateID(1));
		Assert.Equal(new[] { 1, 2 }, ShopData.Instance.GetUnlockFloorByGateID(2));
	}

	[Fact]
	public void SkillPricesFollowTheLevelAndLevelsSetHealthAndExp()
	{
		using var g = new GameSession();
		ShopData s = ShopData.Instance;
		// The price shown for level L is the stone price of the skill's level L+1 row.
		Assert.Equal(10, ShopData.Instance.GetSkillNextLevelPrice("1", ""));
		// Skill 16 at level 4 costs 80, and skill 16 at level 3 is the row with ID 22.
		Assert.Equal(80, ShopData.Instance.GetSkillNextLevelPrice("16", "4"));
		Assert.Equal(new[] { 22, 3 }, new[] { s.GetSkillInfo("16", "3").ID, s.GetSkillInfo("16", "3").Level });
		Assert.Equal(2, ShopData.Instance.UpgradeSkill("16"));
		Assert.Equal("Charge Sword,Charge Sword2,MK-Drone,Ghost Dash,Ghost Dash2,Ghost Dash3,Blizzard",
			string.Join(",", s.GetSkillListInHand().Select(d => d.Name)));
		Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 1 }, s.GetSkillListInHand().Select(d => d.Level));

		s.SetLevel(2);
		PlayerData pd = s.GetPlayerInfo();
		Assert.Equal(new[] { 2, s.GetHealthValue(2), s.GetUpgradeExp(2) }, new[] { pd.Level, pd.HP, pd.UpgradEXP });
		Assert.True(s.GetUpgradeExp(2) > s.GetUpgradeExp(1));
		// SetExp is not visible in GetPlayerInfo until SyncBag runs, so EXP reads 0 first and 50
		// after the sync.
		s.SetExp(50);
		Assert.Equal(0, s.GetPlayerInfo().EXP);
		s.SyncBag();
		Assert.Equal(50, s.GetPlayerInfo().EXP);
	}
}
