/*
 * Runs the first-fight tutorial from Start. When the first-gate tutorial is due, it hides the
 * parents of leftpoint and point and the rightPad11(Clone) sword pad, then pauses the game and
 * opens pic. Closing the popup restores those objects, hides the popup, shows point and hooks the
 * sword pad; the first press on that pad marks the tutorial done. Separately, in scene 1 gate 2
 * with the camera tutorial due, CameraTutorial is shown three seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class WhenFirstGoFight : MonoBehaviour {

	public GameObject pic;
	public GameObject point;
	public GameObject leftpoint;
	public UIButton close;
	public UIButton pugong;
	
	public WhenFirstCamera CameraTutorial;

	private Transform swordbtn;
	// Use this for initialization
	void Start () {

		pic.SetActive (false);

		if (ControlManager.Instance ().FirstGateTutorial () && ControlManager.Instance ().IsShouldTutorial (TutorialName.WhenFirstGoFight)) {
						leftpoint.transform.parent.gameObject.SetActive (false);
						point.transform.parent.gameObject.SetActive (false);

			swordbtn=(pugong).transform.parent.Find("rightPad11(Clone)");
			// The pad may not exist yet, so it is hidden only when it is found.
			if(swordbtn!=null){
				swordbtn.gameObject.SetActive (false);
			}
						ControlManager.Instance ().PauseGame ();
						pic.SetActive (true);
						close.AddInputDelegate (CloseEvent);
						pic.GetComponent<UIButton> ().AddInputDelegate (CloseEvent);
				}

		if (ControlManager.Instance ().IsShouldTutorial (TutorialName.WhenFirstCamera) && PlayerPrefs.GetInt ("Scene") == 1 && PlayerPrefs.GetInt ("Gate") == 2) {
			StartCoroutine(GoWhenFirstCamera(3f));		//当第一关第二个教程结束时候，开始教学第一关第三个教程
				}
	}

	private void HidePointEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			ptr.targetObj.RemoveInputDelegate(HidePointEvent);
			// The tutorial is recorded only here, after the pad press, and not when the popup
			// closes.
			ControlManager.Instance().SetEndTutorial(TutorialName.WhenFirstGoFight);
			point.SetActive (false);
		}
	}

	IEnumerator GoWhenFirstCamera(float waitTime){
		yield return new WaitForSeconds(waitTime);
		CameraTutorial.Show ();
	}

	private void CloseEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			leftpoint.transform.parent.gameObject.SetActive(true);
			point.transform.parent.gameObject.SetActive(true);
			close.transform.parent.gameObject.SetActive(false);

			// The sword pad may have been made after Start.
			swordbtn=(pugong).transform.parent.Find("rightPad11(Clone)");
			swordbtn.gameObject.SetActive (true);
			swordbtn.GetComponent<UIButton>().AddInputDelegate (HidePointEvent);

			point.SetActive (true);

			ControlManager.Instance().ResumeGame();
		}
	}

}
