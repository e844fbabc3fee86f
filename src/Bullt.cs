using UnityEngine;

/// <summary>
/// A bullet: flies forward at BULLTSPEED and deactivates itself after spawnTime seconds, so
/// OpenFire can reactivate it and reset spawnTime.
/// </summary>
public class Bullt : MonoBehaviour {

	public float BULLTSPEED;
	public float spawnTime = 1.5f;

	void Update () {
		transform.Translate(Vector3.forward * BULLTSPEED * Time.deltaTime);
		spawnTime -= Time.deltaTime;
		if (spawnTime <= 0)
			gameObject.SetActive(false);
	}
}
