using UnityEngine;

/// <summary>
/// Scrolls horizontally and wraps to positionx when it passes left.
/// </summary>
public class SlowMoving : MonoBehaviour {

	public float Speed;//速度
	public float left;//左边框
	public float positionx;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The wrap test flips with direction: a positive speed wraps above left, a negative one
		// below it.
		if (Speed > 0) {
			if (transform.localPosition.x > left) {
				// Keeps world y and z but sets local position, so the two only agree when the
				// parent has no offset.
				transform.transform.localPosition = new Vector3 (positionx, transform.position.y, transform.position.z);
			}
		} 
		else {
			if(transform.localPosition.x<left)
			{
				transform.transform.localPosition = new Vector3(positionx, transform.position.y ,transform.position.z);
			}
		}

			transform.Translate (Speed * Time.deltaTime, 0, 0);//缩置运动
	}
}
