/*
 * Runs a spider enemy's state machine in two variants chosen by _myType. As a boss, from IDLE or
 * RUN it picks, in priority order, a minion summon (under half health, every 30 s), a two-part
 * attack (every 4 s), a jump to a marker (every 9 s) or a laugh (every 7 s), otherwise chasing or
 * attacking. On death the boss slows time, turns the camera to itself and explodes. A normal one
 * chases, sprints within 4 units, kills itself within 1 unit and explodes on death.
 */
using UnityEngine;

public class ZibaozhizuAction : EnemyController {

	private const string	ACTION_ATTACK = "attack";
	private const string	ACTION_SKILL1_01 = "laugh";
	private const string	ACTION_SKILL2_01 = "skill2_01";
	private const string 	ACTION_SKILL2_02 = "skill2_02";
	private const string	ACTION_SKILL3_01 = "skill3_01";
	private const string 	ACTION_SKILL3_02 = "skill3_02";
	private const string	ACTION_SKILL4_01 = "warningrun";
	private const string	ACTION_LAUGH = "laugh";

	/// <summary>
	/// These cooldowns count down to zero, are reset when their skill fires, and are reset again on
	/// death so a pooled copy starts fresh; the first summon comes no sooner than 30 seconds.
	/// </summary>
	private float _skillCounter=30f;
	private float _skill2Counter=4f;
	private float _skill3Counter=9f;
	private float _laughTime=7f;
	/// <summary>
	/// Death delays: 0.17 s to the boss warning marker or the normal explosion, 0.6 s to the boss
	/// explosion; each is then set far out so it fires once per death.
	/// </summary>
	private float zibaoTime=0.17f;
	private float zibaoTimeb=0.6f;
	/// <summary>
	/// Stays at 4 until the boss explosion sets it to 2, then counts down and returns to 4 below
	/// zero.
	/// </summary>
	private float zibaoTimec=4f;
	/// <summary>
	/// Set on the boss's first DIE frame and consumed on the next Update, so time slows and the
	/// camera turns only once.
	/// </summary>
	private bool canZIBAO=false;
	public GameObject tiaoqi, zibao, tiaoqizadi, zibaoputong, zibaoyujing,specalEnemy;
	private GameObject TiaoQI;
	public Transform spwanbomb;
	public GameObject skillEffect11;
	
	/// <summary>
	/// Four diagonal spawn offsets one unit out on x and z and 0.2 up, one for each summoned
	/// minion.
	/// </summary>
	private Vector3[] spwanV3 = new Vector3[]{new Vector3(1,0.2f,1),new Vector3(1,0.2f,-1),new Vector3(-1,0.2f,1),new Vector3(-1,0.2f,-1)};

	void Update () {
		if (!_character.isGrounded) {
			_enemymovement = Vector3.zero;
			// A fixed downward step of 9.8 times deltaTime each airborne frame, not an
			// accelerating fall.
			_enemymovement.y -= 9.8f*Time.deltaTime;
			_character.Move(_enemymovement);
		}
		// The DIE check makes this entry run only once per death.
		if (_hitPoint <= 0 && _enemyState != EnemyStatic.EState.DIE) {
			_player._target = null;
			_skillCounter=30f;
			_skill2Counter=4f;
			_skill3Counter=9f;
			_laughTime=7f;
			zibaoTime=0.17f;
			zibaoTimeb=0.6f;
			zibaoTimec=4;
			canZIBAO=false;
			// A jump cut short by death is undone: its landing marker goes, and the layer leaves 13
			// so the DIE step below still fires its once-only trigger.
			if(TiaoQI){
				Destroy(TiaoQI);
			}
			gameObject.layer=9;
			ChangeState(EnemyStatic.EState.DIE, ACTION_DIE);
		}
		// Once the counter runs out, _isCounterDown stays true; IDLE decisions wait for it.
		if (_timeCounter > 0) {
			_timeCounter -= Time.deltaTime;
		}else{
			_isCounterDown = true;
		}
		if (_skillCounter>0) {
			_skillCounter-=Time.deltaTime;
		}
		if (zibaoTimec<2.1f) {
			zibaoTimec-=Time.deltaTime;
		}
		if (zibaoTimec<0) {
			zibaoTimec=4f;
		}
		if (canZIBAO) {
			// Scaled time also slows deltaTime, so the death timers below run in slowed time;
			// Time.timeScale returns to 1 when the death animation ends.
			Time.timeScale=0.3f;
			GameObject cameraPivot=GameObject.Find("CameraPivot");
			cameraPivot.GetComponent<FollowTransform>().targetTransform=ThisTransform;
			canZIBAO=false;
		}
		if (_skill2Counter>0) {
			_skill2Counter-=Time.deltaTime;
		}
		if (_skill3Counter>0) {
			_skill3Counter-=Time.deltaTime;
		}
		if (_laughTime>0) {
			_laughTime-=Time.deltaTime;
		}
		if (_myType == EnemyStatic.EnemyType.BOSS) {
			// A boss keeps specalEnemy on layer 20, checked every frame.
			if(specalEnemy.layer!=20){
				specalEnemy.layer=20;
			}
			switch (_enemyState) {
			case EnemyStatic.EState.BIRTH:
				// The camera stays on the boss until its birth animation ends, then returns to the
				// player.
				if (!AniIsPlaying("birth")) {
					GameObject cameraPivot=GameObject.Find("CameraPivot");
					cameraPivot.GetComponent<FollowTransform>().targetTransform=_player.ThisTransform;
					ChangeState(EnemyStatic.EState.IDLE,"idle");
				}
				break;
			case EnemyStatic.EState.IDLE:
				if (_isCounterDown) {
					Vector3 dis=playerTransorm.position-ThisTransform.position;
					dis.y=0;
					if(dis.magnitude<=_idleDistance&&_player.HitPoint>0){
						// Example: at 40% health, in skill range, with the 30 s counter done, the
						// summon wins even if the other skills are also ready.
						if(_hitPoint<_hitPointMax/2&&_skillCounter<=0&&dis.magnitude<=_skillDistance){
							_enemyAction=ACTION_SKILL1_01;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							for(int i =0;i<4;i++){
								// Each minion is a normal type with 1125 hit points, exp 35 and
								// damage 34, and an idle distance of 1000 so it chases from
								// anywhere; each is added to the scene's enemy count.
								GameObject zibaozhizhu=Instantiate(Resources.Load("Enemy/zibaozhizhu"),ThisTransform.position+spwanV3[i],Quaternion.identity) as GameObject;
								EnemyController ec=zibaozhizhu.GetComponent<EnemyController>();
								ec._idleDistance=1000f;
								ec._myType=EnemyStatic.EnemyType.NORMAL;
								ec._hitPoint=ec._hitPointMax=1125f;
								ec.exp=35;
								ec.damage=34;
								sceneManager._curentEnemyCount+=1;
							}
							_skillCounter=30f;
							// Returning leaves Update early, so the hurt-flash step at the end is
							// skipped this frame.
							return;
						}else if(_skill2Counter<=0&&dis.magnitude<=_skillDistance){
							_enemyAction=ACTION_SKILL2_01;
							_skill2Counter=4f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							return;
						}else if(_skill3Counter<=0&&dis.magnitude<=_skillDistance){
							_enemyAction=ACTION_SKILL3_01;
							_skill3Counter=9f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							// The jump hides the health bar and drops a fresh landing marker at
							// the boss's current spot, replacing any old one.
							bar.active=false;
							if(TiaoQI){
								Destroy(TiaoQI);
							}
							TiaoQI=Instantiate(tiaoqi,ThisTransform.position,Quaternion.identity) as GameObject;
							return;
						}else if(_laughTime<=0){
							_enemyAction=ACTION_SKILL1_01;
							_laughTime=7f;
							ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
							return;
						}else if (dis.magnitude > _attackDistance&&_player.HitPoint>0) {
							ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
						} else {
							ChangeState(EnemyStatic.EState.ATTACK, ACTION_ATTACK);
						}
					}
				}
				break;
			case EnemyStatic.EState.RUN:
				// RUN re-targets the agent each frame and uses the same skill order as IDLE, but
				// without the _isCounterDown and idle-distance gates; its laugh needs no range.
				agent.SetDestination(playerTransorm.position);
				Vector3 dis_1=playerTransorm.position-ThisTransform.position;
				dis_1.y=0;

				if(_hitPoint<_hitPointMax/2&&_player.HitPoint>0&&_skillCounter<=0&&dis_1.magnitude<=_skillDistance){
					_enemyAction=ACTION_SKILL1_01;
					ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
					for(int i =0;i<4;i++){
						GameObject zibaozhizhu=Instantiate(Resources.Load("Enemy/zibaozhizhu"),ThisTransform.position+spwanV3[i],Quaternion.identity) as GameObject;
						EnemyController ec=zibaozhizhu.GetComponent<EnemyController>();
						ec._idleDistance=1000f;
						ec._myType=EnemyStatic.EnemyType.NORMAL;
						ec._hitPoint=ec._hitPointMax=1125f;
						ec.exp=35;
						ec.damage=34;
						sceneManager._curentEnemyCount+=1;
					}
					_skillCounter=30f;
					return;
				}else if(_skill2Counter<=0&&dis_1.magnitude<=_skillDistance){
					_enemyAction=ACTION_SKILL2_01;
					_skill2Counter=4f;
					ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
					return;
				}else if(_skill3Counter<=0&&dis_1.magnitude<=_skillDistance){
					_enemyAction=ACTION_SKILL3_01;
					_skill3Counter=9f;
					ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
					bar.active=false;
					if(TiaoQI){
						Destroy(TiaoQI);
					}
					TiaoQI=Instantiate(tiaoqi,ThisTransform.position,Quaternion.identity) as GameObject;
					return;
				}else if(_laughTime<=0){
					_enemyAction=ACTION_SKILL1_01;
					_laughTime=7f;
					ChangeState(EnemyStatic.EState.SKILL,_enemyAction);
					return;
				}else if(dis_1.magnitude <= _attackDistance){
					ChangeState(EnemyStatic.EState.ATTACK,ACTION_ATTACK);
				}
				break;
			case EnemyStatic.EState.KNOCK_BACK:
				_enemymovement = -ThisTransform.forward;
				_enemymovement.y=0;
				_enemymovement.Normalize();
				// Pushback equals how far the animated offset's local z grew since last frame,
				// divided by _knockbackXISHU. Example: 0.3 to 0.5 moves 0.2/_knockbackXISHU
				// backward, and a shrinking offset moves nothing.
				float distance_KB=Mathf.Abs(_offset.localPosition.z)- _offsetDistance;
				if(distance_KB<0)
					distance_KB=0;
				_enemymovement *= distance_KB/_knockbackXISHU;
				_offsetDistance =Mathf.Abs(_offset.localPosition.z);
				_character.Move(_enemymovement);
				if (!AniIsPlaying(ACTION_KNOCK)) {
					ChangeState(EnemyStatic.EState.IDLE, "idle");
				}		
				break;
			case EnemyStatic.EState.SKILL:
				// Layer 13 holds through the jump; the end of skill3_02 puts it back to 9.
				if(AniIsPlaying(ACTION_SKILL3_01)){
					gameObject.layer=13;
				}
				_enemymovement = ThisTransform.forward;
				_enemymovement.y=0;
				_enemymovement.Normalize();
				float distance_S=Mathf.Abs(_offset.localPosition.z)- _offsetDistance;
				if(distance_S<0)
					distance_S=0;
				// The skill's root motion uses the same offset growth, forward and undivided.
				_enemymovement *= distance_S;
				_offsetDistance =Mathf.Abs(_offset.localPosition.z);
				_character.Move(_enemymovement);
				if(!AniIsPlaying(_enemyAction)){
					// When the jump's first part ends, the boss lands 0.2 above the marker, which
					// was made at jump start. The marker is then removed, a landing effect plays
					// for 2 seconds and skill3_02 begins.
					if(_enemyAction==ACTION_SKILL3_01){
						ChangeState(EnemyStatic.EState.SKILL, ACTION_SKILL3_02);
						ThisTransform.position=TiaoQI.transform.position+new Vector3(0,0.2f,0);
						Destroy(TiaoQI);
						GameObject tiaoqizad=Instantiate(tiaoqizadi,ThisTransform.position,Quaternion.identity) as GameObject;
						Destroy(tiaoqizad,2);
						_enemyAction=ACTION_SKILL3_02;
					}else if(_enemyAction==ACTION_SKILL2_01){
						// The attack's first part leads into the second and spawns skillEffect11
						// at spwanbomb, facing the boss's way.
						ChangeState(EnemyStatic.EState.SKILL,ACTION_SKILL2_02);
						GameObject skillEffect=Instantiate(skillEffect11,spwanbomb.position,ThisTransform.rotation) as GameObject;
						_enemyAction=ACTION_SKILL2_02;
					}else{
						// Any other skill ending, including the second parts, returns to idle;
						// only the jump's end restores the layer and the health bar.
						if(_enemyAction==ACTION_SKILL3_02){
							gameObject.layer=9;
							bar.active=true;
						}
						ChangeState(EnemyStatic.EState.IDLE,"idle");
					}
				}
				break;
			case EnemyStatic.EState.ATTACK:
				if (!AniIsPlaying(ACTION_ATTACK)) {
					ChangeState(EnemyStatic.EState.IDLE, "idle");
				}		
				break;
			case EnemyStatic.EState.DIE:
			// Layer 13 marks that the one-time death setup has run.
			if(gameObject.layer!=13){
					gameObject.layer=13;
					canZIBAO=true;
				}
				// Example with the 0.3 time scale: the warning marker appears after 0.17 game
				// seconds, about 0.57 real seconds, for 0.43 s. The explosion follows at 0.6,
				// about 2 real seconds, and doubles damage on a player within 4 flat units.
				zibaoTime-=Time.deltaTime;
				zibaoTimeb-=Time.deltaTime;
				if(zibaoTimeb<=0){
					zibaoTimec=2;
					zibaoTimeb=10000f;
					GameObject explosion=Instantiate(zibao,ThisTransform.position,Quaternion.identity) as GameObject;
					Destroy(explosion,2f);
					Vector3 dis=playerTransorm.position-ThisTransform.position;
					dis.y=0;
					if(dis.magnitude<4f)
						_player.RegDamage(2*damage,null);
				}
				if(zibaoTime<=0){
					zibaoTime=100000f;
					GameObject explotip=Instantiate(zibaoyujing,ThisTransform.position,Quaternion.identity) as GameObject;
					Destroy(explotip,0.43f);
				}
				// When the death animation ends, the boss restores time scale and the camera
				// before going back to the pool.
				if (!AniIsPlaying(ACTION_DIE)) {
					Time.timeScale=1f;
					GameObject cameraPivot=GameObject.Find("CameraPivot");
					cameraPivot.GetComponent<FollowTransform>().targetTransform=_player.ThisTransform;
					ReturnToPool();
				}					
				break;
			default: 
				break;
			}
		} else {
			switch (_enemyState) {
			case EnemyStatic.EState.IDLE:
				// A normal spider only starts chasing; it has no attack state of its own.
				if (_isCounterDown) {
					Vector3 dis=playerTransorm.position-ThisTransform.position;
					dis.y=0;
					if(dis.magnitude<=_idleDistance&&_player.HitPoint>0){
						if (dis.magnitude > _attackDistance&&_player.HitPoint>0) {
							ChangeState(EnemyStatic.EState.RUN, ACTION_RUN);
						}
					}
				}
				break;
			case EnemyStatic.EState.RUN:
				agent.SetDestination(playerTransorm.position);
				Vector3 dis_1=playerTransorm.position-ThisTransform.position;
				dis_1.y=0;
				// Within 1 unit it zeroes its own hit points and forfeits exp and coins, so the
				// next Update enters DIE and explodes.
				if(dis_1.magnitude<=1&&_player.HitPoint>0){
					_hitPoint=0;
					exp=0;
					CoinPosi=0;
				}
				// Within 4 units it sprints with the warning run at agent speed 4, set again each
				// frame while close.
				if(dis_1.magnitude<=4&&_player.HitPoint>0){
					_enemyAction=ACTION_SKILL4_01;
					agent.speed=4f;
					ChangeState(EnemyStatic.EState.RUN,_enemyAction);
					return;
				}
				break;
			case EnemyStatic.EState.HURT:
				if (!AniIsPlaying(ACTION_HURT))
					ChangeState(EnemyStatic.EState.IDLE, "idle");
				break;
			case EnemyStatic.EState.KNOCK_BACK:
				_enemymovement = -ThisTransform.forward;
				_enemymovement.y=0;
				_enemymovement.Normalize();
				float distance_KB=Mathf.Abs(_offset.localPosition.z)- _offsetDistance;
				if(distance_KB<0)
					distance_KB=0;
				_enemymovement *= distance_KB/_knockbackXISHU;
				_offsetDistance =Mathf.Abs(_offset.localPosition.z);
				_character.Move(_enemymovement);
				if (!AniIsPlaying(ACTION_KNOCK)) {
					ChangeState(EnemyStatic.EState.IDLE, "idle");
				}		
				break;
			case EnemyStatic.EState.DIE:
				// A normal spider explodes once after 0.17 s, with the effect lasting 2 seconds
				// and damage hitting a player within 2 flat units.
				gameObject.layer=13;
				zibaoTime-=Time.deltaTime;
				if(zibaoTime<=0){
					zibaoTime=10000f;
					GameObject explosion=Instantiate(zibaoputong,ThisTransform.position,Quaternion.identity) as GameObject;
					Destroy(explosion,2f);
					Vector3 dis=playerTransorm.position-ThisTransform.position;
					dis.y=0;
					if(dis.magnitude<2f)
						_player.RegDamage(damage,null);
				}
				if (!AniIsPlaying(ACTION_DIE)) {
					ReturnToPool();
				}
				break;
			default: 
				break;
			}
		}
		// When the hurt flash runs out, the material's colour goes back to _flashColor.
		if (_flashTime > 0) {
			_flashTime -= Time.deltaTime;
			if(_flashTime <= 0)
				_onHurtMaterial.SetColor("_Color",_flashColor);		
		}
	}
}
