using System;
using System.Reflection;
using UnityEngine;

// The "HunterSpace" scene: camera, UI, HUD, pads, tutorial windows and the managers; prefabs in BattlePrefabs.cs.
public static partial class Scenes
{
	static void RegisterBattle()
	{
		// Layer rules: 8 player, 9 enemy, 10 live player blade, 11 live enemy blade, 12 idle blade or
		// dashing player (hits nothing), 13 jumping or dead.
		for (int l = 0; l < 32; l++) Host.IgnoreLayerCollision(12, l);
		for (int l = 8; l <= 13; l++) Host.IgnoreLayerCollision(13, l);
		Host.IgnoreLayerCollision(8, 10);
		Host.IgnoreLayerCollision(9, 11);
		Host.RegisterScene("HunterSpace", BuildHunterSpace);
		RegisterBattlePrefabs();
	}

	static void BuildHunterSpace()
	{
		GameObject ui = Build.Obj("UIManager");
		ui.AddComponent<UIManager>();
		Camera uiCam = Build.Add<Camera>("UICamera", ui.transform);
		uiCam.orthographic = true;

		GameObject pivot = Build.Obj("CameraPivot");
		pivot.tag = "CameraInScene";
		Transform offset = Build.Obj("CameraOffset", pivot.transform).transform;
		Camera cam = Build.Add<Camera>("Camera", offset);
		// The offset is placed once the camera is in it (a new child keeps its world place).
		offset.localPosition = new Vector3(0, 14, -12);
		offset.localRotation = Quaternion.Euler(50, 0, 0);
		cam.tag = "MainCamera";
		Transform cub = Build.Obj("CameraCub", cam.transform).transform;
		FollowTransform follow = pivot.AddComponent<FollowTransform>();
		follow.movedCamera = cam;
		GameObject fade = Build.Obj("Fade", cam.transform);
		fade.AddComponent<Renderer>();
		pivot.AddComponent<CameraManager>()._fifo = fade.AddComponent<FadeInFadeOut>();

		GameObject smo = Build.Obj("SceneManager");
		SceneManager sm = smo.AddComponent<SceneManager>();
		sm.SceneManagerTransform = smo.transform;
		sm.sceneCamera = cam;
		sm.cameraCub = cub;
		sm.Skin = new Material { name = "Skin" };
		sm.MoneySuccessAudio = smo.AddComponent<AudioSource>();

		// The HUD: level, HP/energy/exp blocks, coins, gems and the three potion pads with their counts.
		GameObject hudo = Build.Obj("NewHUD");
		HUD hud = hudo.AddComponent<HUD>();
		sm.playerattributeTex = hud;
		hud.LevelText = Build.Label("Level", hudo.transform);
		hud._hpBarUp = Blocks("HP", hudo.transform, 11);
		hud._energyBarUp = Blocks("Energy", hudo.transform, 10);
		hud._expBarUp = Blocks("Exp", hudo.transform, 9);
		sm.moneyValue = Build.Label("Coins", hudo.transform);
		sm.diamandValue = Build.Label("Gems", hudo.transform);
		Build.Button("AddCoins", hudo.transform, sm, "ClickGoldjiaBtn");
		Build.Button("AddGems", hudo.transform, sm, "ClickStonejiaBtn");
		UIButton blood = Build.Button("HealthBar", hudo.transform, sm, "ClickBloodBar");
		sm.bloodNum = Build.Label("Count", blood.transform);
		UIButton energy = Build.Button("EnergyBar", hudo.transform, sm, "ClickEnergyBar");
		sm.energyNum = Build.Label("Count", energy.transform);
		sm.attackNum = Build.Label("Count", Build.Button("PowerBar", hudo.transform, sm, "ClickAttackBar").transform);

		// Panels the game hides by moving them to x = 6000 (the pause menu, exit, coin and gem offers).
		Transform set = Panel("GameSet", hudo.transform, sm, "Resume:ClickResume", "Exit:ClickExit", "Camera:ClickCamera");
		sm.GameSet = set.gameObject;
		sm.sound = Build.Label("Label", Build.Button("Sound", set, sm, "ClickSoundMa").transform);
		sm.music = Build.Label("Label", Build.Button("Music", set, sm, "ClickMusicMa").transform);
		sm.Exit = Panel("ExitTip", hudo.transform, sm, "Yes:ClickYES", "No:ClickNO").gameObject;
		sm.TakeCoin = Panel("TakeCoin", hudo.transform, sm, "Coins15000:PurchaseCoins5500", "Coins45000:PurchaseCoins100000", "Cancel:ClickCoinCancelBtn").gameObject;
		sm.TakeStone = Panel("TakeStone", hudo.transform, sm, "Gems150:PurchaseGems110", "Gems450:PurchaseGems2000", "Cancel:ClickStoneCancelBtn").gameObject;
		sm.BuyMoreTip = Panel("BuyMoreTip", hudo.transform, sm, "Yes:ClickYesBuyMore", "No:ClickNOBuyMore").gameObject;
		sm.BuyMoreTip.SetActive(false);
		sm.AppleTip = Build.Obj("AppleTip", hudo.transform, false);
		Build.Label("Text", sm.AppleTip.transform, "Connecting to the store...");
		Blanks(sm, "Fx/");

		// "Control": the joystick, the pad anchors (pads are added under it by PlayerLogicManager), lines.
		GameObject ctl = Build.Obj("Control");
		ControlManager cm = ctl.AddComponent<ControlManager>();
		GameObject pad = Build.Obj("leftPad", ctl.transform);
		pad.AddComponent<PackedSprite>();
		pad.AddComponent<Joystick>();
		GameObject[] anchors = new GameObject[6];
		for (int i = 1; i <= 5; i++)
		{
			anchors[i] = Build.Button("skillPad" + i, ctl.transform).gameObject;
			typeof(ControlManager).GetField("skill" + i).SetValue(cm, anchors[i]);
			typeof(ControlManager).GetField("line0" + i).SetValue(cm, Build.Obj("line0" + i, ctl.transform));
		}
		cm.gameseting = Build.Button("GameSetting", ctl.transform, sm, "ClickGameSet").gameObject;

		// Tutorial windows: each with a "Tip" (pic, close, texts) and its pointers; pads are found
		// beside the Control anchors, the potion pointers on the HUD pads.
		Transform tut = Build.Obj("Tutorials").transform;
		cm.WhenPUpgrade2Window = Tutorial<WhenPlayerUpgrade2Level>(tut, anchors[1], anchors[2], anchors[4]);
		cm.WhenBossFound = Tutorial<WhenFirstBossFound>(tut, anchors[5]);
		cm.WhenBossShield = Tutorial<WhenFirstBossShield>(tut, anchors[3]);
		cm.WhenFirstUsingHP = Tutorial<WhenFirstPlayerDieBefore>(tut, blood.gameObject);
		cm.WhenFirstUsingSP = Tutorial<WhenFirstUseEnergyBar>(tut, energy.gameObject);
		WhenFirstGoFight go = Tutorial<WhenFirstGoFight>(tut, anchors[1]);
		go.CameraTutorial = Tutorial<WhenFirstCamera>(tut, set.Find("Camera").gameObject);

		GameObject combo = Build.Obj("Combos", hudo.transform);
		combo.tag = "Combos";
		combo.AddComponent<Combos>().under = Build.Add<PackedSprite>("under", combo.transform);
		combo.GetComponent<Combos>().attackEEfect = Asset("Fx/attackEEfect");
		BloodBarManager bars = Build.Obj("BloodBarManager").AddComponent<BloodBarManager>();
		bars.bars = new GameObject[3];
		for (int i = 0; i < 3; i++) bars.bars[i] = Resources.Load("Others/EnemyBar" + i) as GameObject;
		Build.Obj("ArrowManager").AddComponent<ArrowManager>().arrowUp = Resources.Load("Others/Arrow") as GameObject;
		BackgroundMusicList music = new BackgroundMusicList { name = "BackgroundMusic" };
		music._backgroundMusicLabel = new[] { "BG1", "BG2", "BG3", "BG4" };
		music._backgroundMusic = Array.ConvertAll(music._backgroundMusicLabel, n => Resources.Load("Sound/" + n, typeof(AudioClip)) as AudioClip);
		Build.Obj("SoundManager").AddComponent<SoundManager>()._backgroundMusicList = music;
	}

	// Art stand-ins: a blank effect prefab or a silent clip for every unset public GameObject, AudioClip
	// and AudioClip[] field (a prefab registered under prefix + field name replaces the blank).
	static void Blanks(Component c, string prefix)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object v = f.GetValue(c);
			if (f.FieldType == typeof(GameObject) && (GameObject)v == null) f.SetValue(c, Asset(prefix + f.Name));
			else if (f.FieldType == typeof(AudioClip) && (AudioClip)v == null) f.SetValue(c, Clip(f.Name));
			else if (f.FieldType == typeof(AudioClip[]) && v == null) f.SetValue(c, new[] { Clip(f.Name + 1), Clip(f.Name + 2), Clip(f.Name + 3) });
		}
	}

	static AudioClip Clip(string name) { return Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip; }

	static Transform[] Blocks(string name, Transform parent, int n)
	{
		Transform bar = Build.Obj(name, parent).transform;
		Transform[] t = new Transform[n];
		for (int i = 0; i < n; i++) t[i] = Build.Obj(name + (i + 1), bar).transform;
		return t;
	}

	// A panel of buttons ("Name:Method" on target), parked off screen at x = 6000 like the game does.
	static Transform Panel(string name, Transform parent, MonoBehaviour target, params string[] buttons)
	{
		Transform p = Build.Obj(name, parent).transform;
		p.localPosition = new Vector3(6000, 0, 0);
		foreach (string b in buttons) Build.Button(b.Split(':')[0], p, target, b.Split(':')[1]);
		return p;
	}

	// A tutorial window: "pic" a hidden button holding "close", the icons and the texts (the second text
	// hidden); other GameObject fields are hidden "pointer" labels in "Points"; other UIButton fields take the pads.
	static T Tutorial<T>(Transform parent, params GameObject[] pads) where T : MonoBehaviour
	{
		GameObject w = Build.Obj(typeof(T).Name, parent);
		T t = w.AddComponent<T>();
		Transform pic = Build.Button("pic", w.transform).transform, points = Build.Obj("Points", w.transform).transform;
		pic.gameObject.SetActive(false);
		int k = 0;
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.Name == "pic") f.SetValue(t, pic.gameObject);
			else if (f.FieldType == typeof(GameObject))
			{
				GameObject p = Build.Label(f.Name, points, "pointer").gameObject;
				p.SetActive(false);
				f.SetValue(t, p);
			}
			else if (f.FieldType == typeof(SpriteText)) f.SetValue(t, Build.Label(f.Name, pic, typeof(T).Name + " " + f.Name));
			else if (f.Name == "close" || f.Name.StartsWith("icon")) f.SetValue(t, Build.Button(f.Name, pic));
			else if (f.FieldType == typeof(UIButton)) f.SetValue(t, pads[k++ % pads.Length].GetComponent<UIButton>());
		}
		if (pic.Find("text2")) pic.Find("text2").gameObject.SetActive(false);
		return t;
	}
}
