/*
 * Switches the background track to _clipName with a 0.7-second fade the first time an object
 * carrying PlayerLogicManager enters this trigger, and ignores all later entries.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour {

	bool enable;
	public string _clipName;

	void Awake(){
		enable = true;
	}

	public void OnTriggerEnter(Collider other){
		if(enable == false){
			return;
		}

		PlayerLogicManager logic = other.gameObject.GetComponent<PlayerLogicManager>();
		if(logic != null){
			SoundManager.Instance.PlayBGM(_clipName, 0.7f);
			enable = false;
		}
	}
}
