using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static GameSession;

// The fight's tutorials and Map2's props, driven as the example does.
public class BattleMapTests
{
	static PlayerLogicManager P { get { return PlayerLogicManager.Instance(); } }
	static ShopData D { get { return ShopData.Instance; } }

	// The attack and skill pads on screen, in order.
	static string Pads(GameSession g)
	{
		return string.Join(" ", Regex.Matches(g.Screen(), @"\[Control/(\w+)\(Clone\)\]").Select(m => m.Groups[1].Value));
	}

	static DropObject[] Drops()
	{
		return Host.Objects.Select(o => o.GetComponent<DropObject>()).Where(d => d).ToArray();
	}

	static string[] Sounds()
	{
		return SoundManager.Instance.GetComponentsInChildren<AudioSource>(true).Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
	}

	// The first fight on floor 1-1 with the Hunter's Sword: the window hides every pad, closing it shows
	// the sword pad (pressing it ends the step); level 2 adds pads 1, 2 and 4 with their window, the boss
	// pad 5 with its own.
	[Fact]
	public void TheFirstFightRevealsThePadsStepByStep()
	{
		using var g = new GameSession();
		g.Fight(1, 1);
		Assert.Contains("[Tutorials/WhenFirstGoFight/pic/close]", g.Screen());
		Assert.Equal("", Pads(g));
		Assert.DoesNotContain("GameSetting", g.Screen());
		Assert.Equal(0f, Time.timeScale);
		g.Do("tap WhenFirstGoFight/pic/close");
		Assert.Equal("rightPad11", Pads(g));
		Assert.Contains("WhenFirstGoFight/Points/point: pointer", g.Screen());
		// East of the first spider, facing west: the later ones run in along the blade.
		g.Do("touch 200 150 300 150 1.2", "touch 200 150 200 250 1.4", "touch 200 150 100 150 0.1", "hold rightPad11(Clone) 1.5");
		Assert.DoesNotContain("WhenFirstGoFight/Points/point", g.Screen());
		Assert.False(D.IsFirst(TutorialName.WhenFirstGoFight));
		for (int i = 0; i < 3; i++)
		{
			for (int t = 0; t < 100 && !Enemies().Any(e => (e.transform.position - P.transform.position).magnitude < 3); t++) g.Do("wait 0.1");
			g.Do("hold rightPad11(Clone) 2");
		}
		g.Do("wait 2");
		Assert.Equal(2, D.GetLevel());
		Assert.Contains("[Tutorials/WhenPlayerUpgrade2Level/pic/close]", g.Screen());
		Assert.Equal("rightPad11 skillpad11 skillpad21 skillpad41", Pads(g));
		g.Do("tap WhenPlayerUpgrade2Level/pic/close", "tap skillpad41(Clone)", "tap skillpad21(Clone)", "wait 1", "tap skillpad11(Clone)");
		Assert.Contains("WhenPlayerUpgrade2Level/pic/text2: ", g.Screen());
		Assert.False(D.IsFirst(TutorialName.WhenPlayerUpgrade2Level));
		g.Do("tap WhenPlayerUpgrade2Level/pic/close", "wait 4");
		Assert.Contains("[Tutorials/WhenFirstBossFound/pic/close]", g.Screen());
		Assert.Equal("rightPad11 skillpad11 skillpad21 skillpad41 skillpad51", Pads(g));
		g.Do("tap WhenFirstBossFound/pic/close", "tap skillpad51(Clone)");
		Assert.False(D.IsFirst(TutorialName.WhenFirstBossFound));
		Assert.Equal(1f, Time.timeScale);
	}

	// Floor 1-2: the camera window 3 s in (done once shown; its pointer goes when the Camera button is
	// pressed); three skills bring energy under a quarter and the energy window (pointer on the potion
	// pad); played again, neither shows.
	[Fact]
	public void CameraAndLowEnergyWindowsShowOnce()
	{
		using var g = new GameSession();
		g.Fight(1, 2);
		string[] skills = { "tap skillpad51(Clone)", "wait 3", "tap skillpad21(Clone)", "wait 2", "tap skillpad41(Clone)" };
		g.Do("wait 3");
		Assert.Contains("[Tutorials/WhenFirstCamera/pic/close]", g.Screen());
		Assert.False(D.IsFirst(TutorialName.WhenFirstCamera));
		g.Do("tap WhenFirstCamera/pic/close");
		Assert.Contains("WhenFirstCamera/Points/point: pointer", g.Screen());
		g.Do("tap GameSetting", "tap GameSet/Camera", "tap GameSet/Resume");
		Assert.DoesNotContain("WhenFirstCamera/Points/point", g.Screen());
		g.Do(skills);
		Assert.Equal(30f, P.EnergyPoint);
		Assert.Contains("[Tutorials/WhenFirstUseEnergyBar/pic/close]", g.Screen());
		Assert.False(D.IsFirst(TutorialName.WhenFirstUseEnergyBar));
		g.Do("tap WhenFirstUseEnergyBar/pic/close");
		Assert.Contains("WhenFirstUseEnergyBar/Points/point: pointer", g.Screen());
		g.Do("tap EnergyBar");
		Assert.DoesNotContain("WhenFirstUseEnergyBar/Points/point", g.Screen());
		Assert.Equal(1f, Time.timeScale);
		g.Do("load HunterSpace", "wait 3.5");
		g.Do(skills);
		Assert.Equal(30f, P.EnergyPoint);
		Assert.DoesNotContain("/pic/close]", g.Screen());
	}

	// The first reward box (offered after a death, which only the counter can stand for) shows its
	// pointer and pays 6-12 gems; the next box has no pointer and the usual odds (10 or 15 gems or a bar).
	[Fact]
	public void TheFirstRewardBoxPointsAndPaysGems()
	{
		using var g = new GameSession();
		g.Fight(1, 2);
		for (int round = 0; round < 2; round++)
		{
			P.deadCounter = 1;
			g.Until("hold skillpad31(Clone) 2", () => GameObject.Find("Victory(Clone)"));
			g.Do("wait 2");
			Assert.Equal(round == 0, GameObject.Find("Victory(Clone)/Surprise/point") != null);
			int gems = D.GetStone();
			g.Do("tap Box");
			string reward = Regex.Match(g.Screen(), "Reward: (.*)").Groups[1].Value;
			if (round == 0)
			{
				Assert.InRange(D.GetStone() - gems, 6, 12);
				Assert.Equal("Gems : x " + (D.GetStone() - gems), reward);
			}
			else Assert.Contains(reward.Trim(), new[] { "Gems : x 10", "Gems : x 15", "x 1" });
			Assert.False(D.IsFirst(TutorialName.WhenFirstOpenBox));
			g.Do("load HunterSpace", "wait 0.5");
		}
	}

	// Floor 2-1 with sound and music off: the crates break silently and the music trigger stays quiet;
	// 8 s in the swamp drains to under a quarter of health and the low-health window (pointer on the
	// potion pad); leaving the swamp without its cure keeps the slow 3 s more.
	[Fact]
	public void TheSwampDrainsToTheLowHealthWindowAndItsSlowLingers()
	{
		using var g = new GameSession();
		g.Fight(2, 1);
		g.Do("tap GameSetting", "tap GameSet/Sound", "tap GameSet/Music", "tap GameSet/Resume", "hold rightPad11(Clone) 0.6", "wait 0.5");
		Assert.Null(GameObject.Find("Crates/Crate/Box"));
		g.Do("touch 200 150 200 250 0.9", "touch 200 150 100 150 1.3");
		Assert.Empty(Sounds());
		Assert.Equal(2.5f, P.speed);
		g.Do("wait 9");
		Assert.Contains("[Tutorials/WhenFirstPlayerDieBefore/pic/close]", g.Screen());
		Assert.Equal(200f, P.HitPoint);
		g.Do("tap WhenFirstPlayerDieBefore/pic/close");
		Assert.Contains("WhenFirstPlayerDieBefore/Points/point: pointer", g.Screen());
		g.Do("tap HealthBar");
		Assert.DoesNotContain("WhenFirstPlayerDieBefore/Points/point", g.Screen());
		Assert.False(D.IsFirst(TutorialName.WhenFirstPlayerDieBefore));
		g.Do("touch 200 150 300 150 1");
		Assert.Equal(2.5f, P.speed);
		g.Do("wait 3");
		Assert.Equal(5f, P.speed);
		Assert.DoesNotContain("slowed", g.Screen());
	}

	// Floor 2-1, walking north then west from the start: the blade breaks the crate and the egg (the
	// floor is played again until one drops coins) and opens the chest, whose reward is picked up on
	// the way; seven strikes charge the tower; then the music changes, the swamp slows and drains until
	// its cure, the fence wakes the spider and the camera zone turns the view.
	[Fact]
	public void ThePropsOnMap2()
	{
		using var g = new GameSession();
		g.Fight(2, 1);
		g.Do("hold rightPad11(Clone) 0.6");
		Assert.Null(GameObject.Find("Crates/Crate/Box"));
		Assert.Null(GameObject.Find("Crates/CXxiangzione/Box"));
		Assert.Contains("xiangzi", Sounds());
		Assert.Contains("dandan", Sounds());
		for (int i = 0; i < 20 && Drops().Length == 0; i++) g.Do("load HunterSpace", "wait 0.5", "hold rightPad11(Clone) 0.6");
		DropObject[] crate = Drops();
		Assert.All(crate, d => Assert.InRange(d.CoinNum, 1, 10));
		int coins = D.GetCoin(), gems = D.GetStone(), bars = D.GetHealthBarNum() + D.GetEnergyBarNum() + D.GetPowerBarNum();
		g.Do("wait 1", "touch 200 150 200 250 0.45", "hold rightPad11(Clone) 0.6", "wait 1.5");
		int chest = Drops().Except(crate).Sum(d => d.CoinNum);
		Assert.True(chest == 30 || D.GetStone() == gems + 2 || D.GetHealthBarNum() + D.GetEnergyBarNum() + D.GetPowerBarNum() == bars + 1);
		g.Do("touch 200 150 200 250 0.45");
		Assert.Empty(Drops());
		Assert.Equal(coins + crate.Sum(d => d.CoinNum) + chest, D.GetCoin());
		g.Do("hold rightPad11(Clone) 4.5");
		Assert.Equal(P.PlayerDamage / 4, GameObject.Find("TowerBlades(Clone)").GetComponentInChildren<Sword>().Damage);
		g.Do("wait 0.5", "touch 200 150 100 150 1.3");
		Assert.Contains("BG3", Sounds());
		Assert.Contains("Player_Sword(Clone)/Slowed(Clone): slowed", g.Screen());
		Assert.Equal(2.5f, P.speed);
		g.Do("touch 200 150 100 150 0.8");
		Assert.Equal(P._hitPointMax - 100, P.HitPoint);
		g.Do("touch 200 150 100 150 1.6");
		Assert.Equal(5f, P.speed);
		Assert.DoesNotContain("slowed", g.Screen());
		Assert.Null(GameObject.Find("Map2(Clone)/Fence"));
		Assert.Equal(1000f, Enemies().Single()._idleDistance);
		g.Do("wait 1");
		Assert.Equal(30f, GameObject.Find("CameraPivot").transform.localEulerAngles.y, 3);
	}

	static int Handlers(UIButton b)
	{
		Delegate d = Field<Delegate>(b, "inputDelegate");
		return d == null ? 0 : d.GetInvocationList().Length;
	}

	// The sword pad made after the first-fight window's Start (which then found none) is found
	// when the window closes: play resumes and pressing the pad ends the step.
	[Fact]
	public void TheFirstFightWindowClosesWhenTheSwordPadCameLate()
	{
		using var g = new GameSession();
		g.Fight(1, 1);
		WhenFirstGoFight w = GameObject.Find("Tutorials/WhenFirstGoFight").GetComponent<WhenFirstGoFight>();
		typeof(WhenFirstGoFight).GetField("swordbtn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(w, null);
		g.Do("tap WhenFirstGoFight/pic/close");
		Assert.Equal(1f, Time.timeScale);
		g.Do("tap rightPad11(Clone)");
		Assert.False(D.IsFirst(TutorialName.WhenFirstGoFight));
	}

	// On floor 1-1 the boss shield window (ControlManager.WhenFirstBossShield) drops its close
	// handlers when closed, so it comes back 20 s later with one; once the Victory screen is up (as
	// SceneManager puts it up) it stays away.
	[Fact]
	public void TheBossShieldWindowComesBackAloneAndNotOverVictory()
	{
		using var g = new GameSession();
		g.Fight(1, 1);
		g.Do("tap WhenFirstGoFight/pic/close");
		ControlManager.Instance().WhenFirstBossShield();
		UIButton close = Play.Find("WhenFirstBossShield/pic/close");
		g.Do("tap WhenFirstBossShield/pic/close", "wait 20.1");
		Assert.Contains("[Tutorials/WhenFirstBossShield/pic/close]", g.Screen());
		Assert.Equal(1, Handlers(close));
		g.Do("tap WhenFirstBossShield/pic/close");
		UnityEngine.Object.Instantiate(Resources.Load("Others/Victory"), new Vector3(0, 0, 50), Quaternion.identity);
		g.Do("wait 21");
		Assert.DoesNotContain("WhenFirstBossShield/pic/close]", g.Screen());
	}

	// The hunter walking into the tower's body is no blade of his and is ignored.
	[Fact]
	public void WalkingIntoTheTowerIsIgnored()
	{
		using var g = new GameSession();
		g.Fight(2, 1);
		g.Do("touch 200 150 200 250 1.5");
		Assert.InRange(P.transform.position.z, 6.6f, 9);
		Assert.DoesNotContain(Host.Log, l => l.Contains("TowerManager"));
	}

	// A second swamp far off leaves the slow of the first alone, and a swamp entered before its
	// first frame (one made during play) slows at once.
	[Fact]
	public void ASecondSwampKeepsTheSlowAndOneMadeInPlaySlowsAtOnce()
	{
		using var g = new GameSession();
		g.Fight(2, 1);
		GameObject swamp = GameObject.Find("Map2(Clone)/Swamp");
		UnityEngine.Object.Instantiate(swamp, new Vector3(20, 0, -20), Quaternion.identity);
		g.Do("touch 200 150 200 250 0.9", "touch 200 150 100 150 1.3");
		Assert.Equal(2.5f, P.speed);
		zhaozehezi made = new GameObject("Swamp").AddComponent<zhaozehezi>();
		made.jiashu = swamp.GetComponent<zhaozehezi>().jiashu;
		made.OnTriggerEnter(P.GetComponent<CharacterController>());
		Assert.NotNull(made.jiansueffect);
	}
}
