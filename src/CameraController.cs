/*
 * A trigger zone: when a collider leaves it, it asks the FollowTransform on CameraPivot to turn to
 * _angle.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public float _angle;
	
    FollowTransform follow;
	
	void Start () {
        GameObject target = GameObject.Find("CameraPivot");
        if (target != null) {
		    follow = target.GetComponent<FollowTransform>();
        }
    }
	
	void Update () {
	}

	public void OnTriggerEnter (Collider other) {
	}
	
	public void OnTriggerStay (Collider other) {
        
	}
	public void OnTriggerExit (Collider other) {
		//_angle 传入的角度描述该角度以Player与Pivot的z中心轴连线的角度，正旋转为顺时针 
		follow.changeToAngle( _angle );
	}
}
