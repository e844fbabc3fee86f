/*
 * Charges a tower with hits from player-owned swords. Each such hit raises towerHP and spawns a
 * short-lived towerBj effect. Hits one and two play the first charge animation, three and four
 * play the second, and five and six play none. From the seventh hit on, each hit spawns
 * towerSkill3, plays the third charge animation and disables the CharacterController. towerHP is
 * never reset here, so every later hit repeats stage three.
 */
using UnityEngine;

public class TowerManager : MonoBehaviour
{
		public Animation animationTarget;
		private int towerHP;
		public GameObject towerSkill1;
		public GameObject towerSkill2;
		public GameObject towerSkill3;
		private CharacterController towerController;
		public GameObject towerBj;

		void Start ()
		{
				// This is cached for stage three, which disables it.
				towerController = this.GetComponent<CharacterController> ();
		}
	
		void Update ()
		{
		}

		public void OnCollisionEnter (Collision collision)
		{
				// Only a Sword the player owns charges the tower; other bodies and ownerless blades are ignored.
				Sword sword = collision.gameObject.GetComponent<Sword> ();
				if (sword && sword.Owner && (sword.Owner.ObjectType) == IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER) {
						//取出碰到塔的物件
						towerHP++;
						GameObject InstBJ = Instantiate (towerBj, this.transform.position - this.transform.up, Quaternion.identity)as GameObject;
						Destroy (InstBJ, 0.5f);
						//是第三阶段，特效
						if (towerHP > 6) {
								GameObject InstCreate = Instantiate (towerSkill3, this.transform.position, Quaternion.identity)as GameObject;
								Sword[] attackswordS = InstCreate.GetComponentsInChildren<Sword> ();
								for (int i = 0; i < attackswordS.Length; i++) {
										// Each blade in the spawned effect deals a quarter of the
										// player's current damage.
										attackswordS [i].Damage = PlayerLogicManager.Instance ().PlayerDamage / 4;
								}
								Destroy (InstCreate, 3.5f);

								animationTarget.Play ("Charge3_attack");
								towerController.enabled = false;
						} else if (towerHP > 0 && towerHP <= 2) {
								animationTarget.Play ("Charge1_attack");
						} else if (towerHP <= 4 && towerHP > 2) {
								animationTarget.Play ("Charge2_attack");
						}
				}
		}

		public void OnCollisionStay (Collision collision)
		{
		}

		public void OnCollisionExit (Collision collision)
		{
		}
}
