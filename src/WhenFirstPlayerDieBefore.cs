/*
 * Runs a tutorial popup. Show pauses the game, opens pic and hooks close, pic and barskill.
 * Pressing close or pic hides the popup, shows point, records WhenFirstPlayerDieBefore and resumes
 * the game. The first press on barskill hides point and unhooks that handler.
 */
using UnityEngine;

public class WhenFirstPlayerDieBefore : MonoBehaviour {
	public GameObject pic;
	public GameObject point;
	public UIButton close;
	public UIButton barskill;

	private string tutorialName=TutorialName.WhenFirstBossShield;
	// Use this for initialization
	void Start () {
		pic.SetActive (false);
	}
	public void Show () {
		ControlManager.Instance().PauseGame();
		pic.SetActive(true);
		close.AddInputDelegate(CloseEvent);
		
		barskill.AddInputDelegate (HidePointEvent);
		pic.GetComponent<UIButton>().AddInputDelegate (CloseEvent);
	}
	
	private void HidePointEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			point.SetActive (false);
			barskill.RemoveInputDelegate (HidePointEvent);
		}
	}
	
	private void CloseEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			close.transform.parent.gameObject.SetActive(false);
			point.SetActive(true);
			// The tutorial is recorded on closing, before barskill has been pressed.
			ControlManager.Instance().SetEndTutorial(TutorialName.WhenFirstPlayerDieBefore);
			ControlManager.Instance().ResumeGame();

		}
	}
}
