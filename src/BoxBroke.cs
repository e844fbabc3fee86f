/*
 * Breakable box. When a player-owned Sword enters its trigger, the box plays its break animation
 * and a sound. It spawns a burst effect for two named parents and may drop coins. It then
 * deactivates and destroys its parent after 1.88 seconds.
 */
using UnityEngine;

public class BoxBroke : MonoBehaviour
{
	public Animation ttarggt;
	public GameObject jinbi;
    SoundEffect se;
	private GameObject dandanposui;
	void Start () {
        gameObject.AddComponent<CharacterController>();
        // The SoundEffect is taken from the grandparent, so the box must sit two levels below an
        // object that has one.
        se = transform.parent.parent.GetComponent<SoundEffect>();
	}
	
	public void OnTriggerEnter (Collider other) {
		Sword at = other.GetComponent<Sword>();
        if (at != null && at.Owner.ObjectType == IObjectEW.OBJECT_TYPE_EW.OBJ_PLAYER) {
			ttarggt.Play ("Take 001");
			
			if (transform.parent.name=="CXxiangzione"||transform.parent.name=="CXxiangzitwo")
			{
                se.PlaySound("dandan");
				dandanposui = Resources.Load ("chaoxuedandan_bomb_fx") as GameObject;
				if (dandanposui) {
					GameObject dandanposuiinstance = (GameObject)
				Instantiate (dandanposui, transform.parent.position + new Vector3 (0.0f, 0.5f, 0.0f), Quaternion.identity);//创建冲击尘埃特效
					Destroy (dandanposuiinstance, 0.5f);
				}
			}else
			{
                se.PlaySound("xiangzi");
			}
			

			// Integer Random.Range excludes its upper bound, so values run from 1 to 99 and 1 to
			// 29 pass. The coin pickup then holds 1 to 10 coins.
			if (Random.Range (1, 100) < 30) {
				int coinCount = Random.Range(1,11);
				GameObject item = (GameObject)Instantiate (jinbi, transform.position, Quaternion.identity);//生成金币	
				DropObject dropobject = item.GetComponentInChildren<DropObject> ();
				dropobject.CoinNum = coinCount;
			}
			
			
			active = false;
			Destroy (transform.parent.gameObject, 1.88f);
		}
	}	
}
