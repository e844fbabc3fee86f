/*
 * Fades this object's material alpha in or out by a fixed step each frame while a Show or Hide is
 * running.
 */
using UnityEngine;
public class ShowHide : MonoBehaviour {

	float time;
	float AlphaValue=1;
	public  bool showaction=false;
	public  bool hideaction=false;
	void Start () {
	
	}
	bool state;
	public void Show(){
	
		// Show starts again from fully transparent, so steps of 0.1 reach opaque in about ten
		// frames.
		AlphaValue=0;
		showaction =true;
		hideaction=false;

	}
	public void Hide(){
		// Hide starts again from opaque, so steps of 0.02 take about fifty frames.
		AlphaValue=1f;
		hideaction=true;
		showaction=false;
	}
	// Update is called once per frame
	void Update () {
		if(!hideaction&&!showaction)return;
		time+=Time.deltaTime;

		if(hideaction){
			AlphaValue-=0.02f;
			if(AlphaValue<0f){
				AlphaValue=0;
				hideaction=false;
			}
			
		}if(showaction){
			AlphaValue+=+0.1f;
			if(AlphaValue>1f) {AlphaValue=1;
				showaction=false;
			}

		}
		Color color =renderer.material.color;
		color.a=AlphaValue;
		renderer.material.color=color;
	}

}
