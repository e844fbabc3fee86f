/*
 * A WeaponBase whose Update drives an attached MoveThis each frame. Its collision filter pairs a
 * player-owned weapon only with skeleton enemies and a skeleton-owned weapon only with the player;
 * a weapon without an owner hits nothing.
 */
using UnityEngine;

public class Sword : WeaponBase {
	public MoveThis Component;
	bool HasMoveComponent { get { return Component; } }
	
	/// <summary>
	/// Per frame update.
	/// </summary>
	void Update () {
		if (HasMoveComponent)
		{
			Component.Move();
		}
	}
	public override bool CanCollisionWith (IObjectEW.OBJECT_TYPE_EW objType)
	{
		if(Owner) {
			if(IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER == Owner.ObjectType) {
			if(IObjectEW.OBJECT_TYPE_EW.OBJ_ENEMY_SKELETON == objType) 
				return true;
			}
			else {
				if(Owner.ObjectType == IObjectEW.OBJECT_TYPE_EW.OBJ_ENEMY_SKELETON)
				{
					if(objType == IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER)
						return true;
				}
			}
		}
		
		return false;
	}
}
