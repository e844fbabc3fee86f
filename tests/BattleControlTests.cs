using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

// The hunter's controls in the fight, driven as the example does; the floor is picked in the shop's
// gate list after buying the blade or the glove where a test needs them.
public class BattleControlTests
{
	static readonly string[] Sword = { }, Blade = { "tap 2/Item/BtnBuy", "tap 2/Item/BtnBuy" }, Glove = { "tap 3/Item/BtnBuy", "tap 3/Item/BtnBuy" };
	static PlayerLogicManager P { get { return PlayerLogicManager.Instance(); } }
	static EnemyController Spider { get { return Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<EnemyController>()).FirstOrDefault(e => e != null); } }
	static float Hit(SkillData k) { return P.PlayerDamage * k.SkillDamage + k.SkillDamageAdd; }

	// The stick pushed up and a little right: the hunter walks up to the first spider at (5, 0, 8).
	static void Walk(GameSession g) { g.Do("touch 200 150 240 250 1.3"); }

	[Fact]
	public void TheStickMovesTurnsAndStopsTheHunterAndTheCameraFollows()
	{
		using var g = Fight(3);
		Transform p = P.transform;
		g.Do("touch 700 150 700 300 0.5");
		Assert.Equal(Vector3.zero, p.position);
		g.Do("touch 200 150 200 300 0.5");
		Assert.InRange(p.position.z, 2.5f, 3.5f);
		Assert.True(p.forward.z > 0.99f);
		g.Do("touch 200 150 350 150 0.5");
		Assert.True(p.forward.x > 0.99f && p.position.x > 2.5f);
		Assert.True(P.GetComponent<AnimationController>().animationTarget.IsPlaying("idle"));
		Assert.Equal(p.position, GameObject.Find("CameraPivot").transform.position);
	}

	[Fact]
	public void EachFamilysComboHitsTheSpiderWithCounterHpBarAndArrow()
	{
		foreach (var (shop, pad) in new[] { (Sword, "rightPad11"), (Blade, "rightPad12"), (Glove, "rightPad13") })
		{
			using var g = Fight(3, shop);
			EnemyController s = Spider;
			PackedSprite arrow = Host.Objects.Single(o => o.GetComponent<Arrow>() != null).GetComponent<PackedSprite>();
			g.Do("wait 0.1");
			Assert.False(arrow.hidden);
			Walk(g);
			Assert.True(arrow.hidden);
			g.Do("hold " + pad + "(Clone) 1");
			int hits = int.Parse(g.Screen().Split('\n').Single(l => l.Contains("Combos/ComboNumber")).Split(": ")[1]);
			Assert.True(hits >= 2, pad);
			Assert.Equal(Math.Max(0, 500 - hits * P.PlayerDamage), s.HitPoint);
			EZBloodBar bar = Host.Objects.Single(o => o.GetComponent<EZBloodBar>() != null).GetComponent<EZBloodBar>();
			Assert.Equal(100 * s.HitPoint / 500, bar._up.width, 3);
		}
	}

	[Fact]
	public void HoldingTheGunPadFiresReusedBulletsThatHurt()
	{
		using var g = Fight(3, "tap Guns", "tap 2/Item/BtnBuy", "tap 2/Item/BtnBuy");
		EnemyController s = Spider;
		Assert.Equal("Fire Ray", P.gunInHandName);
		g.Do("hold skillpad31(Clone) 1.2");
		Assert.True(s.HitPoint < 500 && (500 - s.HitPoint) % 70 == 0);
		var bullets = Host.Objects.Where(o => o.name == "Fire Ray Bullet(Clone)").ToList();
		g.Do("wait 2");
		Assert.DoesNotContain(bullets, b => b.activeSelf);
		g.Do("hold skillpad31(Clone) 0.6");
		Assert.Equal(bullets, Host.Objects.Where(o => o.name == "Fire Ray Bullet(Clone)"));
		Assert.Contains(bullets, b => b.activeSelf);
		g.Do("wait 0.5");
		Assert.True(P.GetComponent<AnimationController>().animationTarget.IsPlaying("idle"));
	}

	// Each of pads 2, 4 and 5 (and the glove's 1) in a fight of its own: the energy cost, the disabled pad
	// with its cooldown ring, the first hit on the spider (the skill's damage; the sword's drone and the
	// glove's shield hit nothing, the blade's Bolt's Kiss opens with an ordinary swing), the pad back after
	// the cooldown. The charge pads 1 of the sword and the blade: ChargeSkillsStartOnAPressAndEndOnTheNext.
	[Fact]
	public void SkillsCostEnergyCoolDownAndHit()
	{
		foreach (var (shop, pad, hit) in new (string[], string, Func<float>)[] { (Sword, "21", null), (Sword, "41", () => Hit(P.Skill4)),
			(Sword, "51", () => Hit(P.Skill5)), (Blade, "22", () => Hit(P.Skill2)), (Blade, "42", () => P.PlayerDamage), (Blade, "52", () => Hit(P.Skill5)),
			(Glove, "13", null), (Glove, "23", () => Hit(P.Skill2)), (Glove, "43", () => Hit(P.Skill4)), (Glove, "53", () => Hit(P.Skill5)) })
		{
			using var g = Fight(3, shop);
			Walk(g);
			EnemyController s = Spider;
			SkillData skill = new[] { P.Skill1, P.Skill2, null, P.Skill4, P.Skill5 }[pad[0] - '1'];
			float t = Time.time;
			g.Do("tap skillpad" + pad + "(Clone)");
			Assert.Equal(200 - skill.SkillCost, P.EnergyPoint);
			Assert.Contains("[Control/skillpad" + pad + "(Clone)] (disabled)", g.Screen());
			Assert.NotNull(GameObject.Find("Control/skillPad" + pad[0] + (pad[0] == '5' ? "/CD2(Clone)" : "/CD(Clone)")));
			g.Until("wait 0.1", () => s.HitPoint < 500 || Time.time > t + 3);
			Assert.Equal(hit == null ? 500 : Math.Max(0, 500 - hit()), s.HitPoint, 3);
			g.Until("wait 1", () => Time.time > t + skill.CD + 0.2f);
			Assert.DoesNotContain("[Control/skillpad" + pad + "(Clone)] (disabled)", g.Screen());
		}
	}

	// The boss's poison and slams (RegDamage) on floor 1 once the spiders before it are shot: the
	// HP blocks, the low-HP warning (its tutorial window), then death and the Losing screen.
	[Fact]
	public void TheHunterTakesHitsIsWarnedDiesAndLoses()
	{
		using var g = Fight(1, Blade);
		g.Until("hold skillpad31(Clone) 2", () => Spider != null && Spider._myType == EnemyStatic.EnemyType.BOSS);
		int hits = P.beHitCounter;
		g.Until("wait 0.5", () => P.HitPoint < P._hitPointMax * 0.9f);
		Assert.True(P.beHitCounter > hits);
		Assert.Equal((int)(11 * P.HitPoint / P._hitPointMax) + 1, Host.Objects.Count(o => o.activeSelf && o.transform.parent != null && o.transform.parent.name == "HP"));
		g.Until("wait 0.2", () => g.Screen().Contains("WhenFirstPlayerDieBefore/pic/close]"));
		Assert.True(P.HitPoint < P._hitPointMax / 4);
		Assert.Equal(0f, Time.timeScale);
		g.Until("wait 0.5", () => P.HitPoint == 0);
		g.Do("wait 1.2");
		Assert.Contains("Losing(Clone): You were defeated", g.Screen());
		Assert.Equal(1, P.deadCounter);
		Assert.True(P.GetComponent<AnimationController>().animationTarget.IsPlaying("longblade_die"));
	}

	[Fact]
	public void PotionsAreUsedOrBoughtInTheFight()
	{
		using var g = Fight(3);
		g.Do("tap HealthBar", "tap PowerBar", "tap PowerBar");
		foreach (string l in new[] { "Coins: 2900", "Gems: 198", "HealthBar/Count: 3", "PowerBar/Count: 2" }) Assert.Contains(l, g.Screen());
		Assert.True(P._hasAttackBuff);
		EnemyController s = Spider;
		Walk(g);
		g.Do("hold rightPad11(Clone) 0.4");
		Assert.Equal(500 - 2 * P.PlayerDamage, s.HitPoint);
		g.Do("tap skillpad21(Clone)", "wait 2", "tap EnergyBar");
		Assert.Contains("EnergyBar/Count: 1", g.Screen());
		g.Do("wait 5");
		Assert.Equal(P._energyPointMax, P.EnergyPoint);
		g.Until("hold rightPad11(Clone) 1", () => s.HitPoint == 0);
		g.Until("wait 1", () => P.HitPoint < P._hitPointMax * 10 / 11);
		float hp = P.HitPoint;
		g.Do("tap HealthBar", "wait 0.1");
		Assert.Contains("HealthBar/Count: 2", g.Screen());
		Assert.Equal(Math.Min(P._hitPointMax, hp + 100), P.HitPoint);
		g.Do("wait 3");
		Assert.Equal(P._hitPointMax, P.HitPoint);
	}

	[Fact]
	public void ThePauseMenuResumesTogglesZoomsAndLeaves()
	{
		using var g = Fight(3);
		SceneManager sm = SceneManager.Instance();
		AudioSource bgm = SoundManager.Instance.GetComponentsInChildren<AudioSource>().Last();
		Func<bool> shotHeard = () => SoundManager.Instance.GetComponentsInChildren<AudioSource>().Any(a => a.clip != null && a.clip.name == "audioClipShoot");
		Assert.True(bgm.isPlaying);
		g.Do("tap GameSetting");
		float t = Time.time;
		g.Do("wait 1");
		Assert.Equal(t, Time.time);
		Assert.Equal(0f, sm.GameSet.transform.localPosition.x);
		Assert.False(P.moveJoyLeft.activeSelf);
		g.Do("tap GameSet/Sound", "tap GameSet/Music", "tap GameSet/Camera");
		foreach (string l in new[] { "Sound/Label: Sound OFF", "Music/Label: Music OFF" }) Assert.Contains(l, g.Screen());
		Assert.False(bgm.isPlaying);
		Assert.Equal(15f, sm.sceneCamera.fieldOfView);
		g.Do("tap GameSet/Resume", "hold skillpad31(Clone) 1");
		Assert.Equal(6000f, sm.GameSet.transform.localPosition.x);
		Assert.True(P.moveJoyLeft.activeSelf && Time.time > t);
		Assert.False(shotHeard());
		g.Do("tap GameSetting", "tap GameSet/Sound", "tap GameSet/Resume", "hold skillpad31(Clone) 1");
		Assert.True(shotHeard());
		g.Do("tap GameSetting", "tap GameSet/Exit", "tap ExitTip/No");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(6000f, sm.Exit.transform.localPosition.x);
		g.Do("tap GameSetting", "tap GameSet/Exit", "tap ExitTip/Yes", "wait 0.5");
		Assert.Equal("Shop", Application.loadedLevelName);
		Assert.Equal(15, PlayerPrefs.GetInt("fieldOfView"));
	}

	// A stun (an attacking spider's "xuanyun" blade on the hit box: Test -> ReceiveAttack ->
	// HandleDamage) stops the held gun until the stun is over.
	[Fact]
	public void AStunStopsTheGun()
	{
		using var g = Fight(3);
		Play.Find("skillpad31(Clone)").HostInput(POINTER_INFO.INPUT_EVENT.PRESS);
		g.Do("wait 1");
		Func<int> shots = () => Host.Objects.Count(o => o.name == "Bullts");
		Assert.True(shots() > 0);
		Spider.StartAttack(null);
		GameObject blade = new GameObject("blade") { tag = "xuanyun", layer = 11 };
		blade.AddComponent<BoxCollider>();
		Sword sword = blade.AddComponent<Sword>();
		sword._objectType = IObjectEW.OBJECT_TYPE_EW.OBJ_WEAPON_SWORD;
		sword.Owner = Spider;
		sword.Damage = 10;
		g.Do("wait 0.03");
		UnityEngine.Object.Destroy(blade);
		Assert.True(P.beHitCounter > 0);
		Assert.Equal(P._hitPointMax - 10 * P.beHitCounter, P.HitPoint);
		Assert.True(P.GetComponent<AnimationController>().animationTarget.IsPlaying("xuanyun"));
		int fired = shots();
		g.Do("wait 0.5");
		Assert.Equal(fired, shots());
	}

	// Ghost Dash writes its damage on the blade (out of the spider's reach here); the combo's next
	// hit deals the hunter's own damage again.
	[Fact]
	public void AfterASkillTheComboDealsTheHuntersDamage()
	{
		using var g = Fight(3);
		EnemyController s = Spider;
		g.Do("tap skillpad41(Clone)", "wait 2.6");
		Assert.Equal(500, s.HitPoint);
		Assert.Equal(Hit(P.Skill43), P.blade.GetComponent<Sword>().Damage);
		Walk(g);
		g.Do("hold rightPad11(Clone) 0.4");
		Assert.Equal(500 - P.PlayerDamage, s.HitPoint);
	}

	// The sword's and the blade's pad 1: a press starts the charge (energy spent), a press in the held
	// stage lets the finisher go (the slashes or the blade's two hits) and starts the pad's cooldown.
	[Fact]
	public void ChargeSkillsStartOnAPressAndEndOnTheNext()
	{
		foreach (string[] shop in new[] { Sword, Blade })
		{
			using var g = Fight(3, shop);
			Walk(g);
			EnemyController s = Spider;
			string tap = shop == Sword ? "tap skillpad11(Clone)" : "tap skillpad12(Clone)";
			UIButton pad = Play.Find(tap.Substring(4));
			g.Do(tap);
			Assert.Equal(200 - P.Skill1.SkillCost, P.EnergyPoint);
			g.Do("wait 0.7", tap);
			g.Until("wait 0.05", () => s.HitPoint < 500);
			Assert.Equal(200 - P.Skill1.SkillCost, P.EnergyPoint);
			Assert.True(pad.controlState == UIButton.CONTROL_STATE.DISABLED && GameObject.Find("Control/skillPad1/CD(Clone)"));
			Assert.Equal(500 - Hit(P.Skill1), s.HitPoint, 3);
			g.Do("wait 1.5");
			Assert.Equal(0, s.HitPoint);
		}
	}

	// A button held by one finger stays pressed while a later finger touches elsewhere.
	[Fact]
	public void AHeldButtonStaysPressedBesideAnotherFinger()
	{
		using var g = new GameSession();
		GameObject o = new GameObject("HitButton");
		o.AddComponent<GUITexture>().pixelInset = new Rect(800, 40, 100, 100);
		HitStick stick = o.AddComponent<HitStick>();
		Host.SetTouches(new Touch(0, new Vector2(850, 90), Vector2.zero, TouchPhase.Stationary), new Touch(1, new Vector2(200, 150), Vector2.zero, TouchPhase.Stationary));
		g.Do("wait 0.1");
		Host.SetTouches();
		Assert.True(stick.isPress);
	}

	// The boss's landing ring creeps straight at the hunter whichever way it faces.
	[Fact]
	public void TheLandingRingCreepsAtTheHunterWhateverItsFacing()
	{
		using var g = Fight(3);
		GameObject ring = UnityEngine.Object.Instantiate(Resources.Load("Others/ZibaoRing"), new Vector3(0, 0, -6), Quaternion.Euler(0, 90, 0)) as GameObject;
		g.Do("wait 0.5");
		Assert.Equal(0f, ring.transform.position.x, 3);
		Assert.Equal(-4f, ring.transform.position.z, 1);
	}
}
