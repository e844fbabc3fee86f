/*
 * Acts as a poison area that lasts ten seconds and deals 70 damage at most once per second while
 * the player is within 2 units.
 */
using UnityEngine;

public class JuxingzhizhuPoison_be : MonoBehaviour {

	private PlayerLogicManager playerlogic;
	private int HurtValue=70;
	/// <summary>
	/// Starting at 0 lets the first hit land on the first frame in range.
	/// </summary>
	private float hurtTime=0;
	void Start () {
		playerlogic=PlayerLogicManager.Instance();
		Destroy(gameObject,10f);
	}
	void OnDestroy(){
		playerlogic=null;
	}
	void Update(){
		hurtTime-=Time.deltaTime;
		if (hurtTime<=0) {
			if((playerlogic.transform.position-transform.position).magnitude<=2){
				playerlogic.RegDamage(HurtValue,null);
				hurtTime=1f;
			}
		}
	}
}
