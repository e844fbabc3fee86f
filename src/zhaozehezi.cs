using UnityEngine;

public class zhaozehezi : MonoBehaviour {
	private PlayerLogicManager pll;
	/// <summary>
	/// Damage interval in seconds while the player stays inside.
	/// </summary>
	private float aTOa=1;
	public GameObject jiashu;
	public GameObject jiansueffect;
	private float tt;
	private bool fullspeed=true;
	void Start () {
	}
	
	void Update () {
		if (pll == null) {
			pll=PlayerLogicManager.Instance();
		}
		// tt counts down the 3 s linger after exit; re-entry sets it to 0 so the effect stays.
		if (tt > 0) {
			tt-=Time.deltaTime;
		}else if (tt<0) {
			if(jiansueffect){
				Destroy(jiansueffect);
				tt=0;
			}
		}
		// Speed is 2.5 while the slow effect exists and is put back to 5 once when it goes (and on
		// the first frame), so an idle zone leaves other speed changes alone.
		if (jiansueffect!=null) {
			pll.shootspeed=2.5f;
			pll.speed=2.5f;
			fullspeed=true;
		}
		else if(fullspeed){
			fullspeed=false;
			pll.speed=5;
			pll.shootspeed=5;
		}
	}
	
		
	void OnDestroy(){
		pll=null;
	}
	public void OnTriggerStay(Collider other){
		if (other.gameObject.tag=="Player") {
			// 100 damage for each full second spent inside.
			aTOa-=Time.deltaTime;
			if(aTOa<0){
				if (pll != null) {
					pll.RegDamage(100,"haha");
				}
				aTOa=1;
			}
		}
	}
	
	public void OnTriggerEnter(Collider other){
		if (other.gameObject.tag=="Player") {
			tt=0;
			if (pll == null) {
				pll=PlayerLogicManager.Instance();
			}
			if(!jiansueffect){
				jiansueffect = Instantiate(jiashu,pll.ThisTransform.position,Quaternion.identity) as GameObject;
				jiansueffect.transform.parent = pll.ThisTransform;
			}
		}
	}
	
	public void OnTriggerExit(Collider other){
		if (other.gameObject.tag=="Player") {
			tt=3;
		}
	}
}
