/*
 * Places this UI element near the screen centre, offset by 24 and 23 pixels at a 768 height and
 * scaled by height/768 below 720 or from 960 up. Example: height 480 gives scale 0.625 and offsets
 * 15 and 14.375.
 */
using UnityEngine;

public class LeftUI : MonoBehaviour {
	void Start () {
		// A 1536 height uses fixed 48 and 46 offsets and keeps the existing scale.
		if (Screen.height==1536) {
			this.transform.position=new Vector3(Screen.width/2-48,Screen.height/2-46,180);
		}else if(Screen.height<720){
			float height=Screen.height;
			this.transform.localScale=new Vector3(height/768,height/768,this.transform.localScale.z);
			this.transform.position=new Vector3(Screen.width/2-24*height/768,Screen.height/2-23*height/768,180);
		}else if(Screen.height>=960){
			float height=Screen.height;
			this.transform.localScale=new Vector3(height/768,height/768,this.transform.localScale.z);
			this.transform.position=new Vector3(Screen.width/2-24*height/768,Screen.height/2-23*height/768,180);
		}else{
			this.transform.position=new Vector3(Screen.width/2-24,Screen.height/2-23,180);
		}
	}
}
