/*
 * A shop row controller where the text on the buy button's LblBuy label acts as the row's state
 * ("Buy", "Equip", "Upgrade", "Buy & Equip", "Use", "Sell Out"), and each click handler branches
 * on it. BuyProcess charges stones or coins and stores success in Buied, which callers read right
 * after it returns. It then records the purchase according to the PlayerPrefs "SelectedTab" value:
 * weapons on 0, guns on 1, crystals and accessory slots on 2, and bars and skins on 3. Switch
 * redraws the row as unbought, owned or equipped, and equipping also resets sibling rows. Item ids
 * come from the GameObject name, parsed by StringToInt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuyItemEvent : MonoBehaviour
{
	public UIButton own;

	public UIButton eq;

	public UIButton btnBuy;

	public UIButton ItemPic;

	public UIButton bonusPic;

	public SpriteText ItemName;

	public SpriteText ItemDes;

	public SpriteText ItemPrice;

	public UIButton ImgMoney;

	public UIButton ImgStone;

	public SpriteText LblTitle;

	public SpriteText LblCount;

	public SpriteText LblMaxCount;

	public SpriteText LblDamage;

	public SpriteText LblDamageNum;

	public SpriteText LblBuy;

	public SpriteText LblCountLv;

	public UIButton btnSkillMax;

	public GameObject UpgradeShine;

	public UIButton ImgNew;

	public UIButton ImgLock;

	public string ItemType;

	public int accessoryType;

	public int powerupType;

	public int unlockLevel;

	/// <summary>
	/// Set by ShowShine and cleared by Update once two seconds have passed since startTime.
	/// </summary>
	private bool IsShine;

	/// <summary>
	/// Result of the most recent purchase attempt; ClickBUY and the consume handlers check it right
	/// after BuyProcess to decide whether to advance the row.
	/// </summary>
	public bool Buied;

	private float startTime;

	private void Update()
	{
		if (IsShine && Time.time - startTime > 2f)
		{
			IsShine = false;
			UpgradeShine.SetActive(false);
		}
	}

	/// <summary>
	/// State 0 shows an unbought row, 1 an owned row offering Equip, and 2 the equipped row. Only
	/// state 2 changes other rows, calls ShopInit and refreshes player info, and every state ends
	/// with ResetScroll.
	/// </summary>
	public void Switch(int state)
	{
		int selectedTab = PlayerPrefs.GetInt("SelectedTab");
		SpriteText buyLabel = btnBuy.transform.FindChild("LblBuy").GetComponent<SpriteText>();
		switch (state)
		{
		case 0:
			eq.gameObject.SetActive(false);
			own.gameObject.SetActive(false);
			buyLabel.Text = "Buy";
			break;
		case 1:
			eq.gameObject.SetActive(false);
			own.gameObject.SetActive(true);
			buyLabel.Text = "Equip";
			break;
		case 2:
		{
			eq.gameObject.SetActive(true);
			own.gameObject.SetActive(false);
			if (selectedTab == 2)
			{
				// Passing true includes inactive list items, so hidden rows are reset as well.
				UIListItem[] listItems = transform.parent.transform.parent.GetComponentsInChildren<UIListItem>(true);
				int myid = StringToInt(name);
				if (accessoryType == (int)AccessoryType.Crystal)
				{
					ShopInit.Instance.SoundWeapnOn.Play();
					ShopInit.Instance.SetCrystalInHand(name);
					List<CrystalData> myCrystalList = ShopData.Instance.GetMyCrystalList();
					for (int i = 0; i < listItems.Length; i++)
					{
						Transform row = listItems[i].gameObject.transform;
						GameObject rowButton = row.FindChild("BtnBuy").gameObject;
						int rowId = StringToInt(rowButton.transform.parent.parent.gameObject.name);
						// A row returns to Equip only if its id is 10 or less and exactly one
						// owned crystal with that id has Equipped == 0; rows above 10 are left
						// alone.
						if (rowId <= 10 && myCrystalList.Where((CrystalData e) => e.CrystalID == rowId && e.Equipped == 0).Count() == 1)
						{
							rowButton.SetActive(true);
							row.FindChild("ImgEqu").gameObject.SetActive(false);
							row.FindChild("ImgOwned").gameObject.SetActive(true);
							rowButton.transform.FindChild("LblBuy").GetComponent<SpriteText>().Text = "Equip";
						}
					}
				}
				btnBuy.gameObject.SetActive(false);
			}
			else if (selectedTab == 3)
			{
				if (powerupType == (int)PowerupType.Skin)
				{
					ShopInit.Instance.SoundWeapnOn.Play();
					UIListItem[] listItems = transform.parent.transform.parent.GetComponentsInChildren<UIListItem>(true);
					ShopInit.Instance.SetSkin(name);
					List<SkinData> mySkinList = ShopData.Instance.GetMySkinList();
					// Only list items at indexes 6 through 10 are visited, so the list must hold
					// at least 11 items or indexing throws.
					for (int j = 6; j < 11; j++)
					{
						Transform row = listItems[j].gameObject.transform;
						// The BuyItemEvent sits on the parent of the list item's transform, not on
						// the item itself.
						BuyItemEvent rowItem = row.parent.GetComponent<BuyItemEvent>();
						string sid = rowItem.gameObject.name;
						if (sid != name && mySkinList.Where((SkinData e) => e.SkinID == StringToInt(sid)).Count() == 1)
						{
							rowItem.btnBuy.gameObject.SetActive(true);
							rowItem.ImgMoney.gameObject.SetActive(false);
							rowItem.ItemPrice.gameObject.SetActive(false);
							rowItem.ImgStone.gameObject.SetActive(false);
							rowItem.eq.gameObject.SetActive(false);
							rowItem.own.gameObject.SetActive(true);
							rowItem.LblBuy.Text = "Equip";
						}
					}
					btnBuy.gameObject.SetActive(false);
				}
			}
			else
			{
				if (selectedTab == 0 || selectedTab == 1)
				{
					if (selectedTab == 1)
					{
						ShopInit.Instance.SoundGunOn.Play();
					}
					else
					{
						ShopInit.Instance.SoundWeapnOn.Play();
					}
					UIListItem[] listItems = transform.parent.transform.parent.GetComponentsInChildren<UIListItem>(true);
					for (int k = 0; k < listItems.Length; k++)
					{
						Transform row = listItems[k].gameObject.transform;
						GameObject rowButton = row.FindChild("BtnBuy").gameObject;
						SpriteText rowLabel = rowButton.transform.FindChild("LblBuy").GetComponent<SpriteText>();
						// Every row still labelled "Upgrade" is turned back into an owned,
						// unequipped row with an Equip label.
						if (rowLabel.text == "Upgrade")
						{
							if (!row.parent.gameObject.activeSelf)
							{
								row.parent.gameObject.SetActive(true);
							}
							row.FindChild("ImgEqu").gameObject.SetActive(false);
							row.FindChild("ImgOwned").gameObject.SetActive(true);
							rowLabel.Text = "Equip";
							if (!rowLabel.transform.parent.gameObject.activeSelf)
							{
								rowLabel.transform.parent.gameObject.SetActive(true);
							}
						}
					}
					LblCount.Text = "Max";
					if (LblCount.text == "Max")
					{
						MaxHide();
						LblBuy.Text = "Upgrade";
						btnBuy.gameObject.SetActive(false);
					}
					else if (LblCountLv != null)
					{
						LblCountLv.gameObject.SetActive(true);
					}
				}
				// This row's label is set only after the sibling loop, so the loop cannot flip the
				// newly equipped row back to Equip.
				buyLabel.Text = "Upgrade";
				switch (selectedTab)
				{
				case 0:
					// btnBuy.data must hold a boxed int, or this cast throws.
					ShopInit.Instance.SetWeaponInHand(name, ItemName.text, (int)btnBuy.data);
					break;
				case 1:
					ShopInit.Instance.SetGunInHand(name, ItemName.text, (int)btnBuy.data);
					break;
				}
			}
			PlayerInfo.UpdatePlayerInfo();
			break;
		}
		}
		ResetScroll();
	}

	/// <summary>
	/// Scrolls by 0.3 and straight back, so the list ends where it started after having moved once.
	/// </summary>
	private static void ResetScroll()
	{
		float scrollPosition = ClickOnMe.Instance.Buylist.ScrollPosition;
		ClickOnMe.Instance.Buylist.ScrollListTo(scrollPosition + 0.3f);
		ClickOnMe.Instance.Buylist.ScrollListTo(scrollPosition);
	}

	/// <summary>
	/// LblCountLv is optional on some rows, so it is null-checked while the price and currency
	/// icons are not.
	/// </summary>
	public void MaxHide()
	{
		if (LblCountLv != null)
		{
			LblCountLv.gameObject.SetActive(false);
		}
		ImgMoney.gameObject.SetActive(false);
		ImgStone.gameObject.SetActive(false);
		ItemPrice.gameObject.SetActive(false);
	}

	/// <summary>
	/// "Accessory slot" rows always take the consume path. The other rows branch on the label under
	/// btnBuy, which may be a different object from the LblBuy field. Any label text not matched
	/// here does nothing.
	/// </summary>
	public void ClickBUY()
	{
		if (ItemName.text == "Accessory slot")
		{
			ClickConsumeBUY();
			return;
		}
		SpriteText buyLabel = btnBuy.transform.FindChild("LblBuy").GetComponent<SpriteText>();
		string text = buyLabel.text;
		if (text != null)
		{
			if (text == "Buy")
			{
				BuyProcess();
				if (Buied)
				{
					Switch(1);
				}
				return;
			}
			if (text == "Equip")
			{
				Switch(2);
				return;
			}
			if (text == "Upgrade")
			{
				LblCount.gameObject.SetActive(true);
				BuyProcess();
				if (Buied)
				{
					AddCount();
				}
				return;
			}
			if (text == "Buy & Equip")
			{
				// BuyRecommonWeaponProcess plays no buy sound of its own, unlike BuyProcess.
				ShopInit.Instance.SoundBuy.Play();
				BuyRecommonWeaponProcess();
			}
		}
	}

	/// <summary>
	/// The boost object for item "4", "5" or "6" is deactivated and then reactivated so that it
	/// restarts even if it was already active. The label then reads "Buy" if ShopInit.BuyPowerup
	/// returns true, otherwise "Sell Out".
	/// </summary>
	private void UseProcess()
	{
		if (name == "5")
		{
			GameObject powerboost = ClickOnMe.Instance.powerboost;
			powerboost.SetActive(false);
			powerboost.SetActive(true);
		}
		if (name == "6")
		{
			GameObject energyboost = ClickOnMe.Instance.energyboost;
			energyboost.SetActive(false);
			energyboost.SetActive(true);
		}
		if (name == "4")
		{
			GameObject healthboost = ClickOnMe.Instance.healthboost;
			healthboost.SetActive(false);
			healthboost.SetActive(true);
		}
		LblBuy.Text = "Buy";
		own.gameObject.SetActive(false);
		ShopInit.Instance.UpPower(name);
		if (ShopInit.Instance.BuyPowerup(name))
		{
			LblBuy.Text = "Buy";
		}
		else
		{
			LblBuy.Text = "Sell Out";
		}
	}

	/// <summary>
	/// Acts only while the label reads "Buy"; each successful purchase adds one to the count.
	/// </summary>
	public void ClickConsumeBUY()
	{
		if (LblBuy.text == "Buy")
		{
			ShopInit.Instance.SoundBuy.Play();
			BuyProcess();
			if (Buied)
			{
				AddCount();
			}
		}
	}

	/// <summary>
	/// A two-step cycle: a purchase flips the label to "Use" and stores "no" under "hasused" plus
	/// the name found three transforms above the label; using the item stores "yes" and clears
	/// Buied. "Sell Out" ignores clicks.
	/// </summary>
	public void ClickOnceConsumeBUY()
	{
		if (LblBuy.Text != "Use" && LblBuy.Text != "Sell Out")
		{
			ShopInit.Instance.SoundBuy.Play();
			BuyProcess();
			if (Buied)
			{
				LblBuy.Text = "Use";
				PlayerPrefs.SetString("hasused" + LblBuy.transform.parent.parent.parent.name, "no");
			}
			Debug.Log(LblBuy.transform.parent.parent.parent.name);
		}
		else if (LblBuy.Text == "Use")
		{
			UseProcess();
			Buied = false;
			PlayerPrefs.SetString("hasused" + LblBuy.transform.parent.parent.parent.name, "yes");
		}
	}

	/// <summary>
	/// Handles two count formats. "Own:N" becomes "Own:N+1" ("Own:4" to "Own:5"). A plain number is
	/// incremented with 0 treated as 1, so "0" becomes "2" and "3" becomes "4". The new count,
	/// stripped of "Own:", is then compared as text with LblMaxCount, where "0" means no cap. On a
	/// match the buy button and price are hidden and the count reads "Max".
	/// </summary>
	private void AddCount()
	{
		if (LblCount.text.Contains("Own:"))
		{
			LblCount.Text = "Own:" + (StringToInt(LblCount.text.Replace("Own:", string.Empty)) + 1);
		}
		else
		{
			int count = StringToInt(LblCount.text);
			if (count == 0)
			{
				count = 1;
			}
			LblCount.Text = (count + 1).ToString();
		}
		string countText = LblCount.text.Replace("Own:", string.Empty);
		if (LblMaxCount != null && LblMaxCount.text != "0" && countText == LblMaxCount.text)
		{
			btnBuy.gameObject.SetActive(false);
			LblCount.Text = "Max";
			// Only the x position changes; y and z are kept.
			LblCount.transform.localPosition = new Vector3(-115f, LblCount.transform.localPosition.y, LblCount.transform.localPosition.z);
			if (LblCountLv != null)
			{
				LblCountLv.gameObject.SetActive(false);
			}
			ImgStone.gameObject.SetActive(false);
			ItemPrice.gameObject.SetActive(false);
		}
		else if (LblCountLv != null)
		{
			LblCountLv.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The price and currency are chosen the same way as in BuyProcess. On success it hides the
	/// price and button, then records and equips the item by ItemType. It clears the matching
	/// LoadedCart slot (0 weapon, 1 gun, 2 crystal) and calls the matching ClickOnMe list method.
	/// On failure the label goes back to "Buy".
	/// </summary>
	private void BuyRecommonWeaponProcess()
	{
		int count = StringToInt(ItemPrice.text);
		Buied = false;
		if (ImgStone.gameObject.activeSelf)
		{
			Buied = ShopInit.Instance.ConsumeStone(count);
		}
		else
		{
			Buied = ShopInit.Instance.ConsumeCoin(count);
		}
		if (!Buied)
		{
			LblBuy.Text = "Buy";
		}
		if (Buied)
		{
			ShopInit.Instance.SoundWeapnOn.Play();
			ImgMoney.gameObject.SetActive(false);
			ImgStone.gameObject.SetActive(false);
			ItemPrice.gameObject.SetActive(false);
			btnBuy.gameObject.SetActive(false);
			// String == compares content, so ItemType matches the EqItemType values by text.
			if (ItemType == EqItemType.Weapon)
			{
				ShopInit.Instance.BuyWeapon(base.name);
				ShopInit.Instance.SetWeaponInHand(base.name, ItemName.text, (int)btnBuy.data);
				ClickOnMe.Instance.LoadedCart[0] = 0;
				ClickOnMe.Instance.Weapons();
			}
			else if (ItemType == EqItemType.Gun)
			{
				ShopInit.Instance.BuyGun(base.name);
				ShopInit.Instance.SetGunInHand(base.name, ItemName.text, (int)btnBuy.data);
				ClickOnMe.Instance.LoadedCart[1] = 0;
				ClickOnMe.Instance.Guns();
			}
			else if (ItemType == EqItemType.Crystal)
			{
				ShopInit.Instance.BuyCrystal(base.name);
				ShopInit.Instance.SetCrystalInHand(base.name);
				ClickOnMe.Instance.LoadedCart[2] = 0;
				ClickOnMe.Instance.Crystal();
			}
			PlayerInfo.UpdatePlayerInfo();
		}
	}

	/// <summary>
	/// The buy sound plays even when the item is locked. A row whose unlockLevel exceeds
	/// ShopInit.MaxGate shows a tip and fails without charging.
	/// </summary>
	private void BuyProcess()
	{
		ShopInit.Instance.SoundBuy.Play();
		if (unlockLevel > ShopInit.Instance.MaxGate)
		{
			ShopInit.Instance.TryShowTip(this);
			Buied = false;
			return;
		}
		int count = StringToInt(ItemPrice.text);
		// The currency is chosen by whether the stone icon is visible, so SetNewInfo's choice of
		// icon decides which balance is charged.
		if (ImgStone.gameObject.activeSelf)
		{
			Buied = ShopInit.Instance.ConsumeStone(count);
		}
		else
		{
			Buied = ShopInit.Instance.ConsumeCoin(count);
		}
		if (Buied)
		{
			int num = 1;
			if (LblCount.text == string.Empty)
			{
				num = 1;
			}
			else if (LblCount.text == "Max")
			{
				num = 3;
			}
			else
			{
				num = StringToInt(LblCount.text.Replace("Own:", string.Empty));
			}
			int armor_id = StringToInt(base.name) + num + 1;
			// Tabs 0 and 1 also hide the New badge and the price once the item is bought.
			switch (PlayerPrefs.GetInt("SelectedTab"))
			{
			case 0:
				ShopInit.Instance.BuyWeapon(base.name);
				if (ImgNew != null)
				{
					ImgNew.gameObject.SetActive(false);
				}
				MaxHide();
				break;
			case 1:
				ShopInit.Instance.BuyGun(base.name);
				if (ImgNew != null)
				{
					ImgNew.gameObject.SetActive(false);
				}
				MaxHide();
				break;
			case 2:
			{
				int itemId = StringToInt(base.name);
				// Id 16 buys one slot through BuyOnceAccessorySlot, and a returned total of 10 or
				// more marks it "Sell Out".
				if (itemId == 16)
				{
					if (ShopInit.Instance.BuyOnceAccessorySlot() < 10)
					{
						LblBuy.Text = "Buy";
					}
					else
					{
						ImgNew.gameObject.SetActive(false);
						LblBuy.Text = "Sell Out";
					}
				}
				else
				{
					ImgNew.gameObject.SetActive(false);
					ShopInit.Instance.BuyCrystal(base.name);
				}
				break;
			}
			case 3:
			{
				int itemId = StringToInt(base.name);
				// Ids "1", "2" and "3" with button data 0 are the health, energy and power bars.
				// Each shows "Sell Out" at 99 or more and mirrors its count in a ClickOnMe label.
				// Ids above 10 are skins, and any other id just shows the owned badge.
				if ((int)btnBuy.data == 0 && base.name == "1")
				{
					ShopInit.Instance.BuyOnceHealthBar();
					int healthBarNum = ShopInit.Instance.GetHealthBarNum();
					if (healthBarNum >= 99)
					{
						LblBuy.Text = "Sell Out";
					}
					else
					{
						LblBuy.Text = "Buy";
					}
					ClickOnMe.Instance.LblHealthBar.Text = healthBarNum.ToString();
				}
				else if ((int)btnBuy.data == 0 && base.name == "2")
				{
					ShopData.Instance.AddOnceEnergyBar();
					int energyBarNum = ShopData.Instance.GetEnergyBarNum();
					if (energyBarNum >= 99)
					{
						LblBuy.Text = "Sell Out";
					}
					else
					{
						LblBuy.Text = "Buy";
					}
					ClickOnMe.Instance.LblEnergyBar.Text = energyBarNum.ToString();
				}
				else if ((int)btnBuy.data == 0 && base.name == "3")
				{
					ShopData.Instance.AddOncePowerBar();
					int powerBarNum = ShopData.Instance.GetPowerBarNum();
					if (powerBarNum >= 99)
					{
						LblBuy.Text = "Sell Out";
					}
					else
					{
						LblBuy.Text = "Buy";
					}
					ClickOnMe.Instance.LblPowerBar.Text = powerBarNum.ToString();
				}
				else if (itemId > 10)
				{
					ShopInit.Instance.BuySkin(base.name);
					ImgMoney.gameObject.SetActive(false);
					ItemPrice.gameObject.SetActive(false);
					ImgStone.gameObject.SetActive(false);
				}
				else
				{
					own.gameObject.SetActive(true);
				}
				break;
			}
			}
			PlayerInfo.UpdatePlayerInfo();
		}
	}

	/// <summary>
	/// Deactivating before reparenting and reactivating restarts the shine on the item picture, and
	/// Update hides it two seconds later.
	/// </summary>
	public void ShowShine()
	{
		IsShine = true;
		startTime = Time.time;
		UpgradeShine.gameObject.SetActive(false);
		UpgradeShine.transform.parent = ItemPic.transform;
		UpgradeShine.transform.localPosition = new Vector3(0f, 0f, -5f);
		UpgradeShine.gameObject.SetActive(true);
	}

	/// <summary>
	/// A coin price of 0 means the item is priced in stones. For example, (0, 50, 12) shows price
	/// "50", hides the coin icon and sets damage to "12". The stone icon appears only while the buy
	/// button is visible, and in the coin case the icons are not changed.
	/// </summary>
	private void SetNewInfo(int mcoin, int mstone, int mdamage)
	{
		if (mcoin == 0)
		{
			ItemPrice.Text = mstone.ToString();
			ImgMoney.gameObject.SetActive(false);
			if (btnBuy.gameObject.activeSelf)
			{
				ImgStone.gameObject.SetActive(true);
			}
		}
		else
		{
			ItemPrice.Text = mcoin.ToString();
		}
		LblDamageNum.Text = mdamage.ToString();
	}

	/// <summary>
	/// int.Parse throws FormatException on empty or non-numeric text and OverflowException on
	/// values outside int range.
	/// </summary>
	private int StringToInt(string text)
	{
		return int.Parse(text.Replace("Own:", string.Empty));
	}
}
