/*
 * Runs a tutorial popup. Show pauses the game, shows pic and hooks CloseEvent to both close and
 * pic. A press then hides the popup and shows point. It also calls RestEngery, marks the tutorial
 * done and resumes the game. Finally it hooks the skillpad51(Clone) pad, whose first press hides
 * point.
 */
using UnityEngine;

public class WhenFirstBossFound : MonoBehaviour {
	public GameObject pic;
	public GameObject point;
	public UIButton close;
	public UIButton bigskill;
	// Use this for initialization
	void Start () {
		pic.SetActive (false);
	}

	public void Show () {
		ControlManager.Instance().PauseGame();
		pic.SetActive(true);
		close.AddInputDelegate(CloseEvent);

		pic.GetComponent<UIButton>().AddInputDelegate (CloseEvent);
	}

	private void HidePointEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			point.SetActive (false);
			// Unhooks itself, so later presses no longer touch point.
			ptr.targetObj.RemoveInputDelegate(HidePointEvent);
		}
	}

	private void CloseEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			close.transform.parent.gameObject.SetActive(false);
			point.SetActive(true);
			PlayerLogicManager.Instance().RestEngery();
			ControlManager.Instance().SetEndTutorial(TutorialName.WhenFirstBossFound);

			bigskill.transform.parent.Find("skillpad51(Clone)").GetComponent<UIButton>().AddInputDelegate (HidePointEvent);
			ControlManager.Instance ().ResumeGame ();
		}
	}
}
