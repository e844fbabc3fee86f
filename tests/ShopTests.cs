/*
 * These tests drive the Shop scene with GameSession's text commands and check both the rendered
 * screen lines and ShopData's values. Shop starts a session, loads the scene, then runs the given
 * commands. Screen lines have the form path: text, so assertions match paths built from a list
 * name, Row and an item number. Several tests call Restart and check again to prove the values
 * were saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The Shop hub, driven as the example drives them.
public class ShopTests
{
	/// <summary>
	/// This is the path between a list's name and an item's number, as in
	/// WeaponsList/Container/BtnContainer/1/ItemName.
	/// </summary>
	const string Row = "Container/BtnContainer/";

	/// <summary>
	/// Relative taps such as 2/Item/BtnBuy hit the list of the tab currently shown, so the order of
	/// commands decides which item is tapped.
	/// </summary>
	static GameSession Shop(params string[] lines)
	{
		var g = new GameSession();
		g.Do("load Shop");
		g.Do(lines);
		return g;
	}

	static ShopData Data { get { return ShopData.Instance; } }
	/// <summary>
	/// Read on each access because equipping replaces the shown model, as the drag test shows by
	/// keeping the old sword model.
	/// </summary>
	static ChangeWeapon Model { get { return ShopInit.Instance.PlayerManager.CurrentModel; } }

	[Fact]
	public void OpenTheHub()
	{
		using var g = Shop();
		string s = g.Screen();
		// A new game shows level 1, 3000 coins, 200 gems, EXP 0 of 100, HP 1000, DP 150, SP 200,
		// music and sound on, two of each bar, and weapon 1 equipped. Only the Panel2 weapons list
		// is open.
		foreach (string line in new[] { "Level: 001", "CoinNum: 3000", "StoneNum: 200", "Exp: EXP:0/100", "Hp: HP:1000", "Damage: DP:150",
			"Sp: SP:200", "LblMusic: Music : ON", "LblSound: Sound : ON", "LblHealthBar: 2", "LblEnergyBar: 2", "LblPowerBar: 2",
			"WeaponsList/" + Row + "1/ItemName: Hunter's Sword", "WeaponsList/" + Row + "1/Item/ImgEqu]" })
			Assert.Contains(line, s);
		Assert.DoesNotContain("Panel1/", s);
		Assert.Equal("sword", Model.Code);
	}

	[Fact]
	public void BrowseTheItemTabs()
	{
		// Gun 2 costs 1500 and gun 4 is locked. Each tab hides the other lists.
		using var g = Shop("tap Guns");
		Assert.Contains("GunsList/" + Row + "2/ItemPrice: 1500", g.Screen());
		Assert.Contains("GunsList/" + Row + "4/ImgLock]", g.Screen());
		Assert.DoesNotContain("WeaponsList/", g.Screen());
		g.Do("tap Crystal");
		// At the start the player owns one of crystal 16 and two of powerup 1, and powerup 11 is
		// equipped.
		Assert.Contains("CrystalList/" + Row + "16/LblCount: Own:1", g.Screen());
		g.Do("tap PowerUps");
		Assert.Contains("PowerUpsList/" + Row + "1/LblCount: Own:2", g.Screen());
		Assert.Contains("PowerUpsList/" + Row + "11/Item/ImgEqu]", g.Screen());
		g.Do("tap Bank");
		Assert.Contains("BankList/" + Row + "MoneyItem(Clone)/LblDamageNum: $0.99", g.Screen());
		g.Do("tap Weapons");
		Assert.Contains("WeaponsList/" + Row + "2/ItemName: Hunter's Blade", g.Screen());
	}

	[Fact]
	public void EachListRowHoldsTwoItems()
	{
		using var g = Shop();
		// Items are laid out two per list row, so these counts are rows, not items.
		foreach (var (tab, rows) in new[] { ("Weapons", 2), ("Guns", 2), ("Bank", 5), ("PowerUps", 6), ("Crystal", 6) })
		{
			g.Do("tap " + tab);
			Assert.Equal(rows, Find<UIScrollList>("PanelList/Panel2/" + tab + "List").Count);
		}
	}

	[Fact]
	public void BuyWithCoinsOrGemsAndTheNotEnoughTipLeadsToTheBank()
	{
		// Weapon 2 costs 2000 coins and weapon 3 costs 30 gems, so 3000 and 200 drop to 1000 and
		// 170.
		using var g = Shop("tap 2/Item/BtnBuy", "tap 3/Item/BtnBuy");
		Assert.Contains("CoinNum: 1000", g.Screen());
		Assert.Contains("StoneNum: 170", g.Screen());
		Assert.Contains(Row + "2/Item/BtnBuy/LblBuy: Equip", g.Screen());
		// Gun 2 costs 1500 against 1000 left, so the not-enough tip shows and the row stays Buy.
		// Yes closes the tip and opens the bank list.
		g.Do("tap Guns", "tap 2/Item/BtnBuy");
		Assert.Contains("Tip/TipText: Not enough Coins, Buy more?", g.Screen());
		Assert.Contains(Row + "2/Item/BtnBuy/LblBuy: Buy", g.Screen());
		g.Do("tap Tip/Yes");
		Assert.DoesNotContain("Tip/TipText", g.Screen());
		Assert.Contains("BankList/", g.Screen());
		// The bought weapons 1 to 3, the single gun and both balances must survive the restart.
		g.Restart();
		Data.GetMyWeaponList(out var weapons, out _);
		Data.GetMyGunList(out var guns, out _);
		Assert.Equal(new object[] { "1", "2", "3" }, weapons.ToArray());
		Assert.Equal(new object[] { "1" }, guns.ToArray());
		Assert.Equal(new[] { 1000, 170 }, new[] { Data.GetCoin(), Data.GetStone() });
	}

	[Fact]
	public void EquipAWeaponOrAGun()
	{
		// The first tap on an unowned item buys it and the second equips it. Equipping weapon 2
		// switches the model to long at z -520 and raises DP from 150 to 170.
		using var g = Shop("tap 2/Item/BtnBuy", "tap 2/Item/BtnBuy");
		Assert.Equal(2, Data.GetWeaponInHand());
		Assert.Equal("long", Model.Code);
		Assert.Equal(-520f, Model.transform.position.z);
		Assert.True(Model.DefaultWeapon.activeInHierarchy);
		Assert.Contains("Damage: DP:170", g.Screen());
		Assert.Contains(Row + "1/Item/BtnBuy/LblBuy: Equip", g.Screen());
		Assert.Contains(Row + "2/Item/ImgEqu]", g.Screen());
		// Gun 3 is bought and equipped the same way. Its Punisher object shows in the gun hand,
		// the default gun hides and the rife_show clip plays.
		g.Do("tap Guns", "tap 3/Item/BtnBuy", "tap 3/Item/BtnBuy");
		Assert.Equal(3, Data.GetGunInHand());
		Assert.True(Model.PlayerGunHand.transform.Find("Punisher").gameObject.activeSelf);
		Assert.False(Model.DefaultGun.activeSelf);
		Assert.True(Model.Player.animation.IsPlaying("rife_show"));
	}

	[Fact]
	public void TryOnALockedItemAndRestore()
	{
		// A locked weapon opens the try-on tip without charging, so gems stay at 200.
		using var g = Shop("tap 4/Item/BtnBuy");
		Assert.Contains("TryTip/TipText: You can't buy this weapon until Gate 5", g.Screen());
		Assert.Equal(200, Data.GetStone());
		// Trying on shows Storm Sword instead of the default weapon. Closing the tip restores the
		// default and leaves weapon 1 equipped.
		g.Do("tap TryTip/TryOn");
		Transform storm = Model.PlayerHand.transform.Find("Storm Sword");
		Assert.True(storm.gameObject.activeSelf);
		Assert.False(Model.DefaultWeapon.activeSelf);
		g.Do("tap TryTip/Close");
		Assert.False(storm.gameObject.activeSelf);
		Assert.True(Model.DefaultWeapon.activeSelf);
		Assert.DoesNotContain("TryTip", g.Screen());
		Assert.Equal(1, Data.GetWeaponInHand());
	}

	[Fact]
	public void GoShopOpensSkillsOrTheGateListOnce()
	{
		using var g = new GameSession();
		// GoShop 2 opens the skills panel. GoShop 3 opens the gate list with floor 3 open and
		// floor 4 disabled. The third load shows the weapons list, so each value takes effect only
		// once.
		PlayerPrefs.SetInt("GoShop", 2);
		g.Do("load Shop");
		Assert.Contains("Panel3/SwordSkills/", g.Screen());
		Assert.DoesNotContain("Panel2/", g.Screen());
		PlayerPrefs.SetInt("GoShop", 3);
		g.Do("load Shop");
		Assert.Contains("[PanelList/Panel5/Floor3]", g.Screen());
		Assert.Contains("[PanelList/Panel5/Floor4] (disabled)", g.Screen());
		g.Do("load Shop");
		Assert.Contains("Panel2/WeaponsList/", g.Screen());
	}

	/// <summary>
	/// Looks an object up by hierarchy path; if nothing matches, the test ends with an exception.
	/// </summary>
	static T Find<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }

	[Fact]
	public void BuyACrystalEquipItWithinTheSlotsAndBuyASlot()
	{
		// Crystals 5 and 4 are each bought and then equipped. With one slot only crystal 4 stays
		// equipped, and SP shows 250.
		using var g = Shop("tap Crystal", "tap 5/Item/BtnBuy", "tap 5/Item/BtnBuy", "tap 4/Item/BtnBuy", "tap 4/Item/BtnBuy");
		Assert.Equal(new[] { "4:1", "5:0" }, Data.GetMyCrystalList().OrderBy(c => c.CrystalID).Select(c => c.CrystalID + ":" + c.Equipped));
		Assert.Contains(Row + "5/Item/BtnBuy/LblBuy: Equip", g.Screen());
		Assert.Contains("Sp: SP:250", g.Screen());
		// Tapping row 16 raises its owned count to 2, after which crystal 5 also equips and SP
		// reaches 350. Across all these purchases, coins drop by 2000 and gems by 50.
		g.Do("tap 16/Item/BtnBuy", "tap 5/Item/BtnBuy");
		Assert.Contains(Row + "16/LblCount: Own:2", g.Screen());
		Assert.Equal(2, Data.GetMyCrystalList().Count(c => c.Equipped == 1));
		Assert.Contains("Sp: SP:350", g.Screen());
		Assert.Equal(new[] { 1000, 150 }, new[] { Data.GetCoin(), Data.GetStone() });
	}

	[Fact]
	public void BuyBarsUseABoostAndEquipASuit()
	{
		using var g = new GameSession();
		// Buying powerups 1 and 4 costs 1100 coins in total. It takes the health bar from 2 to 3,
		// and powerup 4 becomes a Use button.
		g.Do("load Shop", "tap PowerUps", "tap 1/Item/BtnBuy", "tap 4/Item/BtnBuy");
		Assert.Contains("LblHealthBar: 3", g.Screen());
		Assert.Contains(Row + "1/LblCount: Own:3", g.Screen());
		Assert.Contains(Row + "4/Item/BtnBuy/LblBuy: Use", g.Screen());
		Assert.Equal(1900, Data.GetCoin());
		// Using the boost shows a +50 indicator, and HP moves away from 1000 while it runs. HP
		// settles at 1050 once the indicator is gone, with 50 stored as AddHealthValue.
		g.Do("tap 4/Item/BtnBuy", "wait 0.5");
		Assert.Contains("UpBoost(Clone): +50", g.Screen());
		Assert.DoesNotContain("Hp: HP:1000\n", g.Screen());
		g.Do("wait 3");
		Assert.Contains("Hp: HP:1050", g.Screen());
		Assert.DoesNotContain("UpBoost", g.Screen());
		Assert.Equal(50, (int)ShopData.TJO.PlayerDictionary["1"].GetField("AddHealthValue").n);
		// Buying and equipping suit 13 lifts HP to 1450 and SP to 300. Row 11, equipped at the
		// start, turns back to Equip.
		g.Do("tap 13/Item/BtnBuy", "tap 13/Item/BtnBuy");
		Assert.Equal(13, Data.GetSkinOnBody());
		Assert.Contains("Hp: HP:1450", g.Screen());
		Assert.Contains("Sp: SP:300", g.Screen());
		Assert.Contains(Row + "11/Item/BtnBuy/LblBuy: Equip", g.Screen());
	}

	[Fact]
	public void AFailedBoostPurchaseIsNotSavedAsBought()
	{
		// Weapon 2 leaves 1000 coins, and the boost taps bring coins to 0. After a reload the
		// boost row must show Buy again, so the purchase that failed is not stored.
		using var g = Shop("tap 2/Item/BtnBuy", "tap PowerUps", "tap 4/Item/BtnBuy", "tap 4/Item/BtnBuy", "tap 4/Item/BtnBuy");
		Assert.Equal(0, Data.GetCoin());
		g.Do("load Shop", "tap PowerUps");
		Assert.Contains(Row + "4/Item/BtnBuy/LblBuy: Buy\n", g.Screen());
	}

	[Fact]
	public void BoostIndicatorsSitBesideTheirRows()
	{
		// Using boosts 5 and 6 spawns two UpBoost indicators. Each must sit at its own bar's
		// height: -156 for damage and -191 for SP.
		using var g = Shop("tap PowerUps", "tap 5/Item/BtnBuy", "tap 5/Item/BtnBuy", "tap 6/Item/BtnBuy", "tap 6/Item/BtnBuy");
		PlayerInfo info = Find<PlayerInfo>("PlayerInfo");
		AutoHp[] shown = Host.Objects.Where(o => o.name == "UpBoost(Clone)").Select(o => o.GetComponent<AutoHp>()).ToArray();
		Assert.Equal(new[] { -156f, -191f }, new[] { info.Damage, info.Sp }.Select(l => shown.Single(a => a.Bar == l).transform.position.y));
	}

	[Fact]
	public void AGunBoughtAgainKeepsItsLevelAfterARestart()
	{
		// Gun 2 is bought in the shop and then bought again from the gate list. The gun level list
		// must read 1, 2 both before and after the restart.
		using var g = Shop("tap Tab1", "tap BtnGo", "tap Tab2", "tap Guns", "tap 2/Item/BtnBuy", "tap Tab5", "tap GateContainer/2/Item/BtnBuy#2");
		Data.GetMyGunList(out _, out var levels);
		Assert.Equal(new object[] { "1", "2" }, levels.ToArray());
		g.Restart();
		Data.GetMyGunList(out _, out levels);
		Assert.Equal(new object[] { "1", "2" }, levels.ToArray());
	}

	[Fact]
	public void UpgradeASkillWithGemsToMax()
	{
		using var g = new GameSession();
		g.Do("load Shop", "tap Tab3");
		foreach (string list in new[] { "SwordSkills", "BladeSkills", "GloveSkills" })
			Assert.Equal(2, Find<UIScrollList>("PanelList/Panel3/" + list).Count);
		// Three upgrades take skill 1 to level 4, with a next price of 80. The fourth reaches Max
		// and removes the buy button, and the four upgrades together cost 150 of the 200 gems.
		g.Do("tap 1/Item/BtnBuy", "tap 1/Item/BtnBuy", "tap 1/Item/BtnBuy");
		Assert.Contains("SwordSkills/" + Row + "1/LblCount: 4", g.Screen());
		Assert.Contains("SwordSkills/" + Row + "1/ItemPrice: 80", g.Screen());
		g.Do("tap 1/Item/BtnBuy");
		Assert.Contains("SwordSkills/" + Row + "1/btnSkillMax]", g.Screen());
		Assert.DoesNotContain("SwordSkills/" + Row + "1/Item/BtnBuy]", g.Screen());
		Assert.Equal(50, Data.GetStone());
		g.Do("load Shop", "tap Tab3");
		Assert.Contains("SwordSkills/" + Row + "1/LblCount: Max", g.Screen());
		Assert.Contains("SwordSkills/" + Row + "11/LblCount: 1", g.Screen());
	}

	[Fact]
	public void PickAMapAndFloorBuyTheRecommendedGearAndFightOnce()
	{
		// Two BtnGo taps reach the gate list, where floor 3 is marked as the next floor and floor
		// 4 is disabled. The recommended gear list holds three entries and scrolls from 0 to 0.5
		// after three more seconds.
		using var g = Shop("tap Tab1", "tap BtnGo", "tap BtnGo", "wait 1.5");
		Assert.Contains("[PanelList/Panel5/Floor3]\n", g.Screen());
		Assert.Contains("[PanelList/Panel5/Floor4] (disabled)", g.Screen());
		Assert.Contains("Panel5/Floor3/Effect/Text: Next floor", g.Screen());
		UIScrollList gear = Find<UIScrollList>("PanelList/Panel5/GateList");
		Assert.Equal(3, gear.Count);
		Assert.Equal(0f, gear.ScrollPosition);
		g.Do("wait 3");
		Assert.Equal(0.5f, gear.ScrollPosition);
		// Buying weapon 2 from the gear list equips it and takes coins from 3000 to 1000, and its
		// Buy & Equip row no longer shows.
		g.Do("tap 2/Item/BtnBuy");
		Assert.Equal(2, Data.GetWeaponInHand());
		Assert.Contains("CoinNum: 1000", g.Screen());
		Assert.DoesNotContain("GateContainer/2/Item/BtnBuy/LblBuy: Buy & Equip\n  PanelList/Panel5/GateList/Container/GateContainer/2/ItemName: Hunter's Blade", g.Screen());
		// Starting floor 3 shows exactly one interstitial, loads HunterSpace and saves scene 1,
		// gate 3.
		g.Do("tap Floor3");
		Assert.Single(Host.Log, l => l.StartsWith("Interstitial shown"));
		Assert.Equal("HunterSpace", Application.loadedLevelName);
		Assert.Equal(new[] { 1, 3 }, new[] { PlayerPrefs.GetInt("Scene"), PlayerPrefs.GetInt("Gate") });
	}

	/// <summary>
	/// Gives today shifted by the given number of days, in the short date form written to the
	/// loginday pref below.
	/// </summary>
	static string Day(int days) { return System.DateTime.Today.AddDays(days).ToShortDateString(); }

	[Fact]
	public void DailyRewardAfterAMissedDayAndTheRatingReward()
	{
		using var g = new GameSession();
		// The last login was three days ago with daycount 5, and the first day in the list is
		// marked. Get and Rate together pay 200 coins and 20 gems, open a URL, and set daycount
		// and FreeCoin to 1.
		PlayerPrefs.SetInt("daycount", 5);
		PlayerPrefs.SetString("loginday", Day(-3));
		PlayerPrefs.SetInt("FreeCoin", 3);
		g.Do("load Shop");
		Assert.True(Find<UIScrollList>("ClickEvent/Today/DayList").GetItem(0).transform.Find("DayItem(Clone)/Mark").gameObject.activeSelf);
		g.Do("tap Today/Get", "tap FreeCoin/Rate");
		Assert.DoesNotContain("Today", g.Screen());
		Assert.DoesNotContain("FreeCoin/", g.Screen());
		Assert.Equal(new[] { 3200, 220 }, new[] { Data.GetCoin(), Data.GetStone() });
		Assert.Contains(Host.Log, l => l.StartsWith("OpenURL: "));
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("daycount"), PlayerPrefs.GetInt("FreeCoin") });
	}

	[Fact]
	public void AchievementProgressMovesWithPurchasesKillsAndFloors()
	{
		// Buying weapon 2 and gun 3, killing 2 enemies and clearing scene 2 gate 10 feed the
		// achievements on tab 4. Rows 6 and 7 then show a count of 2, and only First Blood and
		// Fight to the End are got.
		using var g = Shop("tap 2/Item/BtnBuy", "tap Guns", "tap 3/Item/BtnBuy");
		Data.SaveKilledEmeny(2);
		PlayerPrefs.SetInt("Scene", 2);
		PlayerPrefs.SetInt("Gate", 10);
		GameGlobal.SetNextGate();
		g.Do("load Shop", "tap Tab4");
		var rows = Find<UIScrollList>("PanelList/Panel4/AchievementList").GetComponentsInChildren<AchievementItem>();
		Assert.Equal(10, rows.Length);
		Assert.Equal(new[] { "Gun Expert 2", "Weapon Expert 2" }, rows.Skip(5).Take(2).Select(r => r.TxtName.Text + " " + r.NowCount.Text));
		Assert.Equal(new[] { "First Blood", "Fight to the End" }, rows.Where(r => r.IsGotIt.activeSelf).Select(r => r.TxtName.Text));
		Assert.Contains("IsGotIt/Text: Got it", g.Screen());
	}

	[Fact]
	public void ShopTutorialsShowOnce()
	{
		// Each first-visit tip shows on its first tab visit and hides when another tab opens.
		// After a reload no tip shows again, and no tutorial key starting with First is left at 1.
		using var g = Shop("tap Tab2");
		Assert.Contains("FirstShop/Text", g.Screen());
		g.Do("tap FirstShop/OK", "tap Guns");
		Assert.DoesNotContain("FirstShop/Text", g.Screen());
		Assert.Contains("FirstGun/Text", g.Screen());
		g.Do("tap Crystal");
		Assert.Contains("FirstAccessory/Text", g.Screen());
		Assert.DoesNotContain("FirstGun/Text", g.Screen());
		g.Do("tap Tab3");
		Assert.Contains("FirstSkill/Text", g.Screen());
		g.Do("load Shop", "tap Tab2", "tap Guns", "tap Crystal");
		Assert.DoesNotContain("/First", g.Screen());
		g.Do("tap Tab3");
		Assert.DoesNotContain("/First", g.Screen());
		Assert.DoesNotContain(ShopData.Instance.GetTutorialList(), t => t.Key.StartsWith("First") && t.Value == 1);
	}

	[Fact]
	public void DragRotatesTheShownHunterAndShowcaseClipsKeepPlaying()
	{
		// A drag from x 150 to 300 turns the model. A later drag from 500 to 700 must leave that
		// rotation unchanged, and the sword_show clip keeps playing.
		using var g = Shop("touch 150 300 300 300 1");
		Assert.NotEqual(0f, Model.transform.localEulerAngles.y);
		Quaternion turned = Model.transform.localRotation;
		g.Do("touch 500 300 700 300 1", "wait 3");
		Assert.Equal(turned, Model.transform.localRotation);
		Assert.True(Model.Player.animation.IsPlaying("sword_show"));
		ChangeWeapon sword = Model;
		// After weapon 2 is equipped, the new model turns with its own drag while the old sword
		// model keeps its earlier rotation.
		g.Do("tap 2/Item/BtnBuy", "tap 2/Item/BtnBuy", "touch 150 300 300 300 1", "wait 3");
		Assert.Equal("long", Model.Code);
		Assert.Equal(turned, sword.transform.localRotation);
		Assert.NotEqual(0f, Model.transform.localEulerAngles.y);
		Assert.True(Model.Player.animation.IsPlaying("longblade_show") || Model.Player.animation.IsPlaying("blade_show"));
	}

	[Fact]
	public void MusicAndSoundTogglesAreSaved()
	{
		// Both toggles stay off after a restart, including the background music object. Tapping
		// Music again turns music back on.
		using var g = Shop("tap Music", "tap Sound");
		Assert.Contains("LblMusic: Music : OFF", g.Screen());
		Assert.Contains("LblSound: Sound : OFF", g.Screen());
		Assert.False(Data.IsMusicOn() || Data.IsSoundOn());
		g.Restart();
		g.Do("load Shop");
		Assert.Contains("LblMusic: Music : OFF", g.Screen());
		Assert.False(GameObject.Find("ClickEvent").GetComponent<ClickOnMe>().BackMusic.activeSelf);
		g.Do("tap Music");
		Assert.Contains("LblMusic: Music : ON", g.Screen());
		Assert.True(Data.IsMusicOn());
	}

	[Fact]
	public void DailyTrackShowsOnTheDayAfterALoginAndPaysByDay()
	{
		using var g = Shop();
		Assert.DoesNotContain("Today", g.Screen());
		// After a login yesterday, the daily reward shows once. Daycount 2 pays 500 coins and
		// daycount 9 pays 2 gems, and each claim raises daycount by one.
		foreach (var (count, coins, gems) in new[] { (2, 3500, 200), (9, 3500, 202) })
		{
			PlayerPrefs.SetInt("daycount", count);
			PlayerPrefs.SetString("loginday", Day(-1));
			g.Do("load Shop");
			Assert.Contains("Today/Text: Daily reward", g.Screen());
			g.Do("tap Today/Get", "load Shop");
			Assert.DoesNotContain("Today", g.Screen());
			Assert.Equal(new[] { coins, gems, count + 1 }, new[] { Data.GetCoin(), Data.GetStone(), PlayerPrefs.GetInt("daycount") });
		}
	}
}
