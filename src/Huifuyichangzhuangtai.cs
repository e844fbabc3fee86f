/*
 * Works as a trigger that, when the Player-tagged collider enters, clears the slow timer, removes
 * the zhaozehezi slow effect and resets both speeds to 5.
 */
using UnityEngine;

public class Huifuyichangzhuangtai : MonoBehaviour {
	private PlayerLogicManager pplm;
	public zhaozehezi hz;

	void Update () {
		// The player is looked up every frame until found; before that, entries are ignored.
		if (pplm == null) {
			pplm=PlayerLogicManager.Instance ();
		}
	}

	void OnDestroy(){
		pplm = null;
	}
	public void OnTriggerEnter(Collider other){
		if (other.transform.tag == "Player" && pplm != null) {
			pplm.jiansutime=-1;
			if(hz.jiansueffect){
				Destroy(hz.jiansueffect);
			}
			pplm.speed=5;
			pplm.shootspeed=5;
		}
	}
}
