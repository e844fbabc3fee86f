/*
 * Repositions, resizes and rescales a fixed set of UI objects and the camera at start to suit the
 * screen's aspect ratio. GetScreenRatioIndex sorts height divided by width, as a rounded-up
 * percentage, into an index. Start then applies a hard-coded layout for index 0, 1 or 2. Indices 3
 * and -1 leave the scene as it was laid out in the editor.
 */
using UnityEngine;

public class ScreenFix : MonoBehaviour {

	public UIButton ShopFrame;
	public GameObject TabList;
	public GameObject Levelbg;
	public GameObject PanelList;
	public GameObject PlayerInfo;
	public GameObject MoneyBar;
	public Camera MainCamera;
	public GameObject FlyBackgroup;

	void Start () {
		// Index 0 is a 67% ratio, such as 960x640. The frame is resized to 960 by 640, and the
		// other objects only have their x changed.
		if (GetScreenRatioIndex () == 0) {
			ShopFrame.gameObject.SetActive (false);
			ShopFrame.width = 960f;
			ShopFrame.height = 640f;
			ShopFrame.gameObject.SetActive (true);

			this.MoneyBar.transform.position = new Vector3 (76.37f, this.MoneyBar.transform.position.y, this.MoneyBar.transform.position.z);


			TabList.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			TabList.transform.position = new Vector3 (-356f, TabList.transform.position.y, TabList.transform.position.z);
			
			Levelbg.transform.position = new Vector3 (394.1f, Levelbg.transform.position.y, Levelbg.transform.position.z);
			
			PanelList.transform.position = new Vector3 (-85.39f, PanelList.transform.position.y, PanelList.transform.position.z);
			
			this.PlayerInfo.transform.position = new Vector3 (-530.5f, this.PlayerInfo.transform.position.y, this.PlayerInfo.transform.position.z);
			
		} else if (GetScreenRatioIndex () == 1) {

			FlyBackgroup.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);

			ShopFrame.gameObject.SetActive (false);
			ShopFrame.width = 1024f;
			ShopFrame.height = 768f;
			ShopFrame.gameObject.SetActive (true);
			
			// Index 1 (75%, such as 1024x768) sets the orthographic size to half of 768, so the
			// camera's view height matches the new frame height.
			MainCamera.orthographicSize = 384f;
			TabList.transform.position = new Vector3 (-391.4f, 284.4f, TabList.transform.position.z);
			
			Levelbg.transform.position = new Vector3 (416.87f, 366.3f, Levelbg.transform.position.z);
			
			Levelbg.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
			PanelList.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
			PanelList.transform.position = new Vector3 (-111.2f, -67.97f, PanelList.transform.position.z);
			
			this.PlayerInfo.transform.position = new Vector3 (-485.06f, -191.4f, this.PlayerInfo.transform.position.z);
			this.MoneyBar.transform.position = new Vector3 (128.8f, 289.1f, this.PlayerInfo.transform.position.z);
		} else if (GetScreenRatioIndex () == 2) {
			// Index 2 (about 60%) moves only Levelbg, with a fixed z of -1.
			Levelbg.transform.position = new Vector3 (454.2f, 301.5f, -1f);		
		}

	}
	
	public int GetScreenRatioIndex ()
	{
		// This is height over width in percent, rounded up. For 640/960 that is 66.67, so 67 and
		// index 0; 768/1024 gives 75 and index 1; 640/1136 gives 56.3, so 57 and index 3. The
		// bands do not overlap, and any value between or outside them returns -1.
		int ratioPercent = Mathf.CeilToInt ((float)Screen.height / Screen.width * 100);
		if (ratioPercent >= 66 && ratioPercent <= 68)
			return 0;
		
		if (ratioPercent >= 56 && ratioPercent <= 58)
			return 3;
		if (ratioPercent >= 74 && ratioPercent <= 76)
			return 1;
		
		if (ratioPercent >= 59 && ratioPercent <= 61)
			return 2;
		
		return -1;
		
	}
}
