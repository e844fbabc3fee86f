/*
 * Yaws this object while the player presses inside a fixed screen rectangle. It reads the first
 * touch on Android and iPhone, and the left mouse button on other platforms. Each Update checks
 * the position and the rectangle, keeps touchDir at 1 while a press is held, turns the input into
 * a signed amount and rotates by it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateMan : MonoBehaviour
{
	private Transform mTrans;
	private int touchDir;
    public bool IsTouch;
    public float speed = 1f;
	// Use this for initialization
	void Start ()
	{
		this.mTrans = this.transform;
        IsTouch = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Past z = -530, no input turns the object.
		if (this.transform.transform.position.z < -530) {
            return;
        }
        if (IsTouch)
        {
            // Leaving here when no finger is down also keeps GetTouch(0) below valid.
            if (Input.touchCount == 0)
            {
                return;
            }
            Vector2 p = Input.GetTouch(0).position;
            // Pixel bounds are x 101–360 and y 103–555; outside them touchDir is cleared and this
            // frame does nothing.
            if (p.x <101 || p.x>360)
            {
                touchDir = 0;
                return;
            }
            if (p.y >555 || p.y<103)
            {
                touchDir = 0;
                return;
            }
        }
        else
        {
            // The mouse is bounds-checked only on the press frame, so a held button dragged
            // outside the rectangle keeps turning.
            if (Input.GetMouseButtonDown(0))
            {
                if (Input.mousePosition.x < 101 || Input.mousePosition.x > 360)
                {
                    touchDir = 0;
                    return;
                }
                if (Input.mousePosition.y > 555 || Input.mousePosition.y < 103)
                {
                    touchDir = 0;
                    return;
                }
            }
        }

        if (IsTouch)
        {

            if (Input.touchCount > 0)
            {
                touchDir = 1;
            }

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    touchDir = 0;
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                touchDir = 1;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                touchDir = 0;
            }
        }
        float turnInput = 0;
        if (IsTouch)
        {
            // Speed is forced to 60, so a 5 px finger move gives 300, which is a yaw of -3
            // degrees.
            turnInput = Input.GetTouch(0).deltaPosition.x;
            speed = 60;
        }
        else
        {
            // The mouse turns at a fixed rate chosen by which side of x = 210 it is on: at speed
            // 1, x = 300 gives 200, a yaw of -2 degrees per frame.
            turnInput = Input.mousePosition.x;
            if (turnInput < 210f ) {
                turnInput = -200;
            } else {
                turnInput = 200;
            }
        }

		if (touchDir != 0) {;
            float amt = turnInput * speed;
			
			this.mTrans.localRotation = Quaternion.Euler (0, -0.01f * amt, 0) * this.mTrans.localRotation;
		}
	}
}
