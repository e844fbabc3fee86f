using UnityEngine;

/// <summary>
/// Loops two buildings 1502 units apart so one always follows the other.
/// </summary>
public class SlowBuildingMoving : MonoBehaviour {

	public float Speed;//速度
	public float left;//左边框
	public float left1;
	public float positionx;
	public GameObject buiding1;
	public GameObject buiding2;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Once a building passes the left edge it jumps back to positionx.
		if(buiding1.transform.localPosition.x < left)
		{
			buiding1.transform.localPosition = new Vector3(positionx, -148.08f, 350f);
		}
		if(buiding2.transform.localPosition.x < left)
		{
			buiding2.transform.localPosition = new Vector3(positionx, -148.08f, 350f);
		}
		
		// Whichever building is further left moves; the other is snapped 1502 units to its right,
		// e.g. 100 puts the other at 1602.
		if (buiding1.transform.localPosition.x < buiding2.transform.localPosition.x) {
			buiding1.transform.Translate (Speed * Time.deltaTime, 0, 0);//缩置运动
			buiding2.transform.localPosition = new Vector3 (buiding1.transform.localPosition.x+1502, -148.08f, 350f);
		} else {
			buiding2.transform.Translate (Speed * Time.deltaTime, 0, 0);//缩置运动
			buiding1.transform.localPosition = new Vector3 (buiding2.transform.localPosition.x+1502, -148.08f, 350f);
		}
	}
}
