/*
 * After 0.8 seconds, enables every MoveThis in his, repeating this on each later frame.
 */
using UnityEngine;

public class Shouhujushoupenquan : MonoBehaviour {
	public MoveThis[] his;
	private float waitTime=0.8f;
	void Start () {
		
	}

	void Update () {
		waitTime-=Time.deltaTime;
		if (waitTime<0) {
			for( int i=0;i<his.Length;i++){
				his[i].enabled=true;
			}
		}
	}
}
