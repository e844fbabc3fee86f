using UnityEngine;

/// <summary>
/// Moves its object forward at speed while enabled; it starts disabled until something enables it.
/// A Sword holding it as its move component drives it too, so it moves at most once a frame.
/// </summary>
public class MoveThis : MonoBehaviour {

	public float speed = 10f;
	private int movedFrame = -1;

	void Awake () {
		enabled = false;
	}

	void Update () {
		Move();
	}

	public void Move () {
		if (!enabled || movedFrame == Time.frameCount)
			return;
		movedFrame = Time.frameCount;
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
