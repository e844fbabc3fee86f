/*
 * A rig that each frame copies the target's position, using the Player-tagged object unless one is
 * assigned. It also turns its local yaw toward _targetAngle at 30 degrees per second. shake()
 * starts a half-second jolt that Update plays out through offsets at shrinking intervals. The
 * camera methods move one step per call, so callers repeat them: MoveCloseCamera moves toward the
 * rig, and MoveFurtherCamera returns to the local position recorded in Start.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour 
{
	
	public Transform targetTransform;
	private Transform thisTransform;
	
	private Vector3 velocity = Vector3.zero;
	
	float _targetAngle = 0.0f;
	private float angleSpeed = 30.0f;
	
	public Camera movedCamera;
	
	
	//shake
	float shakeTotalTime;
	float shakeTime;
	float shakeInterval;
	Vector3 upDistance=Vector3.zero;
	Vector3 downDistance=Vector3.zero;
	bool isShakeUp=true;
	Vector3 cameraLocalPosition;
	public bool shakeTestFlag;
	
	// Use this for initialization
	void Start () 
	{
		thisTransform = transform;
		_targetAngle = thisTransform.localEulerAngles.y;
		if(targetTransform == null)
			targetTransform = GameObject.FindWithTag("Player").transform;
		
		cameraLocalPosition  = movedCamera.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{

		if(shakeTestFlag)
		{
			shake ();
			shakeTestFlag=false;
		}
		if(shakeTotalTime>0)
		{
			shakeTotalTime-=Time.deltaTime;
			
			shakeTime+=Time.deltaTime;
			
			// The interval starts at 0 and halves its gap to 0.03 each frame (0.015, then 0.0225),
			// so steps come fast at first and then about every 0.03 seconds.
			shakeInterval=Mathf.Lerp (shakeInterval,0.03f,0.5f);
			
			if(shakeTime>shakeInterval)
			{
				shakeTime=0;
				if(isShakeUp)
				{
				// Each step keeps 20% of the offset, so downDistance goes -0.3, -0.06, -0.012.
				// upDistance starts at zero and stays zero, so up steps sit exactly on the target.
				upDistance=Vector3.Lerp (Vector3.zero,upDistance,0.2f);
				thisTransform.position = targetTransform.position +upDistance;
				}
				else 
				{	
				downDistance=Vector3.Lerp (Vector3.zero,downDistance,0.2f);
				thisTransform.position = targetTransform.position +downDistance;
				}
				
				isShakeUp=!isShakeUp;
			}
		}
		else
		{
		thisTransform.position = targetTransform.position;
		}
		
		float currentAngle = thisTransform.localEulerAngles.y;
		float lerpAngle = 0.0f;
		// This compares raw Euler values in the 0–360 range. Heading from 350 toward 10, the yaw
		// therefore turns down through 180 rather than across 0.
		if(currentAngle > _targetAngle )
		{
			lerpAngle = currentAngle - angleSpeed*Time.deltaTime;
			
			if(lerpAngle < _targetAngle )
				lerpAngle = _targetAngle;
		}else{
			lerpAngle = currentAngle + angleSpeed*Time.deltaTime;
			
			if(lerpAngle > _targetAngle )
				lerpAngle = _targetAngle;
		}
		
		Quaternion lerpRotation = Quaternion.Euler(0,lerpAngle,0);
		
		thisTransform.localRotation = lerpRotation;
	}
	
	public void changeToAngle(float targetAngle)
	{
		_targetAngle = targetAngle;
	}
	
	public void shake()
	{
		shakeTotalTime=0.5f;
		downDistance= new Vector3(0,-0.3f,0);
		isShakeUp=true;
		shakeTime=0;
		shakeInterval=0;
	}
	
	public void MoveCloseCamera(float LenthtoTarget)
	{
		movedCamera.transform.position= Vector3.Lerp (movedCamera.transform.position, thisTransform.position, LenthtoTarget);

	}
	public void MoveFurtherCamera()
	{
		movedCamera.transform.localPosition= Vector3.SmoothDamp (movedCamera.transform.localPosition, cameraLocalPosition, ref velocity, 0.8f);
	}
}
