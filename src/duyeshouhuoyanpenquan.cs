/*
 * Chains a spray forward: after one second, each piece with idex below 5 spawns the next 1.5 units
 * ahead and then destroys itself. Each copy gets idex+1, and both it and its Sword get the owner
 * aw; starting from 1, the chain makes five pieces.
 */
using UnityEngine;

public class duyeshouhuoyanpenquan : MonoBehaviour {
	public GameObject penquan;
	public IObjectEW aw;

	public int idex=1;
	private float sttime=1f;
	void Start () {
		
	}

	void Update () {
		sttime-=Time.deltaTime;
		if (sttime<0) {
			if(idex<5){
				GameObject pq=Instantiate(penquan,this.transform.position+1.5f*this.transform.forward,this.transform.rotation)as GameObject;
				pq.GetComponent<duyeshouhuoyanpenquan>().idex=idex+1;
				pq.GetComponent<duyeshouhuoyanpenquan>().aw=aw;
				pq.GetComponentInChildren<Sword>()._attackerOwner=aw;
			}
			Destroy(this.gameObject);
		}
	}
}
