/*
 * On Start, makes the Player-tagged object's PlayerLogicManager the owner of the child WeaponBase.
 */
using UnityEngine;

public class Jumpbullt : MonoBehaviour {
	private WeaponBase attacker;

	public void Start(){
		attacker = gameObject.GetComponentInChildren<WeaponBase> ();
		attacker.Owner = GameObject.FindWithTag ("Player").GetComponent<PlayerLogicManager> ();
	}

}
