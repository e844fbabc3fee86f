/*
 * Each test opens its own GameSession in a using block and drives the fight through command
 * strings (taps, holds, stick touches, waits). It then reads the result back from singletons such
 * as PlayerLogicManager, ShopData and SceneManager, from scene objects found by path, and from the
 * text that g.Screen() returns. Most tests pick a floor with g.Fight, buying gear first where shop
 * taps are passed. They then advance play with Shoot or g.Until until a condition holds, before
 * asserting. A few set private fields by reflection or call input handlers directly to reach
 * states that the controls alone do not give.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameSession;

// The fight scene, driven as the example does: the floor is picked in
// the shop's gate list, the gun pad is held to fire.
public class BattleTests
{
	/// <summary>
	/// This resolves the singleton on every read, so after a "load" command it names the current
	/// hunter rather than one captured earlier.
	/// </summary>
	static PlayerLogicManager P { get { return PlayerLogicManager.Instance(); } }

	/// <summary>
	/// The gun pad is held in 2-second steps through g.Until, with done as the condition that ends
	/// it.
	/// </summary>
	static void Shoot(GameSession g, Func<bool> done) { g.Until("hold skillpad31(Clone) 2", done); }

	static bool Won() { return GameObject.Find("Victory(Clone)") != null; }

	[Fact]
	public void TheFloorIsBuiltForTheEquippedGear()
	{
		using var g = new GameSession();
		// After these two shop taps, the asserts below expect Hunter's Blade in hand and Laser
		// Cast as the gun on floor 1-2.
		g.Fight(1, 2, "tap 2/Item/BtnBuy", "tap 1/Item/BtnBuy");
		string s = g.Screen();
		ShopData d = ShopData.Instance;
		foreach (string l in new[] { "NewHUD/Level: 1", "NewHUD/Coins: " + d.GetCoin(), "NewHUD/Gems: " + d.GetStone(), "HealthBar/Count: 2", "[Control/rightPad12(Clone)]", "[Control/skillpad52(Clone)]" })
			Assert.Contains(l, s);
		Assert.NotNull(GameObject.Find("Map1(Clone)"));
		Assert.Equal("Player_Long(Clone)", P.name);
		Assert.True(P.HANDLONG && P.GUNISSHORT && !P.HANDSWORD);
		// With this gear, max health is expected to be 400 above the level-1 base value.
		Assert.Equal(d.GetHealthValue(1) + 400, P._hitPointMax);
		Assert.Equal(200, P.EnergyPoint);
		Assert.Equal("Hunter's Blade", P.weaponInHandName);
		Assert.Equal("Laser Cast", P.gunInHandName);
		Assert.Equal("Charge Blade", P.Skill1.Name);
		Assert.Single(Enemies());
		// The fight opens at a field of view of 25. The Camera button switches it to 15, and that
		// value is expected to survive reloading HunterSpace.
		Assert.Equal(25f, SceneManager.Instance().sceneCamera.fieldOfView);
		g.Do("tap GameSetting", "tap GameSet/Camera", "tap GameSet/Resume", "load HunterSpace", "wait 0.5");
		Assert.Equal(15f, SceneManager.Instance().sceneCamera.fieldOfView);
		// Any log line starting with "Exception" during the whole run fails the test.
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void WavesFollowOneAnotherWithPooledSpidersAndTheDoor()
	{
		using var g = new GameSession();
		g.Fight(1, 3);
		EnemyController first = Enemies().Single();
		// Floor 1-3 opens with a single spider at a fixed spot.
		Assert.Equal(new Vector3(5, 0, 8), first.transform.position);
		Shoot(g, () => !first.gameObject.activeSelf);
		// A killed spider is parented under SceneManager instead of being destroyed. Assert.Same
		// below proves the next wave reuses that same object with its 500 HP restored.
		Assert.Equal("SceneManager", first.transform.parent.name);
		Assert.Empty(Enemies());
		g.Do("wait 1.5");
		Assert.Same(first, Enemies().Single());
		Assert.Equal(500, first.HitPoint);
		DoorInScene door = GameObject.Find("Map1(Clone)/S1G3W56").GetComponent<DoorInScene>();
		FollowTransform cam = GameObject.Find("CameraPivot").GetComponent<FollowTransform>();
		// While the door opens, the camera follows the door, and no spider is active.
		Shoot(g, () => door.state == EnemyStatic.DoorState.OPEN);
		Assert.Same(door.transform, cam.targetTransform);
		Assert.Empty(Enemies());
		g.Do("wait 3");
		// This compares with == rather than Assert.Null, so it passes once the door object has
		// been destroyed and compares equal to null.
		Assert.True(door == null);
		Assert.Same(P.transform, cam.targetTransform);
		Assert.Empty(Enemies());
		g.Do("wait 1.5");
		Assert.Same(first, Enemies().Single());
		Shoot(g, Won);
		// Six kills count over the whole floor.
		Assert.Equal(6, ShopData.Instance.GetKilledCount());
	}

	[Fact]
	public void SpidersChaseAndExplodeTheBossCastsAndSummons()
	{
		using var g = new GameSession();
		g.Fight(1, 1, "tap 2/Item/BtnBuy", "tap 1/Item/BtnBuy");
		Shoot(g, () => Enemies().Length == 0);
		g.Do("wait 1");
		EnemyController spider = Enemies().Single();
		Vector3 from = spider.transform.position;
		g.Do("wait 0.5");
		// The spider is closer to the hunter after half a second, so it is chasing.
		Assert.True((spider.transform.position - P.transform.position).magnitude < (from - P.transform.position).magnitude);
		g.Do("wait 3");
		Assert.False(spider.gameObject.activeSelf);
		// The spider blew itself up on the hunter, which shows as exactly 20 health lost and one
		// hit. It still pays 30 experience and counts as the second kill.
		Assert.Equal(P._hitPointMax - 20, P.HitPoint);
		Assert.Equal(1, P.beHitCounter);
		Assert.Equal(30, P.ExpPoint);
		Assert.Equal(2, ShopData.Instance.GetKilledCount());
		Shoot(g, () => Enemies().Any(e => e._myType == EnemyStatic.EnemyType.BOSS));
		EnemyController boss = Enemies().Single(e => e._myType == EnemyStatic.EnemyType.BOSS);
		Assert.Equal(3000, boss._hitPointMax);
		Assert.Same(boss.transform, GameObject.Find("CameraPivot").GetComponent<FollowTransform>().targetTransform);
		// Below half health the boss summons once its 30 s skill timer is out: the hunter stops firing
		// there and drinks a potion every other step to stand the poison that long.
		bool pool = false, slam = false;
		int step = 0;
		// watch always returns false, so it only records sightings of the pool and the slam. It
		// taps a potion on every second call. Because it is evaluated first in each condition, it
		// runs on every step, while the other operand decides when to stop.
		Func<bool> watch = () =>
		{
			pool |= GameObject.Find("PoisonPool(Clone)");
			slam |= GameObject.Find("ZibaoSlam(Clone)");
			if (++step % 2 == 0) g.Do("tap HealthBar");
			return false;
		};
		// The first stop is when the boss falls below half of its 3000 health.
		g.Until("hold skillpad31(Clone) 1.5", () => watch() || boss.HitPoint < 1500);
		g.Until("wait 1.5", () => watch() || Enemies().Length > 1);
		Assert.True(pool && slam);
		Assert.True(boss.HitPoint < 1500);
		// Four summoned spiders with 1125 max health, plus the boss, make the five counted on the
		// next line.
		Assert.Equal(4, Enemies().Count(e => e._hitPointMax == 1125));
		Assert.Equal(5, SceneManager.Instance()._curentEnemyCount);
		Assert.True(P.HitPoint < P._hitPointMax);
	}

	[Fact]
	public void KillsPayExpCoinsAndTheLevelUp()
	{
		using var g = new GameSession();
		g.Fight(1, 3);
		int coins = ShopData.Instance.GetCoin();
		Shoot(g, () => ShopData.Instance.GetKilledCount() == 1);
		Assert.Contains("EXP(Clone): +30Exp", g.Screen());
		Assert.Equal(30, P.ExpPoint);
		DropObject drop = GameObject.Find("DropMoney(Clone)").GetComponentInChildren<DropObject>();
		// A dropped coin pile holds either 10 or 15 coins.
		Assert.Contains(drop.CoinNum, new[] { 10, 15 });
		// The walk crosses the drop so it is picked up. drop.CoinNum is still read after the
		// object is destroyed, from the C# object's field.
		g.Do("touch 200 150 200 250 1.6", "touch 200 150 300 150 0.8", "wait 0.2");
		Assert.True(drop == null);
		Assert.Equal(coins + drop.CoinNum, ShopData.Instance.GetCoin());
		Assert.Contains("NewHUD/Coins: " + (coins + drop.CoinNum), g.Screen());
		Shoot(g, () => ShopData.Instance.GetLevel() == 2);
		// Reaching level 2 sets max health to the level-2 value from ShopData.
		Assert.Equal(ShopData.Instance.GetHealthValue(2), P._hitPointMax);
		Assert.Contains("NewHUD/Level: 2", g.Screen());
		Assert.Contains("level_Up(Clone): Level up!", g.Screen());
		Shoot(g, Won);
		Assert.Equal(6, ShopData.Instance.GetKilledCount());
		// The achievement with ID 3 is marked as got after this win.
		Assert.Equal(1, ShopData.Instance.GetAchievementList().Single(a => a.ID == 3).IsGotIt);
	}

	[Fact]
	public void VictoryGradesPaysAndNextOpensTheUnlockedFloor()
	{
		using var g = new GameSession();
		g.Fight(1, 3);
		int coins = ShopData.Instance.GetCoin();
		Shoot(g, Won);
		g.Do("wait 2");
		string s = g.Screen();
		// The grade follows the hits taken: at most 1 gives S (×10), at most 3 gives A (×8),
		// otherwise B (×6), times 53. For example, 2 hits gives 8 × 53 = 424 coins and grade A.
		int hits = P.beHitCounter, pay = (hits <= 1 ? 10 : hits <= 3 ? 8 : 6) * (50 + 3);
		Assert.Contains("Victory(Clone)/Coins: " + pay, s);
		Assert.Contains("Grade " + (hits <= 1 ? "S" : hits <= 3 ? "A" : "B"), s);
		Assert.Contains("NewHUD/Coins: " + ShopData.Instance.GetCoin(), s);
		Assert.Equal(coins + pay, ShopData.Instance.GetCoin());
		// With deadCounter left at 0, no reward box is offered.
		Assert.DoesNotContain("Surprise", s);
		int open = ShopData.Instance.GetMaxGate();
		g.Do("tap Next", "wait 0.5");
		// Next unlocks one more floor and stores 4 as the gate after 1-3.
		Assert.Equal(open + 1, ShopData.Instance.GetMaxGate());
		Assert.Equal(4, PlayerPrefs.GetInt("Gate"));
		Assert.Equal("HunterSpace", Application.loadedLevelName);
		Assert.NotNull(PlayerLogicManager.Instance());
	}

	// The reward box is offered only after a death (reachable here only by setting the counter, the
	// revive states being unused); Skills opens the shop's skills; replaying a lower floor unlocks
	// nothing; leaving the fight counts no more kills.
	[Fact]
	public void VictoryBoxSkillsButtonAndWhatLeavingKeeps()
	{
		using var g = new GameSession();
		g.Fight(1, 2);
		P.deadCounter = 1;
		Shoot(g, Won);
		g.Do("wait 2");
		Assert.Contains("[Victory(Clone)/Surprise/Box]", g.Screen());
		ShopData d = ShopData.Instance;
		int gems = d.GetStone(), bars = d.GetHealthBarNum() + d.GetEnergyBarNum() + d.GetPowerBarNum(), open = d.GetMaxGate(), kills = d.GetKilledCount();
		g.Do("tap Box");
		Assert.Contains("Victory(Clone)/Surprise/Reward: ", g.Screen());
		// The box pays either more gems or exactly one extra potion bar.
		Assert.True(d.GetStone() > gems || d.GetHealthBarNum() + d.GetEnergyBarNum() + d.GetPowerBarNum() == bars + 1);
		Assert.Contains("[Victory(Clone)/Surprise/Box] (disabled)", g.Screen());
		g.Do("tap Skills", "wait 0.5");
		Assert.Equal("Shop", Application.loadedLevelName);
		// Skills opens the shop on its third panel. Replaying floor 1-2 raises no gate, and the
		// static kill count matches the saved one.
		Assert.True(GameObject.Find("PanelList/Panel3"));
		Assert.Equal(open, d.GetMaxGate());
		Assert.Equal(kills, d.GetKilledCount());
		Assert.Equal(kills, SceneManager.EnemyKillCount);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
	}

	// Another object on the hunter's clips adds no second set of events to the shared clips.
	[Fact]
	public void SharedClipsGetTheirEventsOnce()
	{
		using var g = new GameSession();
		g.Fight(1, 3);
		Animation anim = P.GetComponent<AnimationController>().animationTarget;
		// The private events list of every clip is read by reflection and summed over all
		// animation states.
		Func<int> events = () => anim.Cast<AnimationState>().Sum(a => Field<System.Collections.IList>(a.clip, "events").Count);
		int before = events();
		((GameObject)UnityEngine.Object.Instantiate(anim.gameObject)).transform.parent = P.transform;
		g.Do("wait 0.1");
		Assert.Equal(before, events());
	}

	// A spider back in the pool when the fight is left is counted off once.
	[Fact]
	public void LeavingWithAPooledSpiderCountsItOffOnce()
	{
		using var g = new GameSession();
		g.Fight(1, 3);
		EnemyController first = Enemies().Single();
		SceneManager scene = SceneManager.Instance();
		Shoot(g, () => !first.gameObject.activeSelf);
		g.Do("load Shop");
		// After leaving, the counter reads 0, so the pooled spider was subtracted once and not
		// twice.
		Assert.Equal(0, scene._curentEnemyCount);
	}

	// The glove takes no second skill, nor its energy, while its skill's closing clip still plays.
	[Fact]
	public void TheGloveTakesNoSkillWhileItsSkillPlays()
	{
		using var g = Fight(3, "tap 3/Item/BtnBuy", "tap 3/Item/BtnBuy");
		g.Do("tap skillpad23(Clone)");
		// Wait in 0.03 s steps until attacks are allowed again. The tap on pad 43 must still cost
		// no energy, because the skill's closing clip is playing.
		g.Until("wait 0.03", () => P._canAttack);
		float energy = P.EnergyPoint;
		g.Do("tap skillpad43(Clone)");
		Assert.Equal(energy, P.EnergyPoint);
	}

	// With the gun pad held, the stick pushed during the long blade's swing keeps the swing's step.
	[Fact]
	public void TheStickWhileShootingKeepsTheLongBladesSwing()
	{
		using var g = Fight(3, "tap 2/Item/BtnBuy", "tap 2/Item/BtnBuy");
		g.Do("hold rightPad12(Clone) 0.1");
		// Pressing the gun pad directly sends a press with no release, so it stays held while the
		// stick is pushed.
		Play.Find("skillpad31(Clone)").HostInput(POINTER_INFO.INPUT_EVENT.PRESS);
		g.Do("touch 200 150 200 250 0.2");
		Assert.Equal(PlayerLogicManager.LAction.ACTION_ATTACK_0, Field<PlayerLogicManager.LAction>(P, "playerAction"));
	}

	// Both recovery crystals give their own amount each second; a slow wears off to the hunter's speeds.
	[Fact]
	public void RecoveryCrystalsKeepTheirOwnTimersAndASlowWearsOff()
	{
		using var g = new GameSession();
		g.Fight(1, 3);
		P.hasRecoveryHealthcrystal = P.hasRecoveryEnergycrystal = true;
		P.HitPoint = P._hitPointMax - 50;
		P.EnergyPoint = 100;
		// The private slow flag is set by reflection, with 0.1 s left on it, so it ends early in
		// the wait.
		typeof(PlayerLogicManager).GetField("canjiansu", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(P, true);
		P.jiansutime = 0.1f;
		g.Do("wait 3.2");
		// Over 3.2 s, each crystal ticks three times: 3 × 2 health and 3 × 5 energy.
		Assert.Equal(P._hitPointMax - 50 + 3 * 2, P.HitPoint);
		Assert.Equal(100 + 3 * 5, P.EnergyPoint);
		// Once the slow wears off, move speed is back to 6 and shooting speed to 4.
		Assert.Equal(6f, P.speed);
		Assert.Equal(4f, P.shootspeed);
	}

	// The low-health warning sound stops when health leaves the low band for full or for zero.
	[Fact]
	public void TheLowHealthWarningStopsAtFullAndAtZero()
	{
		using var g = new GameSession();
		g.Fight(1, 3);
		AudioClip dying = P.GetComponent<SoundEffect>().dieing;
		Func<bool> warns = () => SoundManager.Instance.GetComponentsInChildren<AudioSource>().Any(a => a.clip == dying && a.isPlaying);
		foreach (float to in new[] { P._hitPointMax, 0 })
		{
			// A fifth of max health lies in the low band. The checks run with no wait, so the
			// warning must follow the HitPoint setter itself.
			P.HitPoint = P._hitPointMax / 5;
			Assert.True(warns());
			P.HitPoint = to;
			Assert.False(warns());
		}
	}
}
