using UnityEngine;

/// <summary>
/// Bobs vertically between top and bottom; top must be below bottom.
/// </summary>
public class SlowFlyMoving : MonoBehaviour {

	public float Speed;//速度
	public float top;
	public float bottom;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(transform.localPosition.y<top||transform.localPosition.y>bottom)
		{
			// The speed points back into the range, so it does not flip again while still outside.
			Speed = transform.localPosition.y<top ? Mathf.Abs(Speed) : -Mathf.Abs(Speed);
		}

			transform.Translate (0, Speed * Time.deltaTime,0);//缩置运动
	}
}
