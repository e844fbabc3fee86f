/*
 * Builds the map selection list and, once a map is tapped, the floor buttons of that map. Start
 * makes four map entries; only the first two get tap handlers. A map tap saves the 1-based map
 * number under the "Scene" PlayerPrefs key and calls FloorBind, which reads that key back, enables
 * the unlocked floors, asks the ControllerFloor on the same GameObject for recommended items and
 * moves the effect marker. A floor tap saves "Gate" and starts the fight. The skill-tip methods
 * forward to a ControllerSkill that must sit on the same GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControllerChallege : MonoBehaviour {
	public ClickOnMe ClickEvent;
	public GameObject BackLoading;
    public GameObject ChallegeItem;
    public UIScrollList ChallegeList;
	public GameObject[] floors;
    public GameObject effect;
    private bool scroll2;

    /// <summary>
    /// Start indexes this array with 0 to 3, so it needs at least four entries.
    /// </summary>
    public static string[] MapNames = { "Abandoned Base", "L9 Planet", "Balama Fort", "Wasteland" };

    /// <summary>
    /// Forwards to the ControllerSkill on this GameObject, where the tip dialog and CurrentSkill
    /// live.
    /// </summary>
    public void TipUpgradeNo()
    {
        this.GetComponent<ControllerSkill>().TipUpgradeNo();
    }

    public void UpgradeSkill()
    {
        this.GetComponent<ControllerSkill>().UpgradeSkill();
    }

    void Start()
    {
        ChallegeList.ClearList(true);       

        // The fixed count of 4 also indexes each entry's Img array, so every prefab needs at least
        // four Img buttons.
        for (int i = 0; i < 4; i++)
        {
            GameObject newitem = new GameObject("BtnContainer");
            newitem.AddComponent<UIListItemContainer>();

            GameObject go = (GameObject)Instantiate(ChallegeItem, new Vector3(0, 0, 0), Quaternion.identity);
            ChallegeData d = go.GetComponent<ChallegeData>();
            d.CName.Text = MapNames[i];

            // Data holds the 1-based map number, which RequestGate reads back as the scene id.
            d.BtnGo.Data = i + 1;
            d.Img[i].gameObject.SetActive(true);
            d.Img[i].Data = i + 1;

            // The first map drops its lock and shows "new" only while gate 1 has fewer than 10
            // unlocked floors. Once all 10 are open, neither marker is changed.
            if (i == 0 && ShopData.Instance.GetUnlockFloorByGateID(1).Count < 10)
            {
                d.ImgLock.gameObject.SetActive(false);
                d.ImgNew.gameObject.SetActive(true);
            }
            if (i == 1)
            {
                // The second map opens as soon as any floor of gate 2 is unlocked. scroll2 then
                // makes WaitBuyList scroll to it.
                if (ShopData.Instance.GetUnlockFloorByGateID(2).Count >= 1)
                {
                    d.ImgLock.gameObject.SetActive(false);
                    d.ImgNew.gameObject.SetActive(true);
                    scroll2 = true;
                }
                else
                {
                    d.ImgNew.gameObject.SetActive(false);
                    d.ImgLock.gameObject.SetActive(true);
                }
            }

            // Maps 3 and 4 get no input delegates, so only the first two can be entered.
            if (i > 1)
            {
                d.BtnGo.gameObject.SetActive(false);
                d.ComingSoon.gameObject.SetActive(true);
            }
            else
            {
                d.Img[i].AddInputDelegate(RequestGate);
                d.BtnGo.AddInputDelegate(RequestGate);
            }

            go.transform.parent = newitem.transform;
            ChallegeList.AddItem(newitem);
        }

        StartCoroutine(WaitBuyList(1));
    }

    private IEnumerator WaitBuyList(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // With the second map open, the list scrolls to item 1 over 0.2 seconds. Otherwise it is
        // set to position 0.005, near the start.
        if (scroll2)
        {
           ChallegeList.ScrollToItem(1,0.2f);
        }
        else
        {
            ChallegeList.ScrollListTo(0.005f);
        }
    }

    private void RequestGate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ShopInit.Instance.SoundTap.Play();
            ClickEvent.ShowFloor();
            // The number must be saved to "Scene" before FloorBind runs, because FloorBind reads
            // that key.
            int gate = (int)ptr.targetObj.Data;
            PlayerPrefs.SetInt("Scene", gate);
            FloorBind(false);
        }
    }

    /// <summary>
    /// Enables floor buttons unlocked in the current "Scene" gate and marks the highest one. The tap
    /// handler is removed before it is added again, so a rebind never stacks it.
    /// </summary>
    public void FloorBind(bool set)
    {
        int scene = PlayerPrefs.GetInt("Scene");
        List<int> listgate = ShopData.Instance.GetUnlockFloorByGateID(scene);
        // With no unlocked floor, the first floor is opened for scene 1. A later scene opens only
        // when the previous one has all 10 floors. For example, scene 2 opens its floor 1 if scene
        // 1 has 10 floors and stays empty at 9. The list is fetched again either way.
        if (listgate.Count == 0)
        {
            if (scene == 1 || (scene > 1 && ShopData.Instance.GetUnlockFloorByGateID(scene - 1).Count == 10))
            {
                ShopData.Instance.OpenFirstFloor(scene);
            }
            listgate = ShopData.Instance.GetUnlockFloorByGateID(scene);
        }

        UIButton floor = null;
        int gate = 0;
        UIButton lastfloor = null;
        int maxgate = ShopData.Instance.GetMaxGate();

        for (int j = 0; j < floors.Length; j++)
        {
            floor = floors[j].GetComponent<UIButton>();
            // Data is the 1-based floor number that RequestFloor stores as "Gate".
            floor.Data = j + 1;

            if (listgate.Contains(j + 1))
            {
                floor.controlIsEnabled = true;
                floor.RemoveInputDelegate(RequestFloor);
                floor.AddInputDelegate(RequestFloor);
                // Floors are visited in order, so gate ends as the highest unlocked floor number,
                // not the count. For example, unlocked floors {1, 2, 5} give gate 5.
                gate = j + 1;
                lastfloor = floor;
            }
            else
            {
                floor.controlIsEnabled = false;
            }
        }

        if (gate>0 && lastfloor != null)
        {
            ControllerFloor shop = this.GetComponent<ControllerFloor>();
            // Recommendations are loaded for the scene and the highest unlocked floor.
            shop.LoadGoodItem(scene, gate);

            // The marker is hidden when the max gate is 20, or on scene 1's tenth floor once the
            // max gate is past 10. Otherwise it is moved onto the highest floor with a z offset of
            // 13.
            if ((gate == 10 && maxgate > 10 && scene == 1) || (maxgate == 20))
            {
                effect.SetActive(false);
            }
            else
            {
                effect.transform.parent = lastfloor.transform;
                effect.transform.localPosition = new Vector3(0f, 0f, 13f);
                effect.SetActive(true);
            }           
        }
        else
        {
            effect.SetActive(false);
        }

        floor = null;
    }
	
    private void RequestFloor(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// The floor number goes under "Gate", next to the "Scene" value saved by RequestGate,
			// before the fight starts.
			PlayerPrefs.SetInt("Gate", (int)ptr.targetObj.Data);
            GameGlobal.GoFight();
		    AdEventHandler.Instance.ShowInterstitial(string.Empty);
		}
	}
}
