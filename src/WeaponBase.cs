/*
 * Weapon attacker that exposes its own object's layer and reports ThisTransform's position as the
 * skill point.
 */
using UnityEngine;

public class WeaponBase : Attacker {
	#region field
	private GameObject _blade;
	public int WeaponLayer{
		// _blade is assigned only in Start, so this property throws if it is used before then.
		get { return _blade.layer; }
		set { _blade.layer = value; }
	}

	// Use this for initialization
	void Start () {
		_blade = this.gameObject;
	}

	public Vector3 GetSkillPoint() {
		return ThisTransform.position;
	}
	#endregion


}
