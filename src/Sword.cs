using UnityEngine;

public class Sword : Attacker {
	
	/// <summary>
	/// Per frame update.
	/// </summary>
	void Update () {
		// Moves itself each frame only when a move component exists.
		if (HasMoveComponent)
		{
			Component.Move();
		}
	}
}
