using System;
using UnityEngine;

/// <summary>
/// Daily login reward track with eight days; day counts above 8 stay on the last slot.
/// </summary>
public class ControllerDayList : MonoBehaviour 
{
	public GameObject itemPrefab;
	public UIScrollList list;
    public GameObject DayGive;
    public int today;

    void Start()
    {
        // The track only appears on the first visit of a day after the last login.
        if (!IsToDay())
        {
            DayGive.SetActive(false);
            return;
        }
        DayGive.SetActive(true);

	    list.ClearList(true);		

        int markedDay = 1;
	    for (int i = 1; i <= 8; i++)
	    {
			GameObject newitem=new GameObject("BtnContainer");
			newitem.AddComponent<UIListItemContainer>();

			GameObject go = (GameObject)Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
	        go.renderer.material.mainTexture = (Resources.Load("Others/Texture/Day/" + i) as Texture);
            // Example: with today = 11, slot 8 is marked.
            if (today == i || (today > 8 && i == 8))
	        {
	            go.transform.GetChild(0).gameObject.SetActive(true);
		        markedDay = i;
	        }

	        go.transform.parent = newitem.transform;
            list.AddItem(newitem);
	    }

	    // Later days sit past the visible area, so the list scrolls to its end.
	    if (markedDay > 5)
	    {
            list.ScrollListTo(1f);
	    }
	}

    /// <summary>
    /// Returns true only when the stored login day is yesterday, and then adds one to the streak. A
    /// gap of more days starts a new run on day 1, also shown. Always saves today as the login day.
    /// </summary>
    private bool IsToDay()
    {
        string today = DateTime.Today.ToShortDateString();
        // On first run the count starts at 0 and today is stored, so the yesterday check below
        // fails.
        if (!PlayerPrefs.HasKey("daycount"))
        {
            PlayerPrefs.SetInt("daycount", 0);
            PlayerPrefs.SetString("loginday", today);
        }
        this.today = PlayerPrefs.GetInt("daycount");
        // Dates are compared as short-date strings in the current culture, so the stored value
        // must use the same format.
        if (DateTime.Parse(today).AddDays(-1).ToShortDateString() == PlayerPrefs.GetString("loginday"))
        {
            this.today++;
            PlayerPrefs.SetInt("daycount", this.today);
            PlayerPrefs.SetString("loginday", today);
            return true;
        }

        if (DateTime.Parse(today).ToShortDateString() != PlayerPrefs.GetString("loginday"))
        {
            this.today = 1;
            PlayerPrefs.SetInt("daycount", 1);
            PlayerPrefs.SetString("loginday", today);
            return true;
        }
        
        PlayerPrefs.SetString("loginday", today);
        return false;
    }
}
