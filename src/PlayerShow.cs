/*
 * Queues weapon display animations on this object's Animation, so each clip starts after the ones
 * already playing.
 */
using UnityEngine;

public class PlayerShow : MonoBehaviour {

	void Twohands_Show(){
		animation.PlayQueued("twohands_show");
		animation.PlayQueued("twohands_idle_show");
	}

	void Sword_Show(){
		animation.PlayQueued("sword_show");
	}

	void Blade_Show(){
		animation.PlayQueued("longblade_show");
		animation.PlayQueued("blade_show");
	}
}
