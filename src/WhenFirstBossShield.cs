/*
 * Runs a boss-shield popup shared by two tutorials. Gate3BossShow switches tutorialName before
 * calling Show, so closing the popup records the gate-3 entry instead of the default one. Show
 * pauses the game and opens pic. A press on close or pic unhooks both handlers, hides the popup,
 * shows point and hooks the skillpad31(Clone) pad to hide it. It then records the tutorial and
 * resumes the game.
 */
using UnityEngine;
using System.Collections;

public class WhenFirstBossShield : MonoBehaviour {
	public GameObject pic;
	public GameObject point;
	public UIButton close;
	public UIButton gunskill;

	private string tutorialName=TutorialName.WhenFirstBossShield;
	// Use this for initialization
	void Start () {
		pic.SetActive (false);
	}
	public void Gate3BossShow(){
		tutorialName=TutorialName.WhenGate3BossShield;
		Show ();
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
			ptr.targetObj.RemoveInputDelegate(HidePointEvent);
		}
	}
	
	private void CloseEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			// The handlers are removed first, so a later Show from ShowAgain registers them once
			// rather than twice.
			close.RemoveInputDelegate(CloseEvent);
			pic.GetComponent<UIButton>().RemoveInputDelegate (CloseEvent);
			close.transform.parent.gameObject.SetActive(false);
			point.SetActive(true);
			gunskill.transform.parent.Find("skillpad31(Clone)").GetComponent<UIButton>().AddInputDelegate (HidePointEvent);
			ControlManager.Instance().SetEndTutorial(tutorialName);
			ControlManager.Instance().ResumeGame();

			// Scene 1, gate 1 only: re-shows 20 seconds later unless the "Victory" screen is up.
			if(PlayerPrefs.GetInt("Gate")==1&&PlayerPrefs.GetInt("Scene")==1){
				StartCoroutine(ShowAgain());
			}
		}
	}
	IEnumerator ShowAgain(){		//when boss beated, boss shiels may evtents may appear again
		yield return new WaitForSeconds (20f);
		// GameObject.Find only sees active objects, so a hidden Victory(Clone) does not stop the
		// popup from showing again.
		if (GameObject.Find ("Victory(Clone)") == null) {
			Show ();		
		}
	}
}
