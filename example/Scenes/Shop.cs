/*
 * Builds the "Shop" scene and the list-row prefabs its controllers instantiate, using Host, Build
 * and reflection. RegisterShop registers the "Shop/..." and "UpBoost" prefabs first, then the
 * scene builder, which loads them back by name through Asset. The scene builder makes the ShopUI,
 * ClickEvent, PlayerInfo, PanelList, TabList, Controller and FreeCoins objects and cross-links
 * their components by field. MakeFields fills groups of public fields by name, and buttons are
 * wired by passing a target component and a method name to Build.Button.
 */
using System;
using UnityEngine;

// The "Shop" scene and its prefabs.
public static partial class Scenes
{
	/// <summary>
	/// Resources.Load gives null when nothing is found at path, and the as cast gives null for an
	/// asset that is not a GameObject, so a wrong name shows up later as a null field.
	/// </summary>
	static GameObject Asset(string path) { return Resources.Load(path) as GameObject; }

	// An object shown later by the game (inactive), with an optional text label.
	static GameObject Popup(string name, Transform parent, string text = null, bool active = false)
	{
		// Inactive by default, so the game has to activate it; only FreeText below passes active
		// true.
		GameObject go = Build.Obj(name, parent, active);
		if (text != null) Build.Label("Text", go.transform, text);
		return go;
	}

	// Sets the named public fields of c to objects made under parent.
	static void MakeFields(Component c, Transform parent, string names, Func<string, Transform, object> make)
	{
		// Names are split on single spaces, and each must be a public field of c's runtime type,
		// or GetField returns null and this throws; a doubled space gives an empty name and throws
		// too. For example, "CoinNum StoneNum" sets MoneyBar.CoinNum and MoneyBar.StoneNum to
		// labels with those names.
		foreach (string n in names.Split(' ')) c.GetType().GetField(n).SetValue(c, make(n, parent));
	}

	static UIScrollList ScrollList(string name, Transform parent) { return Build.Add<UIScrollList>(name, parent); }

	// A shop row: BuyItemEvent on the root, the list item child with the buy button, its pictures and labels.
	static GameObject ItemPrefab(string name, string method, string buy = "Buy")
	{
		// Layout: the buy button with its label, ImgEqu and ImgOwned sit under the "Item" list
		// child, while the MakeFields fields, bonusPic and UpgradeShine sit directly under root.
		GameObject root = Build.Obj(name);
		BuyItemEvent e = root.AddComponent<BuyItemEvent>();
		Transform row = Build.Add<UIListItem>("Item", root.transform).transform;
		// method is null for MoneyItem and SkillItem, and it is passed on to Build.Button as it
		// is.
		e.btnBuy = Build.Button("BtnBuy", row, e, method);
		e.LblBuy = Build.Label("LblBuy", e.btnBuy.transform, buy);
		e.eq = Build.Button("ImgEqu", row);
		e.own = Build.Button("ImgOwned", row);
		MakeFields(e, root.transform, "ItemPic ImgMoney ImgStone ImgNew ImgLock btnSkillMax", (n, p) => Build.Button(n, p));
		MakeFields(e, root.transform, "ItemName ItemDes ItemPrice LblTitle LblCount LblMaxCount LblDamage LblDamageNum", (n, p) => Build.Label(n, p));
		e.ItemPic.gameObject.AddComponent<Renderer>();
		// Only MoneyItem gets a bonusPic; on other rows that field stays unset.
		if (name == "MoneyItem") (e.bonusPic = Build.Button("bonusPic", root.transform)).gameObject.AddComponent<Renderer>();
		e.UpgradeShine = Build.Obj("UpgradeShine", root.transform, false);
		// Must follow the MakeFields calls, since it reads the fields they set; every row starts
		// with these six marks hidden.
		foreach (Component c in new Component[] { e.eq, e.own, e.ImgStone, e.ImgNew, e.ImgLock, e.btnSkillMax }) c.gameObject.SetActive(false);
		// SkillItem rows also start without the coin icon.
		if (name == "SkillItem") e.ImgMoney.gameObject.SetActive(false);
		return root;
	}

	// The six list rows of ClickOnMe (in its field order) and the skill row, with the buy button's method.
	static readonly string[,] ItemPrefabs = { { "BuyWeaponItem", "ClickBUY" }, { "BuyItem", "ClickBUY" }, { "BuyConsumableItem", "ClickConsumeBUY" },
		{ "BuyOnceConsumableItem", "ClickOnceConsumeBUY" }, { "MoneyItem", null }, { "BuyCrystalItem", "ClickBUY" }, { "SkillItem", null } };

	static void RegisterShopPrefabs()
	{
		// Registers all seven rows; for example, row 2 gives "Shop/BuyConsumableItem" with buy
		// method ClickConsumeBUY.
		for (int i = 0; i < ItemPrefabs.GetLength(0); i++)
		{
			// These are declared inside the loop so each builder closure keeps its own row's name
			// and method instead of the last row's.
			string name = ItemPrefabs[i, 0], method = ItemPrefabs[i, 1];
			Host.RegisterPrefab("Shop/" + name, () => ItemPrefab(name, method));
		}
		Host.RegisterPrefab("Shop/FloorItem", () =>
		{
			// Same row layout as the shop items, with its own buy label and a fixed title set
			// after building.
			GameObject go = ItemPrefab("FloorItem", "ClickBUY", "Buy & Equip");
			go.GetComponent<BuyItemEvent>().LblTitle.Text = "Recommend Weapon";
			return go;
		});
		Host.RegisterPrefab("Shop/ChallegeItem", () =>
		{
			GameObject go = Build.Obj("ChallegeItem");
			ChallegeData d = go.AddComponent<ChallegeData>();
			d.CName = Build.Label("CName", go.transform);
			d.ImgNew = Build.Button("ImgNew", go.transform);
			d.ImgNew.gameObject.SetActive(false);
			d.ImgLock = Build.Button("ImgLock", go.transform);
			d.Img = new UIButton[4];
			// Img1 to Img4 fill d.Img[0] to d.Img[3], all hidden at first.
			for (int i = 0; i < 4; i++) (d.Img[i] = Build.Button("Img" + (i + 1), go.transform)).gameObject.SetActive(false);
			d.BtnGo = Build.Button("BtnGo", go.transform);
			d.ComingSoon = Popup("ComingSoon", go.transform, "Coming soon");
			return go;
		});
		Host.RegisterPrefab("Shop/DayItem", () =>
		{
			GameObject go = Build.Obj("DayItem");
			go.AddComponent<Renderer>();
			Popup("Mark", go.transform, "Today");
			return go;
		});
		Host.RegisterPrefab("Shop/AchievementItem", () =>
		{
			GameObject go = Build.Obj("AchievementItem");
			AchievementItem a = go.AddComponent<AchievementItem>();
			MakeFields(a, go.transform, "TxtName Target NowCount TargetCount Points", (n, p) => Build.Label(n, p));
			a.IsGotIt = Popup("IsGotIt", go.transform, "Got it");
			return go;
		});
		// Registered without the "Shop/" prefix, so ShopInit.UpBoost loads it as plain "UpBoost".
		Host.RegisterPrefab("UpBoost", () =>
		{
			GameObject go = Build.Obj("UpBoost");
			go.AddComponent<SpriteText>();
			go.AddComponent<AutoHp>();
			return go;
		});
	}

	// A preview model: the hunter with its animation, hands and default weapon and gun; drag to rotate.
	static ChangeWeapon HunterModel(string code, Transform parent)
	{
		// Hierarchy: Model_code (RotateMan) > Player (Animation, PlayerShow) > PlayerHand >
		// DefaultWeapon, plus Player > PlayerGunHand > DefaultGun.
		ChangeWeapon cw = Build.Add<ChangeWeapon>("Model_" + code, parent);
		cw.gameObject.AddComponent<RotateMan>();
		cw.Code = code;
		cw.Player = Build.Obj("Player", cw.transform);
		Animation anim = cw.Player.AddComponent<Animation>();
		cw.Player.AddComponent<PlayerShow>();
		// Only the sword model gets a clip: "sword_show", with a Sword_Show event placed at the
		// clip's length, its end.
		if (code == "sword")
		{
			AnimationClip clip = new AnimationClip();
			clip.AddEvent(new AnimationEvent { functionName = "Sword_Show", time = clip.length });
			anim.AddClip(clip, "sword_show");
		}
		cw.PlayerHand = Build.Obj("PlayerHand", cw.Player.transform);
		cw.DefaultWeapon = Build.Obj("DefaultWeapon", cw.PlayerHand.transform);
		cw.PlayerGunHand = Build.Obj("PlayerGunHand", cw.Player.transform);
		cw.DefaultGun = Build.Obj("DefaultGun", cw.PlayerGunHand.transform);
		return cw;
	}

	static void RegisterShop()
	{
		// The prefabs are registered before the scene whose builder loads them back through Asset.
		RegisterShopPrefabs();
		Host.RegisterScene("Shop", () =>
		{
			// ShopUI: the shop's frame, level, money, try-on tip, preview models and sounds.
			GameObject ui = Build.Obj("ShopUI");
			ShopInit shop = ui.AddComponent<ShopInit>();
			StartupGameCenter center = ui.AddComponent<StartupGameCenter>();
			Build.Button("ShowAchievements", ui.transform, center, "ShowAchievements");
			Build.Button("ShowLeaderboard", ui.transform, center, "ShowLeaderboard");
			ScreenFix fix = ui.AddComponent<ScreenFix>();
			Transform u = ui.transform;
			// ScreenFix is given the frame, level background, money bar, tab list, panel list and
			// player info objects as they are built.
			fix.ShopFrame = Build.Button("ShopFrame", u);
			fix.Levelbg = Build.Obj("Levelbg", u);
			shop.Level = Build.Label("Level", fix.Levelbg.transform);
			shop.Money = Build.Add<MoneyBar>("MoneyBar", u);
			fix.MoneyBar = shop.Money.gameObject;
			MakeFields(shop.Money, shop.Money.transform, "CoinNum StoneNum", (n, p) => Build.Label(n, p));
			// Each name is both a ShopInit field and the sound object's name.
			MakeFields(shop, u, "SoundWeapnOn SoundGunOn SoundBuy SoundTap SoundShopTap SoundBoost", (n, p) => Build.Sound(n, p));
			shop.Skin = new Material { name = "Skin" };
			shop.AppleTip = Popup("AppleTip", u, "Waiting for the store...");
			shop.UpBoost = Asset("UpBoost");
			shop.TryTip = Build.Button("TryTip", u);
			// The try-on tip starts hidden; its TryOn and Close buttons call ShopInit's TryOn and
			// HideTryTip.
			shop.TryTip.gameObject.SetActive(false);
			Build.Label("TipText", shop.TryTip.transform);
			Build.Button("TryOn", shop.TryTip.transform, shop, "TryOn");
			Build.Button("Close", shop.TryTip.transform, shop, "HideTryTip");
			shop.PlayerManager = Build.Add<ShowPlayerManage>("PlayerManager", u);
			// Weapons[0], [1] and [2] are the sword, long and double models, all placed under
			// PlayerManager.
			shop.PlayerManager.Weapons = Array.ConvertAll(new[] { "sword", "long", "double" }, m => HunterModel(m, shop.PlayerManager.transform));

			// ClickEvent: tabs, settings, bar counts, tips, tutorials, daily reward and rating reward.
			GameObject ce = Build.Obj("ClickEvent");
			ClickOnMe click = ce.AddComponent<ClickOnMe>();
			Transform c = ce.transform;
			string[] fields = { "BuyWeaponItemPrefab", "BuyItemPrefab", "BuyConsumableItemPrefab", "BuyOnceConsumableItemPrefab", "MoenyItemBuyClickPrefab", "BuyCrystalItemPrefab" };
			// fields[i] takes row i of ItemPrefabs, so both lists must keep the same order; for
			// example, i = 4 puts "Shop/MoneyItem" into MoenyItemBuyClickPrefab. Row 6, SkillItem,
			// goes to ControllerSkill instead.
			for (int i = 0; i < fields.Length; i++) typeof(ClickOnMe).GetField(fields[i]).SetValue(click, Asset("Shop/" + ItemPrefabs[i, 0]));
			click.BackMusic = Build.Sound("BackMusic", c).gameObject;
			click.BackSound = Build.Sound("BackSound", c).gameObject;
			// The Music button calls ClickOnMe.Music and holds LblMusic, which starts as "Music :
			// ON"; the Sound button is built the same way.
			click.LblMusic = Build.Label("LblMusic", Build.Button("Music", c, click, "Music").transform, "Music : ON");
			click.LblSound = Build.Label("LblSound", Build.Button("Sound", c, click, "Sound").transform, "Sound : ON");
			MakeFields(click, Build.Obj("Bars", c).transform, "LblHealthBar LblEnergyBar LblPowerBar", (n, p) => Build.Label(n, p));
			// The three boost popups start inactive and have no label.
			MakeFields(click, c, "healthboost energyboost powerboost", (n, p) => Popup(n, p));
			click.Tip = Build.Button("Tip", c);
			click.Tip.gameObject.SetActive(false);
			Build.Label("TipText", click.Tip.transform);
			Build.Button("Yes", click.Tip.transform, click, "TipBuyYes");
			Build.Button("No", click.Tip.transform, click, "TipBuyNo");
			click.FreeCoin = Popup("FreeCoin", c, "Rate us and get 20 gems");
			Build.Button("Rate", click.FreeCoin.transform, click, "GetFreeCoin");
			Build.Button("Later", click.FreeCoin.transform, click, "LaterGetFree");
			// Each tutorial popup gets an OK button that calls ClickOnMe.HideFirst; for example,
			// FirstSkill has the text "Tutorial: FirstSkill".
			MakeFields(click, c, "FirstShop FirstSkill FirstGun FirstAccessory", (n, p) =>
			{
				GameObject t = Popup(n, p, "Tutorial: " + n);
				Build.Button("OK", t.transform, click, "HideFirst");
				return t;
			});
			click.Today = Popup("Today", c, "Daily reward");
			Build.Button("Get", click.Today.transform, click, "HideToday");

			GameObject info = Build.Obj("PlayerInfo");
			MakeFields(info.AddComponent<PlayerInfo>(), info.transform, "Exp Hp Damage Sp", (n, p) => Build.Label(n, p));

			// PanelList: Panel1 maps, Panel2 shop items, Panel3 skills, Panel4 achievements, Panel5 floors.
			UIPanelManager manager = Build.Add<UIPanelManager>("PanelList", null);
			Transform[] panels = new Transform[5];
			for (int i = 0; i < 5; i++) panels[i] = Build.Obj("Panel" + (i + 1), manager.transform).transform;
			string[] tabs = { "Weapons", "Guns", "Crystal", "PowerUps", "Bank" };
			click.ShopTabButtons = new UIPanelTab[5];
			click.Tab = new UIScrollList[5];
			// The five shop tabs and their lists all go in Panel2. Each tab's method has the tab's
			// own name, so tapping Guns calls ClickOnMe.Guns. These tabs get no panel or
			// panelManager.
			for (int i = 0; i < 5; i++)
			{
				click.ShopTabButtons[i] = Build.Add<UIPanelTab>(tabs[i], panels[1]);
				click.ShopTabButtons[i].scriptWithMethodToInvoke = click;
				click.ShopTabButtons[i].methodToInvoke = tabs[i];
				click.Tab[i] = ScrollList(tabs[i] + "List", panels[1]);
			}
			GameObject tabList = Build.Obj("TabList");
			// Tab1 to Tab5 each switch the manager to panels[i] and then call ClickOnMe.Clicked;
			// for example, Tab3 shows Panel3 with the skill lists.
			for (int i = 0; i < 5; i++)
			{
				UIPanelTab tab = Build.Add<UIPanelTab>("Tab" + (i + 1), tabList.transform);
				tab.scriptWithMethodToInvoke = click;
				tab.methodToInvoke = "Clicked";
				tab.panel = panels[i].gameObject;
				tab.panelManager = manager;
			}
			fix.TabList = tabList;
			fix.PanelList = manager.gameObject;
			fix.PlayerInfo = info;

			// Controller: maps and floors, skills, recommended gear, daily list and achievements.
			GameObject ctl = Build.Obj("Controller");
			// ClickOnMe and ControllerChallege reference each other: click.Controller is this
			// object, and gates.ClickEvent is click.
			click.Controller = ctl;
			ControllerChallege gates = ctl.AddComponent<ControllerChallege>();
			gates.ClickEvent = click;
			gates.ChallegeItem = Asset("Shop/ChallegeItem");
			gates.ChallegeList = ScrollList("ChallegeList", panels[0]);
			gates.floors = new GameObject[10];
			// Ten floor buttons, Floor1 to Floor10, go in Panel5.
			for (int i = 0; i < 10; i++) gates.floors[i] = Build.Button("Floor" + (i + 1), panels[4]).gameObject;
			gates.effect = Popup("Effect", panels[4], "Next floor");
			ControllerSkill skills = ctl.AddComponent<ControllerSkill>();
			skills.listSword = ScrollList("SwordSkills", panels[2]);
			skills.listBlade = ScrollList("BladeSkills", panels[2]);
			skills.listGlove = ScrollList("GloveSkills", panels[2]);
			skills.itemPrefab = Asset("Shop/SkillItem");
			skills.Tip = Popup("UpgradeTip", panels[2], "Upgrade this skill?");
			Build.Button("Yes", skills.Tip.transform, gates, "UpgradeSkill");
			Build.Button("No", skills.Tip.transform, gates, "TipUpgradeNo");
			ControllerFloor floor = ctl.AddComponent<ControllerFloor>();
			floor.list = ScrollList("GateList", panels[4]);
			floor.itemPrefab = Asset("Shop/FloorItem");
			ControllerDayList days = ctl.AddComponent<ControllerDayList>();
			days.itemPrefab = Asset("Shop/DayItem");
			// The day list sits under the Today popup, which is also DayGive, so it shows and
			// hides with that popup.
			days.list = ScrollList("DayList", click.Today.transform);
			days.DayGive = click.Today;
			ControllerAchievementList achievements = ctl.AddComponent<ControllerAchievementList>();
			achievements.itemPrefab = Asset("Shop/AchievementItem");
			achievements.list = ScrollList("AchievementList", panels[3]);

			// Free coins for an ad, with its countdown.
			GameObject free = Build.Obj("FreeCoins");
			FreeCoinManager fcm = free.AddComponent<FreeCoinManager>();
			// The chained assignment makes fcm.clocker and clock the same component.
			Clocker clock = fcm.clocker = free.AddComponent<Clocker>();
			fcm.freeCoinNum = 500;
			Build.Button("GetFreeCoins", free.transform, fcm, "GetFreeCoins");
			clock.clockerObj = Build.Obj("Clock", free.transform);
			MakeFields(clock, clock.clockerObj.transform, "lblMinute lblSecond", (n, p) => Build.Label(n, p));
			// The only popup here that starts active.
			clock.freeText = Popup("FreeText", free.transform, "Free!", true);
			fcm.freeCoinTip = Popup("FreeCoinTip", free.transform, "No free coins yet");
			// Each free-coin tip gets its own Close button, which calls the matching
			// FreeCoinManager method.
			Build.Button("Close", fcm.freeCoinTip.transform, fcm, "CloseFreeCoinTip");
			fcm.getFreeCoinTip = Popup("GetFreeCoinTip", free.transform, "You got free coins");
			Build.Button("Close", fcm.getFreeCoinTip.transform, fcm, "CloseGetFreeCoinTip");
		});
	}
}
