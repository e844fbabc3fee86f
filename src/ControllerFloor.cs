/*
 * Fills a scroll list with recommended items for a map and floor. LoadGoodItem calls the weapon,
 * gun and crystal loaders in that order. Only the weapon loader clears the list, so the others
 * append after it. The gun loader restarts a repeating ScrollRecomm, which uses the hasgun and
 * hascrystal flags and the index field to cycle the view through the entries every 3 seconds.
 * Scene 2 floors are shifted by 10, so the shop data sees them as 11 to 20.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ControllerFloor : MonoBehaviour {
	public UIScrollList list;

    public GameObject itemPrefab;

    private bool hasgun;
    private bool hascrystal;
    private int index = 0;

    /// <summary>
    /// index is the next entry to show. With a gun and a crystal, the view scrolls to items 0, 1,
    /// 2, 0, … With only a crystal it scrolls to 0, then 1, then back to 0.
    /// </summary>
    void ScrollRecomm()
    {
        if (index == 0)
        {
            list.ScrollToItem(0,3f);
            index = 1;
        }
        else if (hasgun && index == 1)
        {
            list.ScrollToItem(index, 3f);
            if (hascrystal)
            {
                index = 2;
            }
            else
            {
                index = 0;
            }
        }
        else if (hascrystal && index > 0)
        {
                list.ScrollToItem(index, 3f);
            index = 0;
        }
    }

    public void LoadGoodWeapon(int scene,int gate)
    {
        // Scene 2 floors map to shop gates 11 to 20. For example, floor 3 becomes 13.
        if (scene == 2)
        {
            gate += 10;
        }

        // Clearing happens only here, so this loader must run first in each refresh.
        list.ClearList(true);		

        WeaponData w = ShopData.Instance.GetRecommWeapon(gate);
        // An ID above 0 means a recommendation exists. Otherwise the list stays empty.
        if (w.ID>0)
        {
			GameObject newitem=new GameObject("GateContainer");
			newitem.AddComponent<UIListItemContainer>();

			GameObject go = (GameObject)Instantiate(itemPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            BuyItemEvent d = go.GetComponent<BuyItemEvent>();
            d.ItemName.Text = w.Name;
            d.LblDamageNum.Text = w.BaseDamage.ToString();
            d.LblDamage.Text = "Damage";
            // A coin price of 0 means the item is sold for stones, so the stone price and icon are
            // shown instead.
            if (w.CoinPrice == 0)
            {
                d.ItemPrice.Text = w.StonePrice.ToString();
                d.ImgStone.gameObject.SetActive(true);
                d.ImgMoney.gameObject.SetActive(false);
            }
            else
            {
                d.ItemPrice.Text = w.CoinPrice.ToString();
                d.ImgStone.gameObject.SetActive(false);
                d.ImgMoney.gameObject.SetActive(true);
            }
            d.ItemType = EqItemType.Weapon;
            d.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Weapons/" + d.ItemName.text) as Texture;
            // The object's name carries the weapon ID as text.
            d.name = w.ID.ToString();
            d.btnBuy.data = w.WeaponType;   //武器是类型，背包是等级

            go.transform.parent = newitem.transform;
            // Owned items stay listed but lose their buy button.
            if (w.IsMine)
            {
                d.btnBuy.gameObject.SetActive(false);
            }
            list.AddItem(newitem);
			list.SetSelectedItem(0);
        }
    }

    public void LoadGoodGun(int scene, int gate)
    {
        if (scene == 2)
        {
            gate += 10;
        }

        // The list is not cleared here, so the gun appends after the weapon entry.
        WeaponData w = ShopData.Instance.GetRecommGun(gate);
        if (w.ID>0)
        {
            hasgun = true;
			GameObject newitem=new GameObject("GateContainer");
			newitem.AddComponent<UIListItemContainer>();

			GameObject go = (GameObject)Instantiate(itemPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            BuyItemEvent d = go.GetComponent<BuyItemEvent>();
            d.LblTitle.Text = "Recommend Gun";
            d.ItemName.Text = w.Name;
            d.LblDamageNum.Text = w.BaseDamage.ToString();
            d.LblDamage.Text = "Damage";

            if (w.CoinPrice == 0)
            {
                d.ItemPrice.Text = w.StonePrice.ToString();
                d.ImgStone.gameObject.SetActive(true);
                d.ImgMoney.gameObject.SetActive(false);
            }
            else
            {
                d.ItemPrice.Text = w.CoinPrice.ToString();
                d.ImgStone.gameObject.SetActive(false);
                d.ImgMoney.gameObject.SetActive(true);
            }
            d.ItemType = EqItemType.Gun;
            d.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Guns/" + d.ItemName.text) as Texture;
            d.name = w.ID.ToString();
            d.btnBuy.data = w.WeaponType;   //武器是类型，背包是等级

            go.transform.parent = newitem.transform;
            if (w.IsMine)
            {
                d.btnBuy.gameObject.SetActive(false);
            }
            list.AddItem(newitem);
        }

        // The previous repeating scroll is stopped, so only one runs.
        CancelInvoke();
        // The first scroll runs after 1 second and then every 3 seconds.
        InvokeRepeating("ScrollRecomm", 1, 3);
    }


    public void LoadGoodCrystal(int scene, int gate)
    {
        if (scene == 2)
        {
            gate += 10;
        }

        // After the scene shift, only scene 1 floors 3, 5 and 7 match, because scene 2 values are
        // 11 to 20. For example, scene 1 floor 5 adds Red Queen, id 2, for 70 stones.
        if (gate == 3)
        {
            hascrystal = true;
            AddAccessory("The Dreamer", "1", "HP", "400","40");
        }
        if (gate == 5)
        {
            hascrystal = true;
            AddAccessory("Red Queen", "2", "HP", "700", "70");
        }
        if (gate == 7)
        {
            hascrystal = true;
            AddAccessory("The Guardian", "3", "HP", "1000", "100");
        }
    }

    /// <summary>
    /// damage is the label text (such as "HP"), damagenum is its value, and stone is the stone
    /// price shown.
    /// </summary>
    private void AddAccessory(string aname,string id, string damage, string damagenum,string stone)
    {
        GameObject newitem = new GameObject("GateContainer");
        newitem.AddComponent<UIListItemContainer>();

        GameObject go = (GameObject)Instantiate(itemPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        BuyItemEvent d = go.GetComponent<BuyItemEvent>();
        d.LblTitle.Text = "Recommend Accessory";
        d.ItemName.Text = aname;
        d.LblDamageNum.Text = damagenum;
        d.LblDamage.Text = damage;
    
        d.ItemPrice.Text = stone;
        d.ImgStone.gameObject.SetActive(true);
        d.ImgMoney.gameObject.SetActive(false);
        
        d.ItemType = EqItemType.Crystal;
        d.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Accessory/" + id) as Texture;
        d.name = id;
        d.btnBuy.data = "0";

        d.accessoryType = 0;

        go.transform.parent = newitem.transform;
        List<CrystalData> cs = ShopData.Instance.GetMyCrystalList();
        // The buy button is hidden when the owned crystal list has exactly one entry with this ID.
        // id must parse as an integer.
        if (cs.Count(c => c.CrystalID == int.Parse(id)) == 1)
        {
            d.btnBuy.gameObject.SetActive(false);
        }
        list.AddItem(newitem);

    }

    /// <summary>
    /// The first argument is the scene and the second is the floor, passed on unchanged.
    /// </summary>
    internal void LoadGoodItem(int gate,int last)
    {
        LoadGoodWeapon(gate, last);
        LoadGoodGun(gate, last);
        LoadGoodCrystal(gate, last);
    }
}
