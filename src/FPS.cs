/*
 * Frame-rate readout shown at the top right. After a two-second delay, Update averages each
 * frame's 1/delta over half-second windows and shows the result with two decimals.
 */
using UnityEngine;
using System.Collections;

public class FPS : MonoBehaviour {

        public float updateInterval = 0.5f ;
	
	private float accum;
	private float frames;
	private float timeleft;

        private float fps;
	private float lastSample;
	
	private string fpsText = string.Empty;
    private bool enabledd;
	
	private Rect pos;

	IEnumerator Start()
	{
		pos= new Rect(Screen.width - 50, 20, 50, 50);
		timeleft = updateInterval;
        enabledd= false;
        yield return new WaitForSeconds(2);
        // Real time keeps the figure independent of Time.timeScale.
        lastSample = Time.realtimeSinceStartup;
        enabledd= true;
	}
  
	void OnGUI()
	{
        GUI.Label( pos, fpsText);
    }
  
    void Update()
    {
		if(!enabledd)
		{
			return;
		}
		frames++;
		
		float newTime = Time.realtimeSinceStartup;
		
		float deltaTime = newTime - lastSample;
        lastSample = newTime;
		
		timeleft -= deltaTime;
				
        // This averages per-frame rates rather than dividing frames by time: deltas of 0.02 and
        // 0.04 give (50 + 25) / 2 = 37.5.
        accum += (1.0f/deltaTime);
		
		if ( timeleft <= 0.0f )
		{
			fps = accum/frames;
			timeleft = updateInterval;
				
			accum = 0.0f;
			frames = 0;
			
			fpsText = fps.ToString("f2") ;
        }
		
    }
	
}
