/*
 * Keeps one instance alive across scene loads and opens an exit dialog on Escape. Opening the
 * dialog pauses time and sets the static isTooltipShow flag, which blocks more dialogs until other
 * code clears it.
 */
using UnityEngine;

public class ApplicationMgr : MonoBehaviour {

	public static bool isTooltipShow = false;

	private static ApplicationMgr _instance;

	public static ApplicationMgr Instance{
		get { return _instance;}
	}

	void Start() {
	
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			// A later copy, such as one from a reloaded scene, destroys itself so the first
			// instance survives.
			Destroy(this.gameObject);
		}
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) && !isTooltipShow){
			GameObject exitDialog=Instantiate(Resources.Load("ExitGame"),Vector3.zero,Quaternion.identity) as GameObject;
			// Only Shop and HunterSpace move and rescale the dialog. In other scenes it stays at
			// the origin with its prefab scale.
			if(GameGlobal.GetLoadName()=="Shop"){
				exitDialog.transform.position=new Vector3(0,0,-500);
				exitDialog.transform.localScale=Vector3.one;
			}else if(GameGlobal.GetLoadName()=="HunterSpace"){
				exitDialog.transform.position=new Vector3(0,0,50);
				exitDialog.transform.localScale=new Vector3(0.7f,0.7f,1);
			}
			Time.timeScale=0;
			isTooltipShow=true;
		}
	}
}
