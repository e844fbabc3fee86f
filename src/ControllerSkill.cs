/*
 * Shows three skill lists (sword, glove, blade) with two skill cards per row, and handles buying
 * and upgrading. Start loads the owned skill ids and levels first, because SetItemList uses them
 * to set each card's level and price. A card's buy button makes its BuyItemEvent the CurrentSkill
 * and then buys or upgrades it. UpgradeSkill does the same for the CurrentSkill already chosen. An
 * upgrade spends stones, raises the level and refreshes the price, and level 5 swaps in the max
 * marker.
 */
using System.Collections;
using UnityEngine;

public class ControllerSkill : MonoBehaviour {
    public UIScrollList listBlade;
    public UIScrollList listSword;
    public UIScrollList listGlove;

    public GameObject itemPrefab;

    public GameObject Tip;
    public BuyItemEvent CurrentSkill;

    /// <summary>
    /// wid and wl are parallel lists: the position of a skill id in wid gives its level in wl.
    /// </summary>
    private ArrayList wid = new ArrayList();
    private ArrayList wl = new ArrayList();

	void Start ()
    {      
        ShopData.Instance.GetMySkillList(out wid, out wl);
        SetItemList(WeaponType.Sword,listSword);
        SetItemList(WeaponType.Glove,listGlove);
        SetItemList(WeaponType.Blade,listBlade);
	}

    private void SetItemList(WeaponType type,UIScrollList list)
    {
		string[] DesStr= new string[]{};
        string[] DesPrice= new string[] { };
        string[] DesMax = new string[] { };
        string[] SkillId = new string[] { };
        // The out arrays come back index-aligned with ImgStr, so Count selects the name,
        // description, price data and id of one skill.
        string[] ImgStr = ShopData.Instance.SkillNameList(type, out DesStr, out DesPrice, out DesMax, out SkillId);

		list.ClearList(true);
		
        float pos = 0;
		int Count = 0;
		// The row count is the number of skills divided by 2, rounded up. For example, 5 skills
		// give 3 rows, and the last row holds one card because the inner loop breaks at the end.
		for (int i = 0; i < (ImgStr.Length + 1) / 2; i++)
		{
            // RePointBlade swaps indexes 0 and 2 for blades only. It runs at the start of each row
            // and after each card, so the blade order becomes 2, 1, 0, 3, 4, ….
            Count = RePointBlade(type, Count);

            GameObject newitem = new GameObject("BtnContainer");
            newitem.AddComponent<UIListItemContainer>();

			for (int j = 0; j < 2; j++)
			{
				if((Count == ImgStr.Length))
				{                  
                    break;
				}

				if (j == 1)
				{
					// The second card of a row sits at y -70 and the first at y 140 inside the
					// container.
					pos = -70;
				}
				else
				{
					pos = 140;
				}

				GameObject go = (GameObject)Instantiate(itemPrefab, new Vector3(0, pos, 0), Quaternion.identity);

                // A skill that is not owned counts as level "1".
                string maxlevel = "1";

                go.transform.parent = newitem.transform;
                BuyItemEvent d = go.GetComponent<BuyItemEvent>();

                bool hasskill = wid.Contains(SkillId[Count]);
                if (hasskill)
                {
                    // The level is taken from wl at the same position as the id in wid.
                    maxlevel = wl.ToArray()[wid.IndexOf(SkillId[Count])].ToString();
                }

                d.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Skills/" + ImgStr[Count]) as Texture;
                d.ItemPrice.Text = ShopData.Instance.GetSkillNextLevelPrice(SkillId[Count], maxlevel).ToString();
                // Level "5" is the maximum and is compared as text, so a card at max shows "Max"
                // and gets no tap handler.
                if (maxlevel != "5")
                {
                    d.LblBuy.Text = "Upgrade";
                    d.LblCount.Text = maxlevel;
                    d.LblCount.gameObject.SetActive(true);

                    d.btnBuy.data = maxlevel;
                    d.btnBuy.AddInputDelegate(BuySkillEvent);
                }
                else
                {
                    d.LblCount.Text = "Max";
                    d.btnBuy.gameObject.SetActive(false);
                    d.btnSkillMax.gameObject.SetActive(true);
                }

                go.transform.parent = newitem.transform;
                d.ItemName.Text = ImgStr[Count];
                // Descriptions are set only when the array is non-empty; otherwise the prefab text
                // remains.
                if (DesStr.Length>0)
                {
                    d.ItemDes.Text = DesStr[Count];
                }

                // The object's name carries the skill id, which the buy handlers read back.
                d.name = SkillId[Count];
                d.ImgStone.gameObject.SetActive(true);

                Count = RePointBlade(type, Count);
                Count++;
			}

			list.AddItem(newitem);
		}

		list.SetSelectedItem(0);
    }

    private static int RePointBlade(WeaponType type, int Count)
    {
        if (type == WeaponType.Blade)
        {
            if (Count == 0)
            {
                Count = 2;
            }
            else if (Count == 2)
            {
                Count = 0;
            }
        }
        return Count;
    }

    public void TipUpgradeNo()
    {
        Tip.SetActive(false);
    }

    public void UpgradeSkill()
    {
        ShopInit.Instance.SoundBuy.Play();
        if (CurrentSkill != null)
        {
            Tip.gameObject.SetActive(false);
            string id = CurrentSkill.name;
            // "Buy" buys the skill and relabels the button, "Upgrade" spends stones to raise it,
            // and any other label does nothing.
            switch (CurrentSkill.LblBuy.text)
            {
                case "Buy":
                    ShopInit.Instance.BuySkill(id);
                    CurrentSkill.LblBuy.Text = "Upgrade"; 
                    break;
                case "Upgrade":
                    upgradeskill(id);
                    break;
            }
        }
    }

    private void upgradeskill(string skillid)
    {
        // The price is parsed from the displayed text. When ConsumeStone returns false, nothing
        // changes.
        if(ShopInit.Instance.ConsumeStone(int.Parse(CurrentSkill.ItemPrice.text)))
        {
            CurrentSkill.ShowShine();
           
            // The returned level drives the count label and the next price, and at 5 it swaps the
            // buy button for the max marker.
            int lv = ShopInit.Instance.UpgradeSkill(skillid);
            CurrentSkill.LblCount.Text = lv.ToString();       
            CurrentSkill.ItemPrice.Text = ShopData.Instance.GetSkillNextLevelPrice(skillid, lv.ToString()).ToString();
            if (lv == 5)
            {
                CurrentSkill.btnBuy.gameObject.SetActive(false);
                CurrentSkill.btnSkillMax.gameObject.SetActive(true);
            }
        }
    }

    #region -------------- Events --------------
    private void BuySkillEvent(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ShopInit.Instance.SoundBuy.Play();
            // The card's BuyItemEvent is two levels above the tapped button. If it is missing, the
            // tap only plays the sound.
            CurrentSkill = ptr.targetObj.transform.parent.transform.parent.GetComponent<BuyItemEvent>();
            if (CurrentSkill != null)
            {
                string id = CurrentSkill.name;
                switch (CurrentSkill.LblBuy.text)
                {
                    case "Buy":
                        ShopInit.Instance.BuySkill(id);
                        CurrentSkill.LblBuy.Text = "Upgrade"; 
                        break;
                    case "Upgrade":
                        upgradeskill(id);
                        break;
                }
            }
        }
    }
    #endregion
}
