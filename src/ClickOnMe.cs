/*
 * Drives a shop and menu screen. On start it reads PlayerPrefs flags (GoShop, FreeCoin) to pick
 * the opening panel and the tutorial overlays, and syncs the music and sound toggles and the bar
 * counts from ShopData. Panel switches go through GoPanel, which records the current tab name in
 * SelectedTab and skips a switch to the tab already shown. Category buttons call SetItemList,
 * which fills one UIScrollList with two-item containers and caches each category in LoadedCart
 * until a purchase clears the flag. Bank items get a tap delegate that starts a money purchase and
 * sets IsMoneyTip, which OnApplicationPause reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

//讓GAMEOBJECT等可以被點擊事件 
public class ClickOnMe : MonoBehaviour
{
	public GameObject FloorList;
	public GameObject Panel1;
	public UIScrollList Buylist;
	public GameObject BuyWeaponItemPrefab;
	public GameObject BuyItemPrefab;
	public GameObject BuyConsumableItemPrefab;
	public GameObject BuyOnceConsumableItemPrefab;
	public GameObject MoenyItemBuyClickPrefab;
	public GameObject BuyCrystalItemPrefab;
	/// <summary>
	/// Indexed by (int)ShopItem. SetItemList walks Tab.Length and indexes ShopTabButtons with the
	/// same index, so ShopTabButtons must be at least as long as Tab.
	/// </summary>
	public UIScrollList[] Tab;
	public UIPanelTab[] ShopTabButtons;
	public SpriteText LblMusic;
	public GameObject BackMusic;
	public GameObject BackSound;
	public SpriteText LblSound;
	public SpriteText LblHealthBar;
	public SpriteText LblPowerBar;
	public SpriteText LblEnergyBar;
	public UIPanelManager UIPanelManager;
	public UIButton Tip;
	public GameObject FreeCoin;
	public GameObject healthboost;
	public GameObject energyboost;
	public GameObject powerboost;
	public GameObject Controller;
	public GameObject CreditsList;
	/// <summary>
	/// True only when the GoShop pref was 3 at Start. It keeps the first-shop tutorial from showing
	/// when the screen opens on the gate list.
	/// </summary>
	private bool IsGameGateList = false;

	private static ClickOnMe clickevent;

	/// <summary>
	/// Lazily looks up the GameObject named "ClickEvent" and caches its ClickOnMe, with a second
	/// null check inside the lock. If no object has that name, GameObject.Find returns null and the
	/// GetComponent call throws.
	/// </summary>
	public static ClickOnMe Instance {
		get {  
			if (clickevent == null) {
				lock (typeof(ClickOnMe)) {
					if (clickevent == null) {
						clickevent = GameObject.Find("ClickEvent").GetComponent<ClickOnMe>();
					}
				}
			}
			
			return clickevent;  
		}   
	}

	void OnDestroy()
	{
		// Clears the static cache so the next Instance access after this object is gone searches
		// the scene again and does not return the destroyed component.
		clickevent = null;
	}

	#region first open
	//變數紀錄selected的tab, 然後store處的onInput判斷是哪個tab 才去執行時取該tab的item，這樣延遲load會比較smooth
	public GameObject FirstShop;
	public GameObject FirstSkill;
	public GameObject FirstGun;
	public GameObject FirstAccessory;
	/// <summary>
	/// Name of the panel tab shown now, such as "Tab2". It is null until the first GoPanel call, so
	/// the first switch to any tab is never skipped.
	/// </summary>
	private string SelectedTab;
	#endregion
	public GameObject Today;

	/// <summary>
	/// Order matters here. GoShop always runs first and opens Tab2 with weapons. A GoShop pref of 2
	/// or 3 then moves on to Tab3 or the gate panel. The pref is reset to 0 afterwards, so the
	/// redirect applies to one start only.
	/// </summary>
	void Start()
	{
		// IsMoneyTip is static and survives scene loads, so it is reset here.
		IsMoneyTip = false;
		if(GameGlobal.IsFirstOpen())
			PlayerPrefs.SetInt("FirstOpen", 1);

		if(PlayerPrefs.GetInt("GoShop") == 3)
			IsGameGateList = true;
		else
			IsGameGateList = false;

		Panel1 = GameObject.Find("Panel1");
		this.UIPanelManager = GameObject.Find("PanelList").GetComponent<UIPanelManager>();
		if(!ShopData.Instance.IsMusicOn()) {
			BackMusic.gameObject.SetActive(false);
			this.LblMusic.Text = "Music : OFF";
		}
		
		if(!ShopData.Instance.IsSoundOn()) {
			BackSound.gameObject.SetActive(false);
			this.LblSound.Text = "Sound : OFF";
		}
		
		ReShowBar();

		#region first open set
		// Because of this call, SelectedTab is already "Tab2" when the tutorial check in the final
		// else-if runs. Example: GoShop = 2 opens Tab2, then GoSkill opens Tab3, and the
		// FirstSkill overlay shows if its tutorial is still first-open.
		GoShop();
		
		if(PlayerPrefs.HasKey("GoShop")) {
			if(PlayerPrefs.GetInt("GoShop") == 2) {
				GoSkill();
				if (SelectedTab == "Tab3" && ShopData.Instance.IsFirstOpen(TutorialName.FirstSkill))
					FirstSkill.gameObject.SetActive(true);
			}
			else if(PlayerPrefs.GetInt("GoShop") == 3) {
				GoGate();
			}
			else if ( SelectedTab == "Tab2" && !IsGameGateList && ShopData.Instance.IsFirstOpen(TutorialName.FirstShop))
				FirstShop.gameObject.SetActive(true);
		}

		PlayerPrefs.SetInt("GoShop", 0);

		// GetFreeCoin writes 1 and LaterGetFree writes 2, so after either call the offer stays
		// hidden on later starts unless something writes 3 again.
		if(PlayerPrefs.GetInt("FreeCoin") == 3)
			FreeCoin.SetActive(true);
		#endregion
	}

	/// <summary>
	/// Seeds Scene and Gate to 1 only when Scene has never been stored, then opens Tab5. ShowFloor
	/// flags SelectedTab5 so a later click on Tab1 re-runs GoGame. Finally it binds floors on the
	/// ControllerChallege component of Controller.
	/// </summary>
	private void GoGate()
	{
		if(!PlayerPrefs.HasKey("Scene")) {
			PlayerPrefs.SetInt("Scene", 1);
			PlayerPrefs.SetInt("Gate",1);
		}
		
		GoPanel("Tab5");
		ShowFloor();
		ControllerChallege controller = Controller.GetComponent<ControllerChallege>();
		controller.FloorBind(true);
	}

	public void LaterGetFree()
	{
		PlayerPrefs.SetInt("FreeCoin", 2);
		FreeCoin.SetActive(false);
	}

	/// <summary>
	/// Grants the reward at most once: after the pref reads 1, further calls do nothing. Otherwise
	/// it adds 20 stones through ShopInit, hides the offer and opens an external page.
	/// </summary>
	public void GetFreeCoin()
	{
		if(PlayerPrefs.GetInt("FreeCoin") != 1)
		{
			PlayerPrefs.SetInt("FreeCoin", 1);
			ShopInit.Instance.BuyStone(20);
			FreeCoin.SetActive(false);
			Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
		}
	}

	/// <summary>
	/// Copies the three bar counts from ShopData into their labels. Only Start calls it; the buy
	/// methods update a single label directly.
	/// </summary>
	private void ReShowBar()
	{
		LblHealthBar.Text = ShopData.Instance.GetHealthBarNum().ToString();
		LblEnergyBar.Text = ShopData.Instance.GetEnergyBarNum().ToString();
		LblPowerBar.Text = ShopData.Instance.GetPowerBarNum().ToString();	
	}

	/// <summary>
	/// Looks up the child "TipText" under Tip and writes the text into the first SpriteText on it
	/// or its children.
	/// </summary>
	public void TipShow(string text)
	{
		Tip.gameObject.SetActive(true);
		SpriteText lbltext = Tip.transform.Find("TipText").GetComponentInChildren<SpriteText>();
		lbltext.Text = text;
	}

	/// <summary>
	/// Confirming the tip hides it and jumps to the Bank list through ShowBank.
	/// </summary>
	public void TipBuyYes()
	{
		Tip.gameObject.SetActive(false);
		ShowBank();
	}

	public void TipBuyNo()
	{
		Tip.gameObject.SetActive(false);
	}

	/// <summary>
	/// The SelectedTab pref gets one value per category: Weapons 0, Guns 1, Accessory 2, PowerUps
	/// 3, Bank 4. If Tab2 is already shown, GoPanel returns early but the weapon list is still
	/// shown.
	/// </summary>
	public void GoShop()
	{
		GoPanel("Tab2");
		PlayerPrefs.SetInt("SelectedTab", 0);
		SetItemList(ShopItem.Weapons);
	}

	public void GoSkill()
	{			
		GoPanel("Tab3");
	}

	public void GoGame()
	{
		GoPanel("Tab1");
	}

	/// <summary>
	/// Dismisses the current panel through UIPanelManager and finds the named tab under "TabList".
	/// It calls Start on the tab so the tab is set up even if Unity has not started it yet, then
	/// selects it and records the name. Clicked depends on the early return: it sets SelectedTab to
	/// "Tab5" so that GoGame is not skipped.
	/// </summary>
	void GoPanel(string pname)
	{	
		if(SelectedTab == pname)
			return;
		
		UIPanelManager.Dismiss();
		UIPanelTab tab = GetTab(pname);
		tab.Start();
		tab.Value = true;
		tab.SetState(0);
		SetTab(pname);
	}

	private UIPanelTab GetTab(string pname)
	{
		return GameObject.Find("TabList").transform.FindChild(pname).GetComponent<UIPanelTab>();	
	}

	private UIPanelTab GetBuyTab(string pname)
	{
		return GameObject.Find("BuyTypeList").transform.FindChild(pname).GetComponent<UIPanelTab>();	
	}

	/// <summary>
	/// The active state of BackMusic decides the direction of the toggle. ShopData keeps the
	/// setting that Start reads back.
	/// </summary>
	public void Music() {
		if(BackMusic.gameObject.activeSelf) {
			BackMusic.gameObject.SetActive(false);
			ShopData.Instance.CloseMusic();
			LblMusic.Text = "Music : OFF";
		} else {
			BackMusic.gameObject.SetActive(true);
			ShopData.Instance.OpenMusic();
			LblMusic.Text = "Music : ON";
		}
	}
	
	/// <summary>
	/// Same toggle for sound. The tap sound plays after BackSound is turned on, so it is heard only
	/// when sound is being enabled.
	/// </summary>
	public void Sound() {	
		if(BackSound.gameObject.activeSelf) {
			BackSound.gameObject.SetActive(false);
			ShopData.Instance.CloseSound();
			LblSound.Text = "Sound : OFF";
		} else {
			BackSound.gameObject.SetActive(true);
			ShopInit.Instance.SoundShopTap.Play();
			ShopData.Instance.OpenSound();
			LblSound.Text = "Sound : ON";
		}
	}
	
	public void ShowBank()
	{
		GoPanel("Tab2");
		PlayerPrefs.SetInt("SelectedTab",4);
		SetItemList(ShopItem.Bank);
	}

	/// <summary>
	/// Hides all four tutorial overlays. Callers run it before turning on the one overlay that fits
	/// the new selection.
	/// </summary>
	public void HideFirst()
	{
		FirstAccessory.SetActive(false);
		FirstGun.SetActive(false);
		FirstShop.SetActive(false);
		FirstSkill.SetActive(false);
	}

	private void SetTab(string pname)
	{
		SelectedTab = pname;
	}
	
	/// <summary>
	/// Hides the overlays and the try tip, then takes the selected tab from the name of the
	/// GameObject that has UI focus. Unlike Start, the Tab2 tutorial check here does not look at
	/// IsGameGateList.
	/// </summary>
	private void Clicked()
	{
		HideFirst();
		ShopInit.Instance.HideTryTip();

		if (UIManager.instance.FocusGameObject != null) {
			SelectedTab = UIManager.instance.FocusGameObject.name;
			SetTab(SelectedTab);
			// A return to Tab1 after the floor view re-runs GoGame, from the floor view's Tab5 so that
			// GoPanel does not skip it. The flag is cleared after any tab click.
			if(SelectedTab5 && SelectedTab == "Tab1") {
				SetTab("Tab5");
				GoGame();
			}
			SelectedTab5 = false;
		}
		if (SelectedTab == "Tab3" && ShopData.Instance.IsFirstOpen(TutorialName.FirstSkill))
			FirstSkill.gameObject.SetActive(true);
		
		if (SelectedTab == "Tab2" && ShopData.Instance.IsFirstOpen(TutorialName.FirstShop))
			FirstShop.gameObject.SetActive(true);
	}

	/// <summary>
	/// Set by ShowFloor and cleared by the next Clicked call that has a focused object.
	/// </summary>
	private bool SelectedTab5 = false;

	/// <summary>
	/// Gives the daily reward for daycount 1 to 7. Every count above 7 gives 2 stones. A count of 0
	/// or less gives nothing but still plays the buy sound. Example: daycount 9 matches no case,
	/// then passes the &gt; 7 check and adds 2 stones. Day 4 and day 6 each add two bars.
	/// </summary>
	public void HideToday()
	{
		Today.SetActive(false);
		switch(PlayerPrefs.GetInt("daycount")) {
		case 1:
			ShopInit.Instance.BuyCoin(200);
			break;
		case 2:
			ShopData.Instance.AddOnceHealthBar();
			break;
		case 3:
			ShopInit.Instance.BuyCoin(500);
			break;		
		case 4:
			ShopData.Instance.AddOncePowerBar();
			ShopData.Instance.AddOncePowerBar();
			break;
		case 5:
			ShopInit.Instance.BuyCoin(800);
			break;		
		case 6:
			ShopData.Instance.AddOnceEnergyBar();
			ShopData.Instance.AddOnceEnergyBar();
			break;
		case 7:
			ShopInit.Instance.BuyStone(2);
			break;
		}

		if(PlayerPrefs.GetInt("daycount") > 7)
			ShopInit.Instance.BuyStone(2);

		ShopInit.Instance.SoundBuy.Play();
	}

	public int SelectW = 0;
	
	/// <summary>
	/// Selects Tab5 and resets Tab1 without GoPanel, so SelectedTab is not changed here. GoGate
	/// already set it through GoPanel("Tab5").
	/// </summary>
	public void ShowFloor()
	{
		GetTab("Tab5").Value = true;
		GetTab("Tab1").SetState(0);
		SelectedTab5 = true;
	}

	/// <summary>
	/// Unlike the other category handlers, this one does not call HideFirst before it switches
	/// lists.
	/// </summary>
	public void Weapons()
	{
		PlayerPrefs.SetInt("SelectedTab",0);
		SetItemList(ShopItem.Weapons);
	}
	
	public void Guns()
	{
		HideFirst();
		if (ShopData.Instance.IsFirstOpen(TutorialName.FirstGun))
			FirstGun.gameObject.SetActive(true);
		PlayerPrefs.SetInt("SelectedTab",1);
		SetItemList(ShopItem.Guns);
	}
	
	public void PowerUps()
	{
		HideFirst();
		PlayerPrefs.SetInt("SelectedTab",3);
		SetItemList(ShopItem.PowerUps);
	}
	
	public void Crystal()
	{
		HideFirst();
		if (ShopData.Instance.IsFirstOpen(TutorialName.FirstAccessory))
			FirstAccessory.gameObject.SetActive(true);
		PlayerPrefs.SetInt("SelectedTab",2);
		SetItemList(ShopItem.Accessory);
	}
	
	public void Bank()
	{
		HideFirst();
		PlayerPrefs.SetInt("SelectedTab",4);
		SetItemList(ShopItem.Bank);
	}	

	/// <summary>
	/// The cap of 99 is checked first, and &amp;&amp; stops evaluation, so no stones are spent once
	/// the count is at the cap. Example: 98 bars, so stones are taken and the count becomes 99; the
	/// next call fails the cap check and charges nothing. Clearing LoadedCart for PowerUps makes
	/// the next visit rebuild that list with the new count.
	/// </summary>
	private void BuyPowerBar()
	{
		if(ShopData.Instance.GetPowerBarNum() < 99 && ShopInit.Instance.ConsumeStone(ShopData.Instance.GetPowerBarPrice())) {
			ShopData.Instance.AddOncePowerBar();
			LblPowerBar.Text = ShopData.Instance.GetPowerBarNum().ToString();
			LoadedCart[((int)ShopItem.PowerUps)] = 0;
		}
	}
	
	private void BuyEnergyBar()
	{
		if(ShopData.Instance.GetEnergyBarNum() < 99 && ShopInit.Instance.ConsumeStone(ShopData.Instance.GetEnergyBarPrice())) {
			ShopData.Instance.AddOnceEnergyBar();
			LblEnergyBar.Text = ShopData.Instance.GetEnergyBarNum().ToString();
			LoadedCart[((int)ShopItem.PowerUps)] = 0;
		}
	}
	
	/// <summary>
	/// Same as the power and energy bars, but paid with coins through ConsumeCoin instead of
	/// stones.
	/// </summary>
	private void BuyHealthBar()
	{
		if(ShopData.Instance.GetHealthBarNum() < 99 &&  ShopInit.Instance.ConsumeCoin(ShopData.Instance.GetHealthBarPrice())) {
			ShopData.Instance.AddOnceHealthBar();
			LblHealthBar.Text = ShopData.Instance.GetHealthBarNum().ToString();
			LoadedCart[((int)ShopItem.PowerUps)] = 0;
		}
	}
	
	/// <summary>
	/// Used only when a cached list is shown again. It waits, then scrolls the list back to near
	/// its start.
	/// </summary>
	IEnumerator WaitBuyList(float waitTime) { 
		yield return new WaitForSeconds(waitTime);
		Buylist.ScrollListTo(0.005f);
	}
	
	/// <summary>
	/// Per-category cache flag indexed by (int)ShopItem: 1 means the list is built, 0 means the
	/// next SetItemList call rebuilds it.
	/// </summary>
	public int[] LoadedCart = new int[5];
	/// <summary>
	/// Per-category prefab choice in SetItemList. For a value of 1, Bank uses
	/// MoenyItemBuyClickPrefab and any other category uses BuyConsumableItemPrefab.
	/// </summary>
	public int[] IsConsumableItem = new int[5]{0, 0, 0, 1, 1};

	/// <summary>
	/// Hides every category list, sets every category button to state 1, and shows only the chosen
	/// one. For an uncached category it loads parallel arrays from ShopData, all indexed by the
	/// same position i_name, and builds the list. PowerUps and Accessory go to their own builders.
	/// </summary>
	void SetItemList(ShopItem itemtype)
	{
		ShopInit.Instance.HideTryTip();

		for(int i = 0; i < Tab.Length; i++) {
			Tab[i].gameObject.SetActive(false);
			ShopTabButtons[i].SetState(1);
		}
		
		// State 0 marks the selected category button; the loop above put all the others in state
		// 1.
		ShopTabButtons[(int)itemtype].SetState(0);
		
		Buylist = Tab[(int)itemtype];
		
		if(!Buylist.gameObject.activeSelf)
			Buylist.gameObject.SetActive(true);
		
		//已經載過一次了
		if(LoadedCart[((int)itemtype)] == 1)
		{
			if(itemtype == ShopItem.Weapons)
				ShopInit.Instance.ShowWeaponInHand();
			if(itemtype == ShopItem.Guns)
				ShopInit.Instance.ShowGunInHand();
			// Cached path: no rebuild, so the item in hand is shown again and the list is scrolled
			// after 0.1 seconds.
			StartCoroutine(WaitBuyList(0.1f));
			return;
		}

		// Starts as empty arrays because each category fills only some of them. Bank leaves
		// desclist's siblings such as pricelist empty, and the desclist.Length check below depends
		// on empty arrays rather than null.
		string[] namelist = new string[] {};
		string[] desclist = new string[] {};
		string[] priceTypelist = new string[] {};
		string[] pricelist = new string[] {};
		string[] damagecountlist = new string[] {};
		string[] damagelist = new string[] {};
		string[] itemIDs = new string[] {};
		string[] buyIDs = new string[] {};
		string[] equippedIDs = new string[] {};
		string[] buyLimits = new string[] {};
		string[] costs = new string[] {};
		string[] locklevellist = new string[] {};
		string ItemInHand = string.Empty;
		
		ArrayList boughtlist = new ArrayList();
		ArrayList amounts = new ArrayList();
		List<CrystalData> MyCrystalList =  new List<CrystalData>();

		switch(itemtype)
		{
		case ShopItem.Weapons:
			namelist = ShopData.Instance.WeaponNameList(out desclist, out priceTypelist, out pricelist, out damagecountlist , out itemIDs, out buyIDs, out locklevellist);		
			ShopData.Instance.GetMyWeaponList(out boughtlist, out amounts);
			ItemInHand = ShopInit.Instance.GetWeaponInHand().ToString();
			break;
		case ShopItem.Guns:
			namelist = ShopData.Instance.GunNameList(out desclist, out priceTypelist, out pricelist, out damagecountlist , out itemIDs, out buyIDs, out locklevellist);
			ShopData.Instance.GetMyGunList(out boughtlist, out amounts);
			ItemInHand = ShopInit.Instance.GetGunInHand().ToString();
			break;
		// These two return before the LoadedCart flag below is set; each builder sets the flag
		// itself.
		case ShopItem.PowerUps:
			SetPowerupList(Buylist, ((int)itemtype));
			return;
		case ShopItem.Accessory:
			SetAccessoryList(Buylist, ((int)itemtype));
			return;
		case ShopItem.Bank:
			namelist = ShopData.Instance.BankNameList(out desclist, out itemIDs, out costs, out buyLimits);
			break;
		default:
			namelist = ShopData.Instance.WeaponNameList(out desclist, out priceTypelist, out pricelist, out damagecountlist , out itemIDs, out buyIDs, out locklevellist);		
			ShopData.Instance.GetMyWeaponList(out boughtlist, out amounts);
			break;
		}

		//判斷是否已經載入過購物清單 
		LoadedCart[(int)itemtype] = 1;

		// Removes the old rows before the category is built again.
		Buylist.ClearList(true);
		
		//判斷左右
		float LorR = 107;

		int i_name = 0;
		bool BtnHide_owned = false;

		// Each container holds two items, so the outer loop runs once per pair of names. For five
		// names it fills three containers (2, 2, 1).
		for(int row = 0; row < (namelist.Length + 1) / 2; row++) {
			// Each container is one list row holding up to two items.
			GameObject container = new GameObject("BtnContainer");
			container.AddComponent("UIListItemContainer");
			
			for(int i = 0; i < 2; i++) {
				// Stops partway through the last container when the names run out, so an odd count
				// leaves one item in the final row.
				if(i_name == namelist.Length) {
					break;
				}
				// The first item of a pair is placed at y = 107 and the second at y = -107.
				if(i == 1) LorR = -107; else LorR = 107;
				GameObject item;
				if(IsConsumableItem[(int)itemtype] == 1) {
					if(itemtype == ShopItem.Bank) {
						item = (GameObject) Instantiate(MoenyItemBuyClickPrefab,
						                               new Vector3(0, LorR, 0), Quaternion.identity);
					}
					else
						item = (GameObject) Instantiate(BuyConsumableItemPrefab,
						                                new Vector3(0, LorR, 0), Quaternion.identity);
					
				}
				else if((itemtype == ShopItem.Weapons) || (itemtype == ShopItem.Guns)) 
					item = (GameObject) Instantiate(BuyWeaponItemPrefab,
					                                new Vector3(0, LorR, 0), Quaternion.identity);
				else 
					item = (GameObject) Instantiate(BuyItemPrefab,
					                                new Vector3(0, LorR, 0), Quaternion.identity);
				
				// Parented before AddItem is called on the container, which needs all its children
				// in place.
				item.transform.parent = container.transform;
				
				BuyItemEvent ItemEvent = item.GetComponent<BuyItemEvent>();
				//if tab weapon etc
				if(itemtype != ShopItem.Bank) 
				{
					// Weapon and gun pictures are loaded from Resources by item name. A missing
					// texture gives null through the as cast.
					if(itemtype == ShopItem.Weapons)
						ItemEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Weapons/" + namelist[i_name]) as Texture;
					else if(itemtype == ShopItem.Guns)
						ItemEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Guns/" + namelist[i_name]) as Texture;
					ItemEvent.Switch(0);
				}
				else 
				{
					// Bank pictures are loaded by 1-based position: i_name 0 loads
					// "Others/Texture/Bank/1". The first two bank items hide the bonus picture;
					// from the third on, a bonus texture with the same number is loaded.
					ItemEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Bank/" + (i_name + 1)) as Texture;
					if(i_name == 0 || i_name == 1) {
						ItemEvent.bonusPic.gameObject.SetActive(false);
					}
					else {
						ItemEvent.bonusPic.renderer.material.mainTexture = Resources.Load("Others/Texture/bonus/" + (i_name + 1)) as Texture;
					}
				}
				ItemEvent.ItemName.Text = namelist[i_name];
				if(desclist.Length > 0)		
					ItemEvent.ItemDes.Text =desclist[i_name];
				
				if((itemtype == ShopItem.Weapons) || (itemtype == ShopItem.Guns)) {
					ItemEvent.LblMaxCount.Text = (itemtype == ShopItem.Weapons) ? "1" : "1";
					ItemEvent.LblDamage.Text = "Damage";
					
					ItemEvent.unlockLevel = StringToInt(locklevellist[i_name]);
					
					// The lock shows when the unlock level is above MaxGate. Example: unlockLevel
					// 5 with MaxGate 3 shows the lock. The New badge is only considered for
					// unlocked items and shows when the buy ID is not in boughtlist.
					if(ItemEvent.unlockLevel > ShopInit.Instance.MaxGate) {
						ItemEvent.ImgLock.gameObject.SetActive(true);
					} else {
						ItemEvent.ImgLock.gameObject.SetActive(false);
						if(!boughtlist.Contains(buyIDs[i_name])) {
							ItemEvent.ImgNew.gameObject.SetActive(true);
						} else {
							ItemEvent.ImgNew.gameObject.SetActive(false);
						}
					}

					// Data holds the numeric item ID, and the GameObject is named with the buy ID.
					// That name is what the in-hand check further down compares against.
					ItemEvent.btnBuy.Data = StringToInt(itemIDs[i_name]);
					item.name = buyIDs[i_name];
					// Reset for each item because the flag is declared outside the loop.
					BtnHide_owned = false;
					
					//已經擁有了
					if(boughtlist.Contains(buyIDs[i_name])) {
						// An owned item shows the own marker instead of the eq marker and offers
						// Equip in place of a purchase.
						BtnHide_owned = true;
						ItemEvent.eq.gameObject.SetActive(false);
						ItemEvent.own.gameObject.SetActive(true);
						
						//已經擁有了，顯示equip按鈕
						ItemEvent.LblBuy.Text = "Equip";
					
						//初始化時，判斷當前武器是否為已購買
						if(ItemInHand == buyIDs[i_name]) {
							if(itemtype == ShopItem.Weapons)
								ShopInit.Instance.ShowWeaponInHand();
							if(itemtype == ShopItem.Guns)
								ShopInit.Instance.ShowGunInHand();
						}
					}
					
					ItemEvent.LblDamageNum.Text = damagecountlist[i_name];
					
					// The count label text comes from the prefab. "Own:" is stripped before the
					// comparison, so "Own:1" hides the label.
					if(ItemEvent.LblCount.text.Replace("Own:",string.Empty) == "1")
						ItemEvent.LblCount.gameObject.SetActive(false);
					else
						ItemEvent.LblCount.gameObject.SetActive(true);
					
					if(BtnHide_owned) {
						ItemEvent.MaxHide();
					}
					
				}
				
				// The Bank price label shows the cost with a "$" prefix. The button's Data holds
				// the string item ID, which BuyPriceUsingMoney casts back to string.
				if(itemtype == ShopItem.Bank) {
					ItemEvent.LblDamageNum.Text = "$" + costs[i_name];
					ItemEvent.btnBuy.Data = itemIDs[i_name];
					ItemEvent.btnBuy.AddInputDelegate(BuyPriceUsingMoney);
				}
				else {
					
					//1.只有石頭價錢沒有超級豪華2.石頭及金錢價錢 3.只有金錢價格
					if(ItemEvent.LblCount.text != "Max") {
						// Stone-only pricing applies when there is no price-type entry or it is
						// empty or "0". When the stone price is also empty or "0", both the price
						// and the stone icon are hidden. The stone icon is shown only for items
						// that are not owned.
						if (priceTypelist.Length == 0 || priceTypelist[i_name] == string.Empty || priceTypelist[i_name] == "0") {
							//設定只有石頭價格
							ItemEvent.ItemPrice.Text = pricelist[i_name];
							ItemEvent.ImgMoney.gameObject.SetActive(false);
							if (pricelist[i_name] == string.Empty || pricelist[i_name] == "0") {
								ItemEvent.ItemPrice.gameObject.SetActive(false);
								ItemEvent.ImgStone.gameObject.SetActive(false);
							} else if(!BtnHide_owned)
								ItemEvent.ImgStone.gameObject.SetActive(true);
							//設定金錢價格
						} else {
							ItemEvent.ItemPrice.Text = priceTypelist[i_name];
						}
					}
					else {
						ItemEvent.MaxHide();
					}
				}
				
				//當前武器隱藏
				if(ItemInHand == item.name) {
					// Only the item in hand reaches this block. Bank never matches, because
					// ItemInHand stays empty for Bank and items cloned from a prefab have
					// non-empty names.
					ItemEvent.MaxHide();
					ItemEvent.eq.gameObject.SetActive(true);
					ItemEvent.own.gameObject.SetActive(false);
					ItemEvent.btnBuy.gameObject.SetActive(false);
					ItemEvent.LblBuy.Text = "Upgrade";
				}
				
				// Hides a count label that reads zero once "Own:" is stripped.
				if(ItemEvent.LblCount != null && ItemEvent.LblCount.gameObject.activeSelf && ItemEvent.LblCount.text.Replace("Own:",string.Empty).Replace("Own:",string.Empty) == "0"){
					ItemEvent.LblCount.gameObject.SetActive(false);
				}
				
				i_name++;
			}
			
			//添加前要確定參與計算size的物件都被instantiate了
			Buylist.AddItem(container);
		}
	}

	/// <summary>
	/// Builds the PowerUps rows in the same two-per-row layout. The prefab depends on PowerupType,
	/// and any unknown type falls back to the consumable prefab. Each item is named by its ID,
	/// which forms the "hasused" pref key for boosts.
	/// </summary>
	void SetPowerupList(UIScrollList Buylist, int itemtype) {
		List<PowerupData> powerupList = ShopData.Instance.PowerupList();		
		LoadedCart[itemtype] = 1;
		Buylist.ClearList(true);

		float LorR = 107;
		int i_name = 0;
		int countBar;
		int mySkinAmount = ShopData.Instance.GetAccessorySlotCount();
		int equippedSkinID = ShopInit.Instance.GetSkinOnBody();
		List<SkinData> mySkinList = ShopData.Instance.GetMySkinList();
		List<BoostData> myBoostList = ShopData.Instance.GetMyBoostList();

		for(int row = 0; row < (powerupList.Count + 1) / 2; row++) {
			GameObject container = new GameObject("BtnContainer");
			container.AddComponent("UIListItemContainer");
			
			for(int i = 0; i < 2; i++) {
				if(i_name == powerupList.Count) {
					break;
				}
				
				PowerupData itemdata = powerupList[i_name];

				if(i == 1) LorR = -107; else LorR = 107;

				GameObject item;
				BuyItemEvent ItemEvent;

				switch(itemdata.PowerupType) {
				case (int)PowerupType.Bar:
					item = (GameObject) Instantiate(BuyConsumableItemPrefab,
					                                new Vector3(0, LorR, 0), Quaternion.identity);
					break;
				case (int)PowerupType.Boost:
					item = (GameObject) Instantiate(BuyOnceConsumableItemPrefab,
					                                new Vector3(0, LorR, 0), Quaternion.identity);
					break;
				case (int)PowerupType.Skin:
					item = (GameObject) Instantiate(BuyItemPrefab,
					                                new Vector3(0, LorR, 0), Quaternion.identity);
					break;
				default:
					item = (GameObject) Instantiate(BuyConsumableItemPrefab,
					                                new Vector3(0, LorR, 0), Quaternion.identity);
					break;
				}

				item.name = powerupList[i_name].ID.ToString();
				
				item.transform.parent = container.transform;
				ItemEvent = item.GetComponent<BuyItemEvent>();
				//pass on powerupType to our callback
				ItemEvent.powerupType = itemdata.PowerupType;

				ItemEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Powerups/" + itemdata.ID) as Texture;
				ItemEvent.Switch(0);
				ItemEvent.ItemName.Text = itemdata.Name;
				ItemEvent.btnBuy.Data = itemdata.PowerupType;

				// Bar IDs map 1 to health, 2 to energy and 3 to power; any other ID counts as 0.
				// The label turns to Sell Out once the owned count reaches BuyLimit.
				if(itemdata.PowerupType == (int)PowerupType.Bar) {
					countBar = 0;
					switch(itemdata.ID) {
					case 1:
						countBar = ShopInit.Instance.GetHealthBarNum();
						break;
					case 2:
						countBar = ShopData.Instance.GetEnergyBarNum();
						break;
					case 3:
						countBar = ShopData.Instance.GetPowerBarNum();
						break;
					}
					ItemEvent.LblCount.Text = "Own:" + countBar;
					
					if(countBar >= itemdata.BuyLimit) {
						ItemEvent.LblBuy.Text = "Sell Out";
					}
					
					ItemEvent.LblDamage.Text = itemdata.DesRow1;
					ItemEvent.LblDamageNum.Text = itemdata.DesRow2;
				}
				else if(itemdata.PowerupType == (int)PowerupType.Boost) {
					// For an owned boost, a "hasused<ID>" pref of "no" offers Use. Sell Out starts
					// one purchase before the limit: with BuyLimit 3, a BuyCount of 2 already
					// shows Sell Out.
					BoostData myboos = myBoostList.Where(m=>m.ID == itemdata.ID).FirstOrDefault();

					if(myboos != null) {
						Debug.Log(item.name);
						if(PlayerPrefs.GetString("hasused" + item.name) == "no") {		
							ItemEvent.LblBuy.Text = "Use";
							ItemEvent.own.gameObject.SetActive(true);
						}
						if(myboos.BuyCount >= itemdata.BuyLimit - 1) {
							ItemEvent.LblBuy.Text = "Sell Out";
						}
					}

					ItemEvent.LblDamage.Text = itemdata.DesRow1;
					ItemEvent.LblDamageNum.Text = itemdata.DesRow2;
				}
				else if(itemdata.PowerupType == (int)PowerupType.Skin) {
					ItemEvent.LblDamage.Text = itemdata.DesRow1;
					ItemEvent.LblDamageNum.Text = itemdata.DesRow2;
					ItemEvent.unlockLevel = itemdata.UnlockLevel;
					
					//已經使用 或 擁有
					if(equippedSkinID == itemdata.ID) {
						ItemEvent.btnBuy.gameObject.SetActive(false);
						ItemEvent.eq.gameObject.SetActive(true);
						ItemEvent.own.gameObject.SetActive(false);
						ItemEvent.ItemPrice.gameObject.SetActive(false);
						ItemEvent.ImgStone.gameObject.SetActive(false);
						ItemEvent.ImgMoney.gameObject.SetActive(false);
						itemdata.StonePrice = 0;
					} else if(mySkinList.Count(k=>k.SkinID == itemdata.ID) == 1) {
						ItemEvent.LblBuy.Text = "Equip";
						ItemEvent.eq.gameObject.SetActive(false);
						ItemEvent.own.gameObject.SetActive(true);
						ItemEvent.ItemPrice.gameObject.SetActive(false);
						ItemEvent.ImgStone.gameObject.SetActive(false);
						ItemEvent.ImgMoney.gameObject.SetActive(false);
						itemdata.StonePrice = 0;
					} else if(ItemEvent.unlockLevel > ShopInit.Instance.MaxGate) {
						ItemEvent.ImgLock.gameObject.SetActive(true);
						ItemEvent.ImgNew.gameObject.SetActive(false);
					} else {
						ItemEvent.ImgLock.gameObject.SetActive(false);
						ItemEvent.ImgNew.gameObject.SetActive(true);
					}
				}

				// Coin price wins when it is non-zero. Otherwise the stone price is shown, and a
				// zero stone price hides the price label entirely.
				if(ItemEvent.LblCount.text != "Max") {
					if(itemdata.CoinPrice == 0) {
						ItemEvent.ItemPrice.Text = itemdata.StonePrice.ToString();
						ItemEvent.ImgMoney.gameObject.SetActive(false);
						if(itemdata.StonePrice != 0) {
							ItemEvent.ImgStone.gameObject.SetActive(true); 
						} else {
							ItemEvent.ItemPrice.gameObject.SetActive(false);
						}
					}
					else {
						ItemEvent.ItemPrice.Text = itemdata.CoinPrice.ToString();
					}
				} else {
					ItemEvent.MaxHide();
				}

				i_name++;
			}
			
			Buylist.AddItem(container);
		}
		// Scrolls the new list to near its start; the cached path does the same through
		// WaitBuyList.
		Buylist.ScrollPosition = 0.005f;
	}

	/// <summary>
	/// Builds the Accessory rows with one prefab for every type. Slot items are rewired to invoke
	/// ClickConsumeBUY. The slot count caps at 10 and then shows Sell Out. Crystals show eq when
	/// Equipped is 1 and an Equip button when it is 0.
	/// </summary>
	void SetAccessoryList(UIScrollList Buylist, int itemtype) {
		List<AccessoryData> accessoryList = ShopData.Instance.AccessoryList();	
		List<CrystalData> MyCrystalList = ShopData.Instance.GetMyCrystalList();

		LoadedCart[itemtype] = 1;
		Buylist.ClearList(true);
		float LorR = 107;
		int i_name = 0;
		int mySkinAmount = ShopData.Instance.GetAccessorySlotCount();
		int equippedSkinID = ShopInit.Instance.GetSkinOnBody();

		for(int row = 0; row < (accessoryList.Count + 1) / 2; row++) {
			GameObject container = new GameObject("BtnContainer");
			container.AddComponent("UIListItemContainer");
			
			for(int i = 0; i < 2; i++) {
				if(i_name == accessoryList.Count) {
					break;
				}
				
				AccessoryData itemdata = accessoryList[i_name];
				
				if(i == 1) LorR = -107; else LorR = 107;
				GameObject item = (GameObject) Instantiate(BuyCrystalItemPrefab,
				                                           new Vector3(0, LorR, 0), Quaternion.identity);
				item.name = accessoryList[i_name].ID.ToString();
				
				item.transform.parent = container.transform;
				BuyItemEvent ItemEvent = item.GetComponent<BuyItemEvent>();
				
				switch(itemdata.AccessoryType) {
				case (int)AccessoryType.Crystal:
					break;
				case (int)AccessoryType.Slot:
					ItemEvent.btnBuy.methodToInvoke = "ClickConsumeBUY";
					break;
				case (int)AccessoryType.Skin:
					break;
				}

				ItemEvent.accessoryType = itemdata.AccessoryType;

				ItemEvent.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Accessory/" + itemdata.ID) as Texture;
				ItemEvent.Switch(0);
				ItemEvent.ItemName.Text = itemdata.Name;
				ItemEvent.ItemDes.Text = itemdata.Description;

				if(itemdata.AccessoryType == (int)AccessoryType.Slot) {
					ItemEvent.LblCount.Text = "Own:" + mySkinAmount;
					
					if(mySkinAmount  >= 10) {
						ItemEvent.LblBuy.Text = "Sell Out";
						ItemEvent.ImgNew.gameObject.SetActive(false);
					}

					ItemEvent.LblCount.gameObject.SetActive(true);
				}
				else if(itemdata.AccessoryType == (int)AccessoryType.Crystal) { 
					//水晶
					CrystalData crystal = MyCrystalList.Where(c=>c.CrystalID == itemdata.ID).FirstOrDefault();
					if(crystal != null) {
						ItemEvent.ImgNew.gameObject.SetActive(false);
						if (crystal.Equipped == 1) {
							ItemEvent.ImgNew.gameObject.SetActive(false);
							ItemEvent.btnBuy.gameObject.SetActive(false);
							ItemEvent.eq.gameObject.SetActive(true);
							ItemEvent.own.gameObject.SetActive(false);
						}
						//未裝備
						else if (crystal.Equipped == 0) {
							ItemEvent.eq.gameObject.SetActive(false);
							ItemEvent.own.gameObject.SetActive(true);
							
							ItemEvent.LblBuy.Text = "Equip";
							ItemEvent.ImgNew.gameObject.SetActive(false);
						}
					}
				}
				else if(itemdata.AccessoryType == (int)AccessoryType.Skin) {
					if(equippedSkinID == itemdata.ID) {
						ItemEvent.btnBuy.gameObject.SetActive(false);
						ItemEvent.eq.gameObject.SetActive(true);
						ItemEvent.own.gameObject.SetActive(false);
					}
				}
				
				// Unlike the powerup list, a zero coin price always shows the stone icon, even
				// when the stone price is 0.
				if(ItemEvent.LblCount.text != "Max") {
					if(itemdata.CoinPrice == 0) {
						ItemEvent.ItemPrice.Text = itemdata.StonePrice.ToString();
						ItemEvent.ImgMoney.gameObject.SetActive(false);
						ItemEvent.ImgStone.gameObject.SetActive(true);
					}
					else {
						ItemEvent.ItemPrice.Text = itemdata.CoinPrice.ToString();
					}
				}
				else {
					ItemEvent.MaxHide();
				}
				i_name++;
			}
			
			Buylist.AddItem(container);
		}
		
		Buylist.ScrollPosition = 0.005f;
	}

	/// <summary>
	/// While IsMoneyTip is set, pausing the app shows the tip. Resuming clears the flag and hides
	/// the tip, so it appears for one pause only.
	/// </summary>
	void OnApplicationPause(bool pauseState)
	{
		if(IsMoneyTip && pauseState) {
			ShopInit.Instance.AppleTip.SetActive(true);
		}
		if(!pauseState && IsMoneyTip) {
			IsMoneyTip = false;
			ShopInit.Instance.AppleTip.SetActive(false);
		}
	}

	/// <summary>
	/// Static flag set by BuyPriceUsingMoney just before MoneyPurchase starts, so a pause that
	/// follows shows the tip.
	/// </summary>
	public static bool IsMoneyTip = false;
	
	/// <summary>
	/// Acts only on TAP events. The target's Data is the string ID that the Bank row stored on
	/// btnBuy.
	/// </summary>
	void BuyPriceUsingMoney (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			string code = (string)((IEZDragDrop)ptr.targetObj).Data;
			Debug.Log("Code: " + code);
			IsMoneyTip = true;
			ShopData.Instance.MoneyPurchase(code);
		}
	}
	
	/// <summary>
	/// int.Parse throws FormatException for an empty or non-numeric entry and OverflowException for
	/// a value outside int range, so the ID and unlock-level lists must hold plain integers.
	/// </summary>
	private int StringToInt(string text)
	{
		return int.Parse(text);
	}
}
