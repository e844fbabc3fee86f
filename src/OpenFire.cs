/*
 * Fires one projectile from each transform in Muzzle and shows a short-lived flash on the first
 * muzzle only. Projectiles are pooled in six parallel slot arrays, bullet through bullet5, which
 * hold up to six bullets per muzzle index. The matching bulletScript arrays cache each bullet's
 * Bullt component. For each muzzle, Fire walks the slots in order and creates a bullet in the
 * first empty slot or reactivates the first inactive one, skipping slots whose bullet is still
 * active. Start must run before Fire so that the damage and effect type given to new bullets are
 * set.
 */
using UnityEngine;

public class OpenFire : MonoBehaviour {

	public GameObject[] Muzzle;
	public GameObject FireObject;
	public GameObject BulletObject;
	
	private GameObject fire;
	/// <summary>
	/// Each pool layer is indexed by muzzle position, so Muzzle can hold at most seven entries
	/// before the index runs past the array.
	/// </summary>
	private GameObject[] bullet = new GameObject[7];
	private GameObject[] bullet1 = new GameObject[7];
	private GameObject[] bullet2 = new GameObject[7];
	private GameObject[] bullet3 = new GameObject[7];
	private GameObject[] bullet4 = new GameObject[7];
	private GameObject[] bullet5 = new GameObject[7];
	/// <summary>
	/// These are kept in step with the bullet arrays so that reuse can reset spawnTime without
	/// another GetComponent lookup.
	/// </summary>
	private Bullt[] bulletScript = new Bullt[7];
	private Bullt[] bulletScript1 = new Bullt[7];
	private Bullt[] bulletScript2 = new Bullt[7];
	private Bullt[] bulletScript3 = new Bullt[7];
	private Bullt[] bulletScript4 = new Bullt[7];
	private Bullt[] bulletScript5 = new Bullt[7];

	private int bulletDamage;
	private Attacker.EffectType _bulletEffect;

	// Use this for initialization
	void Start () {
		// Stripping these suffixes lets instantiated or suffixed copies still match the weapon
		// names in the switch below, and it renames the object itself.
		name = name.Replace("(Clone)", "").Replace("_left", "");
		
		// The damage is read only once, here, so every bullet created later carries the damage the
		// shop reported at Start.
		bulletDamage = ShopData.Instance.GetGunBaseDamage();
		
		// A name outside these cases leaves _bulletEffect at the enum's default value.
		switch(name){
			case "Laser Cast":
				_bulletEffect = Attacker.EffectType.LaserCastBULLET_ATTACK;
				break;
			case "Fire Ray":
				_bulletEffect = Attacker.EffectType.FireRayBULLET_ATTACK;
				break;
			case "Thunder Bolt":
				_bulletEffect = Attacker.EffectType.ThunderBoltBULLET_ATTACK;
				break;
			case "Punisher":
				_bulletEffect = Attacker.EffectType.PunisherBULLET_ATTACK;
				break;
			case "Outsider":
				_bulletEffect = Attacker.EffectType.OutsiderBULLET_ATTACK;
				break;
			case "Ice Soul":
				_bulletEffect = Attacker.EffectType.IceSoulBULLET_ATTACK;
				break;
			case "Death Penalty":
				_bulletEffect = Attacker.EffectType.DeathPenaltyBULLET_ATTACK;
				break;
			case "Couqueror":
				_bulletEffect = Attacker.EffectType.CouquerorBULLET_ATTACK;
				break;
			case "Peacemaker":
				_bulletEffect = Attacker.EffectType.PeacemakerBULLET_ATTACK;
				break;
			case "Max Ray":
				_bulletEffect = Attacker.EffectType.MaxRayBULLET_ATTACK;
				break;
		}
	}
	
	public void Fire () {
		// n counts the muzzles visited and is incremented before the slot lookups, so n-1 is the
		// current muzzle's index.
		int n = 0;
		foreach (GameObject go in Muzzle) {
			// Only the first muzzle gets a flash, and parenting the flash to the muzzle makes it
			// follow the gun for its 0.2-second life.
			if (n == 0) {
				fire = (GameObject)Instantiate (FireObject, go.transform.position, go.transform.rotation);
				fire.transform.parent = go.transform;
				Destroy (fire, 0.2f);
			}

			n++;
				// A new bullet gets speed 12, a 1.5-second lifetime, and this gun's damage, effect
				// and hurt type on the Sword found in its hierarchy. A reused bullet keeps those
				// values and only has its spawnTime reset.
				if (bullet[n-1] == null) {
					bullet[n-1] = (GameObject)Instantiate (BulletObject, go.transform.position, go.transform.rotation);
					bulletScript[n-1] = bullet[n-1].GetComponent<Bullt>();
					bulletScript[n-1].BULLTSPEED = 12f;
					bulletScript[n-1].spawnTime = 1.5f;
					Sword sword = bullet[n-1].transform.GetComponentInChildren<Sword>();
					sword.Damage = bulletDamage;
					sword._effectType = _bulletEffect;
					sword._hurtType = Attacker.HurtType.HURT;
				}
				else if(bullet[n-1].transform.active == true) {
					if (bullet1[n-1] == null) {
						bullet1[n-1] = (GameObject)Instantiate (BulletObject, go.transform.position, go.transform.rotation);
						bulletScript1[n-1] = bullet1[n-1].GetComponent<Bullt>();
						bulletScript1[n-1].BULLTSPEED = 12f;
						bulletScript1[n-1].spawnTime = 1.5f;
						Sword sword = bullet1[n-1].transform.GetComponentInChildren<Sword>();
						sword.Damage = bulletDamage;
						sword._effectType = _bulletEffect;
						sword._hurtType = Attacker.HurtType.HURT;
					}
					else if(bullet1[n-1].transform.active == true) {
						if (bullet2[n-1] == null) {
							bullet2[n-1] = (GameObject)Instantiate (BulletObject, go.transform.position, go.transform.rotation);
							bulletScript2[n-1] = bullet2[n-1].GetComponent<Bullt>();
							bulletScript2[n-1].BULLTSPEED = 12f;
							bulletScript2[n-1].spawnTime = 1.5f;
							Sword sword = bullet2[n-1].transform.GetComponentInChildren<Sword>();
							sword.Damage = bulletDamage;
							sword._effectType = _bulletEffect;
							sword._hurtType = Attacker.HurtType.HURT;
						}
						else if(bullet2[n-1].transform.active == true) {
							if (bullet3[n-1] == null) {
								bullet3[n-1] = (GameObject)Instantiate (BulletObject, go.transform.position, go.transform.rotation);
								bulletScript3[n-1] = bullet3[n-1].GetComponent<Bullt>();
								bulletScript3[n-1].BULLTSPEED = 12f;
								bulletScript3[n-1].spawnTime = 1.5f;
								Sword sword = bullet3[n-1].transform.GetComponentInChildren<Sword>();
								sword.Damage = bulletDamage;
								sword._effectType = _bulletEffect;
								sword._hurtType = Attacker.HurtType.HURT;
							}
							else if(bullet3[n-1].transform.active == true) {
								if (bullet4[n-1] == null) {
									bullet4[n-1] = (GameObject)Instantiate (BulletObject, go.transform.position, go.transform.rotation);
									bulletScript4[n-1] = bullet4[n-1].GetComponent<Bullt>();
									bulletScript4[n-1].BULLTSPEED = 12f;
									bulletScript4[n-1].spawnTime = 1.5f;
									Sword sword = bullet4[n-1].transform.GetComponentInChildren<Sword>();
									sword.Damage = bulletDamage;
									sword._effectType = _bulletEffect;
									sword._hurtType = Attacker.HurtType.HURT;
								}
								else if(bullet4[n-1].transform.active == true) {
									if (bullet5[n-1] == null) {
										bullet5[n-1] = (GameObject)Instantiate (BulletObject, go.transform.position, go.transform.rotation);
										bulletScript5[n-1] = bullet5[n-1].GetComponent<Bullt>();
										bulletScript5[n-1].BULLTSPEED = 12f;
										bulletScript5[n-1].spawnTime = 1.5f;
										Sword sword = bullet5[n-1].transform.GetComponentInChildren<Sword>();
										sword.Damage = bulletDamage;
										sword._effectType = _bulletEffect;
										sword._hurtType = Attacker.HurtType.HURT;
									}
									else if(bullet5[n-1].transform.active == false) {
										bullet5[n-1].transform.active = true;
										bullet5[n-1].transform.position = go.transform.position;
										bullet5[n-1].transform.rotation = go.transform.rotation;
										bulletScript5[n-1].spawnTime = 1.5f;
									}
								}
								else {
									bullet4[n-1].transform.active = true;
									bullet4[n-1].transform.position = go.transform.position;
									bullet4[n-1].transform.rotation = go.transform.rotation;
									bulletScript4[n-1].spawnTime = 1.5f;
								}
							}
							else {
								bullet3[n-1].transform.active = true;
								bullet3[n-1].transform.position = go.transform.position;
								bullet3[n-1].transform.rotation = go.transform.rotation;
								bulletScript3[n-1].spawnTime = 1.5f;
							}
						}
						else {
							bullet2[n-1].transform.active = true;
							bullet2[n-1].transform.position = go.transform.position;
							bullet2[n-1].transform.rotation = go.transform.rotation;
							bulletScript2[n-1].spawnTime = 1.5f;
						}
					}
					else {
						bullet1[n-1].transform.active = true;
						bullet1[n-1].transform.position = go.transform.position;
						bullet1[n-1].transform.rotation = go.transform.rotation;
						bulletScript1[n-1].spawnTime = 1.5f;
					}
				}
				else {
					// Reactivation moves the pooled bullet to the muzzle's current position and
					// rotation and restarts its 1.5-second lifetime.
					bullet[n-1].transform.active = true;
					bullet[n-1].transform.position = go.transform.position;
					bullet[n-1].transform.rotation = go.transform.rotation;
					bulletScript[n-1].spawnTime = 1.5f;
				}
		}
	}
}
