using UnityEngine;

// Map2's props, laid out for typed input from the start (0, 0, 0), facing north: in the sword's reach
// a crate and an egg, 2.2 further the chest, 4.4 further the tower; then west along z = 4.4 the music
// trigger, the swamp, its cure, the fence holding back the spider and a camera zone.
public static partial class Scenes
{
	static void Props(Transform map)
	{
		// The chest's reward icons, the tower's released blades (owned by the player through Jumpbullt,
		// hitting all around for 1.5 s) and the swamp's slow effect.
		foreach (string[] r in new[] { new[] { "huixueyaoUI", "+1 health bar" }, new[] { "huilanyaoUI", "+1 energy bar" },
			new[] { "gongjiyaoUI", "+1 power bar" }, new[] { "baoshiUI", "+2 gems" } })
			Host.RegisterPrefab(r[0], () => Build.Label(r[0], null, r[1]).gameObject);
		Host.RegisterPrefab("Others/TowerBlades", () =>
		{
			GameObject b = Bullet("TowerBlades");
			b.GetComponent<Bullt>().BULLTSPEED = 0;
			Transform s = b.transform.Find("Sword");
			s.tag = "SkillBullt";
			s.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
			s.GetComponent<BoxCollider>().size = new Vector3(8, 2, 8);
			Build.Label("Art", b.transform, "tower blades");
			return b;
		});
		Host.RegisterPrefab("Others/Slowed", () => Build.Label("Slowed", null, "slowed").gameObject);

		Transform crates = Build.Obj("Crates", map).transform;
		Blanks(crates.gameObject.AddComponent<SoundEffect>(), "Fx/");
		foreach (string n in new[] { "Crate", "CXxiangzione" })
		{
			Transform c = Build.Obj(n, crates).transform;
			c.localPosition = new Vector3(0.4f, 0, n == "Crate" ? 1.2f : 1.8f);
			BoxBroke b = Prop<BoxBroke>("Box", c, 0, 0, new Vector3(1, 2, 1), n == "Crate" ? "crate" : "egg");
			b.ttarggt = Anim(c, "Take 001");
			b.jinbi = Asset("DropMoney");
		}
		Transform chest = Build.Obj("Chest", map).transform;
		chest.localPosition = new Vector3(0.4f, 0, 3.4f);
		Prop<Baoxiangopen>("Lid", chest, 0, 0, new Vector3(1, 2, 1), "chest").ttarggt = Anim(chest, "Take 001");

		// The tower: a solid body the blade strikes; the seventh strike releases blades around it.
		TowerManager t = Build.Label("Tower", map, "tower").gameObject.AddComponent<TowerManager>();
		t.transform.localPosition = new Vector3(0.4f, 0, 5.6f);
		t.gameObject.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		t.animationTarget = Anim(t.transform, "Charge1_attack", "Charge2_attack", "Charge3_attack");
		t.towerSkill3 = Asset("Others/TowerBlades");
		Blanks(t, "Fx/");

		Prop<SoundTrigger>("Music", map, -2, 4.4f, new Vector3(1, 2, 3), "")._clipName = "BG3";
		zhaozehezi swamp = Prop<zhaozehezi>("Swamp", map, -4.5f, 4.4f, new Vector3(3, 2, 3), "swamp");
		swamp.jiashu = Asset("Others/Slowed");
		Prop<Huifuyichangzhuangtai>("Cure", map, -7, 4.4f, new Vector3(1, 2, 3), "cure").hz = swamp;
		GameObject fence = Build.Label("Fence", map, "fence").gameObject;
		fence.transform.localPosition = new Vector3(-9, 0, 4.4f);
		Prop<FenceManager>("Gate", fence.transform, 0, 0, new Vector3(1, 2, 3), "").father = fence;
		Prop<CameraController>("CameraZone", map, -11, 4.4f, new Vector3(1, 2, 3), "")._angle = 30;
	}

	// A prop: its art a label at (x, 0, z) with a trigger box standing on the ground.
	static T Prop<T>(string name, Transform parent, float x, float z, Vector3 size, string art) where T : Component
	{
		GameObject p = Build.Label(name, parent, art).gameObject;
		p.transform.localPosition = new Vector3(x, 0, z);
		BoxCollider b = p.AddComponent<BoxCollider>();
		b.isTrigger = true;
		b.center = new Vector3(0, 1, 0);
		b.size = size;
		return p.AddComponent<T>();
	}

	static Animation Anim(Transform parent, params string[] clips)
	{
		Animation a = Build.Add<Animation>("Model", parent);
		Clips(a, 1f, false, clips);
		return a;
	}
}
