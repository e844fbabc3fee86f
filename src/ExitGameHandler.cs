/*
 * Handles the exit prompt's buttons: yes quits, while no restores time scale, clears the tooltip
 * flag and removes the prompt.
 */
using UnityEngine;

public class ExitGameHandler : MonoBehaviour {
	public GameObject exitGameObj;

	public void ClickYes()
	{
		Debug.Log ("Exit Game......");
		Application.Quit ();
	}
	
	public void ClickNo()
	{
		Debug.Log ("No Exit.....");
		Time.timeScale = 1;
		ApplicationMgr.isTooltipShow = false;
		Destroy (exitGameObj);
	}
}
