/*
 * Lets the object fall using its CharacterController until it is grounded.
 */
using UnityEngine;

public class AutoDrop : MonoBehaviour {
	
	public DropObject tt;
	
	Transform thisTransform;
	CharacterController controller;
	Vector3 speed = Vector3.zero;	
	
	void Start ( ) {		
		
		thisTransform = transform;
		
		controller = gameObject.GetComponent< CharacterController >( );
	}
	// Update is called once per frame
	void Update () {
		// Speed is reset to gravity every frame, so the fall moves at a constant rate instead of
		// accelerating.
		speed.y = Physics.gravity.y;
		
		if (!controller.isGrounded ) {
			controller.Move (speed * Time.deltaTime);
		}
	}
}
