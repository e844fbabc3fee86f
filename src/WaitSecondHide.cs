/*
 * Deactivates this object HideTime seconds after Start (ten by default), counted in scaled game
 * time.
 */
using UnityEngine;
using System.Collections;

public class WaitSecondHide : MonoBehaviour {

	public float HideTime=10f;

	// Use this for initialization
	void Start () {
		StartCoroutine (Hide (HideTime));
	}

	IEnumerator Hide(float HideTime){
		yield return new WaitForSeconds(HideTime);
		this.gameObject.SetActive(false);
	}
}
