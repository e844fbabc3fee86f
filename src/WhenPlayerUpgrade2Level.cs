/*
 * Runs a two-page skill tutorial. Show finds three skill pads by clone name and opens the first
 * page with the game paused. Closing that page shows point1, point2 and pointxu and hooks the
 * pads. Pressing pad1 or pad2 hides its point. Pressing padxu opens a second page, with text2 in
 * place of text and the icons hidden, and records the tutorial; closing that page resumes play.
 * disablebtn blocks the pad handlers while a page is open, and the other flags let each step run
 * only once.
 */
using UnityEngine;

public class WhenPlayerUpgrade2Level : MonoBehaviour {
	public UIButton icon1;
	public UIButton icon2;
	public UIButton iconxu;
	public GameObject pic;
	public GameObject point1;
	public GameObject point2;
	public GameObject pointxu;
	public UIButton close;
	public UIButton skillxu;
	public UIButton skill1;
	public UIButton skill2;
	public SpriteText text;
	public SpriteText text2;

	/// <summary>
	/// These are resolved in Show, so the pads must already exist under the skill buttons' parents
	/// by then.
	/// </summary>
	private UIButton pad1;
	private UIButton pad2;
	private UIButton padxu;
	/// <summary>
	/// True from Show until a page closes, and true again once padxu is pressed.
	/// </summary>
	private bool disablebtn;
	private bool isshowed2inf;
	private bool tipxu2;
	private bool firsttip;
	private bool isshowedpoint;
	void Start () {

		pic.SetActive (false);
	}

	public void Show () {
		disablebtn = true;
		pad1 = skill1.transform.parent.Find("skillpad41(Clone)").GetComponent<UIButton>();
		pad2 = skill2.transform.parent.Find("skillpad21(Clone)").GetComponent<UIButton>();
		padxu = skillxu.transform.parent.Find("skillpad11(Clone)").GetComponent<UIButton>();
		ControlManager.Instance().PauseGame();
		pic.SetActive(true);

		close.AddInputDelegate(CloseEvent);
		
		pic.GetComponent<UIButton>().AddInputDelegate (CloseEvent);
	}

	private void HidePoint1Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			if (disablebtn) {
				return;
			}
			ptr.targetObj.RemoveInputDelegate (HidePoint1Event);
			point1.SetActive (false);
		}
	}

	private void HidePoint2Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			if (disablebtn) {
				return;
			}
			ptr.targetObj.RemoveInputDelegate (HidePoint2Event);
			point2.SetActive (false);
		}
	}

	private void HidePointShowWinEvent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			if (disablebtn) {
				return;
			}
			disablebtn=true;
			if (isshowed2inf) {
				return;
			}
			isshowed2inf=true;
			ptr.targetObj.RemoveInputDelegate (HidePointShowWinEvent);
			ControlManager.Instance ().PauseGame ();

			icon1.gameObject.SetActive(false);
			icon2.gameObject.SetActive(false);
			pointxu.SetActive(false);
			text.gameObject.SetActive(false);
			text2.gameObject.SetActive(true);
			

			// Either close or pic ends the second page. HideEvent and HideXu2Event do the same
			// teardown, and each one unhooks both.
			close.AddInputDelegate (HideEvent);
			pic.GetComponent<UIButton> ().AddInputDelegate (HideXu2Event);
			pic.SetActive(true);
			ControlManager.Instance().SetEndTutorial(TutorialName.WhenPlayerUpgrade2Level);
		}
	}

	private void HideXu2Event(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			if (tipxu2) {
				return;
			}
			tipxu2=true;
			close.RemoveInputDelegate (HideEvent);
			pic.GetComponent<UIButton> ().RemoveInputDelegate (HideXu2Event);
			pic.SetActive(false);
			ControlManager.Instance().ResumeGame();
			// This re-enables the pads. padxu's handler is already gone, so only pad1 and pad2
			// still respond, and only if their points are still showing.
			disablebtn=false;
		}
	}

	private void HideEvent(ref POINTER_INFO ptr)
	{//second event

		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			if(firsttip){return;}
			firsttip=true;
			close.RemoveInputDelegate (HideEvent);
			pic.GetComponent<UIButton> ().RemoveInputDelegate (HideXu2Event);
			pic.SetActive(false);
			ControlManager.Instance().ResumeGame();
			disablebtn=false;
		}
	}

	private void CloseEvent(ref POINTER_INFO ptr)
	{//first event
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			close.RemoveInputDelegate(CloseEvent);
			pic.GetComponent<UIButton>().RemoveInputDelegate (CloseEvent);
			// Both handlers are removed before the isshowedpoint check, so a repeat press does
			// nothing further.
			if(isshowedpoint){return;}
			isshowedpoint=true;
			pic.SetActive(false);
			point1.SetActive(true);
			point2.SetActive(true);
			pointxu.SetActive(true);
			pad1.AddInputDelegate (HidePoint1Event);
			pad2.AddInputDelegate (HidePoint2Event);
			padxu.AddInputDelegate (HidePointShowWinEvent);
			ControlManager.Instance().ResumeGame();
			disablebtn=false;
		}
	}
}
