/*
 * Turns a touch in the lower-left quarter of the screen into a virtual joystick. The first such
 * touch fixes a center, and later moves of that finger give an offset from it. Update reads the
 * touches, writes the offset and builds a direction string from its signs. LateUpdate then places
 * the sprite at the center in world space, and the sprite is shown only while the stick is held.
 */
using UnityEngine;

public class Joystick : MonoBehaviour {

	Vector2 			_position = Vector2.zero;
	public Vector2 Position { get{ return _position; } set{ _position = value; } }
	public string moveDirection;
	
	/*************
	 * Variables *
	 *************/
    Vector2 _guiCenter = Vector2.zero;	
	/*******************
	 * GUI References* 
	 *******************/
	private bool 		_isActiceMove;
	public bool IsActiveMove
	{
		get { return _isActiceMove; } 
		set 
		{ 
			_isActiceMove = value;	
			if(_isActiceMove)
			{
				sprite.Hide(false);
			}else
			{
				sprite.Hide(true);
			}
		} 
	}

	int _fingerId = -1;
	
	Transform 			_transform = null;
	Camera 				_uiCamera = null;
	
	private PackedSprite sprite = null;

	private string xString = null;
	private string yString = null;
	
	/***********
	 * Callbacks
	 ***********/
	
	// Use this for initialization
	public void Awake () 
	{
		_transform = transform;
		
		_uiCamera = UIManager.mainCamera;

		sprite = GetComponent<PackedSprite>();
		IsActiveMove = false;
	}
	
	void validCenter()
	{
		// Keeps the center at least one eighth of screen width from the left and bottom edges,
		// e.g. on an 800-pixel-wide screen a touch at (30, 200) becomes center (100, 200).
		float radius =  Screen.width / 8;

		if(_guiCenter.x < radius)
		{
			_guiCenter.x = radius;
		}
		if(_guiCenter.y < radius)
		{
			_guiCenter.y = radius;
		}

	}
	
	public void Update()
	{
		//touch
		int count = Input.touchCount;

		//release all touch objects
		if(count == 0)
		{
			IsActiveMove = false;
			_position = Vector2.zero;
		}

		for(int i =  0; i < count; i++)
		{
			Touch t = Input.GetTouch(i);
			
			if(IsActiveMove)
			{
				if(t.fingerId == _fingerId)
				{
					//end cancel
					if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					{		
						IsActiveMove = false;
						_position = Vector2.zero;
					}

					//position of joy stick
					else
					{
						_position.x = t.position.x - _guiCenter.x ;
						_position.y = t.position.y - _guiCenter.y ;
					}
				}
					
			}
			else
			{
				// While inactive, only a touch in the lower-left quarter can take the stick.
				if(t.position.x < (Screen.width / 2))			// screen's left part
				{
					if(t.position.y < (Screen.height / 2))
					{
						IsActiveMove = true;
						
						_fingerId = t.fingerId;
						
						_guiCenter.x = t.position.x;
						_guiCenter.y = t.position.y;

						validCenter();

						_position = Vector2.zero;
						
						// Returning here skips the direction strings, so moveDirection keeps last
						// frame's value.
						return;
					}
					
				}

			}//..not activate move
		
		}//..finger pressed count
		    
		if (_position.x < 0f)
		{
			xString = "LEFT";
		}
		else if (_position.x > 0f)
		{
			xString = "RIGHT";
		}
		else
		{
			xString = null;
		}
		
		if (_position.y < 0f)
		{
			yString = "BACKWARD";
		}
		else if (_position.y > 0f)
		{
			yString = "FORWARD";
		}
		else
		{
			yString = null;
		}
		
		// Null parts add nothing, so a left-and-up offset gives LEFTFORWARD and a zero offset an
		// empty string.
		moveDirection = xString + yString;
	}
	
	void LateUpdate()
	{
		if (_uiCamera != null)
		{
			if (_isActiceMove == true)
			{
				Vector3 _pos = new Vector3(_guiCenter.x, _guiCenter.y, 100f);
				_transform.position = _uiCamera.ScreenToWorldPoint(_pos);
			}
		}
	}
}
