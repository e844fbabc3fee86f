/*
 * Moves this object straight toward the player at 4 units per second.
 */
using UnityEngine;

public class JuxingzhizuQuan : MonoBehaviour {
	private float disTime=4.30f;
	
	void Update () {
		Vector3 dis=PlayerLogicManager.Instance().ThisTransform.position-this.transform.position;
		dis.Normalize();
		this.transform.position+=dis*4f*Time.deltaTime;
	}
}
