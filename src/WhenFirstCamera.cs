/*
 * Runs the camera tutorial popup. Show marks the tutorial done at once, pauses the game and opens
 * pic. Pressing close or pic resumes the game, hides the popup and shows point. Pressing CameraDid
 * hides point and unhooks both its own handler and the one on close.
 */
using UnityEngine;

public class WhenFirstCamera : MonoBehaviour {
	public GameObject pic;
	public GameObject point;
	public UIButton close;
	public UIButton CameraDid;
	public SpriteText text;
	public SpriteText text2;
	// Use this for initialization
	void Start () {
		pic.SetActive (false);
	}
	
	public void Show () {
		// The tutorial is recorded on showing rather than on closing, unlike the boss tutorials.
		ControlManager.Instance().SetEndTutorial(TutorialName.WhenFirstCamera);
		ControlManager.Instance().PauseGame();
		pic.SetActive(true);
		close.AddInputDelegate(CloseEvent);

		CameraDid.AddInputDelegate (HidePointEvent);
		pic.GetComponent<UIButton>().AddInputDelegate (CloseEvent);
	}

	private void HidePointEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			point.SetActive (false);
			close.RemoveInputDelegate(CloseEvent);
			CameraDid.RemoveInputDelegate(HidePointEvent);
		}
	}
	
	private void CloseEvent(ref POINTER_INFO ptr)
	{	
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			ControlManager.Instance().ResumeGame();
			close.transform.parent.gameObject.SetActive(false);
			point.SetActive(true);
		}
	}
}
