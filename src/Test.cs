/*
 * Passes each collision, on entering and on every frame of contact, to pl.ReceiveAttack; exits are
 * ignored.
 */
using UnityEngine;

public class Test : MonoBehaviour {
	public PlayerLogicManager pl;
	public virtual void OnCollisionEnter (Collision collision) {
		pl.ReceiveAttack(collision);
	}
	public virtual void OnCollisionStay (Collision collision) {
		pl.ReceiveAttack(collision);
	}
	public virtual void OnCollisionExit (Collision collision) {
	}
}
