/*
 * Caches its own Transform in Awake and carries an object-type tag for derived components;
 * CanCollisionWith answers false for every type unless a subclass overrides it.
 */
using UnityEngine;

public class IObjectEW : MonoBehaviour {

	protected Transform	_transform;				// transform cache
	public enum OBJECT_TYPE_EW
	{
		OBJ_PLAYER = 0,
		OBJ_WEAPON_SWORD,
		OBJ_ENEMY_SKELETON,
		OBJ_BLOOD,
		OBJ_OBJECT_TYPE_MAX
	};
	  
	public OBJECT_TYPE_EW	_objectType;
	
	public Transform ThisTransform { get{ return _transform; } set{ _transform = value; } }

	// Use this for initialization
	public void Awake () 
	{
		ThisTransform = transform;
	}
	
	public virtual bool CanCollisionWith(OBJECT_TYPE_EW objectType)
	{
		return false;
	}
	
	public OBJECT_TYPE_EW ObjectType{ get{ return _objectType; } }
}
