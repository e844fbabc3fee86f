/*
 * After waittime seconds, deals 80 damage to the player once if they are within 4 units
 * horizontally. It then pushes the timer far out.
 */
using UnityEngine;

public class Bingdongshouhujushouzadi : MonoBehaviour
{
	public float waittime = 1.7f;

	private void Update()
	{
		this.waittime -= Time.deltaTime;
		if (this.waittime < 0f)
		{
			Vector3 toPlayer = PlayerLogicManager.Instance().ThisTransform.position - transform.position;
			toPlayer.y = 0f;
			if (toPlayer.magnitude < 4f)
			{
				PlayerLogicManager.Instance().RegDamage(80, null);
			}
			this.waittime = 100000f;
		}
	}
}
