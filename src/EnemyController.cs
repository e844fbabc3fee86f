/*
 * Runs one pooled enemy from spawn to return. Start sets up its birth effect, type-based scale and
 * texture, health bar, arrow and weapons. Collisions travel through ReceiveAttack and OnHurt (or
 * OnHurtRegion directly) into HandleDamage, which lowers HitPoint, updates the bar, chooses a
 * reaction through ChangeState and finishes with PlayHitEffect. Animation events StartAttack and
 * StopAttack switch the weapon layers while a swing is live. ReturnToPool undoes the type scaling
 * and hands the object back to SceneManager, and OnDied and OnDestroy keep the scene's live enemy
 * count in step. Start must run before any hit or state change, because it fetches the agent,
 * managers and weapons those paths use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyController : IObjectEW, IAnimationEventReceiver
{
    //----------------------------------------
    //动作名称
    //----------------------------------------
    protected const string ACTION_BIRTH = "idle";
    /// <summary>
    /// Clip names passed to SetAni; the same string is also the key handed to
    /// soundEffect.PlaySound, so each name chooses both an animation and a sound. ACTION_BIRTH
    /// reuses the idle clip name.
    /// </summary>
    protected const string ACTION_IDLE = "idle";
    protected const string ACTION_RUN = "run";
    protected const string ACTION_HURT = "hurt";
    protected const string ACTION_DIE = "die";
    protected const string ACTION_KNOCK = "knock_back";
    protected const string ACTION_THROW_BACK = "throw_back";

	/// <summary>
	/// Inspector prefabs for hit effects. Each has a private cached instance below that
	/// PlayHitEffect creates on the first matching hit and re-activates on later ones.
	/// </summary>
	public GameObject _swordHit;
	public GameObject _longHit;
	public GameObject _long_skill4Hit;
	public GameObject _doubleHit;
	public GameObject LaserCastBulletHit;
	public GameObject FireRayBulletHit;
	public GameObject ThunderBoltBulletHit;
	public GameObject PunisherBulletHit;
	public GameObject OutsiderBulletHit;
	public GameObject IceSoulBulletHit;
	public GameObject DeathPenaltyBulletHit;
	public GameObject CouquerorBulletHit;
	public GameObject PeacemakerBulletHit;
	public GameObject MaxRayBulletHit;
	/// <summary>
	/// Cached effect instances; they stay null until the first hit of their effect type.
	/// </summary>
	private GameObject swordHit;
	private GameObject longHit;
	private GameObject doubleHit;

	private GameObject _LaserCastBulletHit;
	private GameObject _FireRayBulletHit;
	private GameObject _ThunderBoltBulletHit;
	private GameObject _PunisherBulletHit;
	private GameObject _OutsiderBulletHit;
	private GameObject _IceSoulBulletHit;
	private GameObject _DeathPenaltyBulletHit;
	private GameObject _CouquerorBulletHit;
	private GameObject _PeacemakerBulletHit;
	private GameObject _MaxRayBulletHit;


	private GameObject sword_skill1Hit;
	private GameObject sword_skill2Hit;
	private GameObject sword_skill4Hit;
	private GameObject sword_skill5Hit;

	private GameObject long_skill1Hit;
	private GameObject long_skill2Hit;
	private GameObject long_skill4Hit;
	private GameObject long_skill5Hit;

	private GameObject double_skill1Hit;
	private GameObject double_skill2Hit;
	private GameObject double_skill4Hit;
	private GameObject double_skill5Hit;

    /// <summary>
    /// Used by SetAni and AniIsPlaying with no null check, so it must be assigned before any state
    /// change.
    /// </summary>
    public Animation _animationTarget;

	public EnemyStatic.EnemyType _myType;
	public EnemyStatic.EnemyOtherType _myOtherType;

    //----------------------------
    //怪物类型
    //----------------------------
	public EnemyStatic.AttackType _myAttackType;
	public EnemyStatic.SkillType _mySkillType;
	public EnemyStatic.WeaponType _myWeaponType;
   
    //------------------------
    //武器挂点
    //------------------------
	protected GameObject _modelRightHandInstance;
	/// <summary>
	/// Set only in Start, and only for SINGLE (right) or DOUBLE (both) weapon types. The attack
	/// toggles test these before touching _weapon or _weaponLeft.
	/// </summary>
	protected GameObject _modelLeftHandInstance;
	//-------------------------
	//武器相关
	//-------------------------
	protected WeaponBase _weapon;
	/// <summary>
	/// Right- and left-hand weapons found under the "blade" and "bladeleft" nodes; both stay null
	/// for any other weapon type.
	/// </summary>
	protected WeaponBase _weaponLeft;
    /// <summary>
    /// Spawned on DIE with probability CoinPosi; the drop's coin count is set from CoinNum.
    /// </summary>
    public GameObject _dropPrefab;
	public Transform cibaoqiuGuadian;

	//怪物属性
	public int damage;
	/// <summary>
	/// exp is granted to the player on DIE unless it is zero; damage above is copied into each
	/// weapon's Damage in Start.
	/// </summary>
	public int exp;
	public int CoinNum;
	/// <summary>
	/// Compared against Random.value, which lies in 0..1. For example, 0.25 drops on roughly one
	/// death in four, 0 or below never drops, and values above 1 always drop.
	/// </summary>
	public float CoinPosi;

	/// <summary>
	/// Raised by StartAttack and cleared by StopAttack and by HitTaget when the player is hit.
	/// </summary>
	private bool _isInAttacking = false;
	/// <summary>
	/// While hasHUDUN is true, HandleDamage deals only 1% of weapon damage (50 damage removes 0.5
	/// HP). hitHUDUN counts bullet-tagged hits; the fifth one clears the flag and resets the count.
	/// </summary>
	public bool hasHUDUN;
	public int hitHUDUN;
    /// <summary>
    /// Reads and writes the right-hand weapon's _damage, so it only works after Start has assigned
    /// _weapon.
    /// </summary>
    public float Damage
    {
        get { return _weapon._damage; }
        set { _weapon._damage = value; }
    }

    public bool IsInAttacking
    {
        get
        {
            return _isInAttacking;
        }
    }

    /// <summary>
    /// Writing _hitPoint directly skips the clamp; HandleDamage and others go through HitPoint.
    /// </summary>
    public float _hitPoint = 5.0f;
    public float _hitPointMax = 5.0f;
    /// <summary>
    /// The setter clamps to 0.._hitPointMax. With max 5 and 2 HP left, subtracting 3 gives -1,
    /// which is stored as 0; adding 10 to 2 stores 5.
    /// </summary>
    public float HitPoint
    {
        get { return _hitPoint; }
        set
        {
            _hitPoint = value;
            if (_hitPoint > _hitPointMax)
            {
                _hitPoint = _hitPointMax;
            }
            else if (_hitPoint < 0)
            {
                _hitPoint = 0;
            }
        }
    }

	//是否允许动作切换过程中切换动作状态
	private bool _canChangeState = true;

	public float _attackDistance = 1.6f;
	public float _idleDistance = 8.0f;
	public float _skillDistance = 5.0f;
	
	/// <summary>
	/// SetTimerEvent fills _timeCounter and clears _isCounterDown; ChangeState chooses the delays.
	/// </summary>
	protected bool _isCounterDown = true;
	protected float _timeCounter = 0.0f;
    protected float _fadeinTime = 1.0f;

	/// <summary>
	/// Fetched in Start; every state except RUN stops it, and RUN resumes it.
	/// </summary>
	protected NavMeshAgent agent;
	protected SceneManager sceneManager;
	protected Combos com;
	protected PlayerLogicManager _player;
	protected Transform playerTransorm;
	public Transform _offset;
	protected float _offsetDistance;

	/// <summary>
	/// Blood bar variant passed to BloodBarManager.GetBloodBar: 0 for NORMAL, 1 for JUNIOR, 2 for
	/// BOSS.
	/// </summary>
	protected int bloodBarId;
	private GameObject _bloodBarPrefab;
	EZBloodBar bloodBar;
	Arrow arrow;

	/// <summary>
	/// After SetFlash this holds the material colour from before the flash, not the flash colour.
	/// </summary>
	protected Color _flashColor;
	protected Color _hurtColor = new Color(255f, 0f, 0f);
    protected Material _onHurtMaterial;
	
	protected GameObject special;
    protected Vector3 _enemymovement = Vector3.zero;

    protected string _enemyAction;

    /// <summary>
    /// Overwritten from the attacker's _backXISHU whenever a hit leads to KNOCK_BACK.
    /// </summary>
    protected float _knockbackXISHU = 1.0f;
    protected float _throwbackXISHU = 1.0f;

    protected int _targetLengthSqrt = 400;

    /// <summary>
    /// Starts at -1. SetFlash ignores new flashes while this is above zero.
    /// </summary>
    protected float _flashTime = -1;

	public GameObject enemyBirthEffect;

	public GameObject bossBirthEffect;
	public Texture arrowUp;
	protected GameObject bar;

    protected SoundEffect soundEffect;

    protected EnemyStatic.EState _enemyState;

    protected CharacterController _character;

    /// <summary>
    /// Only sword hit instances are added to this list.
    /// </summary>
    protected List<GameObject> effects = new List<GameObject>();

    /// <summary>
    /// Every collision is forwarded to ReceiveAttack, which filters it.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        ReceiveAttack(collision);
    }
    public void OnCollisionStay(Collision collision)
    {
    }
    /// <summary>
    /// Only colliders carrying an Attacker that accepts this object's ObjectType go on to OnHurt,
    /// with the attacker's own hurt type.
    /// </summary>
    public void ReceiveAttack(Collision collision)
    {
        Attacker attacker = collision.gameObject.GetComponent<Attacker>();
       
          
        if (attacker != null && attacker.CanCollisionWith(ObjectType))
        {
            OnHurt(attacker, attacker._hurtType,collision);
        }
    }

	/// <summary>
	/// Scans every active descendant returned by GetComponentsInChildren and returns the first one
	/// whose name matches, skipping the root even when its own name matches. It returns null for a
	/// null root or when no descendant matches.
	/// </summary>
	public GameObject GetNode(string nodeName,GameObject rootNode)
	{
		if (rootNode == null)
		{
			return null;
		}
		
		Transform[] childTrans = rootNode.GetComponentsInChildren<Transform>();
		foreach(Transform child in childTrans)
		{
			if (child.gameObject != rootNode && child.gameObject.name == nodeName) 
			{
				return child.gameObject;
			}
		}
		return null;	
	}
	
	/// <summary>
	/// Same search rooted at this enemy's own GameObject.
	/// </summary>
	public GameObject GetNode(string nodeName)
	{
		return GetNode(nodeName, gameObject);
	}
	//开始攻击
	public void StartAttack (string param)
	{
		// Called from an animation event; the parameter is ignored.
		_isInAttacking = true;
		StartAttackCollision ();

	}
	//动画调用
	public void StartAttackCollision ()
	{
		// Layer 11 is set while a swing is live, and StopAttack restores 12. Each hand is guarded
		// by its node field, so an enemy with no weapon skips this.
		if (_modelRightHandInstance) {
			_weapon.WeaponLayer = 11;
		}
		if (_modelLeftHandInstance) {
			_weaponLeft.WeaponLayer = 11;
		}
	}

	//播放特效	
	public virtual void StartSkill (string param)
	{
	
	}

	//动画调用
	public void CanAttack (string param)
	{
	}
	//结束攻击
	public void StopAttack (string param)
	{
		// StopAttackCollision calls this with null, so every state change that disarms also clears
		// _isInAttacking.
		_isInAttacking = false;
		
		if (_modelRightHandInstance) {
			_weapon.WeaponLayer = 12;
		}
		if (_modelLeftHandInstance) {
			_weaponLeft.WeaponLayer = 12;
		}
	}
	
	public void StartPlaySFX (string param)
	{
	}

    /// <summary>
    /// Stores a delay and marks the counter as not counting down.
    /// </summary>
    private void SetTimerEvent(float timeLen)
    {
        _timeCounter = timeLen;
        _isCounterDown = false;
    }
	// Use this for initialization
	public void Start ()
	{
		// Awake is called first, so whatever it prepares exists before the manager and component
		// lookups below.
		Awake ();
		sceneManager = SceneManager.Instance ();
		com = Combos.Instance ();
		agent = gameObject.GetComponent<NavMeshAgent> ();
        _character = (CharacterController)GetComponent(typeof(CharacterController));

        // An enemy spawned on the ground is held still until a RUN state resumes the agent.
        if (_character.isGrounded)
        {
            agent.Stop(true);
        }

        _player = PlayerLogicManager.Instance();
        playerTransorm = _player.ThisTransform;
        SetTimerEvent(0.3f);
        // The last child renderer tagged "OnHurt" wins. Its material becomes the target for
        // flashes, shader swaps and the variant textures chosen below.
        Renderer[] rds = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rds)
        {
            if (r.transform.tag == "OnHurt")
            {
                _onHurtMaterial = r.material;
            }
        }
        
        soundEffect = GetComponent<SoundEffect>();
		// The enemy type sets the blood bar variant, the birth effect, the scale and, for some
		// clone names and variants, a replacement texture.
		switch (_myType) {
		case EnemyStatic.EnemyType.NORMAL:
			bloodBarId = 0;
			if (enemyBirthEffect != null)
			{				
				// Birth effects are parented, snapped to the enemy's origin and destroyed after 3
				// seconds.
				GameObject birthEffect = Instantiate(enemyBirthEffect, ThisTransform.position, enemyBirthEffect.transform.rotation) as GameObject;
				birthEffect.transform.parent = ThisTransform;
				birthEffect.transform.localPosition = Vector3.zero;
				Destroy(birthEffect, 3.0f);
			}

			// Textures are chosen by exact clone name combined with _myOtherType; any other
			// pairing keeps the model's own texture.
			if(ThisTransform.name=="huangyuanliulangzhe(Clone)"&&_myOtherType==EnemyStatic.EnemyOtherType.TWO){
				_onHurtMaterial.mainTexture = Resources.Load("hudunhuangyuanliulangzhe") as Texture;
			}
			else if(ThisTransform.name=="huangyuanliulangzhe(Clone)"&&_myOtherType==EnemyStatic.EnemyOtherType.THREE){
				_onHurtMaterial.mainTexture = Resources.Load("zuandihuangyuanliulangzhe") as Texture;
			}
			else if(ThisTransform.name=="baozoushou(Clone)"&&_myOtherType==EnemyStatic.EnemyOtherType.TWO){
				_onHurtMaterial.mainTexture = Resources.Load("fenggoubaozoushou") as Texture;
			}
			else if(ThisTransform.name=="duyeshou(Clone)"&&_myOtherType==EnemyStatic.EnemyOtherType.THREE){
				_onHurtMaterial.mainTexture = Resources.Load("tuhuoduyeshou") as Texture;
			}
            break;
		case EnemyStatic.EnemyType.JUNIOR:            
			bloodBarId = 1;
            // Undone in ReturnToPool by 0.769230, about 1/1.3: 1.0 becomes 1.3 here and about 1.0
            // again on return.
            ThisTransform.localScale *= 1.3f;
			// The 20-unit downward spawn offset is overwritten two lines later when localPosition
			// is set to zero.
			GameObject birthEffect1 = Instantiate(enemyBirthEffect, ThisTransform.position+new Vector3(0, -20, 0), Quaternion.identity) as GameObject;
			birthEffect1.transform.parent = ThisTransform;
			birthEffect1.transform.localPosition = Vector3.zero;
			Destroy(birthEffect1, 3.0f);

			if(ThisTransform.name=="baozoushou(Clone)"){
				_onHurtMaterial.mainTexture = Resources.Load("jingyingbaozoushou") as Texture;
			}
			else if(ThisTransform.name=="bingdongshouhujushou(Clone)"){
				_onHurtMaterial.mainTexture = Resources.Load("jingyingbingdongshouhujushou") as Texture;
			}
			break;
		case EnemyStatic.EnemyType.BOSS:            
			bloodBarId = 2;
			GameObject birthEffect2 = Instantiate(bossBirthEffect, ThisTransform.position, Quaternion.identity) as GameObject;
			birthEffect2.transform.parent = ThisTransform;
			birthEffect2.transform.localPosition = Vector3.zero;
			Destroy(birthEffect2, 3.0f);
            // ChangeState below records the state again; setting it here makes it BIRTH even if
            // the change is refused.
            _enemyState = EnemyStatic.EState.BIRTH;
            // Doubled here and halved again in ReturnToPool.
            ThisTransform.localScale *= 2.0f;
            if (ThisTransform.name == "bingjiachong(Clone)")
			{
                _onHurtMaterial.mainTexture = Resources.Load("bossbingjiachong") as Texture;
            }
            else if (ThisTransform.name == "bingyichong(Clone)")
			{
                _onHurtMaterial.mainTexture = Resources.Load("bossbingyichong") as Texture;
            }
			else if(ThisTransform.name=="duyeshou(Clone)"&&_myOtherType==EnemyStatic.EnemyOtherType.THREE){
				_onHurtMaterial.mainTexture = Resources.Load("tuhuoduyeshou") as Texture;
			}
			else if(ThisTransform.name=="huangyuanliulangzhe(Clone)"&&_myOtherType==EnemyStatic.EnemyOtherType.TWO){
				_onHurtMaterial.mainTexture = Resources.Load("hudunhuangyuanliulangzhe") as Texture;
			}
			// The camera pivot is pointed at the boss; nothing in this class points it back.
			GameObject pivot = GameObject.Find("CameraPivot");
			pivot.GetComponent<FollowTransform>().targetTransform = transform;
			// Forced, so the "birth" clip restarts from time 0 even if it is already playing.
			ChangeState(EnemyStatic.EState.BIRTH, "birth");
			break;
		default:
			break;
		
		}

        // A bar is created only when the manager has a prefab for this id and the enemy has a
        // "bloodBarPos" child. The bar is anchored there and starts full.
        _bloodBarPrefab = BloodBarManager.Instance.GetBloodBar(bloodBarId);
		if (_bloodBarPrefab != null)
		{
			Transform pos = ThisTransform.FindChild("bloodBarPos");
			if (pos != null)
			{
				bar = Instantiate(_bloodBarPrefab) as GameObject;                
				bloodBar = bar.GetComponent<EZBloodBar>();                
                bloodBar.Anchor = pos;                
                bloodBar.setValue(1f);
			}
		}
		// An arrow is created only when ArrowManager provides a prefab; it is given this enemy and
		// the player's transform.
		GameObject arrowUp=ArrowManager.Instance.arrowUp;
		if(arrowUp!=null)
		{
			GameObject arrows= Instantiate(arrowUp) as GameObject;
			arrow=arrows.GetComponent<Arrow>();
			arrow.Self=gameObject.transform;
			arrow.Player=playerTransorm;
		}

		// Any weapon type other than SINGLE or DOUBLE leaves both weapons null.
		if (_myWeaponType == EnemyStatic.WeaponType.SINGLE) {
			_modelRightHandInstance = GetNode("blade");
            WeaponBase weapon = _modelRightHandInstance.GetComponent<WeaponBase>();
			weapon.Owner = gameObject.GetComponent<EnemyController>();
            _weapon = weapon;
			_weapon.Damage = damage;
		} else if (_myWeaponType == EnemyStatic.WeaponType.DOUBLE) {
			_modelRightHandInstance = GetNode("blade");
            WeaponBase weapon = _modelRightHandInstance.GetComponent<WeaponBase>();
			weapon.Owner = gameObject.GetComponent<EnemyController>();
            _weapon = weapon;
			_weapon.Damage = damage;

			_modelLeftHandInstance = GetNode("bladeleft");
            WeaponBase weaponL = _modelLeftHandInstance.GetComponent<WeaponBase>();
			weaponL.Owner = gameObject.GetComponent<EnemyController>();
            _weaponLeft = weaponL; 
			_weaponLeft.Damage = damage;
		}
	}

    /// <summary>
    /// A kill is recorded only when HP has reached 0, but the live count drops every time. When the
    /// count reaches 0 the scene's numbers are reset, and the bar and arrow are dismissed.
    /// </summary>
    private void OnDied()
    {
        if (_hitPoint <= 0)
        {
			// Pre-increment, so the saved total already includes this kill.
			ShopData.Instance.SaveKilledEmeny(++SceneManager.EnemyKillCount);
        }
		sceneManager._curentEnemyCount--;
        if (sceneManager._curentEnemyCount == 0)
        {
            sceneManager.resetNumbers();
        } 
        if (bloodBar != null)
        {
            bloodBar.Dismiss();
        }
		if(arrow!=null)
		{
			arrow.Dismiss();
		}
    }

    private void OnDestroy()
    {
        _player = null;

		// This lowers the live enemy count with no hit point check, unlike OnDied, and counts no
		// kill. An enemy already back in the pool was counted off there by ReturnToPool.
		if (gameObject.activeSelf)
		{
			sceneManager._curentEnemyCount--;
			if (sceneManager._curentEnemyCount == 0)
			{
				sceneManager.resetNumbers();
			}
		}
		if (bloodBar != null)
		{
			bloodBar.Dismiss();
		}
		if (arrow!=null)
		{
			arrow.Dismiss();
		}
    }

    /// <summary>
    /// Returns at once after DIE, because DIE clears _canChangeState until ReturnToPool sets it
    /// again. The chosen state is recorded at the end even when SKILL or ATTACK played nothing
    /// because the player could not be hurt.
    /// </summary>
    public void ChangeState(EnemyStatic.EState state, string action)
    {
        if (!_canChangeState)
        {
            return;
        }
		switch (state)
		{
		case EnemyStatic.EState.BIRTH:
			SetAni(action, true);
			break;
		case EnemyStatic.EState.DIE:
			// Reached from outside this file only; no path in HandleDamage enters DIE.
			agent.Stop(true);
			
			if(exp!=0)
				PlayerLogicManager.Instance().UsePropertyExp(exp);
			//Drop
			if(_dropPrefab != null && Random.value < CoinPosi)
			{
				
				// The drop spawns 1 unit above the enemy with the enemy's rotation.
				GameObject drop = Instantiate(_dropPrefab, ThisTransform.position + new Vector3(0, 1.0f, 0), ThisTransform.rotation) as GameObject;
				drop.GetComponent<AutoDrop>().tt.CoinNum = CoinNum;
			}
			// Locks further changes before the die animation starts, so a hit landing during the
			// death cannot switch the state.
			_canChangeState = false;
			StopAttackCollision();
			SetAni(action, false);
			break;
		// Acts only while the player is alive and hurtable. Turning to face the player is skipped
		// when both positions are equal, where the direction would be zero.
		case EnemyStatic.EState.SKILL:
			agent.Stop(true);
            if (_player.HitPoint > 0 && _player._canHurt)
            {
                SetTimerEvent(1.2f);
                if (_player.transform.position - ThisTransform.position != Vector3.zero)
                {
                    ThisTransform.forward = (_player.transform.position - ThisTransform.position).normalized;
                }
                
                SetAni(action, true);
                // _offsetDistance is the absolute z of _offset's local position; SKILL, KNOCK_BACK
                // and THROW_BACK all refresh it.
                _offsetDistance = Mathf.Abs(_offset.localPosition.z);
                

            }
			break;
		case EnemyStatic.EState.HURT:
			agent.Stop(true);
			SetAni(action, true);
			StopAttackCollision();
			break;
		case EnemyStatic.EState.KNOCK_BACK:
			agent.Stop(true);

			SetAni(action, true);
			StopAttackCollision(); 
			
            ThisTransform.forward = (_player.transform.position - ThisTransform.position).normalized;
			_offsetDistance = Mathf.Abs(_offset.localPosition.z);

           
			break;
		case EnemyStatic.EState.IDLE:
			agent.Stop(true);
            // The delay depends on the previous state, which is still in _enemyState because the
            // new one is written only at the end. It is 0.1 s after HURT, 1.6 s (boss) or 1.1 s
            // after ATTACK, and no new delay otherwise.
            if (_enemyState == EnemyStatic.EState.HURT)
            {
                SetTimerEvent(0.1f);
                
            }
            else if (_enemyState == EnemyStatic.EState.ATTACK)
            {
				if(_myType==EnemyStatic.EnemyType.BOSS){
					SetTimerEvent(1.6f);
				}else{
					SetTimerEvent(1.1f);
				}
            }
			SetAni(action, false);
			StopAttackCollision();

            break;
		case EnemyStatic.EState.RUN:
			// The only state that restarts the navigation agent.
			agent.Resume();
			StopAttackCollision();
			SetAni(action, false);
			break;
		case EnemyStatic.EState.ATTACK:
			agent.Stop(true);
            // Turns to face the player and restarts the attack clip only when the player can take
            // damage; otherwise the enemy just stands.
            if (_player.HitPoint > 0 && _player._canHurt)
            {
                ThisTransform.forward = (_player.transform.position - ThisTransform.position).normalized;
                
                SetAni(action, true);
            }
			
            
			break;
		case EnemyStatic.EState.THROW_BACK:
			agent.Stop(true);
			// Not forced, so a THROW_BACK clip that is already playing keeps running.
			SetAni(action, false);
			StopAttackCollision(); 
			_offsetDistance = Mathf.Abs(_offset.localPosition.z);
			break;
		default:
			break;
		}

		_enemyState = state;
	}

	/// <summary>
	/// Only sword attackers owned by the player count. Tagged bullets always deal damage, but other
	/// swords deal damage only while the player is mid-attack.
	/// </summary>
	public void OnHurt (Attacker attacker, Attacker.HurtType hurttype,Collision collision)
	{
        if (attacker.ObjectType == IObjectEW.OBJECT_TYPE_EW.OBJ_WEAPON_SWORD)
        {
            Sword myWeapon = attacker as Sword;

            if (myWeapon.Owner != null && myWeapon.Owner.ObjectType == IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER)
            {
                if (myWeapon.tag == "SkillBullt") {
					HandleDamage (attacker, hurttype,collision);
					return;
				}
				if (myWeapon.tag == "Bullt") {					
					HandleDamage (attacker, hurttype,collision);
					return;
				}
				PlayerLogicManager player = myWeapon.Owner as PlayerLogicManager;
                
                if (player.IsInAttacking)
                {
                    HandleDamage(attacker, hurttype,collision);
                }

                
            }
        }
	}
    /// <summary>
    /// Area hits skip the player's IsInAttacking check, pass no collision and use the weapon's own
    /// hurt type.
    /// </summary>
    public void OnHurtRegion(Attacker attacker)
    {
        if (attacker.ObjectType == IObjectEW.OBJECT_TYPE_EW.OBJ_WEAPON_SWORD)
        {
            Sword myWeapon = attacker as Sword;

            if (myWeapon.Owner != null && myWeapon.Owner.ObjectType == IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER)
            {
                HandleDamage(attacker, myWeapon._hurtType,null);

                

            }
        }
    }
	
    /// <summary>
    /// Hits are ignored once HP is 0. The steps run in order: notify the player and combo counter,
    /// subtract damage, handle the bullet and shield, flash, update the bar, react, then show the
    /// effect.
    /// </summary>
    public void HandleDamage(Attacker attacker, Attacker.HurtType hurttype,Collision collision)
	{
		if (HitPoint > 0 && attacker.ObjectType == IObjectEW.OBJECT_TYPE_EW.OBJ_WEAPON_SWORD) {
			
			Sword myWeapon = attacker as Sword;

			if (myWeapon.Owner != null && myWeapon.Owner.ObjectType == IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER) {
				
				PlayerLogicManager player = myWeapon.Owner as PlayerLogicManager;
				player.HitEnemy();
				com.ChangeCombos();
					// The shield takes precedence over the attack buff. With weapon damage 50: the
					// shield removes 0.5, the buff removes 100, and otherwise 50.
					if(hasHUDUN==true){
						HitPoint -= 0.01f * (myWeapon.Damage );
					}else if (player._hasAttackBuff)
                    {
                        HitPoint -= 2 * (myWeapon.Damage );
                    }else
                    {
                        HitPoint -= myWeapon.Damage;
                    }
				// Among bullet tags, "Bullt" deactivates the bullet's parent, "morenbullet"
				// destroys it and "BulltAnt" leaves it. All three count toward breaking the
				// shield.
				if(myWeapon.tag=="Bullt"||myWeapon.tag=="BulltAnt"||myWeapon.tag=="morenbullet"){
					if(myWeapon.tag=="Bullt"){
						myWeapon.transform.parent.gameObject.active=false;
					}
					if(myWeapon.tag=="morenbullet"){
						Destroy(myWeapon.transform.parent.gameObject);
					}
					if(hasHUDUN==true){
						hitHUDUN++;
						if(hitHUDUN>=5){
							hasHUDUN=false;
							hitHUDUN=0;
						}
					}
				}
                // Ignored if a flash is already running.
                SetFlash(_hurtColor, 0.2f);
				if (bloodBar!=null)
				{
					// The fill is the remaining fraction: with 3 of 5 HP it is 0.6.
					bloodBar.changeValue(_hitPoint/_hitPointMax);
				}

				// HURT and KNOCKBACK move only NORMAL enemies. POBATI knocks back any type, unless
				// the enemy is using a skill.
				switch (hurttype) {
				case Attacker.HurtType.HURT:
					if (_myType == EnemyStatic.EnemyType.NORMAL) {
						ChangeState (EnemyStatic.EState.HURT, ACTION_HURT);
					}
					break;
				case Attacker.HurtType.KNOCKBACK:
					if (_myType == EnemyStatic.EnemyType.NORMAL) {
                        _knockbackXISHU = attacker._backXISHU;
						ChangeState (EnemyStatic.EState.KNOCK_BACK, ACTION_KNOCK);
					}
					break;
				case Attacker.HurtType.POBATI:
                    if (_enemyState != EnemyStatic.EState.SKILL)
                    {
                        _knockbackXISHU = attacker._backXISHU;
                        ChangeState(EnemyStatic.EState.KNOCK_BACK, ACTION_KNOCK);
                    }
				 	break;
				default:
					break;
				}
                // The collision is passed along, but PlayHitEffect does not read it, so the null
                // from OnHurtRegion is harmless.
                PlayHitEffect(attacker._effectType, collision);
            }
        }
    }

	/// <summary>
	/// Each bullet and weapon case follows one pattern. If the prefab is set, an existing cached
	/// instance is re-shown; otherwise one is created one unit above the enemy, facing its forward
	/// and parented to it. In both paths HideIt hides it 0.4 s later. A destroyed cache counts as
	/// null in Unity's check and is rebuilt.
	/// </summary>
	public void PlayHitEffect (Attacker.EffectType effectType,Collision collision)
	{
		switch (effectType) 
		{
		case Attacker.EffectType.LaserCastBULLET_ATTACK:
			if (LaserCastBulletHit != null) {
				if (_LaserCastBulletHit) {
					_LaserCastBulletHit.SetActive(true);
					StartCoroutine (HideIt (_LaserCastBulletHit,0.4f));
				} else {
					_LaserCastBulletHit = Instantiate (LaserCastBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					_LaserCastBulletHit.transform.forward = ThisTransform.forward;
					_LaserCastBulletHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (_LaserCastBulletHit,0.4f));
				}
			}
			break;
		case Attacker.EffectType.FireRayBULLET_ATTACK:
			if (FireRayBulletHit != null) {
				if (_FireRayBulletHit) {
					_FireRayBulletHit.SetActive(true);
					StartCoroutine (HideIt (_FireRayBulletHit,0.4f));
				} else {
					_FireRayBulletHit = Instantiate (FireRayBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					_FireRayBulletHit.transform.forward = ThisTransform.forward;
					_FireRayBulletHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (_FireRayBulletHit,0.4f));
				}
			}
			break;
			case Attacker.EffectType.ThunderBoltBULLET_ATTACK:
			if (ThunderBoltBulletHit != null) {
				if (_ThunderBoltBulletHit) {
					_ThunderBoltBulletHit.SetActive(true);
					StartCoroutine (HideIt (_ThunderBoltBulletHit,0.4f));
				} else {
					_ThunderBoltBulletHit = Instantiate (ThunderBoltBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					_ThunderBoltBulletHit.transform.forward = ThisTransform.forward;
					_ThunderBoltBulletHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (_ThunderBoltBulletHit,0.4f));
				}
			}
			break;
			case Attacker.EffectType.PunisherBULLET_ATTACK:
			if (PunisherBulletHit != null) {
				if (_PunisherBulletHit) {
					_PunisherBulletHit.SetActive(true);
					StartCoroutine (HideIt (_PunisherBulletHit,0.4f));
				} else {
					_PunisherBulletHit = Instantiate (PunisherBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					_PunisherBulletHit.transform.forward = ThisTransform.forward;
					_PunisherBulletHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (_PunisherBulletHit,0.4f));
				}
			}
			break;
			case Attacker.EffectType.OutsiderBULLET_ATTACK:
			if (OutsiderBulletHit != null) {
				if (_OutsiderBulletHit) {
					_OutsiderBulletHit.SetActive(true);
					StartCoroutine (HideIt (_OutsiderBulletHit,0.4f));
				} else {
					_OutsiderBulletHit = Instantiate (OutsiderBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					_OutsiderBulletHit.transform.forward = ThisTransform.forward;
					_OutsiderBulletHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (_OutsiderBulletHit,0.4f));
				}
			}
			break;
			case Attacker.EffectType.IceSoulBULLET_ATTACK:
			if (IceSoulBulletHit != null) {
				if (_IceSoulBulletHit) {
					_IceSoulBulletHit.SetActive(true);
					StartCoroutine (HideIt (_IceSoulBulletHit,0.4f));
				} else {
					_IceSoulBulletHit = Instantiate (IceSoulBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					_IceSoulBulletHit.transform.forward = ThisTransform.forward;
					_IceSoulBulletHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (_IceSoulBulletHit,0.4f));
				}
			}
			break;
			case Attacker.EffectType.DeathPenaltyBULLET_ATTACK:
			if (DeathPenaltyBulletHit != null) {
				if (_DeathPenaltyBulletHit) {
					_DeathPenaltyBulletHit.SetActive(true);
					StartCoroutine (HideIt (_DeathPenaltyBulletHit,0.4f));
				} else {
					_DeathPenaltyBulletHit = Instantiate (DeathPenaltyBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					_DeathPenaltyBulletHit.transform.forward = ThisTransform.forward;
					_DeathPenaltyBulletHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (_DeathPenaltyBulletHit,0.4f));
				}
			}
			break;
			case Attacker.EffectType.CouquerorBULLET_ATTACK:
			if (CouquerorBulletHit != null) {
				if (_CouquerorBulletHit) {
					_CouquerorBulletHit.SetActive(true);
					StartCoroutine (HideIt (_CouquerorBulletHit,0.4f));
				} else {
					_CouquerorBulletHit = Instantiate (CouquerorBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					_CouquerorBulletHit.transform.forward = ThisTransform.forward;
					_CouquerorBulletHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (_CouquerorBulletHit,0.4f));
				}
			}
			break;
			case Attacker.EffectType.PeacemakerBULLET_ATTACK:
			if (PeacemakerBulletHit != null) {
				if (_PeacemakerBulletHit) {
					_PeacemakerBulletHit.SetActive(true);
					StartCoroutine (HideIt (_PeacemakerBulletHit,0.4f));
				} else {
					_PeacemakerBulletHit = Instantiate (PeacemakerBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					_PeacemakerBulletHit.transform.forward = ThisTransform.forward;
					_PeacemakerBulletHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (_PeacemakerBulletHit,0.4f));
				}
			}
			break;
			case Attacker.EffectType.MaxRayBULLET_ATTACK:
			if (MaxRayBulletHit != null) {
				if (_MaxRayBulletHit) {
					_MaxRayBulletHit.SetActive(true);
					StartCoroutine (HideIt (_MaxRayBulletHit,0.4f));
				} else {
					_MaxRayBulletHit = Instantiate (MaxRayBulletHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					_MaxRayBulletHit.transform.forward = ThisTransform.forward;
					_MaxRayBulletHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (_MaxRayBulletHit,0.4f));
				}
			}
			break;
		case Attacker.EffectType.SWORD_ATTACK:			
			if (_swordHit != null) {
				if (swordHit) {
					swordHit.SetActive(true);
					StartCoroutine (HideIt (swordHit,0.4f));
				} else {
					swordHit = Instantiate (_swordHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					swordHit.transform.forward = ThisTransform.forward;
					swordHit.transform.parent = ThisTransform;
                    effects.Add(swordHit);
					StartCoroutine (HideIt (swordHit,0.4f));
				}
			}
			break;
		case Attacker.EffectType.LONG_ATTACK:
			// During the player's fourth long skill, one special effect is attached to
			// cibaoqiuGuadian and never hidden here. Once it exists, later long hits fall through
			// to the ordinary long effect.
			if (_player.InLongSkill4 && special==null) {
				if (_long_skill4Hit != null) {
					special = Instantiate (_long_skill4Hit, cibaoqiuGuadian.position, Quaternion.identity) as GameObject;
						special.transform.parent = cibaoqiuGuadian;
						special.transform.localPosition = Vector3.zero;
				}
			} else if (_longHit != null) {
				if (longHit) {
					longHit.SetActive(true);
					StartCoroutine (HideIt (longHit,0.4f));
				} else {
					longHit = Instantiate (_longHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					longHit.transform.forward = ThisTransform.forward;
					longHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (longHit,0.4f));
				}
			}
			break;
		case Attacker.EffectType.LONG_SKILL4_ATTACK:			
			
			// This effect type shows nothing.
			break;
		case Attacker.EffectType.DOUBLE_ATTACK:	
			if (_doubleHit != null) {
				if (doubleHit) {
					doubleHit.SetActive(true);
					StartCoroutine (HideIt (doubleHit,0.4f));
				} else {
					doubleHit = Instantiate (_doubleHit, ThisTransform.position + ThisTransform.up, Quaternion.identity) as GameObject;
					doubleHit.transform.forward = ThisTransform.forward;
					doubleHit.transform.parent = ThisTransform;
					StartCoroutine (HideIt (doubleHit,0.4f));
				}
			}
			break;
        default:
            break;

		}
	}

	/// <summary>
	/// The run clip is always sped to 1.5. A forced call rewinds a clip that is already playing,
	/// while an unforced call leaves it running. An unknown clip name skips the animation but still
	/// reaches the sound step.
	/// </summary>
	public void SetAni (string action, bool force)
	{
		
		if (action == ACTION_RUN) {
			_animationTarget[ACTION_RUN].speed = 1.5f;
		}

		if (force) {
            if (_animationTarget[action])
            {
                if (!_animationTarget.IsPlaying(action))
                {
                    _animationTarget.Play(action);
                }
                else
                {
                    _animationTarget.Stop(action);
                    _animationTarget[action].time = 0.0f;
                    _animationTarget.Play(action);
                }
            }
			
        }
        else
        {
            if (_animationTarget[action])
            {
                if (!_animationTarget.IsPlaying(action))
                {
                    _animationTarget.Play(action);
                }
            }
        }


		// The sound plays on every call, even when the animation was not restarted. Only the die
		// sound of a non-boss "bingjiachong(Clone)" is skipped.
		if (soundEffect)
		{
			if (name == "bingjiachong(Clone)" && _myType!=EnemyStatic.EnemyType.BOSS && action == ACTION_DIE)
			{				
				return;
			}
			soundEffect.PlaySound(action);
		}
	}
	
	public bool AniIsPlaying (string action)
	{
        return _animationTarget.IsPlaying(action);
	}
	
	/// <summary>
	/// Disarms exactly like StopAttack, but only when the target is the player; other targets leave
	/// the weapon live.
	/// </summary>
	public void HitTaget (IObjectEW iobj)
	{
		//Hit any One.
		if (iobj.ObjectType == IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER) {
			_isInAttacking = false;
			if (_modelRightHandInstance) {
				_weapon.WeaponLayer = 12;
			}
			if (_modelLeftHandInstance) {
				_weaponLeft.WeaponLayer = 12;
			}
			
		}
        
	}
	
	public	void StopAttackCollision ()
	{
		StopAttack (null);
	}

    /// <summary>
    /// The flash colour is applied at once, and the material's previous colour is kept in
    /// _flashColor. Nothing in this class lowers _flashTime.
    /// </summary>
    public void SetFlash(Color flashColor, float flashTime)
    {
        if (_flashTime > 0)
        {
            return;
        }
        _flashColor = flashColor;
        _flashTime = flashTime;
        Color previousColor = _onHurtMaterial.GetColor("_Color");
        _onHurtMaterial.SetColor("_Color", _flashColor);
        _flashColor = previousColor;
    }

    /// <summary>
    /// If the OnHurt material has not been found yet, it is looked up the same way Start does
    /// before the shader and colour are applied.
    /// </summary>
    public void SetShader(Shader shader, Color color)
    {
        if (_onHurtMaterial != null)
        {
            _onHurtMaterial.shader = shader;
            _onHurtMaterial.SetColor("_Color", color);
        }
        else
        {
            Renderer[] rds = gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in rds)
            {
                if (r.transform.tag == "OnHurt")
                {
                    _onHurtMaterial = r.material;
                }
            }
            _onHurtMaterial.shader = shader;
            _onHurtMaterial.SetColor("_Color", color);
        }
    }

    /// <summary>
    /// OnDied runs first to update the count and dismiss the bar and arrow. The type scale is then
    /// reversed, the object is parked under the scene manager, unlocked, set to IDLE, deactivated
    /// and registered in the pool. Deactivating it makes OnDestroy skip a second decrement.
    /// </summary>
    public void ReturnToPool()
    {
        OnDied();
        if (_myType == EnemyStatic.EnemyType.BOSS)
        {
            transform.localScale *= 0.5f;
        }else if (_myType == EnemyStatic.EnemyType.JUNIOR)
        {
            // About 1/1.3, reversing the JUNIOR enlargement from Start.
            transform.localScale *= 0.769230f;
        }
        transform.parent = sceneManager.SceneManagerTransform;
        transform.localPosition = Vector3.zero;
        _canChangeState = true;
        _enemyState = EnemyStatic.EState.IDLE;
        transform.gameObject.active = false;
        sceneManager.AddEnemyInAllEnemys(this);
    }
	/// <summary>
	/// Hides the effect after Hidetime seconds. A hit arriving earlier starts another coroutine, so
	/// the first one may hide the effect early.
	/// </summary>
	private IEnumerator HideIt (GameObject target,float Hidetime)
	{
		yield return new WaitForSeconds (Hidetime);
		
		target.SetActive(false);
		
	}
}
