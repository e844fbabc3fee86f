/*
 * An on-screen touch button drawn with a GUITexture. isPress is true while any touch on it is
 * still in progress. Disable greys the button out and stops Update from reading touches.
 */
using UnityEngine;

public class HitStick : MonoBehaviour {
	
	public bool isActive = true;
	
	private int mouseFrame;
	private GUITexture gui;
	private Rect defaultRect;
	private Vector2 guiTouchOffset;
	private Vector2 guiCenter;
	public bool isPress;
	
	private Color defaultColor;
	
    public void Awake ()
    { 
        gui = (GUITexture)GetComponent(typeof(GUITexture));

		Rect inset=gui.pixelInset;
		// Shifts the inset right by however much the screen is wider than 960, so the button keeps
		// its distance from the right edge. defaultRect is taken after this shift.
		inset.x+=Screen.width-960;
		gui.pixelInset=inset;
		
        defaultRect = gui.pixelInset; 
        guiTouchOffset.x = defaultRect.width  * 0.5f;
        guiTouchOffset.y = defaultRect.height * 0.5f;
        guiCenter.x = defaultRect.x  + guiTouchOffset.x;
        guiCenter.y = defaultRect.y  + guiTouchOffset.y;
		
        defaultColor = gui.color;
		
		Enable();
    }
	
	public void Reset()
	{
		gui.pixelInset = defaultRect;
	}
	
	public void Enable()
	{
		gui.color = defaultColor;
		isActive = true;
	}
	
	public void Disable()
	{
		gui.color = new Color(0.2f,0.2f,0.2f,0.5f);
		isActive = false;
		isPress = false;
	}
    public void Update ()
    {
		if(!isActive)
			return;
		int count =  Input.touchCount;
		// Returning here leaves isPress as the last frame with touches set it.
		if(count == 0){
			Reset();
			return;
		}
		
		// The button is pressed while any touch is held on it; touches elsewhere leave it alone.
		isPress = false;
		for(int i=0; i<count; ++i)
		{	
			Touch touch = Input.GetTouch(i);
			Vector2 position = touch.position - guiTouchOffset;
			
			if(gui.HitTest(touch.position))
			{
				// Lifting a finger on the button restores the inset without pressing it.
				if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
					Reset();
				}else{
					isPress = true;
				}
			}		
		}
    }
	
	
}
