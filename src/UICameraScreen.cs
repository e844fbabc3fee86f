/*
 * Sizes the UI camera so that one world unit matches one screen pixel, enlarges two UI roots on
 * 1536-pixel-high screens, and places the main camera cube.
 */
using UnityEngine;

public class UICameraScreen : MonoBehaviour {
	
	public Transform mainCameraCub;
	public Transform gameset;
	public Transform control;
	public Transform hud;

	// Use this for initialization
	void Start () {
		// For example, a 768-pixel-high screen gives an orthographic size of 384, which is half
		// the visible height.
		GetComponent<Camera>().orthographicSize = Screen.height / 2;
		if(Screen.height == 1536){//ipad 4
			gameset.localScale = new Vector3(2f, 2f, 1f);
			hud.localScale = new Vector3(1.4f, 1.4f, 1f);
		}
		mainCameraCub.localPosition = new Vector3(0f, 0f, 8f);
		mainCameraCub.localScale = new Vector3(5.7f, 3f, 5f);
	}
}
