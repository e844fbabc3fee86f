/*
 * A pickup that cannot be collected for its first 0.8 seconds. After that, a PlayerLogicManager
 * entering its trigger receives CoinNum money and the parent object is destroyed.
 */
using UnityEngine;

public class DropObject : MonoBehaviour {

	public GameObject _particlePrefab;

	private Transform thisTransform;	
	private GameObject _parent;
	
	private BoxCollider bc;
	
	public int CoinNum;
	
	float time=10.0f;
	
	// Use this for initialization
	void Start () {
		thisTransform = GetComponent<Transform>();
		// Start needs a parent transform, and that whole parent is what a pickup removes.
		_parent = thisTransform.parent.gameObject;
		
		bc= transform.GetComponent<BoxCollider>();
		bc.enabled=false;
		
		if(_particlePrefab!=null)
		{
		GameObject particle=GameObject.Instantiate(_particlePrefab) as GameObject;
		particle.transform.parent=thisTransform;
		particle.transform.localPosition=Vector3.zero;
		}
	}
	
	// Update is called once per frame
	void Update () {
		time-=Time.deltaTime;
		// time starts at 10, so the collider turns on after 0.8 seconds. Until then, no trigger
		// can fire.
		if(time<9.2f && !bc.enabled)
		{
			bc.enabled=true;
		}
	}
	public void OnTriggerEnter(Collider other)
	{
		PlayerLogicManager player=other.gameObject.GetComponent<PlayerLogicManager>();
		if(player!=null)
		{
			if(CoinNum>0)
			{
				player.UsePropertyMoney(CoinNum);
			}
			if(_parent!=null)
			{
				Destroy (_parent);
			}
		}
	}
	
	public virtual void OnTriggerStay(Collider other)
	{

	}
	
	public virtual void OnTriggerExit(Collider other)
	{

	}
}
