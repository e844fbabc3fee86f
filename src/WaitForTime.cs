/*
 * Enables mt once stayTime runs out, then resets the timer to 10000 seconds.
 */
using UnityEngine;

public class WaitForTime : MonoBehaviour
{
	public MoveThis mt;
	public float stayTime = 1f;
	
	private void Update()
	{
		this.stayTime -= Time.deltaTime;
		if (this.stayTime < 0f)
		{
			this.mt.enabled = true;
			this.stayTime = 10000f;
		}
	}
}
