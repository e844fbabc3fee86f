/*
 * A screen-space bar that follows a world anchor and shows a fraction from 0 to 1 in two layers.
 * _up jumps to the target at once, while _center eases toward it in LateUpdate. Each width is the
 * one recorded in Awake times the fraction, so a 200-wide center at 0.25 is 50 wide.
 */
using UnityEngine;

public class EZBloodBar : MonoBehaviour
{
	public PackedSprite _down;
	public PackedSprite _center;
	public PackedSprite _up;
	
	private Vector2 _centerSize;
	private Vector2 _upSize;

	private Camera _mainCamera;
	private Camera _uiCamera;
	private Transform _transform;
	private Transform _anchor;
	public Transform Anchor { 
		get {
			return _anchor; 
		} 
		set {
			_anchor = value;
		}
	}
	/// <summary>
	/// Z passed to the UI camera's ViewportToWorldPoint, which is the distance in front of that
	/// camera where the bar is placed.
	/// </summary>
	public float _depth = 1000;
	
	private float target;
	private float current;
	private Vector2 tmpSize = Vector2.zero;
	
	private bool _enable = true;
	public bool Enable {
		get{return _enable;} 
		set {
			_enable = value;
			gameObject.SetActive(_enable);
		}
	}
	
	void Awake () {
		_transform = this.transform;
		_mainCamera = Camera.mainCamera;
		_uiCamera = UIManager.mainCamera;
		_centerSize.x = _center.width;
		_centerSize.y = _center.height;
		_upSize.x = _up.width;
		_upSize.y = _up.height;
	}
	
	//递变到目标值
	public void changeValue(float toTarget)
	{
		if(toTarget <= 0)
			toTarget = 0;
		
		if(toTarget > 1)
			toTarget = 1;
		
		target = toTarget;
		ReCalUp();
	}
	
	//直接设置到目标值
	public void setValue(float toTarget)
	{
		if(toTarget <= 0)
			toTarget = 0;
		
		if(toTarget > 1)
			toTarget = 1;
		
		// Setting current as well leaves LateUpdate nothing to ease, so the center is sized here
		// directly.
		current = target = toTarget;
		ReCalUp();
		tmpSize = _centerSize;
		tmpSize.x *= current;
		_center.SetSize(tmpSize.x,tmpSize.y);
	}
	
	public void ReCalUp(){
		tmpSize = _upSize;
		tmpSize.x *= target;
		
		_up.SetSize(tmpSize.x,tmpSize.y);
	}

	public void Dismiss ()
	{
		Destroy(gameObject);
	}
	
	void LateUpdate()
	{		
		if( _mainCamera != null && _uiCamera != null && _anchor != null)
		{
			// Deactivating the object stops LateUpdate, so the bar stays hidden until Enable or
			// SetActive turns it back on.
			if(target <= 0){//目标为0 直接隐藏
				gameObject.SetActive(false);
			}
			
			if(Mathf.Abs(current-target)>0.005)
			{
				// Closes a fraction 2·deltaTime of the gap each frame (about 0.033 at 60 fps), so
				// the center slows as it nears the target. It stops moving once within 0.005.
				current = Mathf.Lerp(current,target,Time.deltaTime*2);	
				tmpSize = _centerSize;
				tmpSize.x *= current;
				_center.SetSize(tmpSize.x,tmpSize.y);
			}
			
			Vector3 viewportPos = _mainCamera.WorldToViewportPoint( _anchor.position );
			
			viewportPos.z = _depth;
			
			_transform.position = _uiCamera.ViewportToWorldPoint( viewportPos );
		}
	}
	

}
