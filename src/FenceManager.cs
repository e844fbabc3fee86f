/*
 * Acts as a one-shot gate: the first collider carrying PlayerLogicManager raises every
 * Enemy-tagged object's idle distance to 1000, then destroys father.
 */
using UnityEngine;

public class FenceManager : MonoBehaviour {

	private bool enable;
	public GameObject father;

	// Use this for initialization
	void Awake () {
		enable = true;
	}

	public void OnTriggerEnter(Collider other)
	{
		if (!enable) {
						return;
				}


		PlayerLogicManager pm = other.gameObject.GetComponent<PlayerLogicManager>();

		if (pm != null) 
		{
			GameObject[] enemies=GameObject.FindGameObjectsWithTag("Enemy");
			foreach(GameObject g in enemies)
			{
				g.GetComponent<EnemyController>()._idleDistance=1000F;
			}
			pm = null;
			// Destroy is deferred to the end of the frame, so this flag blocks repeat entries
			// before then.
			enable = false;
			Destroy (father);
		}
	}

	
}
