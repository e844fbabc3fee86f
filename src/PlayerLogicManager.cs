/*
 * Drives the player character: each Update reads the on-screen joystick, lets the per-hand Monitor
 * methods turn input into requests for ChangeState, then moves the CharacterController and
 * advances any timed state whose clip has ended. ChangeState is the one state machine; it stores
 * an LState and LAction pair and asks AnimationController for the matching clip. Animation events
 * call back into StartAttack, StartSkill, StopAttack and CanAttack to apply hits and spawn
 * effects. Start must run first, because it loads the stats, skills, skill buttons, weapons and
 * HUD that Update and the property setters use. Incoming hits arrive through OnCollisionEnter or
 * RegDamage and reach the HitPoint setter, which also drives the low-health screen effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Unity adds a CharacterController when one is missing; Start fetches it, and all player movement
/// goes through its Move call.
/// </summary>
[RequireComponent (typeof (CharacterController))]
public class PlayerLogicManager : IObjectEW, IAnimationEventReceiver {

	/// <summary>
	/// There are three parallel sets of states, one per hand: plain names for HANDSWORD, _L for
	/// HANDLONG and _D for HANDDOUBLE. The shoot, moving-shoot and XUANYUN states are shared by all
	/// hands. Update's movement gating compares playerState only against the current hand's attack
	/// and skill states.
	/// </summary>
	public enum LState
	{
		STATE_IDLE,
		STATE_RUN,
		STATE_ATTACK,
		STATE_ATTACK_SKILL,
		STATE_ATTACK_BACK,
		STATE_DIE,
		STATE_REVIVE,
		STATE_IDLE_L,
		STATE_RUN_L,
		STATE_ATTACK_L,
		STATE_ATTACK_L_SKILL,
		STATE_ATTACK_L_BACK,
		STATE_DIE_L,
		STATE_REVIVE_L,
		STATE_IDLE_D,
		STATE_RUN_D,
		STATE_ATTACK_D,
		STATE_ATTACK_D_SKILL,
		STATE_ATTACK_D_BACK,
		STATE_DIE_D,
		STATE_REVIVE_D,
		STATE_SHOOT_BACK,
		STATE_SHOOT,
		STATE_MOVESHOOT,
		STATE_XUANYUN,
	}

	/// <summary>
	/// The sub-step within a state; ChangeState passes the state and action pair to
	/// AnimationController.SetAni to pick a clip. ATTACK_0 to ATTACK_5 are combo positions. The
	/// skill actions form chains that Update walks as each clip ends, for example SKILL_4,
	/// SKILL_42, SKILL_43, SKILL_4_BACK for the sword hand.
	/// </summary>
	public enum LAction
	{
		ACTION_IDLE,
		ACTION_XUANYUN,
		ACTION_RUN,
		ACTION_ATTACK_NEXT,
		ACTION_SHOOT_NEXT,
		
		ACTION_ATTACK_0,
		ACTION_ATTACK_1,
		ACTION_ATTACK_2,
		ACTION_ATTACK_3,
		ACTION_ATTACK_4,
		ACTION_ATTACK_5,
		
		ACTION_SHOOT_PREPARE,
		ACTION_SHOOT_START,
		ACTION_SHOOT_BACK,
		
		ACTION_MOVESHOOT_LEFTMOVESHOOT,
		ACTION_MOVESHOOT_RIGHTMOVESHOOT,
		ACTION_MOVESHOOT_BACKMOVESHOOT,
		ACTION_MOVESHOOT_FORWARDSHOOT,
		
		ACTION_SKILL_1,
		ACTION_SKILL_1M,
		ACTION_SKILL_1_2M,
		ACTION_SKILL_1_1N,
		ACTION_SKILL_1_1N1,
		ACTION_SKILL_1_1N2,
		ACTION_SKILL_1_1N3,
		ACTION_SKILL_1_1B,
		ACTION_SKILL_1_2P,
		ACTION_SKILL_1_2N,
		ACTION_SKILL_1_2B,
		ACTION_SKILL_2,
		ACTION_SKILL_2_NEXT,
		ACTION_SKILL_2_NEXT_NEXT,
		ACTION_SKILL_2_OVER,
		ACTION_SKILL_3,
		ACTION_SKILL_4,
		ACTION_SKILL_42,
		ACTION_SKILL_43,
		ACTION_SKILL_4_BACK,
		ACTION_SKILL_5,
		ACTION_SKILL_5_S,
		ACTION_SKILL_5_N,
		ACTION_SKILL_5_B,
		
		ACTION_DIE,
		ACTION_REVIVE
	}

	/*Moving Speed*/
	public float speed = 6.0f;
	/// <summary>
	/// speed scales run movement and shootspeed scales movement in STATE_SHOOT. MonitorHand*
	/// multiplies the unit joystick direction by one of them before Update applies Time.deltaTime.
	/// Both are forced to 2.5 while canjiansu is set, and afterwards they go back to the constants
	/// 6 and 4, not to whatever they held before.
	/// </summary>
	public float shootspeed = 4.0f;
	/*Is Movable?*/
	public bool _canMove = true;
	/*Is Turnable?*/
	private bool _canRotate = true;
	/*Is Attackable?*/
	public bool _canAttack = true;
	/*Can Be Hurt?*/
	public bool _canHurt = true;
	/*Can Be Broken*/
	private bool _canBeBreak = true;
	/*刀的渐增效果*/
	public float increaseBuffTime = 8.0f;
	/*Energy*/
	public float _energyPoint = 10000;
	/// <summary>
	/// Start overwrites both with pd.SP, so these initial values last only until then.
	/// </summary>
	public float _energyPointMax = 100;
	/*Current Damage*/
	private int _playerDamage;
	/// <summary>
	/// Damage given to each Laser Cast bullet in LaserCastLeftFire and LaserCastRightFire; Start
	/// reads it once from ShopData.
	/// </summary>
	private int GunDamage;
	/*Exp*/
	private int _expPoint = 0;
	/// <summary>
	/// Experience needed for the next level, replaced by pd.UpgradEXP on each level-up. The
	/// ExpPoint setter divides by it as an int for the HUD bar, so it has to stay above zero.
	/// </summary>
	private int _expPointMax = 100;
	/*Hurt Color*/
	public Color _hurtColor = new Color (255, 0, 0);

	/*Player Data*/
	private PlayerData pd;

	/*Ai Move Joystick*/
	public Joystick moveJoystick;
	/// <summary>
	/// The "leftPad" object under Control, found in Start; Revive and ResumeJoy reactivate it.
	/// </summary>
	public GameObject moveJoyLeft;
	/*Skill Button*/
	public bool Skill1isCD = true;
	/// <summary>
	/// Seconds left on the jiansu effect. Update counts it down only while canjiansu is set and
	/// puts it back to 10 when it expires. OnHurt also resets it to 10 on every new jiansu hit, so
	/// repeated hits extend the effect.
	/// </summary>
	public float jiansutime = 10.0f;
	/// <summary>
	/// Ready flags for skills 2, 4 and 5, working like Skill1isCD. Update sets each one true once
	/// its CD time reaches zero, and the EnergyPoint setter switches a button back to NORMAL only
	/// when its flag is true.
	/// </summary>
	public bool Skill2isCD = true;
	public bool Skill4isCD = true;
	public bool Skill5isCD = true;
	
	/// <summary>
	/// Energy cost per skill, computed in Start as SkillCost times LowerSPXishu and truncated by
	/// the int cast. Example: a cost of 33 with the factor 0.8 gives 26.4, stored as 26.
	/// </summary>
	private int SKILL1ENGRY;
	private int SKILL2ENGRY;
	private int SKILL4ENGRY;
	private int SKILL5ENGRY;
	
	/// <summary>
	/// Remaining cooldown in seconds. Start loads each skill's full CD, so every skill button waits
	/// out one cooldown after spawn before Update marks it ready.
	/// </summary>
	public float Skill1CDtime;
	public float Skill2CDtime;
	public float Skill4CDtime;
	public float Skill5CDtime;
	
	/// <summary>
	/// GetControl assigns these only for skills that were found. The EnergyPoint setter and Update
	/// call SetControlState on all four without a null check, so Skill1, Skill2, Skill4 and Skill5
	/// must all exist for the current hand.
	/// </summary>
	private UIButton skill1Btn;
	private UIButton skill2Btn;
	private UIButton skill4Btn;
	private UIButton skill5Btn;
	
	/// <summary>
	/// Amounts Update adds once per second while the matching recovery crystal flag is set.
	/// </summary>
	private int RecoveryEnergyNum = 5;
	private int RecoveryHealthNum = 2;
	/// <summary>
	/// Cost multiplier applied in Start. It becomes 0.8 with hasLowerSPcrystal, which takes a fifth
	/// off every skill cost before truncation.
	/// </summary>
	private float LowerSPXishu = 1.0f;
	
	/*Crystals*/
	public bool hasRecoveryEnergycrystal;
	/// <summary>
	/// Update checks both recovery flags every frame, so toggling them at runtime starts or stops
	/// regen at once. hasLowerSPcrystal is read only in Start, so changing it later leaves the
	/// costs as they were.
	/// </summary>
	public bool hasRecoveryHealthcrystal;
	public bool hasLowerSPcrystal;
	public bool hasIncreaseDamagecrystal;
	public bool hasIncreaseHealthcrystal;
	
	/// <summary>
	/// Matched by exact name against the SkillData list from ShopData. List.Find returns null when
	/// no entry has the name, and that leaves the Skill field null. The second- and third-stage
	/// names feed only the damage formulas in StartSkill.
	/// </summary>
	private const string SWORDSKILL1NAME  = "Charge Sword";
	private const string SWORDSKILL12NAME  = "Charge Sword2";
	private const string SWORDSKILL2NAME = "MK-Drone";
	private const string SWORDSKILL4NAME  = "Ghost Dash";
	private const string SWORDSKILL42NAME  = "Ghost Dash2";
	private const string SWORDSKILL43NAME  = "Ghost Dash3";
	private const string SWORDSKILL5NAME = "Blizzard";
	private const string LONGSKILL1NAME  = "Charge Blade";
	private const string LONGSKILL12NAME  = "Charge Blade2";
	private const string LONGSKILL2NAME  = "Dash Blade";
	private const string LONGSKILL22NAME  = "Dash Blade2";
	private const string LONGSKILL23NAME  = "Dash Blade3";
	private const string LONGSKILL4NAME  = "Bolt's Kiss";
	private const string LONGSKILL5NAME  = "Thunder Storm";
	private const string DOUBLESKILL1NAME  = "Energy Shield";
	private const string DOUBLESKILL2NAME  = "Magnetic Beam";
	private const string DOUBLESKILL4NAME  = "Chase Bolt";
	private const string DOUBLESKILL5NAME  = "Nuclear Bomb";
	/// <summary>
	/// Cached instances of the six attack effects for StartAttack params "aa" to "ff". Each is
	/// created on first use; after that it is reactivated on later hits and deactivated by
	/// HideEffect, not destroyed.
	/// </summary>
	private GameObject goa;
	private GameObject gob;
	private GameObject goc;
	private GameObject god;
	private GameObject goe;
	private GameObject gof;
	
	/*Special Effects*/
	/************************SwordDefault*/
	public GameObject _hurt;
	/// <summary>
	/// Spawned at a fixed world position each time a shield absorbs a hit, in both RegDamage and
	/// HandleDamage; nothing here destroys it.
	/// </summary>
	public GameObject _hurtShield;
	
	/************************SwordXuanyun*/
	public GameObject xuanyun;
	
	/************************SwordZhaoZe*/
	public GameObject zhaozehit;
	
	/************************SwordSkill11*/
	public GameObject _skill11Effect;
	
	/************************SwordSkill12*/
	public GameObject _skill12Effect;
	
	/************************SwordSkill13*/
	public GameObject _skill13Effect;
	
	/************************SwordSkill14*/
	public GameObject _skill14Effect;
	
	/************************SwordSkill15*/
	public GameObject _skill15Effect;
	
	/************************SwordSkill16*/
	public GameObject _skill16Effect;
	
	/// <summary>
	/// Live effects for the first and second charge stages. StartSkill creates each one only while
	/// its field is null. After Destroy, Unity's null comparison reports true, so the next charge
	/// can create a fresh one. The death states and the charge-release code destroy them.
	/// </summary>
	GameObject skill1_1PEffect = null;
	GameObject skill1_2PEffect = null;
	
	/************************SwordSkill21*/
	public GameObject _skill21Effect;
	
	/************************SwordSkill22*/
	public GameObject _skill22Effect;
	
	/************************SwordSkill23*/
	public GameObject _skill23Effect;
	
	/************************SwordSkill3*/
	public GameObject _skill3Effect;
	
	/************************SwordSkill31*/
	public GameObject _skill31Effect;
	/************************SwordSkill32*/
	public GameObject _skill32Effect;
	/************************SwordSkill33*/
	public GameObject _skill33Effect;
	/************************SwordSkill34*/
	public GameObject _skill34Effect;

	/************************SwordSkill41*/
	public GameObject _skill41Effect;
	
	/************************SwordSkill42*/
	public GameObject _skill42Effect;
	
	/************************SwordSkill43*/
	public GameObject _skill43Effect;
	
	/************************SwordSkill51*/
	public GameObject _skill51Effect;
	
	/************************SwordSkill52*/
	public GameObject _skill52Effect;
	
	/************************SwordSkill53*/
	public GameObject _skill53Effect;
	
	/// <summary>
	/// Spawned at the player's position on revive and on level-up; neither instance is destroyed
	/// here.
	/// </summary>
	public GameObject _reviveEffect;
	public GameObject _levelUP;

	/*Slow Down Effect*/
	public GameObject jiansuEffect;
	/// <summary>
	/// The single live instance of jiansuEffect, parented to the player so it follows. OnHurt
	/// creates it only when none exists, and Update destroys it when jiansutime runs out.
	/// </summary>
	private GameObject jiansuEffects;

	/// <summary>
	/// The "Control" object found in Start. GetControl parents every right-side button to it, and
	/// Start finds the left pad under it.
	/// </summary>
	GameObject input = null;
	/// <summary>
	/// Prefabs for StartAttack params "aa" through "ff", in order; leaving one unassigned means
	/// that hit spawns no effect.
	/// </summary>
	public GameObject attack1_Effect;
	public GameObject attack2_Effect;
	public GameObject attack3_Effect;
	public GameObject attack4_Effect;
	public GameObject attack5_Effect;
	public GameObject attack6_Effect;
	
	/* Player Activity Related */
	/*Player Move Direction*/
	private Vector3 movement = Vector3.zero;
	
	/*Weapon Related*/
	public Transform weaponParent;
	/// <summary>
	/// Filled by LoadWeapon through the out parameter of GetWeaponTypeInHand; WeaponSwitch compares
	/// it against three fixed names.
	/// </summary>
	public string weaponInHandName = string.Empty;
	/// <summary>
	/// Extra objects toggled together with the weapon, but only for the three names WeaponSwitch
	/// checks.
	/// </summary>
	public GameObject quantao_fx1;
	public GameObject quantao_fx2;
	/*Gun Related*/
	public Transform lefthandGun;
	/// <summary>
	/// Parents for spawned guns. gunType 1 puts a "_left" prefab under lefthandGun and the plain
	/// prefab under righthandGun; gunType 2 puts a single gun under lefthandGun.
	/// </summary>
	public Transform righthandGun;
	/// <summary>
	/// The value "Laser Cast" sends every shot through LaserCastLeftFire and LaserCastRightFire
	/// instead of the OpenFire components.
	/// </summary>
	public string gunInHandName = string.Empty;
	/// <summary>
	/// OpenFire components of the spawned guns. When gunType 1 names a default gun nothing is
	/// spawned, so these keep whatever the scene assigned.
	/// </summary>
	public OpenFire MyGun;
	public OpenFire MyLeftGun;
	
	/// <summary>
	/// 1, 2 or 3 from ShopData; type 3 spawns two blade models, one under each blade's parent.
	/// </summary>
	public int weaponType;
	
	/// <summary>
	/// Start resolves the per-hand Skill fields from this list. Skill42 and Skill43 are looked up
	/// only for the sword hand and Skill22 and Skill23 only for the long hand, so they stay null
	/// for the other hands.
	/// </summary>
	List<SkillData> Playerskills;
	public SkillData Skill1, Skill12, Skill2, Skill22, Skill23, Skill5, Skill4, Skill42, Skill43;

	/// <summary>
	/// RightHand carries the lskill41 effect; gl and gr are the left and right muzzle points for
	/// laser shots.
	/// </summary>
	public Transform RightHand;
	public Transform gl;
	public Transform gr;
	/// <summary>
	/// Only GetTarget writes this array, storing every object tagged Enemy at that moment.
	/// StartSkill cases that call FireCapsuleDamage without GetTarget, such as swordlastattack_02,
	/// skill42 or lskill12second, reuse the array from the most recent search. An earlier event in
	/// the same move must therefore have called GetTarget.
	/// </summary>
	private GameObject[] _allEnemy;
	/// <summary>
	/// The visible melee weapon. LoadWeapon may replace it with a spawned model, and ChangeState
	/// checks its active flag to decide whether to call WeaponSwitch. _weaponNode2 is the second
	/// hand's model for weaponType 3.
	/// </summary>
	public Transform _weaponNode;
	public Transform _weaponNode2;
	/// <summary>
	/// The built-in gun model; it is hidden when LoadWeapon spawns a gun from Resources.
	/// </summary>
	public Transform _gunNode;

	//Use For Auto Target
	public Transform _minLenObject;
	/// <summary>
	/// Scratch values for GetTarget. After a search, _lenMin holds the distance to the chosen
	/// enemy, or the search radius when no living enemy was closer.
	/// </summary>
	public float _lenMin = 6.0f;

	//Use For DoubleGunAttack
	private bool SHOOTING = false;
	private float fireTime;
	/// <summary>
	/// Countdowns in seconds between automatic shots: two-gun right, two-gun left and single gun.
	/// After each shot Update reloads a timer with its constant, so any overshoot is dropped.
	/// STATE_SHOOT_BACK and the death states also restore them, so the next burst waits a full
	/// interval. Example: with two guns, the right fires near 0.35 s and 0.70 s and the left near
	/// 0.55 s and 1.10 s.
	/// </summary>
	private float DouleGunRightFireInterval = 0.35f;
	private float DouleGunLeftFireInterval = 0.55f;
	private float LongGunFireInterval = 0.55f;
	
	private GameObject bullt;
	/// <summary>
	/// Prefab for each Laser Cast bullet; it needs a Bullt component and a Sword in its children.
	/// </summary>
	public GameObject _bullt;
	/// <summary>
	/// Nearest living enemy from GetTarget, or null. Entering any idle state clears it, and the
	/// monitor methods face it every frame while it is set.
	/// </summary>
	public Transform _target;
	public GameObject _particleAddHpPrefab;
	public GameObject _revivePrefab;
	/// <summary>
	/// 1 or 2 from ShopData; it picks a paired gun or a single gun in LoadWeapon.
	/// </summary>
	public int gunType;
	
	private SoundEffect soundEffect;
	/// <summary>
	/// Update and ChangeState rotate joystick input by cameraTransform and drop the vertical part,
	/// so pushing the stick up moves the player away from the camera. Start sets both from the
	/// CameraPivot object, replacing any inspector values.
	/// </summary>
	public Transform cameraPivot;
	public Transform cameraTransform;
	/// <summary>
	/// Transform of the Dummy01 child. Update turns the growth of the absolute value of its local z
	/// between frames into a forward lunge.
	/// </summary>
	private Transform _attackNodeTransform;
	private CharacterController character;
	/// <summary>
	/// WeaponBase components on blade and blade2. Attacks and skills overwrite their Damage, effect
	/// type, hurt type and _backXISHU, and each write lasts until the next one, so every hit uses
	/// whatever was set most recently.
	/// </summary>
	private WeaponBase _weapon;
	private WeaponBase _weapon2;
	private AnimationController animationController;
	private Vector3 velocity;
	
	/*Player State, Direction etc*/
	private LState playerState;
	/// <summary>
	/// Current state and action. ChangeState writes both only at its very end, so inside it they
	/// still hold the previous pair, which is what the combo and run branches compare against. An
	/// early return leaves both unchanged.
	/// </summary>
	private LAction playerAction;
	
	/*PlayerAnimation offset*/
	private float attackOffset;
	
	/* Attack Mover Node */
	private GameObject attackMoveNode = null;

	/*Now Can Shoot ?*/
	public bool _canShoot = true;
	
	/// <summary>
	/// True for 15 seconds after "lskill41", counted down by Update through TimeCounter; while it
	/// is set, another lskill41 event does nothing.
	/// </summary>
	public bool InLongSkill4 = false;
	
	/// <summary>
	/// Press flags that MonitorSwordChargeSkill and MonitorLongChargeSkill poll every frame; each
	/// is cleared there once its charge is released.
	/// </summary>
	public bool _swordSkill1ispress;
	public bool _longSkill1ispress;
	
	/// <summary>
	/// The hand flags. Start and Update test them in the order sword, long, double, so only the
	/// first true one takes effect.
	/// </summary>
	public bool HANDSWORD = false;
	public bool HANDLONG = false;
	public bool HANDDOUBLE = false;
	
	/// <summary>
	/// Update clears this once increaseBuffTime counts below zero.
	/// </summary>
	public bool _hasAttackBuff = false;
	
	public bool GUNISLONG = false;
	public bool GUNISSHORT = false;
	
	/// <summary>
	/// Raised by StartAttack, StartSkill, StartAttackCollision and every automatic shot. Lowered by
	/// StopAttack, CanAttack and entry into the three attack-back states. Other code reads it
	/// through IsInAttacking.
	/// </summary>
	public bool _isInAttacking;
	
	/*Statistics*/
	public int deadCounter;
	/// <summary>
	/// deadCounter grows on the "hasdead" event. beHitCounter grows on every hit that gets past the
	/// guards in RegDamage and HandleDamage, including hits a shield absorbs.
	/// </summary>
	public int beHitCounter;
	
	/*Shield*/
	private GameObject Shield;
	/// <summary>
	/// Points left on the shield created by "dskill11", starting at 500; both damage paths drain
	/// this before HitPoint.
	/// </summary>
	private float ShieldBlood;
	
	/*UI Related*/
	private HUD hud;
	/*Exp Point Set / Get*/
	public int ExpPoint
	{
		get
		{
			return _expPoint;
		}
		// Clamps at zero and handles at most one level-up per assignment. Example with threshold
		// 100: setting 130 raises the level by one and carries 30 over, then the threshold becomes
		// the new pd.UpgradEXP. If the carry-over still exceeds the new threshold, that level-up
		// waits for the next assignment.
		set
		{
			_expPoint = value;
			if (_expPoint <= 0)
			{
				_expPoint = 0;
			}
			else if (_expPoint >= _expPointMax)
			{
				// Health is refilled below, so the low-health flash and sound are stopped first.
				if (FullScreenEffect)
				{
					FullScreenEffect = false;
					soundEffect.StopDieing();
				}
				
				soundEffect.PlaySound("upgrade");
				
				int lv = 0;
				// The level is kept only in the HUD label, so the label must hold a plain integer;
				// int.Parse throws otherwise.
				lv = int.Parse(hud.LevelText.Text);
				lv++;
				hud.LevelText.Text = lv.ToString();
				ShopData.Instance.SetLevel(lv);
				pd = ShopData.Instance.GetPlayerInfo();
				// Nine bar segments, matching the 9 * exp / max value sent to the HUD below.
				for (int i = 0; i < 9; i++)
				{
					hud._expBarUp[i].gameObject.SetActive(false);
				}
				hud.setHpValue();
				hud.setEnergyValue();
				GameObject levelUpEffect = (GameObject)Instantiate(_levelUP, ThisTransform.position, Quaternion.identity);
				GameObject levelUpBanner = (GameObject)Instantiate(Resources.Load("Others/level_Up"), new Vector3(-50, 66, 70), Quaternion.identity);
				
				// The overflow is measured against the threshold just reached, so it is subtracted
				// before the new threshold is loaded.
				_expPoint -= _expPointMax;
				_expPointMax = pd.UpgradEXP;
				// The HP field is written directly, skipping the HitPoint setter. EnergyPoint goes
				// through its setter so the skill buttons are refreshed.
				_hitPoint = _hitPointMax = pd.HP;
				EnergyPoint = _energyPointMax = pd.SP;
				ShopData.Instance.SetExp(_expPoint);
				ControlManager.Instance().WhenPlayerUpgrade2Level(lv);
			}
			
			if (hud != null)
			{
				// Integer math: 30 exp out of 100 gives 270 / 100 = 2 lit segments.
				hud.changeExpValue(9 * _expPoint / _expPointMax);
			}
		}
	}
	
	/// <summary>
	/// Base melee damage from pd.Damage. Skills scale it as PlayerDamage * SkillDamage +
	/// SkillDamageAdd; with 40, 2 and 15 that is 95.
	/// </summary>
	public int PlayerDamage
	{
		get
		{
			return _playerDamage;
		}
		set
		{
			_playerDamage = value;
		}
	}
	
	public float EnergyPoint
	{
		get
		{
			return _energyPoint;
		}
		// Only one branch of the chain runs. Below zero clamps to 0; below a quarter of max only
		// notifies ControlManager; above max clamps to max. The button states refresh only in the
		// last branch. Example with max 100: setting 20 leaves the buttons as they were, and
		// Update's cooldown pass corrects them later.
		set
		{
			_energyPoint = value;
			if (_energyPoint < 0)
			{
				_energyPoint = 0;
			}
			else if (_energyPoint < 0.25f * _energyPointMax)
			{
				ControlManager.Instance().WhenFirstUseEnergyBar();
			}
			else if (_energyPoint > _energyPointMax)
			{
				_energyPoint = _energyPointMax;
			}
			else
			{
				// A ready skill with enough energy goes NORMAL. A skill whose ready flag is false
				// is left as it is.
				if(_energyPoint < SKILL1ENGRY)
				{
					skill1Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				}
				else if(_energyPoint >= SKILL1ENGRY && Skill1isCD)
				{
					skill1Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
				if(_energyPoint < SKILL2ENGRY)
				{
					skill2Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				}
				else if(_energyPoint >= SKILL2ENGRY && Skill2isCD)
				{
					skill2Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
				if(_energyPoint < SKILL4ENGRY)
				{
					skill4Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				}
				else if(_energyPoint >= SKILL4ENGRY && Skill4isCD)
				{
					skill4Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
				if(_energyPoint < SKILL5ENGRY)
				{
					skill5Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				}
				else if(_energyPoint >= SKILL5ENGRY && Skill5isCD)
				{
					skill5Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
			}
			
			if (hud != null)
			{
				// Float math on a ten-step bar: 37 out of 100 gives 3.7.
				hud.changeEnergyValue(10 * _energyPoint / _energyPointMax);
			}
		}
	}

	private FollowTransform followTransform;

	/*HP*/
	public float _hitPoint;
	/// <summary>
	/// Current and maximum health. Start and level-up write these fields directly; everything else
	/// goes through HitPoint.
	/// </summary>
	public float _hitPointMax;
	private float _defensePoint;
	public float HitPoint
	{
		get{return _hitPoint;}
		// Four bands control the low-health effect. Example with max 200: 40 is under the 50
		// threshold, so the red flashing and sound start once and ControlManager is told; rising
		// to 60 stops them; values at 0 or above 200 are clamped.
		set
		{
			_hitPoint = value;
			if (_hitPoint <= 0)
			{
				if (FullScreenEffect)
				{
					FullScreenEffect = false;
					soundEffect.StopDieing();
				}
				_hitPoint = 0;
			}
			else if (_hitPoint > 0 && _hitPoint < 0.25f * _hitPointMax)
			{
				if (!FullScreenEffect)
				{
					FullScreenEffect = true;
					soundEffect.Dieing();
					ControlManager.Instance().WhenFirstPlayerDieBefore();
				}
			}
			else if (_hitPoint >= 0.25f * _hitPointMax && _hitPoint < _hitPointMax)
			{
				if (FullScreenEffect)
				{
					FullScreenEffect = false;
					soundEffect.StopDieing();
				}
			}
			else if (_hitPoint >= _hitPointMax)
			{
				if (FullScreenEffect)
				{
					FullScreenEffect = false;
					soundEffect.StopDieing();
				}
				_hitPoint = _hitPointMax;
			}
			
			if (hud != null)
			{
				// Eleven bar steps: 100 out of 200 gives 5.5.
				hud.changeHpValue(11 * _hitPoint / _hitPointMax);
			}
		}
	}
	public float DefensePoint
	{
		get{return _defensePoint;}
		set{_defensePoint = value;}
	}
	/// <summary>
	/// Low-health flag. While it is set, Update restarts a red camera fade every 30th frame.
	/// </summary>
	private bool FullScreenEffect = false;
	
	/*Slowed*/
	private bool canjiansu = false;
	
	/*Shield Weapon's Handle*/
	public Transform blade;
	/// <summary>
	/// Start takes a WeaponBase from blade, which must exist. blade2 is optional and is set up only
	/// when present.
	/// </summary>
	public Transform blade2;
	
	/*Action Handling*/
	private float TimeCounter = 0f;
	/// <summary>
	/// One-second timers for health and energy regen.
	/// </summary>
	private float timePoint = 1f;
	private float energyTimePoint = 1f;
	
	/*Instance*/
	private static PlayerLogicManager _instance = null;
	/// <summary>
	/// On the first call, looks up the object tagged Player and caches its component. If no such
	/// object exists, FindWithTag returns null and the next line throws.
	/// </summary>
	public static PlayerLogicManager Instance(){
		if(_instance == null)
		{
			GameObject player = GameObject.FindWithTag("Player");
			_instance = player.GetComponent<PlayerLogicManager>();
		}
		return _instance;
	}
	void OnDestroy()
	{
		// Clears the cache only when it points at this object, so a newer player's registration is
		// kept.
		if(_instance== this)
		{
			_instance = null;
		}
	}
	
	/* UI GO */
	GameObject EXP = null;
	/// <summary>
	/// Prefabs loaded in Start from Resources; EXP and Coin back the floating labels in
	/// UsePropertyMoney and UsePropertyExp.
	/// </summary>
	GameObject Coin = null;
	GameObject LevelUp = null;
	
	/// <summary>
	/// The HUD energy call runs before the refill; the EnergyPoint setter then refreshes the
	/// buttons and the bar.
	/// </summary>
	public void RestEngery()
	{
		hud.setEnergyValue();
		EnergyPoint = Instance()._energyPointMax;
	}

	/*Initialize Player Weapon and Equipment*/
	public void Start () {

		// The order below matters. pd feeds every stat. LowerSPXishu must be set before the costs
		// are computed. Skills must be resolved before GetControl, which builds buttons only for
		// found skills. The buttons must exist before the EnergyPoint setter runs.
		pd = ShopData.Instance.GetPlayerInfo();

		EXP = Resources.Load("Others/EXP") as GameObject;
		Coin = Resources.Load("Others/Coin") as GameObject;
		LevelUp = Resources.Load("Others/LevelUp") as GameObject;
		
		// Read once here; the factor is not recomputed later.
		if(hasLowerSPcrystal)
		{
			LowerSPXishu = 0.8f;
		}
		
		PlayerDamage = pd.Damage;
		GunDamage = ShopData.Instance.GetGunBaseDamage();
		Playerskills = ShopData.Instance.GetSkillListInHand();
		
		/*Character.*/
		character = GetComponent(typeof(CharacterController)) as CharacterController;
		
		animationController = GetComponent<AnimationController>();

		GameObject cameraPivotGo = GameObject.Find("CameraPivot");

		followTransform = cameraPivotGo.GetComponent<FollowTransform>();

		cameraPivot = cameraPivotGo.transform;
		// The path is relative to the CameraPivot object; the result replaces any inspector value.
		cameraTransform = cameraPivotGo.transform.FindChild("CameraOffset/Camera");
		
		input = GameObject.Find("Control");
		moveJoyLeft = input.transform.FindChild("leftPad").gameObject;
		moveJoystick = moveJoyLeft.GetComponent<Joystick>();

		// The name constants differ per hand. An unmatched name leaves its field null, and the
		// SkillCost read below then throws.
		if(HANDSWORD)
		{
			Skill1 = Playerskills.Find (s=>s.Name == SWORDSKILL1NAME);
			Skill12 = Playerskills.Find (s=>s.Name == SWORDSKILL12NAME);
			Skill2 = Playerskills.Find (s=>s.Name == SWORDSKILL2NAME);
			Skill4 = Playerskills.Find (s=>s.Name == SWORDSKILL4NAME);
			Skill42 = Playerskills.Find (s=>s.Name == SWORDSKILL42NAME);
			Skill43 = Playerskills.Find (s=>s.Name == SWORDSKILL43NAME);
			Skill5 = Playerskills.Find (s=>s.Name == SWORDSKILL5NAME);
			
			SKILL1ENGRY = (int)(Skill1.SkillCost * LowerSPXishu);
			SKILL2ENGRY = (int)(Skill2.SkillCost * LowerSPXishu);
			SKILL4ENGRY = (int)(Skill4.SkillCost * LowerSPXishu);
			SKILL5ENGRY = (int)(Skill5.SkillCost * LowerSPXishu);
			
			Skill1CDtime = Skill1.CD;
			Skill2CDtime = Skill2.CD;
			Skill4CDtime = Skill4.CD;
			Skill5CDtime = Skill5.CD;
			
			// Builds the right-side buttons and stores skill1Btn to skill5Btn, which the
			// EnergyPoint setter further down needs.
			GetControl ("sword");
		}
		else if(HANDLONG)
		{
			Skill1 = Playerskills.Find (s=>s.Name == LONGSKILL1NAME);
			Skill12 = Playerskills.Find (s=>s.Name == LONGSKILL12NAME);
			Skill2 = Playerskills.Find (s=>s.Name == LONGSKILL2NAME);
			Skill22 = Playerskills.Find (s=>s.Name == LONGSKILL22NAME);
			Skill23 = Playerskills.Find (s=>s.Name == LONGSKILL23NAME);
			Skill4 = Playerskills.Find (s=>s.Name == LONGSKILL4NAME);
			Skill5 = Playerskills.Find (s=>s.Name == LONGSKILL5NAME);
			
			SKILL1ENGRY = (int)(Skill1.SkillCost * LowerSPXishu);
			SKILL2ENGRY = (int)(Skill2.SkillCost * LowerSPXishu);
			SKILL4ENGRY = (int)(Skill4.SkillCost * LowerSPXishu);
			SKILL5ENGRY = (int)(Skill5.SkillCost * LowerSPXishu);
			
			Skill1CDtime = Skill1.CD;
			Skill2CDtime = Skill2.CD;
			Skill4CDtime = Skill4.CD;
			Skill5CDtime = Skill5.CD;
			GetControl ("long");
		}
		else if(HANDDOUBLE)
		{
			Skill1 = Playerskills.Find (s=>s.Name == DOUBLESKILL1NAME);
			Skill2 = Playerskills.Find (s=>s.Name == DOUBLESKILL2NAME);
			Skill4 = Playerskills.Find (s=>s.Name == DOUBLESKILL4NAME);
			Skill5 = Playerskills.Find (s=>s.Name == DOUBLESKILL5NAME);
			
			SKILL1ENGRY = (int)(Skill1.SkillCost * LowerSPXishu);
			SKILL2ENGRY = (int)(Skill2.SkillCost * LowerSPXishu);
			SKILL4ENGRY = (int)(Skill4.SkillCost * LowerSPXishu);
			SKILL5ENGRY = (int)(Skill5.SkillCost * LowerSPXishu);
			
			Skill1CDtime = Skill1.CD;
			Skill2CDtime = Skill2.CD;
			Skill4CDtime = Skill4.CD;
			Skill5CDtime = Skill5.CD;
			GetControl ("double");
		}
		// Spawns the gun and weapon models and may replace _weaponNode.
		LoadWeapon ();

		ControlManager.Instance().ShowPad();
		
		// GetNode searches this object's descendants by name, excluding the root.
		attackMoveNode = GetNode("Dummy01");
		
		//Blade2.
		if(blade2) {
			WeaponBase weaponBase = blade2.gameObject.GetComponent<WeaponBase>();
			weaponBase.Owner = this;
			_weapon2 = weaponBase;
			_weapon2.Damage = PlayerDamage;
		}

		//Blade.
		WeaponBase wb = blade.gameObject.GetComponent<WeaponBase>();
		wb.Owner = this;
		_weapon = wb;
		_weapon.Damage = PlayerDamage;
		
		_attackNodeTransform = attackMoveNode.transform;
		
		soundEffect = GetComponent<SoundEffect>();

	
		/* Get Reference of Character's hp bar */
		GameObject HUD = GameObject.Find("NewHUD");
		if (HUD != null)
		{
			hud = HUD.GetComponent<HUD>();
		}
		
		// The fields are set directly so the HitPoint setter's low-health logic does not run at
		// spawn.
		_hitPoint = pd.HP;
		_hitPointMax = _hitPoint;
		hud.setHpValue();
		// Chained assignment: the max is set first, then the EnergyPoint setter runs and refreshes
		// the skill buttons GetControl created.
		EnergyPoint = _energyPointMax = pd.SP;
		if (hud != null)
		{
			hud.setEnergyValue();
		}
		
		_expPointMax = pd.UpgradEXP;
		// The threshold is set first so a saved value at or above it levels up immediately.
		ExpPoint = pd.EXP;
	}
	
	/// <summary>
	/// Turns the player toward the controller's horizontal velocity. Speeds of 0.1 or less leave
	/// the facing alone, so a stopped player keeps its heading.
	/// </summary>
	void FaceMovementDirection()
	{
		if (!_canRotate)
		{
			return;
		}
		
		Vector3 horizontalVelocity = character.velocity;
		horizontalVelocity.y = 0;
		
		if (horizontalVelocity.magnitude > 0.1f)
		{
			ThisTransform.forward = horizontalVelocity.normalized;
		}
	}
	
	/// <summary>
	/// Same rule for a given vector. ChangeState passes the raw joystick direction, so a centered
	/// stick keeps the current facing.
	/// </summary>
	void FaceMovementDirection(Vector3 horizontalVelocity)
	{
		if (!_canRotate)
		{
			return;
		}
		
		horizontalVelocity.y = 0;
		
		if (horizontalVelocity.magnitude > 0.1f)
		{
			ThisTransform.forward = horizontalVelocity.normalized;
		}
	}
	
	private void OnEndGame()
	{
	}
	
	/// <summary>
	/// Player's State Machine.
	/// </summary>
	public void ChangeState(LState state, LAction action)
	{
		// Each case may rewrite state or action based on the previous playerState and playerAction
		// before both are stored at the end. A return inside a case, such as a skill without
		// enough energy or a SHOOT_START still playing, skips that store, so the old pair stays.
		switch (state)
		{
		case LState.STATE_ATTACK:
		{
				_canMove = false;
				if(!_weaponNode.active)
					WeaponSwitch(true);
				
				// Raw joystick direction relative to the camera, not normalized;
				// FaceMovementDirection uses only its direction and the 0.1 threshold.
				movement = cameraTransform.TransformDirection(new Vector3(moveJoystick.Position.x, 0, moveJoystick.Position.y));
				movement.y = 0;
				
				// From idle or run the combo starts at ATTACK_0 with _backXISHU set to 2.
				if (playerState == LState.STATE_IDLE)
				{
					action = LAction.ACTION_ATTACK_0;
					_weapon._backXISHU = 2.0f;
					animationController.SetAni(state, action);
					FaceMovementDirection(movement);
				}
				else if (playerState == LState.STATE_RUN)
				{
					action = LAction.ACTION_ATTACK_0;
					_weapon._backXISHU = 2.0f;
					animationController.SetAni(state, action);
					FaceMovementDirection(movement);
				}
		
				else if (playerState == LState.STATE_ATTACK_BACK)
				{
					switch (playerAction)
					{
					case LAction.ACTION_ATTACK_0:
						action = LAction.ACTION_ATTACK_1;
						break;
					case LAction.ACTION_ATTACK_1:
						action = LAction.ACTION_ATTACK_2;
						break;
					case LAction.ACTION_ATTACK_2:
						action = LAction.ACTION_ATTACK_3;
						_weapon._backXISHU = 3.0f;
						break;
					case LAction.ACTION_ATTACK_3:
						action = LAction.ACTION_ATTACK_4;
						break;
					case LAction.ACTION_ATTACK_4:
						action = LAction.ACTION_ATTACK_5;
						_weapon._backXISHU = 2.0f;
						break;
					case LAction.ACTION_ATTACK_5:
						action = LAction.ACTION_ATTACK_0;
						break;
					default:
						action = LAction.ACTION_ATTACK_0;
						break;
					}
					
					animationController.SetAni(state, action);
					FaceMovementDirection(movement);
				}
				else if (action == LAction.ACTION_ATTACK_NEXT)
				{
					if (animationController.AniIsPlaying(playerState, playerAction))
					{
						action = this.playerAction;
						break;
					}
					FaceMovementDirection(movement);
					switch (playerAction)
					{
					case LAction.ACTION_ATTACK_0:
						action = LAction.ACTION_ATTACK_1;
						break;
					case LAction.ACTION_ATTACK_1:
						action = LAction.ACTION_ATTACK_2;
						break;
					case LAction.ACTION_ATTACK_2:
						action = LAction.ACTION_ATTACK_3;
						break;
					case LAction.ACTION_ATTACK_3:
						action = LAction.ACTION_ATTACK_4;
						   break;
					case LAction.ACTION_ATTACK_4:
						action = LAction.ACTION_ATTACK_5;
						_weapon._hurtType =  Attacker.HurtType.POBATI;
						break;
					case LAction.ACTION_ATTACK_5:
						action = LAction.ACTION_ATTACK_0;
						_weapon._backXISHU = 2.0f;
						break;
					}
					// Rebases the lunge on the new clip's starting node position, so Update counts
					// only movement made by this clip.
					attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
					animationController.SetAni(state, action);
				}
				break;
			}

			// Same flow as STATE_ATTACK, but the combo has five steps, 0 to 4 and back to 0.
			case LState.STATE_ATTACK_L:
			{
				_canMove = false;
				if(!_weaponNode.active)
					WeaponSwitch(true);

				movement = cameraTransform.TransformDirection(new Vector3(moveJoystick.Position.x, 0, moveJoystick.Position.y));
				movement.y = 0;

				if (playerState == LState.STATE_IDLE_L)
				{
					action = LAction.ACTION_ATTACK_0;
					_weapon._backXISHU = 2.0f;
					animationController.SetAni(state, action);
					FaceMovementDirection(movement);
				}
				else if (playerState == LState.STATE_RUN_L)
				{
					action = LAction.ACTION_ATTACK_0;
					_weapon._backXISHU = 2.0f;
					animationController.SetAni(state, action);
					FaceMovementDirection(movement);
				}
		
				else if (playerState == LState.STATE_ATTACK_L_BACK)
				{
					switch (playerAction)
					{
					case LAction.ACTION_ATTACK_0:
						action = LAction.ACTION_ATTACK_1;
						break;
					case LAction.ACTION_ATTACK_1:
						action = LAction.ACTION_ATTACK_2;
						break;
					case LAction.ACTION_ATTACK_2:
						action = LAction.ACTION_ATTACK_3;
						break;
					case LAction.ACTION_ATTACK_3:
						action = LAction.ACTION_ATTACK_4;
						break;
					case LAction.ACTION_ATTACK_4:
						action = LAction.ACTION_ATTACK_0;
						break;
					default:
						action = LAction.ACTION_ATTACK_0;
						break;
					}
					
					animationController.SetAni(state, action);
					FaceMovementDirection(movement);
				}
				else if (action == LAction.ACTION_ATTACK_NEXT)
				{
					if (animationController.AniIsPlaying(playerState, playerAction))
					{
						action = this.playerAction;
						break;
					}
					FaceMovementDirection(movement);
					switch (playerAction)
					{
					case LAction.ACTION_ATTACK_0:
						action = LAction.ACTION_ATTACK_1;
						break;
					case LAction.ACTION_ATTACK_1:
						action = LAction.ACTION_ATTACK_2;
						break;
					case LAction.ACTION_ATTACK_2:
						action = LAction.ACTION_ATTACK_3;
						break;
					case LAction.ACTION_ATTACK_3:
						action = LAction.ACTION_ATTACK_4;
						// The last step gets _backXISHU 1 and POBATI; returning to step 0 restores
						// _backXISHU 2.
						_weapon._backXISHU = 1.0f;
						_weapon._hurtType =  Attacker.HurtType.POBATI;
						break;
					case LAction.ACTION_ATTACK_4:
						action = LAction.ACTION_ATTACK_0;
						_weapon._backXISHU = 2.0f;
						break;
					}
					attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
					animationController.SetAni(state, action);
				}
				break;
			}

			// Same flow for two blades. Both weapons get the same values, so _weapon2 must exist
			// here.
			case LState.STATE_ATTACK_D:
			{
				_canMove = false;
				if(!_weaponNode.active)
					WeaponSwitch(true);

				movement = cameraTransform.TransformDirection(new Vector3(moveJoystick.Position.x, 0, moveJoystick.Position.y));
				movement.y = 0;

				if (playerState == LState.STATE_IDLE_D)
				{
					action = LAction.ACTION_ATTACK_0;
					_weapon._backXISHU = 2.0f;
					_weapon2._backXISHU = 2.0f;
					animationController.SetAni(state, action);
					FaceMovementDirection(movement);
				}
				else if (playerState == LState.STATE_RUN_D)
				{
					action = LAction.ACTION_ATTACK_0;
					_weapon._backXISHU = 2.0f;
					_weapon2._backXISHU = 2.0f;
					animationController.SetAni(state, action);
					FaceMovementDirection(movement);
				}
		
				else if (playerState == LState.STATE_ATTACK_D_BACK)
				{
					switch (playerAction)
					{
					case LAction.ACTION_ATTACK_0:
						action = LAction.ACTION_ATTACK_1;
						break;
					case LAction.ACTION_ATTACK_1:
						action = LAction.ACTION_ATTACK_2;
						break;
					case LAction.ACTION_ATTACK_2:
						action = LAction.ACTION_ATTACK_3;
						break;
					case LAction.ACTION_ATTACK_3:
						action = LAction.ACTION_ATTACK_4;
						break;
					case LAction.ACTION_ATTACK_4:
						action = LAction.ACTION_ATTACK_0;
						break;
					default:
						action = LAction.ACTION_ATTACK_0;
						break;
					}
					
					animationController.SetAni(state, action);
					FaceMovementDirection(movement);
				}
				else if (action == LAction.ACTION_ATTACK_NEXT)
				{
					if (animationController.AniIsPlaying(playerState, playerAction))
					{
						action = this.playerAction;
						break;
					}
					FaceMovementDirection(movement);
					switch (playerAction)
					{
					case LAction.ACTION_ATTACK_0:
						action = LAction.ACTION_ATTACK_1;
						break;
					case LAction.ACTION_ATTACK_1:
						action = LAction.ACTION_ATTACK_2;
						break;
					case LAction.ACTION_ATTACK_2:
						action = LAction.ACTION_ATTACK_3;
						// Step 3 uses _backXISHU 4 on both blades.
						_weapon._backXISHU = 4.0f;
						_weapon2._backXISHU = 4.0f;
						break;
					case LAction.ACTION_ATTACK_3:
						action = LAction.ACTION_ATTACK_4;
						_weapon._hurtType = Attacker.HurtType.POBATI;
						_weapon2._hurtType =  Attacker.HurtType.POBATI;
						break;
					case LAction.ACTION_ATTACK_4:
						action = LAction.ACTION_ATTACK_0;
						_weapon._backXISHU = 2.0f;
						_weapon2._backXISHU = 2.0f;
						break;
					}
					attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
					animationController.SetAni(state, action);
				}
				break;
			}

			// Shooting hides the melee weapon and locks melee attacks. From idle or run of any
			// hand it starts SHOOT_PREPARE and turns on Update's automatic fire; Update switches
			// to SHOOT_START once the prepare clip ends.
			case LState.STATE_SHOOT:
			{
				this._canMove = false;
				this._canAttack = false;
				if(_weaponNode.active)
					WeaponSwitch(false);

				if (playerState == LState.STATE_IDLE || playerState == LState.STATE_IDLE_L || playerState == LState.STATE_IDLE_D)
				{
					this.SHOOTING = true;
					this._canMove = false;
					action = LAction.ACTION_SHOOT_PREPARE;
					animationController.SetAni(state, action);
				}
				else if (playerState == LState.STATE_RUN || playerState == LState.STATE_RUN_L || playerState == LState.STATE_RUN_D)
				{
					this.SHOOTING = true;
					this._canMove = false;
					action = LAction.ACTION_SHOOT_PREPARE;
					animationController.SetAni(state, action);
				}
				else if (action == LAction.ACTION_SHOOT_NEXT)
				{
					if (animationController.AniIsPlaying(playerState, playerAction))
					{
						action = this.playerAction;
						if (playerAction == LAction.ACTION_SHOOT_START)
						{
							SHOOTING = true;
							return;
						}
					}

					switch (playerAction)
					{
					case LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT:
						SHOOTING = true;
						this._canMove = true;
						action = playerAction;
						break;
					case LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT:
						SHOOTING = true;
						this._canMove = true;
						action = playerAction;
						break;
					case LAction.ACTION_MOVESHOOT_BACKMOVESHOOT:
						SHOOTING = true;
						this._canMove = true;
						action = playerAction;
						break;
					case LAction.ACTION_MOVESHOOT_FORWARDSHOOT:
						SHOOTING = true;
						this._canMove = true;
						action = playerAction;
						break;
					}

					animationController.SetAni(state, action);
				}
				else
					animationController.SetAni(state, action);
				
				break;
			}

			// Recovery after a melee clip. Update returns to idle when it ends, and a press during
			// it continues the combo.
			case LState.STATE_ATTACK_BACK:
			{
					_isInAttacking = false;
					animationController.SetAni(state, action);
					break;
			}
		case LState.STATE_ATTACK_L_BACK:
			{
					_isInAttacking = false;
					animationController.SetAni(state, action);
					break;
			}
		case LState.STATE_ATTACK_D_BACK:
			{
					_isInAttacking = false;
					animationController.SetAni(state, action);
					break;
			}
			// Stops automatic fire, resets the shot intervals, and freezes movement and turning
			// until Update returns to idle at the end of the clip.
			case LState.STATE_SHOOT_BACK:
			{
					_canMove = false;
					_canRotate = false;
					SHOOTING = false;
					DouleGunRightFireInterval = 0.35f;
					DouleGunLeftFireInterval = 0.55f;
					LongGunFireInterval = 0.55f;
					animationController.SetAni(state, action);
					break;
			}

			// Running during an attack keeps the attack: state and action are put back and no clip
			// is set. During recovery only the action is kept, so the state becomes STATE_RUN with
			// the old attack action and no SetAni call.
			case LState.STATE_RUN:
			{
					StopAttack("A");
					FaceMovementDirection(movement);
					
					if(!_weaponNode.active)
						WeaponSwitch(true);
					
					if (playerState == LState.STATE_ATTACK)
					{
						action = playerAction;
						state = playerState;
					}
					else if (playerState == LState.STATE_ATTACK_BACK)
					{
						action = playerAction;
					}
					else if (playerState == LState.STATE_RUN)
					{
						// Already running: the same action is replayed each time MonitorHand*
						// asks.
						action = playerAction;
						animationController.SetAni(state, action);
					}
					else if (playerState == LState.STATE_SHOOT_BACK)
					{
						ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
					}
					else
					{
						animationController.SetAni(state, action);
					}
					break;
			}
		// There is no separate already-running branch here, so repeated RUN_L requests reach the
		// final else and call SetAni again.
		case LState.STATE_RUN_L:
			{
					StopAttack("A");
					FaceMovementDirection(movement);
					
					if(!_weaponNode.active)
						WeaponSwitch(true);
					
					if (playerState == LState.STATE_ATTACK_L)
					{
						action = playerAction;
						state = playerState;
					}
					else if (playerState == LState.STATE_ATTACK_L_BACK)
					{
						action = playerAction;
					}
					else if (playerState == LState.STATE_SHOOT_BACK)
					{
						ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
					}
					else
					{
						animationController.SetAni(state, action);
					}
					break;
			}
		case LState.STATE_RUN_D:
			{
					StopAttack("A");
					FaceMovementDirection(movement);
					
					if(!_weaponNode.active)
						WeaponSwitch(true);
					
					if (playerState == LState.STATE_ATTACK_D)
					{
						action = playerAction;
						state = playerState;
					}
					else if (playerState == LState.STATE_ATTACK_D_BACK)
					{
						action = playerAction;
					}
				else if (playerState == LState.STATE_RUN_D)
				{
					action = playerAction;
					animationController.SetAni(state, action);
				}
					else if (playerState == LState.STATE_SHOOT_BACK)
					{
						ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
					}
					else
					{
						animationController.SetAni(state, action);
					}
					break;
			}
			// Entering idle resets the weapon to the sword effect and KNOCKBACK, drops the target,
			// and reopens every permission, including taking damage and being interrupted.
			case LState.STATE_IDLE:
			{
					StopAttack("A");
					_weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
					_weapon._hurtType = Attacker.HurtType.KNOCKBACK;
					
					_target = null;
					
					if(!_weaponNode.active)
						WeaponSwitch(true);
					
					this._canAttack = true;
					this._canMove = true;
					this._canRotate = true;
					this._canHurt = true;
					this._canBeBreak = true;
					
					animationController.SetAni(state, action);
					break;
			}
		case LState.STATE_IDLE_D:
			{
					StopAttack("A");
					_weapon._effectType = Attacker.EffectType.DOUBLE_ATTACK;
					_weapon._hurtType = Attacker.HurtType.KNOCKBACK;
					_weapon2._effectType = Attacker.EffectType.DOUBLE_ATTACK;
					_weapon2._hurtType = Attacker.HurtType.KNOCKBACK;
					_target = null;
				// WeaponSwitch is called here without the active check the other idle states use.
				WeaponSwitch(true);
					
					this._canAttack = true;
					this._canMove = true;
					this._canRotate = true;
					this._canHurt = true;
					this._canBeBreak = true;
					
					animationController.SetAni(state, action);
					break;
			}
		case LState.STATE_IDLE_L:
			{
					StopAttack("A");
					_weapon._effectType = Attacker.EffectType.LONG_ATTACK;
					_weapon._hurtType = Attacker.HurtType.KNOCKBACK;
					_target = null;
					
					if(!_weaponNode.active)
						WeaponSwitch(true);
					
					this._canAttack = true;
					this._canMove = true;
					this._canRotate = true;
					this._canHurt = true;
					this._canBeBreak = true;
					
					animationController.SetAni(state, action);
					break;
			}

			// Stops fire, ends any charge and removes its effects, and locks every action and the
			// joystick. It then starts a red fade, and FadeOver turns the fade's completion into a
			// fade-out. MonitorHand* triggers this state once HitPoint reaches zero.
			case LState.STATE_DIE:
			{
					SHOOTING = false;
					DouleGunRightFireInterval = 0.35f;
					DouleGunLeftFireInterval = 0.55f;
					LongGunFireInterval = 0.55f;
					
					ControlManager.Instance().isInCharge = false;
					if(skill1_1PEffect)
						Destroy(skill1_1PEffect);
					if(skill1_2PEffect)
						Destroy(skill1_2PEffect);
					
					animationController.SetAni(state, action);
					this._canMove = false;
					this._canRotate = false;
					this._canAttack = false;
					this._canHurt = false;
					
					moveJoystick.IsActiveMove = false;
					
					CameraManager.Instance().FadeIn(new Color(1.0f, 0, 0, 0), 0.5f, 0.5f, 1.0f);
					CameraManager.Instance().CameraFadeOver = FadeOver;
					
					break;
			}
		// Same as STATE_DIE without the charge cleanup.
		case LState.STATE_DIE_D:
			{
					SHOOTING = false;
					DouleGunRightFireInterval = 0.35f;
					DouleGunLeftFireInterval = 0.55f;
					LongGunFireInterval = 0.55f;

					animationController.SetAni(state, action);
					this._canMove = false;
					this._canRotate = false;
					this._canAttack = false;
					this._canHurt = false;
					
					moveJoystick.IsActiveMove = false;
					
					CameraManager.Instance().FadeIn(new Color(1.0f, 0, 0, 0), 0.5f, 0.5f, 1.0f);
					CameraManager.Instance().CameraFadeOver = FadeOver;
					
					break;
			}
		case LState.STATE_DIE_L:
			{
					SHOOTING = false;
					DouleGunRightFireInterval = 0.35f;
					DouleGunLeftFireInterval = 0.55f;
					LongGunFireInterval = 0.55f;
					
					ControlManager.Instance().isInCharge = false;
					if(skill1_1PEffect)
						Destroy(skill1_1PEffect);
					
					if(skill1_2PEffect)
						Destroy(skill1_2PEffect);
					
					animationController.SetAni(state, action);
					this._canMove = false;
					this._canRotate = false;
					this._canAttack = false;
					this._canHurt = false;
					
					moveJoystick.IsActiveMove = false;
					
					CameraManager.Instance().FadeIn(new Color(1.0f, 0, 0, 0), 0.5f, 0.5f, 1.0f);
					CameraManager.Instance().CameraFadeOver = FadeOver;
					
					break;
			}
		// A new action starts only after the current skill clip has ended. Skills 1, 2, 4 and 5
		// deduct their energy cost after starting the clip; with too little energy the call
		// returns and the state stays as it was. Example: with 30 energy and cost 25, 5 is left;
		// with 20, nothing starts. Follow-up actions in each chain cost nothing.
		case LState.STATE_ATTACK_SKILL:
			{
					this._canBeBreak = false;
					attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
					if (!animationController.AniIsPlaying(LState.STATE_ATTACK_SKILL, playerAction))
					{
						switch (action)
						{
						case LAction.ACTION_SKILL_1:
							if(EnergyPoint >= SKILL1ENGRY)
							{
								animationController.SetAni(state, action);
								EnergyPoint -= SKILL1ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_2:
							if(EnergyPoint >= SKILL2ENGRY)
							{
								animationController.SetAni(state, action);
								EnergyPoint -= SKILL2ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_2_OVER:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_3:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_4:
							if(EnergyPoint >= SKILL4ENGRY)
							{
								animationController.SetAni(state, action);
								EnergyPoint -= SKILL4ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_42:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_43:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_4_BACK:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_5:
							if(EnergyPoint >= SKILL5ENGRY)
							{
								// Skill 5 turns off damage intake; within this class, entering an
								// idle state or Revive turns it back on.
								_canHurt = false;
								animationController.SetAni(state, action);
								EnergyPoint -= SKILL5ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_5_N:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_5_S:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_5_B:
							animationController.SetAni(state, action);
							break;
								
						
						case LAction.ACTION_SKILL_1_1B:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_1M:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_1_2M:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_1_2P:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_1_2B:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_1_1N2:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_1_1N3:
							animationController.SetAni(state, action);
							break;
					}
					
					// These locks are set for any action that reached the switch, even one that
					// starts no clip.
					this._canMove = false;
					this._canRotate = false;
					this._canAttack = false;
				}
				else
				{
					switch(action)
					{
					case LAction.ACTION_SKILL_1_1N1:
						animationController.SetAni(state, action);
						break;
					case LAction.ACTION_SKILL_1_2N:
						animationController.SetAni(state, action);
						break;
					}
				}
				
				break;
			}
		// Same as STATE_ATTACK_SKILL with the double-hand chain. Nothing is accepted while a clip
		// plays, yet the requested action is still stored.
		case LState.STATE_ATTACK_D_SKILL:
			{
					this._canBeBreak = false;
					attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
					if (!animationController.AniIsPlaying(LState.STATE_ATTACK_D_SKILL, playerAction))
					{
						switch (action)
						{
						case LAction.ACTION_SKILL_1:
							if(EnergyPoint >= SKILL1ENGRY)
							{
								animationController.SetAni(state, action);
								EnergyPoint -= SKILL1ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_2:
							if(EnergyPoint >= SKILL2ENGRY)
							{
							animationController.SetAni(state, action);
								EnergyPoint -= SKILL2ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_2_OVER:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_3:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_4:
							if(EnergyPoint >= SKILL4ENGRY)
							{
								animationController.SetAni(state, action);
								EnergyPoint -= SKILL4ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_4_BACK:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_5:
							if(EnergyPoint >= SKILL5ENGRY)
							{
								_canHurt = false;
								animationController.SetAni(state, action);
								EnergyPoint -= SKILL5ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_5_B:
							animationController.SetAni(state, action);
							break;
								
						case LAction.ACTION_SKILL_1_1B:
							animationController.SetAni(state, action);
							break;
					}
					
					this._canMove = false;
					this._canRotate = false;
					this._canAttack = false;
				}
				break;
			}
		// Same as STATE_ATTACK_SKILL with the long-hand chain; its charge releases are SKILL_1_1N
		// and SKILL_1_2N.
		case LState.STATE_ATTACK_L_SKILL:
			{
					this._canBeBreak = false;
					attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
					if (!animationController.AniIsPlaying(LState.STATE_ATTACK_L_SKILL, playerAction))
					{
						switch (action)
						{
						case LAction.ACTION_SKILL_1:
							if(EnergyPoint >= SKILL1ENGRY)
							{
								animationController.SetAni(state, action);
								EnergyPoint -= SKILL1ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_2:
							if(EnergyPoint >= SKILL2ENGRY)
							{
								animationController.SetAni(state, action);
								EnergyPoint -= SKILL2ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_2_NEXT:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_2_NEXT_NEXT:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_2_OVER:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_3:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_4:
							if(EnergyPoint >= SKILL4ENGRY)
							{
								animationController.SetAni(state, action);
								EnergyPoint -= SKILL4ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_4_BACK:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_5:
							if(EnergyPoint >= SKILL5ENGRY)
							{
								_canHurt = false;
								animationController.SetAni(state, action);
								EnergyPoint -= SKILL5ENGRY;
							}
							else return;
							break;
						case LAction.ACTION_SKILL_5_N:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_5_S:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_5_B:
							animationController.SetAni(state, action);
							break;
								
						
						case LAction.ACTION_SKILL_1_1B:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_1M:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_1_2P:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_1_2M:
							animationController.SetAni(state, action);
							break;
						case LAction.ACTION_SKILL_1_2B:
							animationController.SetAni(state, action);
							break;
					}
					
					this._canMove = false;
					this._canRotate = false;
					this._canAttack = false;
				}
				else
				{
					switch(action)
					{
					case LAction.ACTION_SKILL_1_1N:
						animationController.SetAni(state, action);
						break;
					case LAction.ACTION_SKILL_1_2N:
						animationController.SetAni(state, action);
						break;
					}
				}
				break;
			}
		// This also turns _canShoot and SHOOTING off, so automatic fire stops until something sets
		// them again. Update returns to the hand's idle state when the clip ends.
		case LState.STATE_XUANYUN:
			{
					this._canMove = false;
					this._canAttack = false;
					this._canRotate = false;
					this._canShoot = false;
					this.SHOOTING = false;
					animationController.SetAni(state, action);
					
					break;
			}
		// Revive restores stats and permissions; Update deals the revive blast when this clip
		// ends.
		case LState.STATE_REVIVE:
			{
				Revive();
				Instantiate(_reviveEffect, ThisTransform.position, Quaternion.identity);
				
				animationController.SetAni(state, action);
				break;
			}
		case LState.STATE_REVIVE_L:
			{
				Revive();
				Instantiate(_reviveEffect, ThisTransform.position, Quaternion.identity);
				
				animationController.SetAni(state, action);
				break;
			}
		case LState.STATE_REVIVE_D:
			{
				Revive();
				Instantiate(_reviveEffect, ThisTransform.position, Quaternion.identity);
				
				animationController.SetAni(state, action);
				break;
			}
			// Any other state, such as STATE_MOVESHOOT, only plays its clip.
			default:
			{
					animationController.SetAni(state, action);
					break;
			}
		}

		playerState = state;
		playerAction = action;
	}
	
	/// <summary>
	/// Restores full health and energy through the setters, so the low-health effect stops and the
	/// buttons refresh, and reopens every permission.
	/// </summary>
	private void Revive()
	{
		HitPoint = _hitPointMax;
		EnergyPoint = _energyPointMax;
		hud.setHpValue();
		hud.setEnergyValue();
		FullScreenEffect = false;
		_canMove = true;
		_canHurt = true;
		_canRotate = true;
		_canAttack = true;
		_canBeBreak = true;
		moveJoyLeft.active = true;
	}

	/// <summary>
	/// Per frame update.
	/// </summary>
	public void Update ()
	{
		// Automatic fire while SHOOTING. GUNISSHORT runs two independent timers, one per gun;
		// otherwise a single timer drives MyGun. Each timer counts down by the frame time and
		// fires when it drops below zero.
		if(this.SHOOTING == true)
		{
			if(GUNISSHORT)
			{
				DouleGunLeftFireInterval -= Time.deltaTime;
				DouleGunRightFireInterval -= Time.deltaTime;
				if (DouleGunLeftFireInterval < 0)
				{
					_isInAttacking = true;
					DouleGunLeftFireInterval = 0.55f;
					if (gunInHandName == "Laser Cast")
					{
						LaserCastLeftFire();
						soundEffect.PlaySound("shoot");
					}
					else
					{
						MyLeftGun.Fire();
						soundEffect.PlaySound("shoot");
					}
				}
				
				if (DouleGunRightFireInterval < 0)
				{
					_isInAttacking = true;
					DouleGunRightFireInterval = 0.35f;
					if (gunInHandName == "Laser Cast")
					{
						LaserCastRightFire();
						soundEffect.PlaySound("shoot");
					}
					else
					{
						MyGun.Fire();
						soundEffect.PlaySound("shoot");
					}
				}
			}
			else
			{
				LongGunFireInterval -= Time.deltaTime;
				
				if(LongGunFireInterval < 0)
				{
					_isInAttacking = true;
					LongGunFireInterval = 0.55f;
					MyGun.Fire();
					soundEffect.PlaySound("shoot");
				}
			}
		}
		
		if(_hasAttackBuff)
		{
			increaseBuffTime -= Time.deltaTime;
			if(increaseBuffTime < 0)
			{
				_hasAttackBuff = false;
			}
		}
		// Speeds are forced down every frame while canjiansu is set. When jiansutime runs out, the
		// effect object is destroyed, the fixed speeds 6 and 4 return, and the timer reloads to
		// 10.
		if(canjiansu)
		{
			speed = 2.5f;
			shootspeed = 2.5f;
			if(jiansutime > 0)
			{
				jiansutime -= Time.deltaTime;
			}
			else
			{
				if(jiansuEffects)
					Destroy(jiansuEffects);
				speed = 6f;
				shootspeed = 4f;
				jiansutime = 10.0f;
				canjiansu = false;
			}
		}
		// Regen ticks: with the health crystal, 2 HP per second, clamped at max by the setter;
		// with the energy crystal, 5 energy per second.
		if(hasRecoveryHealthcrystal)
		{
			timePoint -= Time.deltaTime;
			if (timePoint < 0)
			{
				HitPoint += RecoveryHealthNum;
				timePoint = 1.0f;
			}
		}
		if(hasRecoveryEnergycrystal)
		{
			energyTimePoint -= Time.deltaTime;
			if (energyTimePoint < 0)
			{
				EnergyPoint += RecoveryEnergyNum;
				energyTimePoint = 1.0f;
			}
		}
		// At 60 frames per second this restarts the red fade twice a second while health is low.
		if (FullScreenEffect && Time.frameCount % 30 == 0)
		{
			CameraManager.Instance().FadeIn(new Color(1.0f, 0, 0, 0), 0.5f, 0.2f, 1.0f);
			CameraManager.Instance().CameraFadeOver = FadeOver;
		}

		if(InLongSkill4)
		{
			TimeCounter -= Time.deltaTime;
			if(TimeCounter < 0)
			{
				InLongSkill4 = false;
			}
		}
		// Normalized so any tilt gives the same unit direction. A centered stick stays zero,
		// because Normalize leaves a near-zero vector at zero.
		if(cameraTransform != null && moveJoystick != null)
		{
			movement = cameraTransform.TransformDirection(new Vector3(moveJoystick.Position.x, 0, moveJoystick.Position.y));
			movement.y = 0;
			movement.Normalize();
		}

		// The monitor methods scale movement by speed or shootspeed and issue state requests; they
		// must run before the cooldown pass and the deltaTime scaling below.
		if(HANDSWORD)
		{
			MonitorHandSword();
			MonitorSwordChargeSkill();
		}
		else if(HANDLONG)
		{
			MonitorHandLong();
			MonitorLongChargeSkill();
		}
		else if(HANDDOUBLE)
		{
			MonitorHandDouble();
		}
		
		// Cooldown pass for each skill. While time remains it counts down. Once it reaches zero
		// the skill is marked ready, and the button follows the energy level every frame, changing
		// only when its state differs.
		if(Skill1CDtime > 0)
			Skill1CDtime -= Time.deltaTime;
		else
		{
			Skill1isCD = true;
			if(EnergyPoint >= SKILL1ENGRY)
			{
				if(skill1Btn.controlState != UIButton.CONTROL_STATE.NORMAL)
				{
					skill1Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
			}
			else if(skill1Btn.controlState != UIButton.CONTROL_STATE.DISABLED)
			{
				skill1Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
		}
		if(Skill2CDtime > 0)
			Skill2CDtime -= Time.deltaTime;
		else
		{
			Skill2isCD = true;
			if(EnergyPoint >= SKILL2ENGRY)
			{
				if(skill2Btn.controlState != UIButton.CONTROL_STATE.NORMAL)
				{
					skill2Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
			}
			else if(skill2Btn.controlState != UIButton.CONTROL_STATE.DISABLED)
			{
				skill2Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
		}
		if(Skill4CDtime > 0)
			Skill4CDtime -= Time.deltaTime;
		else
		{
			Skill4isCD = true;
			if(EnergyPoint >= SKILL4ENGRY)
			{
				if(skill4Btn.controlState != UIButton.CONTROL_STATE.NORMAL)
				{
					skill4Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
			}
			else if(skill4Btn.controlState != UIButton.CONTROL_STATE.DISABLED)
			{
				skill4Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
		}
		if(Skill5CDtime > 0)
			Skill5CDtime -= Time.deltaTime;
		else
		{
			Skill5isCD = true;
			if(EnergyPoint >= SKILL5ENGRY)
			{
				if(skill5Btn.controlState != UIButton.CONTROL_STATE.NORMAL)
				{
					skill5Btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
			}
			else if(skill5Btn.controlState != UIButton.CONTROL_STATE.DISABLED)
			{
				skill5Btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
		}

		// Per-frame displacement. Example: speed 6 at 60 fps moves 0.1 units per frame.
		movement *= Time.deltaTime;
		
		// Joystick movement is blocked during the hand's melee and skill states; the lunge code
		// below moves the player instead.
		if(HANDSWORD)
		{
			if (playerState != LState.STATE_ATTACK && _canMove && playerState != LState.STATE_ATTACK_SKILL)
			{
				character.Move(movement);
			}
		}
		else if(HANDLONG)
		{
			if (playerState != LState.STATE_ATTACK_L && _canMove && playerState != LState.STATE_ATTACK_L_SKILL)
			{
				character.Move(movement);
			}
		}
		else if(HANDDOUBLE)
		{
			if (playerState != LState.STATE_ATTACK_D && _canMove && playerState != LState.STATE_ATTACK_D_SKILL)
			{
				character.Move(movement);
			}
		}
		
		// Second pass: states that end with their clip move on here, and the attack states lunge
		// forward.
		switch (playerState)
		{
		case LState.STATE_XUANYUN:
		{
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
					if(HANDSWORD)
						ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
					else if(HANDLONG)
						ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
					else if(HANDDOUBLE)
						ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
				}
				break;
			}
		case LState.STATE_RUN:
		{
				// After the scaling above, a centered stick still gives exactly zero, and that
				// returns the player to idle.
				if (movement.x == movement.z && movement.x == 0)
				{
					ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
				}
				break;
			}
		case LState.STATE_RUN_L:
			{
					if (movement.x == movement.z && movement.x == 0)
					{
						ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
					}
					break;
			}
		case LState.STATE_RUN_D:
			{
					if (movement.x == movement.z && movement.x == 0)
					{
						ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
					}
					break;
			}
		// While the hit plays, the player lunges forward by 0.05 times the growth in the Dummy01
		// node's absolute z since the last frame. Example: going from 2 to 6 moves 0.2 units. A
		// decrease moves nothing. A side collision restores the position and rotation from before
		// the move.
		case LState.STATE_ATTACK:
		{
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
					ChangeState(LState.STATE_ATTACK_BACK, playerAction);
				}
				else
				{
					movement = ThisTransform.forward;
					movement.y = 0;
					movement.Normalize();
					float attackMove = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
					if (attackMove < 0)
					{
						attackMove = 0;
					}
					movement *= attackMove * 0.05f;
					attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
					
					Vector3 oldPosition = ThisTransform.position;

					Quaternion oldRotation = ThisTransform.rotation;

					character.Move(movement);

					if ((character.collisionFlags & CollisionFlags.Sides) != 0)
					{
						ThisTransform.position = oldPosition;
						ThisTransform.rotation = oldRotation;
					}
				}
				break;
		}
		case LState.STATE_ATTACK_D:
		{
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
					ChangeState(LState.STATE_ATTACK_D_BACK, playerAction);
				}
				else
				{
					movement = ThisTransform.forward;
					movement.y = 0;
					movement.Normalize();
					float attackMove = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
					if (attackMove < 0)
					{
						attackMove = 0;
					}
					movement *= attackMove * 0.05f;
					attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
					
					// Unlike STATE_ATTACK, this lunge adds gravity while airborne.
					if (!character.isGrounded)
					{
						movement.y = Physics.gravity.y;
					}
					
					Vector3 oldPosition = ThisTransform.position;

					Quaternion oldRotation = ThisTransform.rotation;

					character.Move(movement);

					if ((character.collisionFlags & CollisionFlags.Sides) != 0)
					{
						ThisTransform.position = oldPosition;
						ThisTransform.rotation = oldRotation;
					}
				}
				break;
		}
		case LState.STATE_ATTACK_L:
		{
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
					ChangeState(LState.STATE_ATTACK_L_BACK, playerAction);
				}
				else
				{
					movement = ThisTransform.forward;
					movement.y = 0;
					movement.Normalize();
					float attackMove = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
					if (attackMove < 0)
					{
						attackMove = 0;
					}
					movement *= attackMove * 0.05f;
					attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
					
					if (!character.isGrounded)
					{
						movement.y = Physics.gravity.y;
					}

					Vector3 oldPosition = ThisTransform.position;

					Quaternion oldRotation = ThisTransform.rotation;

					character.Move(movement);
					
					if ((character.collisionFlags & CollisionFlags.Sides) != 0)
					{
						ThisTransform.position = oldPosition;
						ThisTransform.rotation = oldRotation;
					}
				}
				break;
		}
		case LState.STATE_SHOOT:
		{
				// Turning _canShoot off ends shooting on the next frame.
				if (!_canShoot)
				{
					ChangeState(LState.STATE_SHOOT_BACK, LAction.ACTION_SHOOT_BACK);
					return;
				}
				
				// When a shoot clip ends, SHOOT_START plays again; both branches make the same
				// request.
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
					if (this.playerAction == LAction.ACTION_SHOOT_PREPARE)
					{
						ChangeState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_START);
					}
					else
						ChangeState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_START);
				}
				else if (this.playerAction == LAction.ACTION_MOVESHOOT_FORWARDSHOOT || 
					this.playerAction == LAction.ACTION_MOVESHOOT_BACKMOVESHOOT || 
						 this.playerAction == LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT || 
						 this.playerAction == LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT)
				{
					Vector3 horizontalVelocity = character.velocity;
					horizontalVelocity.y = 0;

					float sqrSpeed = horizontalVelocity.sqrMagnitude;

					if (sqrSpeed == 0 && this._canShoot)
					{
						this._canMove = false;
						ChangeState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_START);
					}
					else if (!this._canShoot)
					{
						this._canMove = false;
						ChangeState(LState.STATE_SHOOT_BACK, LAction.ACTION_SHOOT_BACK);
					}
				}
				break;
		}
			// The locks are reasserted every frame. When a clip ends, the sword chains continue: 2
			// to 2_OVER; 4, 42, 43, 4_BACK; 5, 5_S, 5_N, 5_B; 1, 1M, 1_2P, 1_2M; 1_1N1, 1_1N2,
			// 1_1N3. Anything else returns to idle.
			case LState.STATE_ATTACK_SKILL:
			{
					this._canAttack = false;
					this._canMove = false;
					this._canRotate = false;
					
					if(!animationController.AniIsPlaying(playerState, playerAction))
					{
						if(this.playerAction == LAction.ACTION_SKILL_2)
						{
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_2_OVER);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_4)
						{
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_42);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_42)
						{
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_43);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_43)
						{
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_4_BACK);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_5)
						{
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_5_S);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_5_S)
						{
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_5_N);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_5_N)
						{
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_5_B);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_1)
						{
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1M);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_1M)
						{
							// The first charge effect is removed as the second charge stage
							// begins.
							Destroy(skill1_1PEffect);
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_2P);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_1_1N1)
						{
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_1N2);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_1_1N2)
						{
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_1N3);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_1_2P)
						{
							ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_2M);
						}
						else
						{
							ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
						}
					}
					else
					{
						float attackMove = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
						if (attackMove < 0)
						{
							attackMove = 0;
						}
						movement = ThisTransform.forward;
						movement.y = 0;
						movement.Normalize();
						movement *= attackMove * 0.05f;
						attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
						if (!character.isGrounded)
						{
							movement.y = Physics.gravity.y;
						}
						character.Move(movement);
						
						if (playerAction == LAction.ACTION_SKILL_1 && _target == null)
						{
							GetTarget(1000);
							if(_target)
								ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
						}
					}
					break;
			}
			
		// Double-hand chains: 2 to 2_OVER, 4 to 4_BACK, 5 to 5_B, 1 to 1_1B; anything else returns
		// to IDLE_D. This lunge has no wall check.
		case LState.STATE_ATTACK_D_SKILL:
			{
				this._canAttack = false;
					this._canMove = false;
					this._canRotate = false;
					
					if(!animationController.AniIsPlaying(playerState, playerAction))
					{
						if(this.playerAction == LAction.ACTION_SKILL_2)
						{
							ChangeState(LState.STATE_ATTACK_D_SKILL, LAction.ACTION_SKILL_2_OVER);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_4)
						{
							ChangeState(LState.STATE_ATTACK_D_SKILL, LAction.ACTION_SKILL_4_BACK);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_5)
						{
							ChangeState(LState.STATE_ATTACK_D_SKILL, LAction.ACTION_SKILL_5_B);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_1)
						{
							ChangeState(LState.STATE_ATTACK_D_SKILL, LAction.ACTION_SKILL_1_1B);
						}
						else
						{
							ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
						}
					}
					else
					{
						float attackMove = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
						if (attackMove < 0)
						{
							attackMove = 0;
						}
						movement = ThisTransform.forward;
						movement.y = 0;
						movement.Normalize();
						movement *= attackMove * 0.05f;
						attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
						if (!character.isGrounded)
						{
							movement.y = Physics.gravity.y;
						}
						character.Move(movement);
					}
					break;
			}
		// Long-hand chains: 2, 2_NEXT, 2_NEXT_NEXT, 2_OVER; 4 to 4_BACK; 5, 5_S, 5_N, 5_B; 1, 1M,
		// 1_2P, 1_2M. Anything else returns to IDLE_L.
		case LState.STATE_ATTACK_L_SKILL:
			{
				this._canAttack = false;
					this._canMove = false;
					this._canRotate = false;
					
					if(!animationController.AniIsPlaying(LState.STATE_ATTACK_L_SKILL, playerAction))
					{
						if(this.playerAction == LAction.ACTION_SKILL_2)
						{
							ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_2_NEXT);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_2_NEXT)
						{
							ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_2_NEXT_NEXT);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_2_NEXT_NEXT)
						{
							ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_2_OVER);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_4)
						{
							ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_4_BACK);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_5)
						{
							ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_5_S);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_5_S)
						{
							ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_5_N);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_5_N)
						{
							ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_5_B);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_1)
						{
							ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1M);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_1M)
						{
							// The destroy is delayed 0.1 s, the same as in the long-hand charge
							// release.
							Destroy(skill1_1PEffect, 0.1f);
							ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1_2P);
						}
						else if(this.playerAction == LAction.ACTION_SKILL_1_2P)
						{
							ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1_2M);
						}
						else
						{
							ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
						}
					}
					else
					{
						float attackMove = Mathf.Abs(_attackNodeTransform.localPosition.z) - attackOffset;
						if (attackMove < 0)
						{
							attackMove = 0;
						}
						movement = ThisTransform.forward;
						movement.y = 0;
						movement.Normalize();
						movement *= attackMove * 0.05f;
						attackOffset = Mathf.Abs(_attackNodeTransform.localPosition.z);
						if (!character.isGrounded)
						{
							movement.y = Physics.gravity.y;
						}
						Vector3 oldPosition = ThisTransform.position;

						Quaternion oldRotation = ThisTransform.rotation;

						character.Move(movement);
						
						if ((character.collisionFlags & CollisionFlags.Sides) != 0)
						{
							ThisTransform.position = oldPosition;
							ThisTransform.rotation = oldRotation;
						}
						
						
						
						// Both charge phases of the long hand turn to face the nearest enemy when
						// nothing is targeted.
						if (playerAction == LAction.ACTION_SKILL_1 && _target == null)
						{
							GetTarget(1000);
							if(_target)
								ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
						}
						if (playerAction == LAction.ACTION_SKILL_1_2P && _target == null)
						{
							GetTarget(1000);
							if(_target)
								ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
						}
					}
					break;
			}
		// At the end of recovery the player returns to idle, and the three flags are set again
		// after the idle branch.
		case LState.STATE_ATTACK_BACK:
		{
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
					ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
					this._canMove = true;
					this._canRotate = true;
					this._canAttack = true;
				}
				break;
		}
		case LState.STATE_ATTACK_D_BACK:
		{
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
			  	ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
					this._canMove = true;
					this._canRotate = true;
					this._canAttack = true;
				}
				break;
		}
		case LState.STATE_ATTACK_L_BACK:
		{
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
					ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
					this._canMove = true;
					this._canRotate = true;
					this._canAttack = true;
				}
				break;
		}
		// After the shoot-back clip the player returns to its hand's idle state and can move
		// again.
		case LState.STATE_SHOOT_BACK:
		{
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
					
				if(HANDSWORD)
						ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
					else if(HANDLONG)
						ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
					else if(HANDDOUBLE)
						ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
					this._canMove = true;
					this._canRotate = true;
					this._canAttack = true;
				}
				break;
		}
	// When the revive clip ends, GetTarget refreshes _allEnemy, and a size-5 POBATI blast centered
	// on the player hits that list using _weapon's current damage.
	case LState.STATE_REVIVE:
		{
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
					GetTarget(6f);
					_weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
					AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.POBATI, _allEnemy);
					ChangeState(LState.STATE_IDLE, LAction.ACTION_IDLE);
				}
				break;
		}
	case LState.STATE_REVIVE_L:
		{
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
					GetTarget(6f);
					_weapon._effectType = Attacker.EffectType.LONG_ATTACK;
					AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.POBATI, _allEnemy);
					ChangeState(LState.STATE_IDLE_L, LAction.ACTION_IDLE);
				}
				break;
		}
	case LState.STATE_REVIVE_D:
		{
				if (!animationController.AniIsPlaying(playerState, playerAction))
				{
					GetTarget(6f);
					_weapon._effectType = Attacker.EffectType.DOUBLE_ATTACK;
					AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.POBATI, _allEnemy);
					ChangeState(LState.STATE_IDLE_D, LAction.ACTION_IDLE);
				}
				break;
		}
		}

		// Extra fall step while airborne: -9.8 units per frame, not scaled by frame time, applied
		// after every other move this frame.
		if (!character.isGrounded)
		{
				movement = new Vector3(0, -9.8f, 0);
				character.Move(movement);
		}
	}

	/// <summary>
	/// Linear scan of every Enemy-tagged object that keeps the closest one with HitPoint above zero
	/// and nearer than distance. Example with distance 6 and enemies at 8, 4 and 5: it picks the
	/// one at 4. Ties keep the first found, and with no match _target becomes null. Every tagged
	/// object must carry an EnemyController.
	/// </summary>
	private void GetTarget(float distance)
	{
		_minLenObject = null;
		_lenMin = distance;
		_allEnemy = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject go in _allEnemy)
		{
			EnemyController ec = go.GetComponent<EnemyController>();
			if(ec.HitPoint > 0)
			{
				Vector3 toEnemy = ec.transform.position - ThisTransform.position;
				float enemyDistance = toEnemy.magnitude;
				if(enemyDistance < _lenMin)
				{
					_lenMin = enemyDistance;
					_minLenObject = ec.transform;
				}
			}
		}
		_target = _minLenObject;
	}
	
	/// <summary>
	/// Returns the first descendant with the given name, skipping the root itself, or null for a
	/// null root or no match. GetComponentsInChildren without arguments skips inactive objects, so
	/// an inactive node is not found.
	/// </summary>
	public GameObject GetNode(string nodeName, GameObject rootNode)
	{
		if (rootNode == null)
		{
			return null;
		}
		
		Transform[] allChild = rootNode.GetComponentsInChildren<Transform>();
		foreach (Transform child in allChild)
		{
			if (child.gameObject != rootNode && child.gameObject.name == nodeName)
			{
				return  child.gameObject;
			}
		}
		
		return null;
	}
	
	public GameObject GetNode(string nodeName)
	{
		return GetNode(nodeName, this.gameObject);
	}
	
	/// <summary>
	/// ANIMATION TRIGGER
	/// 
	/// </summary>
	public void HitEnemy()
	{
		soundEffect.OnDamage();
	}
	
	public bool IsInAttacking
	{
		get
		{
			return _isInAttacking;
		}
	}

	/// <summary>
	/// 启动参数说明:"aa" "bb" "cc" "dd" "ee" "ff".
	/// </summary>
	/// <param name='param'>
	/// Parameter.
	/// </param>
	public void StartAttack(string param)
	{
		// Animation event for each melee hit. It restores base damage on _weapon, undoing any
		// skill damage written earlier, enables the weapon collision layer, then shows the hit's
		// effect.
		_isInAttacking = true;
		_weapon.Damage = PlayerDamage;
		StartAttackCollision();
		switch (param)
		{
		case "aa":
			// Reuses the cached instance when one exists instead of creating another; HideEffect
			// deactivates it after the given seconds.
			if(attack1_Effect)
			{
				if(goa)
				{
					goa.SetActive(true);
					StartCoroutine(HideEffect(goa, 0.9f));
				}
				else
				{
					goa = Instantiate(attack1_Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
					goa.transform.parent = ThisTransform;
					StartCoroutine(HideEffect(goa, 0.9f));
				}
			}
			break;
			
		case "bb":
			if(attack2_Effect)
			{
				if(gob)
				{
					gob.SetActive(true);
					StartCoroutine(HideEffect(gob, 1.0f));
				}
				else
				{
					gob = Instantiate(attack2_Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
					gob.transform.parent = ThisTransform;
					StartCoroutine(HideEffect(gob, 1.0f));
				}
			}
			break;
		case "cc":
			if(attack3_Effect)
			{
				if(goc)
				{
					goc.SetActive(true);
					StartCoroutine(HideEffect(goc, 1.0f));
				}
				else
				{
					goc = Instantiate(attack3_Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
					goc.transform.parent = ThisTransform;
					StartCoroutine(HideEffect(goc, 1.0f));
				}
			}
			break;
		case "dd":
			if(attack4_Effect)
			{
				if(god)
				{
					god.SetActive(true);
					StartCoroutine(HideEffect(god, 1.5f));
				}
				else
				{
					god = Instantiate(attack4_Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
					god.transform.parent = ThisTransform;
					StartCoroutine(HideEffect(god, 1.5f));
				}
			}
			break;
		case "ee":
			if(attack5_Effect)
			{
				if(goe)
				{
					goe.SetActive(true);
					StartCoroutine(HideEffect(goe, 2.0f));
				}
				else
				{
					goe = Instantiate(attack5_Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
					goe.transform.parent = ThisTransform;
					StartCoroutine(HideEffect(goe, 2.0f));
				}
			}
			break;
		// "ff" is not parented to the player, so on each reuse it is moved to 1 unit up and 3
		// units ahead.
		case "ff":
			if(attack6_Effect)
			{
				if(gof)
				{
					gof.transform.position = new Vector3(0 , 1 , 0) + 3 * ThisTransform.forward + ThisTransform.position;
					gof.transform.rotation = ThisTransform.rotation;
					gof.SetActive(true);
					StartCoroutine(HideEffect(gof, 2.0f));
				}
				else
				{
					gof = Instantiate(attack6_Effect, ThisTransform.position + new Vector3(0 , 1 , 0) + 3 * ThisTransform.forward, ThisTransform.rotation) as GameObject;
					StartCoroutine(HideEffect(gof, 2.0f));
				}
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 启动参数说明:"firel" "firer" "xuanyun" "swordlastattack".
	/// </summary>
	/// <param name='param'>
	/// Parameter.
	/// </param>
	public void StartSkill(string param)
	{
		// Animation event for skills and gun shots; an unmatched param only raises _isInAttacking.
		// Each case either sets damage on the shared _weapon before a FireCapsuleDamage blast, or
		// on the Sword inside a spawned prefab.
		_isInAttacking = true;
		
		
		switch(param)
		{
		// One shot from one gun, outside the automatic-fire timers.
		case "firel":
			if (gunInHandName == "Laser Cast")
			{
				LaserCastLeftFire();
			}
			else
			{
				MyLeftGun.Fire();
			}
			break;
		case "firer":
			if (gunInHandName == "Laser Cast")
			{
				LaserCastRightFire();
			}
			else
			{
				MyGun.Fire();
			}
			break;
		// Laser Cast fires both sides; other guns fire only MyGun, and the shot is skipped when
		// MyGun is not set.
		case "fire":
			if (gunInHandName == "Laser Cast")
			{
				LaserCastRightFire();
				LaserCastLeftFire();
			}
			else if (MyGun != null)
			{
				MyGun.Fire();
			}
			break;
		// Spawns the xuanyun effect 2 units above the player for 1.1 s.
		case "xuanyun":
			GameObject newxuanyun = Instantiate(xuanyun, ThisTransform.position + 2 * ThisTransform.up, Quaternion.identity) as GameObject;
			Destroy(newxuanyun, 1.1f);
			break;
		// Three-part finishing hit. This event refreshes targets and blasts 1.5 units ahead; _02
		// and _03 reuse that enemy list at 3 and 4.5 units.
		case "swordlastattack_01":
			StartAttackCollision();
			GetTarget(6f);
			AttackRegionSys.FireCapsuleDamage(1, ThisTransform.position + 1.5f * ThisTransform.forward, _weapon, Attacker.HurtType.POBATI, _allEnemy);
			break;
		case "swordlastattack_02":
			AttackRegionSys.FireCapsuleDamage(1, ThisTransform.position + 3 * ThisTransform.forward, _weapon, Attacker.HurtType.POBATI, _allEnemy);
			break;
		case "swordlastattack_03":
			AttackRegionSys.FireCapsuleDamage(1, ThisTransform.position + 4.5f * ThisTransform.forward, _weapon, Attacker.HurtType.POBATI, _allEnemy);
			break;
		// The first charge effect is created once per charge; later events leave the live one in
		// place.
		case "skill11":
			if(_skill11Effect != null && skill1_1PEffect == null)
				skill1_1PEffect = Instantiate(_skill11Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
			break;
		// The spawned prefab carries its own Sword, with damage from the Skill1 formula;
		// PlayerDamage 50, SkillDamage 3 and add 10 give 160.
		case "skill12":
			if(_skill12Effect != null)
			{
				
				GameObject newGO = Instantiate(_skill12Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				Sword sw = newGO.transform.GetComponentInChildren<Sword>();
				sw._effectType = Attacker.EffectType.SWORD_ATTACK;
				sw._hurtType = Attacker.HurtType.KNOCKBACK;
				sw.Damage = PlayerDamage * Skill1.SkillDamage + Skill1.SkillDamageAdd;
			}
			break;
		case "skill13":
			if(_skill13Effect != null)
			{
				
				GameObject newGO = Instantiate(_skill13Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				Sword sw = newGO.transform.GetComponentInChildren<Sword>();
				sw._effectType = Attacker.EffectType.SWORD_ATTACK;
				sw._hurtType = Attacker.HurtType.KNOCKBACK;
				sw.Damage = PlayerDamage * Skill1.SkillDamage + Skill1.SkillDamageAdd;
			}
			break;
		case "skill14":
			if(_skill14Effect != null)
			{

				GameObject newGO = Instantiate(_skill14Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				Sword sw = newGO.transform.GetComponentInChildren<Sword>();
				sw._effectType = Attacker.EffectType.SWORD_ATTACK;
				sw._hurtType = Attacker.HurtType.KNOCKBACK;
				sw.Damage = PlayerDamage * Skill1.SkillDamage + Skill1.SkillDamageAdd;
			}
			break;
		case "skill15":
			if(_skill15Effect != null && skill1_2PEffect == null)
				skill1_2PEffect = Instantiate(_skill15Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
			break;
		// Final release of the charged sword skill: a size-5 POBATI blast around the player with
		// Skill12 damage, then the effect for 1.6 s.
		case "skill16":
			if(_skill16Effect != null)
			{
				GetTarget(6f);
				_weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
				// This writes Damage on the shared _weapon; StartAttack puts PlayerDamage back
				// for the ordinary hits.
				_weapon.Damage =  PlayerDamage * Skill12.SkillDamage + Skill12.SkillDamageAdd;
				AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.POBATI, _allEnemy);
				GameObject newGO = Instantiate(_skill16Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				Destroy(newGO, 1.6f);
			}
			break;
		// The effect follows the left hand for 26 seconds; GetNode finds the hand bone by name,
		// and that bone must exist.
		case "skill21_01":
			GameObject leftHand = GetNode("Bip01 L Hand");
			if(_skill23Effect != null)
			{
				GameObject newGO = Instantiate(_skill23Effect, leftHand.transform.position, Quaternion.identity) as GameObject;
				newGO.transform.parent = leftHand.transform;
				Destroy(newGO, 26.0f);
			}	
			if(_skill22Effect != null)
			{
				GameObject newGO = Instantiate(_skill22Effect, ThisTransform.position + 1.5f * ThisTransform.up, ThisTransform.rotation) as GameObject;
				Destroy(newGO, 1.6f);
			}
			break;
		// This effect is not destroyed here.
		case "skill21":
			if(_skill21Effect != null)
			{
				GameObject newGO = Instantiate(_skill21Effect, ThisTransform.position + 1.5f * ThisTransform.up, ThisTransform.rotation) as GameObject;
			}
			break;
		// Three dash hits. skill41 refreshes the enemy list and blasts with Skill4 damage; skill42
		// and skill43 reuse that list with their own damage values.
		case "skill41":
			if(_skill41Effect != null)
			{
				GetTarget(12f);
				_weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
				_weapon.Damage =  PlayerDamage * Skill4.SkillDamage + Skill4.SkillDamageAdd;
				AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.KNOCKBACK, _allEnemy);
				GameObject newGO = Instantiate(_skill41Effect, ThisTransform.position, Quaternion.identity) as GameObject;
				newGO.transform.parent = ThisTransform;
				Destroy (newGO, 2);
			}
			break;
		case "skill42":
			if(_skill42Effect != null)
			{
				_weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
				_weapon.Damage =  PlayerDamage * Skill42.SkillDamage + Skill42.SkillDamageAdd;
				AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.KNOCKBACK, _allEnemy);
				GameObject newGO = Instantiate(_skill42Effect, ThisTransform.position, Quaternion.identity) as GameObject;
				newGO.transform.parent = ThisTransform;
				Destroy (newGO, 2);
			}
			break;
		case "skill43":
			if(_skill43Effect != null)
			{
				_weapon._effectType = Attacker.EffectType.SWORD_ATTACK;
				_weapon.Damage =  PlayerDamage * Skill43.SkillDamage + Skill43.SkillDamageAdd;
				AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.KNOCKBACK, _allEnemy);
				GameObject newGO = Instantiate(_skill43Effect, ThisTransform.position, Quaternion.identity) as GameObject;
				newGO.transform.parent = ThisTransform;
				Destroy (newGO, 2);
			}
			break;
		// Visual effects only, removed after 2 s and 1.8 s.
		case "skill51":
			if(_skill51Effect != null)
			{
				GameObject newGO = Instantiate(_skill51Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				Destroy(newGO, 2);
			}
			break;
		case "skill52":
			if(_skill52Effect != null)
			{
				GameObject newGO = Instantiate(_skill52Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				Destroy(newGO, 1.8f);
			}
			break;
			
		// Long-hand first charge effect; it shares its field with the sword hand's.
		case "lskill11":
			if(_skill11Effect != null && skill1_1PEffect == null)
				skill1_1PEffect = Instantiate(_skill11Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
			break;
		// Refreshes the enemy list used by the lskill12second and lskill12third blasts that
		// follow.
		case "lskill12":
			if(_skill12Effect != null)
			{
				GetTarget(6f);
				GameObject newGO = Instantiate(_skill12Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				Destroy(newGO, 1.8f);
			}
			break;
		// The blast is placed at the weapon's skill point, not the player; this stage uses HURT
		// and the third uses KNOCKBACK.
		case "lskill12second":
			Vector3 secondSkillPoint = _weapon.GetSkillPoint();
			_weapon._effectType = Attacker.EffectType.LONG_ATTACK;
			_weapon.Damage =  PlayerDamage * Skill1.SkillDamage + Skill1.SkillDamageAdd;
			AttackRegionSys.FireCapsuleDamage(5, secondSkillPoint, _weapon, Attacker.HurtType.HURT, _allEnemy);
			break;
		case "lskill12third":
			Vector3 thirdSkillPoint = _weapon.GetSkillPoint();
			_weapon._effectType = Attacker.EffectType.LONG_ATTACK;
			_weapon.Damage =  PlayerDamage * Skill1.SkillDamage + Skill1.SkillDamageAdd;
			AttackRegionSys.FireCapsuleDamage(5, thirdSkillPoint, _weapon, Attacker.HurtType.KNOCKBACK, _allEnemy);
			break;
		case "lskill15":
			if(_skill15Effect != null && skill1_2PEffect == null)
				skill1_2PEffect = Instantiate(_skill15Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
			break;
		// The spawned Sword gets Skill12 damage with POBATI.
		case "lskill16":
			if(_skill16Effect != null)
			{
				GameObject newGO = Instantiate(_skill16Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				Sword sw = newGO.transform.GetComponentInChildren<Sword>();
				sw._effectType = Attacker.EffectType.LONG_ATTACK;
				sw._hurtType = Attacker.HurtType.POBATI;
				sw.Damage =  PlayerDamage * Skill12.SkillDamage + Skill12.SkillDamageAdd;
				Destroy(newGO, 1.6f);
			}
			break;
		// The player object moves to layer 12 for the dash and back to 8 at "lskill23". Each stage
		// writes its own damage and _backXISHU on _weapon and enables the collision layer.
		case "lskill21":
			gameObject.layer = 12;
			if(_skill21Effect != null)
			{
				_weapon._effectType = Attacker.EffectType.LONG_ATTACK;
				_weapon._hurtType = Attacker.HurtType.POBATI;
				_weapon._backXISHU = 0.5f;
				_weapon.Damage =  PlayerDamage * Skill2.SkillDamage + Skill2.SkillDamageAdd;
				StartAttackCollision();
				
				GameObject newGO = Instantiate(_skill21Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				newGO.transform.parent = ThisTransform;
				Destroy(newGO, 2);
			}
			break;
		case "lskill22":
			if(_skill22Effect != null)
			{
				_weapon._effectType = Attacker.EffectType.LONG_ATTACK;
				_weapon._hurtType = Attacker.HurtType.POBATI;
				_weapon._backXISHU = 0.5f;
				_weapon.Damage =  PlayerDamage * Skill22.SkillDamage + Skill22.SkillDamageAdd;
				StartAttackCollision();
				
				GameObject newGO = Instantiate(_skill22Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				newGO.transform.parent = ThisTransform;
				Destroy(newGO, 2);
			}
			break;
		case "lskill23":
			gameObject.layer = 8;
			if(_skill23Effect != null)
			{
				_weapon._effectType = Attacker.EffectType.LONG_ATTACK;
				_weapon._hurtType = Attacker.HurtType.POBATI;
				_weapon._backXISHU = 1.0f;
				_weapon.Damage =  PlayerDamage * Skill23.SkillDamage + Skill23.SkillDamageAdd;
				StartAttackCollision();
				
				GameObject newGO = Instantiate(_skill23Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				newGO.transform.parent = ThisTransform;
				Destroy(newGO, 2);
			}
			break;
		// Starts the 15-second window, the same length as the effect's lifetime.
		case "lskill41":
			if(_skill41Effect != null && !InLongSkill4)
			{
				InLongSkill4 = true;
				TimeCounter = 15.0f;
				GameObject newGO = Instantiate(_skill41Effect, RightHand.position, Quaternion.identity) as GameObject;
				newGO.transform.parent = RightHand;
				Destroy(newGO, 15);
			}
			break;
		case "lskill51":
			if(_skill51Effect != null)
			{
				GameObject newGO = Instantiate(_skill51Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				Destroy(newGO, 2);
			}
			break;
		// Spawned 3 units above the player for 1 second.
		case "lskill52":
			if(_skill52Effect != null)
			{
				GameObject newGO = Instantiate(_skill52Effect, ThisTransform.position + 3 * ThisTransform.up, ThisTransform.rotation) as GameObject;
				Destroy(newGO, 1);
			}
			break;
		// Refreshes targets and deals a HURT blast with Skill5 damage. lskilltest repeats it on
		// the same list, and lskilltestlast ends with POBATI.
		case "lskill53":
			if(_skill53Effect != null)
			{
				GetTarget(6f);
				_weapon._effectType = Attacker.EffectType.LONG_ATTACK;
				_weapon.Damage =  PlayerDamage * Skill5.SkillDamage + Skill5.SkillDamageAdd;
				AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.HURT, _allEnemy);
				GameObject newGO = Instantiate(_skill53Effect, ThisTransform.position + 0.25f * ThisTransform.up, Quaternion.identity) as GameObject;
				Destroy (newGO, 6);
			}
			break;
		case "lskilltest":
			_weapon._effectType = Attacker.EffectType.LONG_ATTACK;
			_weapon.Damage =  PlayerDamage * Skill5.SkillDamage + Skill5.SkillDamageAdd;
			AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.HURT, _allEnemy);
			break;
		case "lskilltestlast":
			_weapon._effectType = Attacker.EffectType.LONG_ATTACK;
			_weapon.Damage =  PlayerDamage * Skill5.SkillDamage + Skill5.SkillDamageAdd;
			AttackRegionSys.FireCapsuleDamage(5, ThisTransform.position, _weapon, Attacker.HurtType.POBATI, _allEnemy);
			break;
			
		// A shield with 500 points for 20 seconds. Casting again replaces the reference and
		// refills the points, but the older object still disappears on its own timer.
		case "dskill11":
			if(_skill11Effect != null)
			{
				Shield = Instantiate(_skill11Effect, ThisTransform.position, ThisTransform.rotation) as GameObject;
				ShieldBlood = 500;
				Destroy(Shield, 20);
			}
			break;
		// Faces the nearest enemy within 12 units, then spawns the projectile at the blade with
		// Skill2 damage.
		case "dskill21":
			GetTarget(12f);
			if(_target)
			{
				ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
			}
			if(_skill21Effect != null)
			{
				GameObject newGO = Instantiate(_skill21Effect, blade.transform.position, ThisTransform.rotation) as GameObject;
				Sword sw = newGO.GetComponentInChildren<Sword>();
				sw._effectType = Attacker.EffectType.DOUBLE_ATTACK;
				sw._hurtType = Attacker.HurtType.KNOCKBACK;
				sw.Damage =  PlayerDamage * Skill2.SkillDamage + Skill2.SkillDamageAdd;
			}
			break;
		// Spawned 1 unit ahead and 1 up, with a lifetime of 20 s.
		case "dskill41":
			if(_skill41Effect != null)
			{
				GameObject newGO = Instantiate(_skill41Effect, ThisTransform.position + ThisTransform.forward + ThisTransform.up, Quaternion.identity) as GameObject;
				Sword sw = newGO.GetComponentInChildren<Sword>();
				sw.Damage =  PlayerDamage * Skill4.SkillDamage + Skill4.SkillDamageAdd;
				Destroy(newGO, 20);
			}
			break;
		// Spawned 4 units behind the player for 6 s.
		case "dskill51":
			if(_skill51Effect != null)
			{
				GameObject newGO = Instantiate(_skill51Effect, ThisTransform.position - 4.0f * ThisTransform.forward, ThisTransform.rotation) as GameObject;
				Destroy(newGO, 6);
			}
			break;
		// The loss banner is scaled by screen height over 768. A 1536-high screen gets 2, the same
		// as the formula gives; a 1080-high screen gets 1.40625.
		case "hasdead":
			GameObject newgo = Instantiate(Resources.Load("Others/Losing"), new Vector3(0, 0, 50), Quaternion.identity) as GameObject;
			if(Screen.height == 1536)
			{
				newgo.transform.localScale = new Vector3(2, 2, 1);
			}
			else
			{
				float screenHeight = Screen.height;
				float screenWidth = Screen.width;
				newgo.transform.localScale = new Vector3(screenHeight / 768, screenHeight / 768, 1);
			}
			
			deadCounter++;
			
			break;
		}
	}
	
	public void CanAttack(string param)
	{
		// Animation event; param is ignored. Reopens movement, turning and attacks so the next
		// combo press is accepted.
		_canMove = true;
		_canRotate = true;
		_canAttack = true;
		_isInAttacking = false;
	}
	
	/// <summary>
	/// Starts the attack collision.
	/// </summary>
	public void StartAttackCollision()
	{
		// Layer 10 while a hit is live; StopAttack puts 12 back. Both blades switch together.
		_isInAttacking = true;
		_weapon.WeaponLayer = 10;
		if(_weapon2)
			_weapon2.WeaponLayer = 10;
	}
	
	public void EnterAttack()
	{
		
	}
	
	public void ExitAttack()
	{
		
	}
	
	public void ResumeJoy()
	{
		// Zeroing the stick first keeps the last direction from carrying into movement when the
		// pad comes back.
		moveJoystick.Position = Vector2.zero;
		moveJoyLeft.active = true;
	}
	/// <summary>
	/// Stops the attack.
	/// </summary>
	public void StopAttack(string param)
	{
		// Animation event; param is ignored.
		_isInAttacking = false;
		_weapon.WeaponLayer = 12;
		if(_weapon2)
			_weapon2.WeaponLayer = 12;
	}
	
	/// <summary>
	/// Starts the play SFX.
	/// </summary>
	/// <param name='param'>
	/// Parameter.
	/// </param>
	public void StartPlaySFX(string param)
	{
		// Events that arrive before Start has found soundEffect are skipped.
		if (soundEffect != null)
		{
			soundEffect.PlaySound(param);
		}
	}
	
	/*Weapon Interface*/
	public void OnTriggerEnter(Collider other)
	{
	}
	public void OnTriggerStay(Collider other)
	{
		
	}
	public void OnTriggerExit(Collider other)
	{
		
	}
	
	/*Collision*/
	public void OnControllerColliderHit(ControllerColliderHit hit)
	{
	}
	
	/***可用***/
	public void UsePropertyMoney(int money)
	{
		// Adds the amount to the bank and to the number in the money label, which must parse as an
		// integer, then shows a floating "+N" label and a coin icon at fixed positions.
		ShopData.Instance.SyncCoinBank(money);
		SceneManager.Instance().moneyValue.Text = (money + int.Parse(SceneManager.Instance().moneyValue.text)).ToString();
		
		GameObject moneyLabel = Instantiate(EXP, new Vector3(-50, 150, 200), Quaternion.identity) as GameObject;
		moneyLabel.GetComponent<SpriteText>().Text = "+" + money.ToString();
		GameObject coinIcon = Instantiate(Coin, new Vector3(-15, 147, 200), Quaternion.identity) as GameObject;
	}
	
	public void UsePropertyExp(int exp)
	{
		// The setter may level up, so the value saved afterwards is the carried-over remainder.
		ExpPoint = ExpPoint + exp;
		
		ShopData.Instance.SetExp(ExpPoint);
		GameObject expLabel = Instantiate(EXP, new Vector3(-50, 110, 200), Quaternion.identity) as GameObject;
		expLabel.GetComponent<SpriteText>().Text = "+" + exp.ToString() + "Exp";
	}
	/***可用***/
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		// Only the first contact applies damage; OnCollisionStay does nothing.
		ReceiveAttack (collision);
	}
	
	public virtual void OnCollisionStay(Collision collision)
	{
	}
	
	public virtual void OnCollisionExit(Collision collision)
	{
	}
	
	public virtual void ReceiveAttack(Collision collision)
	{
		// The attacker's CanCollisionWith decides whether this player's ObjectType can be hit.
		Attacker attacker = collision.gameObject.GetComponent<Attacker>();
		
		if (attacker != null && attacker.CanCollisionWith(ObjectType))
		{
			// see who hit self
			OnHurt(attacker, collision);
		}
	}
	
	
	
	/// <summary>
	/// Accepts only Sword weapons owned by a skeleton enemy, and only while _canHurt is set. A hit
	/// counts when the enemy is in its attacking window or the weapon is tagged EnemyBullt or
	/// jiansu; a jiansu hit also applies the jiansu effect.
	/// </summary>
	protected virtual void OnHurt(Attacker attacker, Collision collision)
	{
		/*Enemy Damage*/
		if (attacker.ObjectType == OBJECT_TYPE_EW.OBJ_WEAPON_SWORD)
		{
			Sword sword = attacker as Sword;
			if (sword.Owner != null)
			{
				if(sword.Owner.ObjectType == OBJECT_TYPE_EW.OBJ_ENEMY_SKELETON)
				{
					EnemyController enemy = sword.Owner as EnemyController;
					if (_canHurt)
					{
						/*Deal Damage*/
						if(enemy.IsInAttacking)
						{
							HandleDamage(attacker, collision);
						}
						if(sword.transform.tag == "EnemyBullt")
						{
							HandleDamage(attacker, collision);
						}
						// Speeds drop at once here, and Update keeps them down until the 10-second
						// timer ends.
						if(sword.transform.tag == "jiansu")
						{
							if(!jiansuEffects)
							{
								jiansuEffects = Instantiate(jiansuEffect, ThisTransform.position, Quaternion.identity) as GameObject;
								jiansuEffects.transform.parent = ThisTransform;
							}
							speed = 2.5f;
							shootspeed = 2.5f;
							canjiansu = true;
							jiansutime = 10.0f;
							HandleDamage(attacker, collision);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Ignored once dead or while immune. A shield absorbs first, and overflow reaches HP: a 500
	/// pool hit for 650 leaves -150, which is added to HitPoint. A non-null noHurtEffect suppresses the hurt
	/// effect.
	/// </summary>
	public void RegDamage(int bombdamage, string noHurtEffect)
	{
		// Nothing is taken while dead or while _canHurt is off.
		if (_hitPoint > 0 && _canHurt)
		{
			if(Shield)
			{
				ShieldBlood -= bombdamage;
				if(ShieldBlood < 0)
				{
					Destroy(Shield);
					HitPoint += ShieldBlood;
				}
				GameObject newGO = Instantiate(_hurtShield, new Vector3(-50 , 36 , 70 ), Quaternion.identity) as GameObject;
			}
			else
			{
				HitPoint -= bombdamage;
			}
			
			beHitCounter ++;
			if(noHurtEffect == null)
			{
				GameObject newGO = Instantiate(_hurt, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
				Destroy(newGO, 0.5f);
			}
			animationController.SetFlash(_hurtColor, 0.2f);
		}
	}

	protected virtual void HandleDamage(Attacker attacker, Collision collision)
	{
		// Checks health but not _canHurt, which OnHurt has already checked. Shield absorption
		// works the same way as in RegDamage.
		if (_hitPoint > 0 && attacker.ObjectType == OBJECT_TYPE_EW.OBJ_WEAPON_SWORD)
		{
			Sword sword = attacker as Sword;
			if (sword.Owner != null && sword.Owner.ObjectType == OBJECT_TYPE_EW.OBJ_ENEMY_SKELETON)
			{
				EnemyController enemy = sword.Owner as EnemyController;
				
				if(Shield)
				{
					ShieldBlood -= sword.Damage;
					if(ShieldBlood < 0)
					{
						Destroy(Shield);
						HitPoint += ShieldBlood;
					}
					GameObject newGO = Instantiate(_hurtShield, new Vector3(-50 , 36 , 70 ), Quaternion.identity) as GameObject;
				}
				else
				{
					HitPoint -= sword.Damage;
				}
			
				beHitCounter ++;
				GameObject newGO2 = Instantiate(_hurt, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
				Destroy(newGO2, 0.5f);
				
				// Each hit taken grants 1 energy.
				EnergyPoint += 1;
				
				// A hit from a "blade" weapon lets the enemy react through HitTaget.
				if(sword.transform.tag == "blade")
				{
					enemy.HitTaget(this);
				}
				/*Hurt Color*/
				animationController.SetFlash(_hurtColor, 0.2f);
				
				
				
				// The interruption plays a clip directly on animationTarget, bypassing
				// ChangeState, so playerState does not change. Skill states turn _canBeBreak off
				// and idle turns it back on. A xuanyun-tagged weapon stuns through ChangeState
				// instead.
				if(_canBeBreak)
				{
					if(sword.transform.tag == "xuanyun")
					{
						ChangeState(LState.STATE_XUANYUN, LAction.ACTION_XUANYUN);
					}
					else if(HANDSWORD)
						animationController.animationTarget.Play("hurt");
					else if(HANDLONG)
						animationController.animationTarget.Play("longblade_hurt");
					else
						animationController.animationTarget.Play("twohands_hurt");
				}
			}
		}
	}
	
	/*Full Screen Effect Over*/
	public void FadeOver(CameraManager.EFadeFlag ffg)
	{
		// When a fade-in ends, a 5 s fade-out starts and this handler stays registered; when the
		// fade-out ends, the handler unregisters and the fade target is hidden. Both death and the
		// low-health flashes rely on this chain.
		if (ffg == CameraManager.EFadeFlag.FLAG_FADE_IN)
		{
			CameraManager.Instance().FadeOut(new Color(1.0f, 0, 0, 0.6f), 5f, 5f);
			CameraManager.Instance().CameraFadeOver = FadeOver;
		}
		else
		{
			CameraManager.Instance().CameraFadeOver = null;
			CameraManager.Instance()._fadeTarget.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Muzzle effect for 0.5 s, then a bullet at speed 12 with GunDamage and HURT.
	/// </summary>
	private void LaserCastLeftFire()
	{
		GameObject newgo = Instantiate(_skill3Effect, gl.position, ThisTransform.rotation) as GameObject;
		newgo.transform.parent = ThisTransform;
		Destroy(newgo, 0.5f);
		GameObject go = Instantiate(_bullt, gl.position, ThisTransform.rotation) as GameObject;
		go.name = "Bullts";
		go.GetComponent<Bullt>().BULLTSPEED = 12.0f;
		Sword sw = go.transform.GetComponentInChildren<Sword>();
		sw.Damage = GunDamage;
		sw._effectType = Attacker.EffectType.LaserCastBULLET_ATTACK;
		sw._hurtType = Attacker.HurtType.HURT;
	}
	
	/// <summary>
	/// Mirror of LaserCastLeftFire, firing from gr.
	/// </summary>
	private void LaserCastRightFire()
	{
		GameObject newgo = Instantiate(_skill3Effect, gr.position, ThisTransform.rotation) as GameObject;
		newgo.transform.parent = ThisTransform;
		Destroy(newgo, 0.5f);
		GameObject go = Instantiate(_bullt, gr.position, ThisTransform.rotation) as GameObject;
		go.name = "Bullts";
		go.GetComponent<Bullt>().BULLTSPEED = 12.0f;
		Sword sw = go.transform.GetComponentInChildren<Sword>();
		sw.Damage = GunDamage;
		sw._effectType = Attacker.EffectType.LaserCastBULLET_ATTACK;
		sw._hurtType = Attacker.HurtType.HURT;
	}
	
	/// <summary>
	/// Builds one hand's right-side buttons. The main attack button calls a ControlManager method
	/// by name, the gun button is always built, and skill buttons are built only for found skills.
	/// Positions are fixed local coordinates under input, with scale doubled on 1536-pixel-high
	/// screens. An unknown string builds nothing and leaves the skill buttons null.
	/// </summary>
	public void GetControl (string WeaponType)
	{
		switch (WeaponType)
		{
		case "sword":
			
			UIButton btn;
			
			GameObject go = Instantiate(Resources.Load("Others/rightPad11")) as GameObject;
			
			if(Screen.height == 1536)
			{
				go.transform.localScale = new Vector3(2,2,2);
			}
			
			go.transform.parent = input.transform;
			go.transform.localPosition = new Vector3(410.95f, -286.8f, -1);
			
			btn = go.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = ControlManager.Instance();
			btn.methodToInvoke = "SwordAttack";
			btn.whenToInvoke = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
	
			if(Skill1 != null)
			{
				GameObject go31 = Instantiate(Resources.Load("Others/skillpad11")) as GameObject;
				if(Screen.height == 1536)
				{
					go31.transform.localScale = new Vector3(2,2,2);
				}
				go31.transform.parent = input.transform;
				go31.transform.localPosition = new Vector3(225.74f, -305.2f, -1);
				
				btn = go31.GetComponent<UIButton>();
				// The EnergyPoint setter and Update use this field to enable and disable the
				// skill.
				skill1Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().SwordSkill1Event);
			}
			
			if(Skill2 != null)
			{
				GameObject go32 = Instantiate(Resources.Load("Others/skillpad21")) as GameObject;
				
				if(Screen.height == 1536)
				{
					go32.transform.localScale = new Vector3(2,2,2);
				}
				
				go32.transform.parent = input.transform;
				go32.transform.localPosition = new Vector3(272.13f, -183.5f, -1);
				
				btn = go32.GetComponent<UIButton>();
				skill2Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().SwordSkill2Event);
			}
			
			GameObject go33 = Instantiate(Resources.Load("Others/skillpad31")) as GameObject;
			
			if(Screen.height == 1536)
			{
				go33.transform.localScale = new Vector3(2,2,2);
			}
			
			go33.transform.parent = input.transform;
			go33.transform.localPosition = new Vector3(43.8f, -317.9f, -1);
			
			btn = go33.GetComponent<UIButton>();
			btn.AddInputDelegate(ControlManager.Instance().FireWithGunEvent);
			
			if(Skill4 != null)
			{
				GameObject go35 = Instantiate(Resources.Load("Others/skillpad41")) as GameObject;
				
				if(Screen.height == 1536)
				{
					go35.transform.localScale = new Vector3(2,2,2);
				}
				
				go35.transform.parent = input.transform;
				go35.transform.localPosition = new Vector3(400.79f, -119.46f, -1);
				
				btn = go35.GetComponent<UIButton>();
				skill4Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().SwordSkill4Event);
			}
			
			if(Skill5 != null)
			{
				GameObject go36 = Instantiate(Resources.Load("Others/skillpad51")) as GameObject;
				
				if(Screen.height == 1536)
				{
					go36.transform.localScale = new Vector3(2,2,2);
				}
				
				go36.transform.parent = input.transform;
				go36.transform.localPosition = new Vector3(445.95f, 33.5f, -1);
				
				btn = go36.GetComponent<UIButton>();
				skill5Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().SwordSkill5Event);
			}
			
			break;
			
		case "long":
			
			GameObject go1 = Instantiate(Resources.Load("Others/rightPad12")) as GameObject;
			
			if(Screen.height == 1536)
			{
				go1.transform.localScale = new Vector3(2,2,2);
			}
			
			go1.transform.parent = input.transform;
			go1.transform.localPosition = new Vector3(410.95f, -286.8f, -1);
			
			// btn is declared in the sword case, but its scope is the whole switch block, so it is
			// reused here.
			btn = go1.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = ControlManager.Instance();
			btn.methodToInvoke = "LongAttack";
			btn.whenToInvoke = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
	
			if(Skill1 != null)
			{
				GameObject go11 = Instantiate(Resources.Load("Others/skillpad12")) as GameObject;
				
				if(Screen.height == 1536)
				{
					go11.transform.localScale = new Vector3(2,2,2);
				}
				
				go11.transform.parent = input.transform;
				go11.transform.localPosition = new Vector3(225.74f, -305.2f, -1);
				
				btn = go11.GetComponent<UIButton>();
				skill1Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().LongSkill1Event);
			}
			
			if(Skill2 != null)
			{
				GameObject go12 = Instantiate(Resources.Load("Others/skillpad22")) as GameObject;
				
				if(Screen.height == 1536)
				{
					go12.transform.localScale = new Vector3(2,2,2);
				}
				
				go12.transform.parent = input.transform;
				go12.transform.localPosition = new Vector3(272.13f, -183.5f, -1);
				
				btn = go12.GetComponent<UIButton>();
				skill2Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().LongSkill2Event);
			}
			
			GameObject go13 = Instantiate(Resources.Load("Others/skillpad31")) as GameObject;
			
			if(Screen.height == 1536)
			{
				go13.transform.localScale = new Vector3(2,2,2);
			}
			
			go13.transform.parent = input.transform;
			go13.transform.localPosition = new Vector3(43.8f, -317.9f, -1);
			
			btn = go13.GetComponent<UIButton>();
			btn.AddInputDelegate(ControlManager.Instance().FireWithGunEvent);
			
			if(Skill4 != null)
			{
				GameObject go15 = Instantiate(Resources.Load("Others/skillpad42")) as GameObject;
				
				if(Screen.height == 1536)
				{
					go15.transform.localScale = new Vector3(2,2,2);
				}
				
				go15.transform.parent = input.transform;
				go15.transform.localPosition = new Vector3(400.79f, -119.46f, -1);
				
				btn = go15.GetComponent<UIButton>();
				skill4Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().LongSkill4Event);
			}
			
			if(Skill5 != null)
			{
				GameObject go16 = Instantiate(Resources.Load("Others/skillpad52")) as GameObject;
				
				if(Screen.height == 1536)
				{
					go16.transform.localScale = new Vector3(2,2,2);
				}
				
				go16.transform.parent = input.transform;
				go16.transform.localPosition = new Vector3(445.95f, 33.5f, -1);
				
				btn = go16.GetComponent<UIButton>();
				skill5Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().LongSkill5Event);
			}
			
			break;
			
		case "double":
			
			GameObject go2 = Instantiate(Resources.Load("Others/rightPad13")) as GameObject;
			
			if(Screen.height == 1536)
			{
				go2.transform.localScale = new Vector3(2,2,2);
			}
			
			go2.transform.parent = input.transform;
			go2.transform.localPosition = new Vector3(410.95f, -286.8f, -1);
			
			btn = go2.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = ControlManager.Instance();
			btn.methodToInvoke = "DoubleAttack";
			btn.whenToInvoke = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
	
			if(Skill1 != null)
			{
				GameObject go21 = Instantiate(Resources.Load("Others/skillpad13")) as GameObject;
				
				if(Screen.height == 1536)
				{
					go21.transform.localScale = new Vector3(2,2,2);
				}
				
				go21.transform.parent = input.transform;
				go21.transform.localPosition = new Vector3(225.74f, -305.2f, -1);
				
				btn = go21.GetComponent<UIButton>();
				skill1Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().DoubleSkill1Event);
			}
			
			if(Skill2 != null)
			{
				GameObject go22 = Instantiate(Resources.Load("Others/skillpad23")) as GameObject;
				
				if(Screen.height == 1536)
				{
					go22.transform.localScale = new Vector3(2,2,2);
				}
				
					go22.transform.parent = input.transform;
				go22.transform.localPosition = new Vector3(272.13f, -183.5f, -1);
				
				btn = go22.GetComponent<UIButton>();
				skill2Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().DoubleSkill2Event);
			}
			
			GameObject go23 = Instantiate(Resources.Load("Others/skillpad31")) as GameObject;
			
			if(Screen.height == 1536)
			{
				go23.transform.localScale = new Vector3(2,2,2);
			}
			
			go23.transform.parent = input.transform;
			go23.transform.localPosition = new Vector3(43.8f, -317.9f, -1);
			
			btn = go23.GetComponent<UIButton>();
			btn.AddInputDelegate(ControlManager.Instance().FireWithGunEvent);
			
			if(Skill4 != null)
			{
				GameObject go25 = Instantiate(Resources.Load("Others/skillpad43")) as GameObject;
				
				if(Screen.height == 1536)
				{
					go25.transform.localScale = new Vector3(2,2,2);
				}
				
				go25.transform.parent = input.transform;
				go25.transform.localPosition = new Vector3(400.79f, -119.46f, -1);
				
				btn = go25.GetComponent<UIButton>();
				skill4Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().DoubleSkill4Event);
			}
			
			if(Skill5 != null)
			{
				GameObject go26 = Instantiate(Resources.Load("Others/skillpad53")) as GameObject;
				
				if(Screen.height == 1536)
				{
					go26.transform.localScale = new Vector3(2,2,2);
				}
				
				go26.transform.parent = input.transform;
				go26.transform.localPosition = new Vector3(445.95f, 33.5f, -1);
				
				btn = go26.GetComponent<UIButton>();
				skill5Btn = btn;
				btn.AddInputDelegate(ControlManager.Instance().DoubleSkill5Event);
			}
		
			break;
		default:
		
			break;
		}
	}
	
	/// <summary>
	/// Per frame for the sword hand: the death check first, then moving while shooting or running,
	/// then the automatic fire request.
	/// </summary>
	private void MonitorHandSword()
	{
		if (HitPoint <= 0 && playerState != LState.STATE_DIE)
		{
			ChangeState(LState.STATE_DIE, LAction.ACTION_DIE);
		}
		
		
		/*Fire Move*/
		if (movement.sqrMagnitude > 0 && _canShoot && playerState == LState.STATE_SHOOT)
		{
			// Movement is re-enabled so Update moves the player at shootspeed while shooting.
			this._canMove = true;
			movement *= shootspeed;
			// Facing the target while moving produces strafing; the angle between movement and
			// facing picks the clip.
			if(_target)
			{
				ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
			}
			// Under 45 degrees counts as forward, 135 to 180 as backward, and 45 to 135 as
			// sideways, split by the sign of world x. Example: moving along world -x while facing
			// +z is 90 degrees with x below zero, so LEFTMOVESHOOT. An x of exactly zero in the
			// side band changes nothing here.
			if(Vector3.Angle(movement, ThisTransform.forward) >= 0 && Vector3.Angle(movement, ThisTransform.forward) < 45)
			{
				if (playerAction != LAction.ACTION_MOVESHOOT_FORWARDSHOOT)
				{
					playerAction = LAction.ACTION_MOVESHOOT_FORWARDSHOOT;
				}
			}
			else if(Vector3.Angle(movement, ThisTransform.forward) >= 135 && Vector3.Angle(movement, ThisTransform.forward) <= 180)
			{
				if (playerAction != LAction.ACTION_MOVESHOOT_BACKMOVESHOOT)
				{
					playerAction = LAction.ACTION_MOVESHOOT_BACKMOVESHOOT;
				}
			}
			else if(Vector3.Angle(movement, ThisTransform.forward) >= 45 && Vector3.Angle(movement, ThisTransform.forward) < 135)
			{
				if(movement.x < 0)
				{
					if (playerAction != LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT)
					{
						playerAction = LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT;
					}
				}
				else if(movement.x > 0)
				{
					if (playerAction != LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT)
					{
						playerAction = LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT;
					}
				}
			}
		}
		else if (movement.sqrMagnitude > 0 && _canMove && playerState != LState.STATE_SHOOT)
		{
			movement *= speed;
			ChangeState(LState.STATE_RUN, LAction.ACTION_RUN);
		}
		
		
		/*Fire it*/
		if (_canShoot && playerState != LState.STATE_ATTACK && playerState != LState.STATE_ATTACK_SKILL)
		{
			if(_target)
			{
				ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
			}
			else
			{
				GetTarget(16f);
			}
			ChangeState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_NEXT);
		}
	}

	/// <summary>
	/// Long-hand version. The backward band stops short of 180 degrees, and a sideways move with x
	/// equal to zero counts as right.
	/// </summary>
	private void MonitorHandLong()
	{
		if (HitPoint <= 0 && playerState != LState.STATE_DIE_L)
		{
			ChangeState(LState.STATE_DIE_L, LAction.ACTION_DIE);
		}
		
		/*Fire Move*/
		if (movement.sqrMagnitude > 0 && _canShoot && playerState == LState.STATE_SHOOT)
		{
			this._canMove = true;
			movement *= shootspeed;
			if(_target)
			{
				ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
			}
			if(Vector3.Angle(movement, ThisTransform.forward) >= 0 && Vector3.Angle(movement, ThisTransform.forward) < 45)
			{
				if (playerAction != LAction.ACTION_MOVESHOOT_FORWARDSHOOT)
				{
					playerAction = LAction.ACTION_MOVESHOOT_FORWARDSHOOT;
				}
			}
			else if(Vector3.Angle(movement, ThisTransform.forward) >= 135 && Vector3.Angle(movement, ThisTransform.forward) < 180)
			{
				if (playerAction != LAction.ACTION_MOVESHOOT_BACKMOVESHOOT)
				{
					playerAction = LAction.ACTION_MOVESHOOT_BACKMOVESHOOT;
				}
			}
			else if(Vector3.Angle(movement, ThisTransform.forward) >= 45 && Vector3.Angle(movement, ThisTransform.forward) < 135)
			{
				if(movement.x < 0)
				{
					if (playerAction != LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT)
					{
						playerAction = LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT;
					}
				}
				else
				{
					if (playerAction != LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT)
					{
						playerAction = LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT;
					}
				}
			}
		}
		else if (movement.sqrMagnitude > 0 && _canMove && playerState != LState.STATE_SHOOT)
		{
			movement *= speed;
			ChangeState(LState.STATE_RUN_L, LAction.ACTION_RUN);
		}
		
		
		/*Fire it*/
		if (_canShoot && playerState != LState.STATE_ATTACK_L && playerState != LState.STATE_ATTACK_L_SKILL)
		{
			if(_target)
			{
				ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
			}
			else
			{
				GetTarget(16f);
			}
			ChangeState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_NEXT);
		}
	}

	/// <summary>
	/// Double-hand version, with the same bands as the long hand.
	/// </summary>
	private void MonitorHandDouble()
	{
		if (HitPoint <= 0 && playerState != LState.STATE_DIE_D)
		{
			ChangeState(LState.STATE_DIE_D, LAction.ACTION_DIE);
		}
		/*Fire Move*/
		if (movement.sqrMagnitude > 0 && _canShoot && playerState == LState.STATE_SHOOT)
		{
			this._canMove = true;
			movement *= shootspeed;
			if(_target)
			{
				ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
			}
			if(Vector3.Angle(movement, ThisTransform.forward) >= 0 && Vector3.Angle(movement, ThisTransform.forward) < 45)
			{
				if (playerAction != LAction.ACTION_MOVESHOOT_FORWARDSHOOT)
				{
					playerAction = LAction.ACTION_MOVESHOOT_FORWARDSHOOT;
				}
			}
			else if(Vector3.Angle(movement, ThisTransform.forward) >= 135 && Vector3.Angle(movement, ThisTransform.forward) < 180)
			{
				if (playerAction != LAction.ACTION_MOVESHOOT_BACKMOVESHOOT)
				{
					playerAction = LAction.ACTION_MOVESHOOT_BACKMOVESHOOT;
				}
			}
			else if(Vector3.Angle(movement, ThisTransform.forward) >= 45 && Vector3.Angle(movement, ThisTransform.forward) < 135)
			{
				if(movement.x < 0)
				{
					if (playerAction != LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT)
					{
						playerAction = LAction.ACTION_MOVESHOOT_LEFTMOVESHOOT;
					}
				}
				else
				{
					if (playerAction != LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT)
					{
						playerAction = LAction.ACTION_MOVESHOOT_RIGHTMOVESHOOT;
					}
				}
			}
		}
		else if (movement.sqrMagnitude > 0 && _canMove && playerState != LState.STATE_SHOOT)
		{
			movement *= speed;
			ChangeState(LState.STATE_RUN_D, LAction.ACTION_RUN);
		}
		
		
		/*Fire it*/
		if (_canShoot && playerState != LState.STATE_ATTACK_D && playerState != LState.STATE_ATTACK_D_SKILL)
		{
			if(_target)
			{
				ThisTransform.LookAt(new Vector3(_target.position.x, ThisTransform.position.y, _target.position.z));
			}
			else
			{
				GetTarget(16f);
			}
			ChangeState(LState.STATE_SHOOT, LAction.ACTION_SHOOT_NEXT);
		}
	}
	
	/// <summary>
	/// Polls the sword charge flag. When free to attack, it starts SKILL_1 and marks ControlManager
	/// as charging. If the flag is still set when the chain reaches 1M or 1_2M, it releases the
	/// matching charge, removes its effect and clears the flag.
	/// </summary>
	private void MonitorSwordChargeSkill()
	{
		if(_swordSkill1ispress)
		{
			if(_canAttack)
			{
				ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1);
				ControlManager.Instance().isInCharge = true;
			}
			else if(playerAction == LAction.ACTION_SKILL_1M)
			{
				Destroy(skill1_1PEffect);
				ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_1N1);
				ControlManager.Instance().isInCharge = false;
				_swordSkill1ispress = false;
			}
			else if(playerAction == LAction.ACTION_SKILL_1_2M)
			{
				Destroy(skill1_2PEffect);
				ChangeState(LState.STATE_ATTACK_SKILL, LAction.ACTION_SKILL_1_2N);
				ControlManager.Instance().isInCharge = false;
				_swordSkill1ispress = false;
			}
		}
	}
	
	/// <summary>
	/// Long-hand counterpart: the effect is removed after a 0.1 s delay, and SKILL_1_1N is the
	/// first release.
	/// </summary>
	private void MonitorLongChargeSkill()
	{
		if(_longSkill1ispress)
		{
			if(_canAttack)
			{
				ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1);
				ControlManager.Instance().isInCharge = true;
			}
			else if(playerAction == LAction.ACTION_SKILL_1M)
			{
				Destroy(skill1_1PEffect, 0.1f);
				ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1_1N);
				ControlManager.Instance().isInCharge = false;
				_longSkill1ispress = false;
			}
			else if(playerAction == LAction.ACTION_SKILL_1_2M)
			{
				Destroy(skill1_2PEffect, 0.1f);
				ChangeState(LState.STATE_ATTACK_L_SKILL, LAction.ACTION_SKILL_1_2N);
				ControlManager.Instance().isInCharge = false;
				_longSkill1ispress = false;
			}
		}
	}
	
	/* Create Gun Weapon And Equipment Added To Player*/
	void LoadWeapon()
	{
		// Gun: type 1 with a non-default name hides the built-in gun and spawns a left and a right
		// model under the hand nodes; type 2 spawns one gun under the left hand. Weapon: a true
		// result from WeaponSwitch ends the method and keeps the scene weapon. Otherwise the
		// current node is hidden and a model from Resources replaces it, with two models for type
		// 3.
		weaponType = ShopData.Instance.GetWeaponTypeInHand(out weaponInHandName);
		gunType = ShopData.Instance.GetGunTypeInHand(out gunInHandName);
		
		/*Load Gun*/
		if (gunType == 1)
		{
			if (!ShopInit.IsDefaultGun(gunInHandName))
			{
				_gunNode.active =false;
				
				// left
				GameObject go = Instantiate(Resources.Load("Gun/" + gunInHandName + "_left")) as GameObject;
				go.transform.parent = lefthandGun;
				go.transform.localScale = new Vector3(1, 1, 1);
				go.transform.localPosition = Vector3.zero;
				// Both paired gun models get this same local rotation.
				go.transform.localRotation = Quaternion.Euler(0, 180, 180);
				MyLeftGun = go.GetComponent<OpenFire>();
				
				GameObject go2 = Instantiate(Resources.Load("Gun/" + gunInHandName)) as GameObject;
				go2.transform.parent = righthandGun;
				go2.transform.localScale = new Vector3(1, 1, 1);
				go2.transform.localPosition = Vector3.zero;
				go2.transform.localRotation = Quaternion.Euler(0, 180, 180);
				MyGun = go2.GetComponent<OpenFire>();
			}
		}
		else if (gunType == 2)
		{
			_gunNode.active = false;
			GameObject newGunGo = Instantiate(Resources.Load("Gun/" + gunInHandName)) as GameObject;
			newGunGo.transform.parent = lefthandGun;
			newGunGo.transform.localScale = new Vector3(1, 1, 1);
			newGunGo.transform.localPosition = Vector3.zero;
			newGunGo.transform.localRotation = Quaternion.identity;

			MyGun = newGunGo.GetComponent<OpenFire>();
		}
		
		/*Load Weapon*/
		switch (weaponType)
		{
		case 1:
			if (WeaponSwitch(true))//如果是拿全套 不需要重新进行武器生成
			{
				return;
			}

			// Clear Weapon Node Object First.
			_weaponNode.gameObject.SetActive(false);
				
			GameObject go = Instantiate(Resources.Load("Weapon/" + weaponInHandName)) as GameObject;
			go.transform.parent = weaponParent;
			go.transform.localScale = new Vector3(1, 1, 1);
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			_weaponNode = go.transform;
			break;
		case 2:
			if (WeaponSwitch(true))//如果是拿全套 不需要重新进行武器生成
			{
				return;
			}

			_weaponNode.gameObject.SetActive(false);
			
			GameObject go2 = Instantiate(Resources.Load("Weapon/" + weaponInHandName)) as GameObject;
			go2.transform.parent = weaponParent;
			go2.transform.localScale = new Vector3(1, 1, 1);
			go2.transform.localPosition = Vector3.zero;
			go2.transform.localRotation = Quaternion.identity;
			_weaponNode = go2.transform;
			break;
		case 3:
			if (WeaponSwitch(true))//如果是拿全套 不需要重新进行武器生成
			{
				return;
			}

			_weaponNode.gameObject.SetActive(false);
				
			GameObject go3 = Instantiate(Resources.Load("Weapon/" + weaponInHandName + "_left")) as GameObject;
			// The left model goes beside blade2 and the right model beside blade, so the spawned
			// meshes sit where the scene blades are.
			go3.transform.parent = blade2.transform.parent;
			go3.transform.localScale = new Vector3(1, 1, 1);
			go3.transform.localPosition = Vector3.zero;
			go3.transform.localRotation = Quaternion.identity;
			_weaponNode = go3.transform;

			if(_weaponNode2 != null)
			{
				_weaponNode2.gameObject.SetActive(false);
			}
			
			GameObject go4 = Instantiate(Resources.Load("Weapon/" + weaponInHandName)) as GameObject;
			go4.transform.parent = blade.transform.parent;
			go4.transform.localScale = new Vector3(1, 1, 1);
			go4.transform.localPosition = Vector3.zero;
			go4.transform.localRotation = Quaternion.identity;
			_weaponNode2 = go4.transform;

			_weaponNode2.gameObject.SetActive(true);
			break;
			default:
			break;
		}
		// Any weaponType other than 1 to 3 just shows the existing node.
		_weaponNode.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows or hides the weapon models, plus the extra effects for the three named weapons. The
	/// return value tells LoadWeapon to keep the scene weapon; ChangeState ignores it.
	/// </summary>
	private bool WeaponSwitch(bool show)
	{
		bool isShowFeng = (weaponInHandName == "Hunter's Blade" || 
			weaponInHandName == "Hunter's Glove" ||
		                   weaponInHandName == "Hunter's Sword");

		_weaponNode.active = show;

		if(_weaponNode2)
		{
			_weaponNode2.active = show;
		}
		if(isShowFeng)
		{
			if(quantao_fx1 != null)
			{
				quantao_fx1.SetActive(show);
			}
			if(quantao_fx2 != null)
			{
				quantao_fx2.SetActive(show);
			}
		}
		return isShowFeng;
	}

	/// <summary>
	/// Deactivates rather than destroys, so StartAttack can reuse the instance.
	/// </summary>
	private IEnumerator HideEffect(GameObject target, float existTime)
	{
		yield return new WaitForSeconds(existTime);
		target.SetActive(false);
	}
}
