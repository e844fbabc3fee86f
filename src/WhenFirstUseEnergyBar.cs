/*
 * Runs the energy-bar tutorial popup. Show pauses the game, opens pic, records the tutorial
 * straight away and hooks close, pic and barskill. Closing hides the popup, shows point and
 * resumes the game. The first barskill event hides point and unhooks that handler.
 */
using UnityEngine;

public class WhenFirstUseEnergyBar : MonoBehaviour {
	public GameObject pic;
	public GameObject point;
	public UIButton close;
	public UIButton barskill;
	// Use this for initialization
	void Start () {
		pic.SetActive (false);
	}
	
	public void Show () {
		ControlManager.Instance().PauseGame();
		pic.SetActive(true);

		ControlManager.Instance().SetEndTutorial(TutorialName.WhenFirstUseEnergyBar);
		close.AddInputDelegate(CloseEvent);
		
		barskill.AddInputDelegate (HidePointEvent);
		pic.GetComponent<UIButton>().AddInputDelegate (CloseEvent);
	}
	
	private void HidePointEvent(ref POINTER_INFO ptr)
	{
		// This reacts on release, not on press, so point hides once the finger lifts off.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {
			point.SetActive (false);
			barskill.RemoveInputDelegate (HidePointEvent);
		}
	}
	
	private void CloseEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {
			close.transform.parent.gameObject.SetActive(false);
			point.SetActive(true);
			ControlManager.Instance().ResumeGame();
		}
	}
}
