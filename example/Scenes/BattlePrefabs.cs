using System;
using System.Linq;
using UnityEngine;

// The fight's prefabs: the three hunters, the spider, hazards, maps, weapons, guns, drops and Others/*.
public static partial class Scenes
{
	// Door objects resetNumbers opens, by map scene.
	static readonly string[][] Doors = {
		new[] { "S1G3W56", "S1G4W34", "S1G5W23", "S1G5W67", "S1G6W23", "S1G7W23", "S1G7W78", "S1G8W23", "S1G8W67", "S1G8W78", "S1G9W67", "S1G10W45" },
		new[] { "S2G2W34", "S2G3W34", "S2G4W34", "S2G4W56", "S2G5W34", "S2G5W45", "S2G6W12", "S2G6W23", "S2G7W45", "S2G9W34" } };

	static void RegisterBattlePrefabs()
	{
		Host.RegisterPrefab("Player_Sword", () => Player("Player_Sword", ""));
		Host.RegisterPrefab("Player_Long", () => Player("Player_Long", "longblade_"));
		Host.RegisterPrefab("Player_Double", () => Player("Player_Double", "twohands_"));
		Host.RegisterPrefab("Enemy/zibaozhizhu", Spider);
		foreach (string[] row in Table("PlayerSpawnPosition"))
			Host.RegisterPrefab(row[6], () => Map(row[6], Doors[int.Parse(row[1]) - 1]));
		foreach (string[] row in Table("Weapon"))
			foreach (string n in new[] { row[2], row[2] + "_left" })
				Host.RegisterPrefab("Weapon/" + n, () => { GameObject w = Build.Obj(n); Build.Obj("Model", w.transform); return w; });
		foreach (string[] row in Table("Gun"))
			foreach (string n in new[] { row[2], row[2] + "_left" })
				Host.RegisterPrefab("Gun/" + n, () => Gun(n, row[3] == "1"));
		Host.RegisterPrefab("DropMoney", () =>
		{
			GameObject d = Build.Obj("DropMoney");
			d.AddComponent<CharacterController>();
			GameObject coin = Build.Obj("Coin", d.transform);
			coin.AddComponent<BoxCollider>().isTrigger = true;
			d.AddComponent<AutoDrop>().tt = coin.AddComponent<DropObject>();
			return d;
		});

		// Pads, cooldown rings, popups, grades, combo digits, enemy HP bars, the arrow, Victory and Losing.
		foreach (string n in new[] { "rightPad11", "rightPad12", "rightPad13" }.Concat(
			from i in new[] { 1, 2, 3, 4, 5 } from f in new[] { 1, 2, 3 } where i != 3 || f == 1 select "skillpad" + i + f))
			Host.RegisterPrefab("Others/" + n, () => Build.Button(n, null).gameObject);
		foreach (string n in new[] { "CD", "CD2" })
			Host.RegisterPrefab("Others/" + n, () =>
			{
				CD cd = Build.Add<CD>(n);
				cd.ps1 = Build.Add<ParticleSystem>("ps1", cd.transform);
				cd.ps2 = Build.Add<ParticleSystem>("ps2", cd.transform);
				return cd.gameObject;
			});
		foreach (string n in new[] { "EXP", "Coin", "level_Up", "LevelUp" })
			Host.RegisterPrefab("Others/" + n, () =>
			{
				SpriteText t = Build.Label(n, null, n == "Coin" ? "" : "Level up!");
				t.gameObject.AddComponent<WaitSecondHide>().HideTime = 3f;
				return t.gameObject;
			});
		foreach (string n in new[] { "S", "A", "B", "C", "D" })
			Host.RegisterPrefab("Others/" + n, () => { SpriteText g = Build.Label(n, null, "Grade " + n); g.transform.localScale = new Vector3(3, 3, 1); return g.gameObject; });
		for (int i = 0; i < 10; i++)
		{
			string n = "ComboNumber" + i, d = i.ToString();
			Host.RegisterPrefab("Others/" + n, () => { GameObject c = Build.Label(n, null, d).gameObject; c.AddComponent<PackedSprite>(); return c; });
		}
		for (int i = 0; i < 3; i++)
			Host.RegisterPrefab("Others/EnemyBar" + i, () =>
			{
				GameObject b = Build.Obj("EnemyBar");
				PackedSprite[] s = new[] { "down", "center", "up" }.Select(n => Build.Add<PackedSprite>(n, b.transform)).ToArray();
				foreach (PackedSprite p in s) p.SetSize(100, 10);
				EZBloodBar bar = b.AddComponent<EZBloodBar>();
				bar._down = s[0]; bar._center = s[1]; bar._up = s[2];
				return b;
			});
		Host.RegisterPrefab("Others/Arrow", () => { GameObject a = Build.Obj("Arrow"); a.AddComponent<PackedSprite>(); a.AddComponent<Arrow>(); return a; });
		Host.RegisterPrefab("Others/Losing", () => Build.Label("Losing", null, "You were defeated").gameObject);
		Host.RegisterPrefab("Others/Victory", Victory);
		RegisterHazards();
	}

	// Rows of a bundled data table (TXTData/<name>), header skipped, fields split on '*'.
	static string[][] Table(string name)
	{
		string text = ((TextAsset)Resources.Load("TXTData/" + name, typeof(TextAsset))).text;
		return text.Split('\n').Skip(1).Select(l => l.Trim()).Where(l => l.Length > 0).Select(l => l.Split('*')).ToArray();
	}

	static void Clips(Animation a, float length, bool loop, params string[] names)
	{
		foreach (string n in names) a.AddClip(new AnimationClip { name = n, length = length, loop = loop }, n);
	}

	// A hunter: logic, controller, clips of its family (AnimationController.ClipName) on the model with
	// the event data, a hit box, hands with blades, weapon and gun nodes, muzzles and the Laser Cast bullet.
	static GameObject Player(string name, string family)
	{
		GameObject p = Build.Obj(name);
		p.tag = "Player";
		p.layer = 8;
		PlayerLogicManager pl = p.AddComponent<PlayerLogicManager>();
		pl._objectType = IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER;
		pl._canShoot = false;
		p.GetComponent<CharacterController>().center = new Vector3(0, 1, 0);
		GameObject model = Build.Obj("Model", p.transform);
		Build.Obj("Body", model.transform).AddComponent<Renderer>();
		Animation anim = model.AddComponent<Animation>();
		foreach (PlayerLogicManager.LState s in Enum.GetValues(typeof(PlayerLogicManager.LState)))
			foreach (PlayerLogicManager.LAction act in Enum.GetValues(typeof(PlayerLogicManager.LAction)))
			{
				string c = AnimationController.ClipName(s, act);
				if (anim[c] || c.EndsWith("attacknext") || c.EndsWith("shootnext") || c.Contains("_") && (family == "" || !c.StartsWith(family))) continue;
				bool loop = c.EndsWith("idle") || c.EndsWith("run") || c.Contains("moveshoot");
				Clips(anim, c.EndsWith("die") ? 2f : loop ? 1f : c.StartsWith("shoot") ? 0.3f : 0.6f, loop, c);
			}
		Clips(anim, 0.4f, false, family == "" ? "hurt" : family + "hurt");
		model.AddComponent<AnimationEventSetting>()._eventData = Resources.Load("Animation/PlayerEvent", typeof(TextAsset)) as TextAsset;
		p.AddComponent<AnimationController>().animationTarget = anim;
		Blanks(p.AddComponent<SoundEffect>(), "Fx/");
		GameObject hit = Build.Obj("HitBox", p.transform);
		hit.layer = 8;
		BoxCollider hb = hit.AddComponent<BoxCollider>();
		hb.center = new Vector3(0, 1, 0);
		hb.size = new Vector3(1, 2, 1);
		hit.AddComponent<Test>().pl = pl;
		Build.Obj("Dummy01", p.transform);
		Transform r = Build.Obj("Bip01 R Hand", p.transform).transform, l = Build.Obj("Bip01 L Hand", p.transform).transform;
		r.localPosition = new Vector3(0.4f, 1.2f, 0.3f);
		l.localPosition = new Vector3(-0.4f, 1.2f, 0.3f);
		pl.RightHand = pl.weaponParent = r;
		pl.blade = Blade(r);
		pl._weaponNode = Build.Obj("Weapon", r).transform;
		if (family == "twohands_")
		{
			pl.blade2 = Blade(l);
			pl._weaponNode2 = pl._weaponNode;
			pl._weaponNode = Build.Obj("Weapon", l).transform;
		}
		pl.quantao_fx1 = Build.Obj("quantao_fx1", r);
		pl.quantao_fx2 = Build.Obj("quantao_fx2", l);
		pl._gunNode = Build.Obj("Gun", r).transform;
		pl.righthandGun = Build.Obj("GunSlot", r).transform;
		pl.lefthandGun = Build.Obj("GunSlot", l).transform;
		pl.gr = Build.Obj("Muzzle", r).transform;
		pl.gl = Build.Obj("Muzzle", l).transform;
		pl._bullt = Bullet("Laser Cast Bullet");
		// The skill effects whose Sword the skill's damage is written on: the sword's three charge
		// slashes, the long blade's charged slam, the glove's beam and bolt burst (the others stay blank).
		foreach (string f in family == "" ? new[] { "_skill12Effect", "_skill13Effect", "_skill14Effect" } :
			family == "longblade_" ? new[] { "_skill16Effect" } : new[] { "_skill21Effect", "_skill41Effect" })
			typeof(PlayerLogicManager).GetField(f).SetValue(pl, SkillHit(f, f == "_skill16Effect" || f == "_skill41Effect" ? 0 : 12));
		Blanks(pl, "Fx/");
		return p;
	}

	// A player blade: idle on layer 12 until an attack lifts it to 10.
	static Transform Blade(Transform hand)
	{
		GameObject b = Build.Obj("blade", hand);
		b.layer = 12;
		b.AddComponent<Sword>()._objectType = IObjectEW.OBJECT_TYPE_EW.OBJ_WEAPON_SWORD;
		BoxCollider c = b.AddComponent<BoxCollider>();
		c.center = new Vector3(0, 0, 0.8f);
		c.size = new Vector3(0.6f, 0.6f, 1.6f);
		return b.transform;
	}

	// A player bullet (an asset): Bullt and Jumpbullt (which makes the player the owner) on the root,
	// the hitting Sword (tag Bullt, live blade layer 10) on a child.
	static GameObject Bullet(string name)
	{
		GameObject b = Build.Obj(name);
		b.AddComponent<Bullt>().BULLTSPEED = 12f;
		b.AddComponent<Jumpbullt>();
		GameObject s = Build.Obj("Sword", b.transform);
		s.tag = "Bullt";
		s.layer = 10;
		s.AddComponent<Sword>()._objectType = IObjectEW.OBJECT_TYPE_EW.OBJ_WEAPON_SWORD;
		s.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.8f);
		return b;
	}

	// A skill's hit: a bullet whose Sword (tag SkillBullt: it hits whatever it touches) spans 3 x 2 x 3
	// in front, flying at speed (0 stays put) until Bullt puts it away after 1.5 s.
	static GameObject SkillHit(string name, float speed)
	{
		GameObject b = Bullet(name);
		b.GetComponent<Bullt>().BULLTSPEED = speed;
		Transform s = b.transform.Find("Sword");
		s.tag = "SkillBullt";
		s.GetComponent<BoxCollider>().center = new Vector3(0, 1, 1.5f);
		s.GetComponent<BoxCollider>().size = new Vector3(3, 2, 3);
		return b;
	}

	// A gun; twin guns (type 1) sit in the hands turned over (0, 180, 180), so their muzzle turns back.
	static GameObject Gun(string name, bool twin)
	{
		OpenFire f = Build.Add<OpenFire>(name);
		f.Muzzle = new[] { Build.Obj("Muzzle", f.transform) };
		if (twin) f.Muzzle[0].transform.localRotation = Quaternion.Euler(180, 0, 0);
		f.FireObject = Asset("Fx/GunFire");
		f.BulletObject = Bullet(name.Replace("_left", "") + " Bullet");
		return f.gameObject;
	}

	// The self-destructing spider (and boss): clips, agent, controller, the "OnHurt" body, the HP bar
	// anchor, drop and the hazards of its skills.
	static GameObject Spider()
	{
		GameObject e = Build.Obj("zibaozhizhu");
		e.tag = "Enemy";
		e.layer = 9;
		e.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		e.AddComponent<NavMeshAgent>();
		ZibaozhizuAction z = e.AddComponent<ZibaozhizuAction>();
		z._objectType = IObjectEW.OBJECT_TYPE_EW.OBJ_ENEMY_SKELETON;
		GameObject model = Build.Obj("Model", e.transform);
		GameObject body = Build.Obj("Body", model.transform);
		body.tag = "OnHurt";
		body.AddComponent<Renderer>();
		z._animationTarget = model.AddComponent<Animation>();
		Clips(z._animationTarget, 1f, true, "idle", "run", "warningrun");
		Clips(z._animationTarget, 1f, false, "die", "attack", "laugh", "skill3_01", "skill2_01");
		Clips(z._animationTarget, 0.5f, false, "hurt", "knock_back", "skill2_02", "skill3_02");
		Clips(z._animationTarget, 1.5f, false, "birth");
		z._offset = Build.Obj("offset", e.transform).transform;
		Build.Obj("bloodBarPos", e.transform).transform.localPosition = new Vector3(0, 2.5f, 0);
		z.cibaoqiuGuadian = Build.Obj("cibaoqiu", e.transform).transform;
		z.spwanbomb = Build.Obj("spwanbomb", e.transform).transform;
		z.spwanbomb.localPosition = new Vector3(0, 1, 1);
		z.specalEnemy = Build.Obj("special", e.transform);
		z._dropPrefab = Resources.Load("DropMoney") as GameObject;
		z.skillEffect11 = Asset("Others/ZibaoBomb");
		z.tiaoqi = Asset("Others/ZibaoRing");
		z.tiaoqizadi = Asset("Others/ZibaoSlam");
		z.zibao = Asset("Others/ZibaoBlast");
		Blanks(z, "Fx/");
		Blanks(e.AddComponent<SoundEffect>(), "Fx/");
		return e;
	}

	// The boss's hazards: the spat bomb leaving a poison pool, the landing ring that creeps to the
	// player, the landing slam with flying shards, and the death blast's debris.
	static void RegisterHazards()
	{
		Host.RegisterPrefab("Others/ZibaoBomb", () =>
		{
			ZibaozhizhuBomb b = Build.Add<ZibaozhizhuBomb>("ZibaoBomb");
			b.bombLuodi = Asset("Others/PoisonPool");
			return b.gameObject;
		});
		Host.RegisterPrefab("Others/PoisonPool", () => Build.Add<JuxingzhizhuPoison_be>("PoisonPool").gameObject);
		Host.RegisterPrefab("Others/ZibaoRing", () => Build.Add<JuxingzhizuQuan>("ZibaoRing").gameObject);
		Host.RegisterPrefab("Others/ZibaoSlam", () =>
		{
			Bingdongshouhujushouzadi slam = Build.Add<Bingdongshouhujushouzadi>("ZibaoSlam");
			slam.waittime = 0.1f;
			slam.gameObject.AddComponent<Shouhujushoupenquan>().his = Shards(slam.transform, 4);
			return slam.gameObject;
		});
		Host.RegisterPrefab("Others/ZibaoBlast", () =>
		{
			WaitForTime w = Build.Add<WaitForTime>("ZibaoBlast");
			w.stayTime = 0.2f;
			w.mt = Shards(w.transform, 1)[0];
			return w.gameObject;
		});
	}

	static MoveThis[] Shards(Transform parent, int n)
	{
		return Enumerable.Range(0, n).Select(i =>
		{
			MoveThis m = Build.Add<MoveThis>("Shard" + i, parent);
			m.transform.localRotation = Quaternion.Euler(0, 90 * i, 0);
			return m;
		}).ToArray();
	}

	static GameObject Map(string path, string[] doors)
	{
		GameObject m = Build.Obj(path.Substring(path.LastIndexOf('/') + 1));
		foreach (string d in doors)
		{
			DoorInScene door = Build.Add<DoorInScene>(d, m.transform);
			door.men = new Material { name = d };
			door.haizi = Build.Obj("Gate", door.transform).transform;
		}
		if (m.name == "Map2") Props(m.transform);
		return m;
	}

	// Victory: grade and coins (VictoryManager), the coin row shown after 1 s, the reward box, and the
	// Shop / Skills / Next buttons.
	static GameObject Victory()
	{
		GameObject v = Build.Obj("Victory");
		VictoryManager vm = v.AddComponent<VictoryManager>();
		vm.CoinValue = Build.Label("Coins", v.transform);
		vm.victorCoin = Build.Obj("CoinIcon", v.transform, false).transform;
		vm.vc1 = Build.Label("CoinText", v.transform, "Coins earned").transform;
		vm.vc1.gameObject.SetActive(false);
		vm.vc2 = Build.Obj("CoinShine", v.transform, false).transform;
		vm.surprise = Build.Obj("Surprise", v.transform, false);
		vm.box = Build.Button("Box", vm.surprise.transform, vm, "ClickBoxPic");
		vm.suprisepoint = Build.Obj("point", vm.surprise.transform);
		vm.diamand = Build.Obj("Gems", vm.surprise.transform);
		vm.bloodY = Build.Obj("HealthBar", vm.surprise.transform);
		vm.energyY = Build.Obj("EnergyBar", vm.surprise.transform);
		vm.attackY = Build.Obj("PowerBar", vm.surprise.transform);
		vm.rewardValue = Build.Label("Reward", vm.surprise.transform);
		foreach (string b in new[] { "Shop", "Skills", "Next" }) Build.Button(b, v.transform, vm, "Click" + b);
		return v;
	}
}
