/*
 * Flies a projectile toward a point 0.2 above the player's start-time position at 0.1 units per
 * frame. Within 0.05 units it destroys itself, and OnDestroy drops bombLuodi 0.3 below.
 */
using UnityEngine;

public class ZibaozhizhuBomb : MonoBehaviour {
	public GameObject bombLuodi;
	public Vector3 targetPos;
	public Vector3 startPos;
	private Vector3 v;
	
	void Start () {
		targetPos=PlayerLogicManager.Instance().ThisTransform.position+new Vector3(0,0.2f,0);
		startPos=transform.position;
		v=targetPos-startPos;
	}
	
	void Update () {
		if ((targetPos-transform.position).magnitude>0.05f) {
			// The step is per frame, not per second, so flight speed follows frame rate.
			transform.position=Vector3.MoveTowards(transform.position, targetPos, 0.1f);
		}else{
			Destroy(this.gameObject);
		}
	}
	
	void OnDestroy(){
		if (bombLuodi) {
			GameObject bomb=Instantiate(bombLuodi,transform.position+new Vector3(0,-0.3f,0),Quaternion.identity) as GameObject;
		}
	}
}
