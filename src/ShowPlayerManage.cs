/*
 * Holds, as set in the inspector, a ChangeWeapon array and a separate CurrentModel reference.
 */
using UnityEngine;

public class ShowPlayerManage : MonoBehaviour {

	public  ChangeWeapon[] Weapons;
	public ChangeWeapon CurrentModel;

}
