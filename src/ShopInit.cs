/*
 * Runs the shop screen. Currency, levels, purchases and equipped items are read from and written
 * to ShopData.Instance, and the returned balances and level are copied into the MoneyBar and
 * SpriteText labels. The player preview is rebuilt by hiding every model's weapons and guns, then
 * showing the chosen item either as a named child of a hand transform or as a prefab loaded from
 * Resources and parented there. A static Instance is found by object name, cached, and cleared on
 * destroy. Trying an item takes three calls: TryShowTip stores the item and shows the tip, TryOn
 * previews it for the tab saved in PlayerPrefs "SelectedTab", and HideTryTip puts the equipped
 * items back.
 */
using UnityEngine;

public class ShopInit : MonoBehaviour
{
    public MoneyBar Money;
    public SpriteText Level;

    private static ShopInit shop;

    public ShowPlayerManage PlayerManager;
    public Material Skin;
    public AudioSource SoundWeapnOn;
    public AudioSource SoundGunOn;
    public AudioSource SoundAccessoryOn;
    public AudioSource SoundBank;
    public AudioSource SoundBuy;
    public AudioSource SoundTap;
    public AudioSource SoundShopTap;
    public AudioSource SoundBoost;
    public GameObject AppleTip;

    /// <summary>
    /// The first access searches the scene for the object named "ShopUI" and caches it in the
    /// static field. OnDestroy clears the cache, so the next scene that has a ShopUI is searched
    /// again.
    /// </summary>
    public static ShopInit Instance
    {
        get
        {
            GetShopObject();

            return shop;
        }
    }

    /// <summary>
    /// GetComponent runs on every access; only the ShopInit reference is cached.
    /// </summary>
    public static StartupGameCenter GameCenter
    {
        get
        {
            GetShopObject();

            return shop.GetComponent<StartupGameCenter>();
        }
    }

    /// <summary>
    /// The null check runs twice, before and inside the lock, so the lookup is skipped once the
    /// cache is filled.
    /// </summary>
    private static void GetShopObject()
    {
        if (shop == null)
        {
            lock (typeof(ShopInit))
            {
                if (shop == null)
                {
                    shop = GetShopUI();
                }
            }
        }
    }

    #region 用户数据
    /// <summary>
    /// Zero marks "not loaded yet". A stored level of 0 is therefore fetched from ShopData again on
    /// every read.
    /// </summary>
    private int _userLevel = 0;
    public int UserLevel
    {
        get
        {
            if (_userLevel == 0)
            {
                _userLevel = ShopData.Instance.GetLevel();
            }
            return _userLevel;
        }
        set
        {
            _userLevel = value;
        }
    }

    /// <summary>
    /// Uses the same zero sentinel as UserLevel, so a saved max gate of 0 is re-read on each
    /// access.
    /// </summary>
    private int _maxGate = 0;
    public int MaxGate
    {
        get
        {
            if (_maxGate == 0)
            {
                _maxGate = ShopData.Instance.GetMaxGate();
            }
            return _maxGate;
        }
        set
        {
            _maxGate = value;
        }
    }
    #endregion

    private void OnDestroy()
    {
        // Clearing the static field stops Instance from returning this destroyed component after a
        // scene change.
        shop = null;

        // Frees assets that nothing references anymore, such as textures and prefabs loaded with
        // Resources.Load while the shop was open.
        Resources.UnloadUnusedAssets();
    }

    // Use this for initialization
    void Start()
    {
        // Restores normal time in case the previous screen left the game paused at zero.
        if (Time.timeScale == 0.0f)
        {
            Time.timeScale = 1.0f;
        }

        // Assigning through the setters replaces any cached values with fresh reads from ShopData.
        MaxGate = ShopData.Instance.GetMaxGate();
        UserLevel = ShopData.Instance.GetLevel();
        // Pads the level to three digits: 7 becomes "007", 42 becomes "042", and 123 and above are
        // shown as they are.
        if (UserLevel < 10)
        {
            Level.Text = "00" + UserLevel;
        }
        else if (UserLevel < 100)
        {
            Level.Text = "0" + UserLevel;
        }
        else
        {
            Level.Text = UserLevel.ToString();
        }
        // Puts the equipped skin texture on the preview material before the interstitial ad
        // request is made.
        DefaultSuit();

        AdEventHandler.Instance.RequestInterstitial();
    }

    void DefaultSuit()
    {
        // The equipped skin id is an int and is turned into the path "Skin/<id>". A missing
        // texture makes the `as` cast yield null, which leaves the material with no main texture.
        Skin.mainTexture = Resources.Load("Skin/" + GetSkinOnBody()) as Texture;
    }

    /// <summary>
    /// GameObject.Find only sees active objects. If no active "ShopUI" exists it returns null and
    /// the GetComponent call throws.
    /// </summary>
    public static ShopInit GetShopUI()
    {
        return GameObject.Find("ShopUI").GetComponent<ShopInit>();
    }

    /// <summary>
    /// TryOn sets this flag for suits, so SuitOff only reloads the equipped skin when a trial skin
    /// is on.
    /// </summary>
    bool IsTrySuit = false;
    public void SuitOff()
    {
        if (IsTrySuit)
        {
            DefaultSuit();
            IsTrySuit = false;
        }
    }

    #region modify money
    /// <summary>
    /// ShopData decides whether the price is affordable and returns the new balance through num.
    /// The label changes only on success; on failure a prompt is shown and false tells the caller
    /// not to complete the purchase.
    /// </summary>
    public bool ConsumeStone(int unitprice)
    {
        int num = 0;
        if (ShopData.Instance.ConsumeStone(unitprice, out num))
        {
            Money.StoneNum.Text = num.ToString();
            return true;
        }
        else
        {
            ClickOnMe tip = ClickOnMe.Instance;
            {
                tip.TipShow("Not enough Gems, Buy more?");
            }

            return false;
        }
    }

    /// <summary>
    /// Same flow as ConsumeStone, applied to the coin balance and the coin label.
    /// </summary>
    public bool ConsumeCoin(int unitprice)
    {
        int num = 0;
        if (ShopData.Instance.ConsumeCoin(unitprice, out num))
        {
            Money.CoinNum.Text = num.ToString();
            return true;
        }
        else
        {
            ClickOnMe tip = ClickOnMe.Instance;
            {
                tip.TipShow("Not enough Coins, Buy more?");
            }
            return false;
        }
    }

    /// <summary>
    ///购买钻石
    /// </summary>
    /// <param name="unitprice">钻石单价</param>
    public void BuyStone(int unitprice)
    {
        // The label is set from the balance that ShopData returns after adding the purchase.
        Money.StoneNum.Text = ShopData.Instance.BuyStone(unitprice).ToString();
    }

    /// <summary>
    /// 购买金币
    /// </summary>
    /// <param name="unitprice">金币单价</param>
    public void BuyCoin(int unitprice)
    {
        Money.CoinNum.Text = ShopData.Instance.BuyCoin(unitprice).ToString();
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The purchase is recorded first, then the matching achievement check runs, so the check can
    /// count this item.
    /// </summary>
    internal void BuyCrystal(string wid)
    {
        ShopData.Instance.BuyCrystal(wid);
        ShopData.Instance.AchievementAccesorryExpert();
    }

    /// <summary>
    /// Skins have no achievement check, unlike the other Buy methods.
    /// </summary>
    internal void BuySkin(string wid)
    {
        ShopData.Instance.BuySkin(wid);
    }

    internal void BuyGun(string wid)
    {
        ShopData.Instance.BuyGun(wid);
        ShopData.Instance.AchievementGunExpert();
    }

    internal void BuyWeapon(string wid)
    {
        ShopData.Instance.BuyWeapon(wid);
        ShopData.Instance.AchievementWeaponExpert();
    }

    /// <summary>
    /// ShopData returns the equipped weapon's type and puts its display name in the out value; both
    /// are needed to pick the model and the child object.
    /// </summary>
    public void ShowWeaponInHand()
    {
        string name = string.Empty;
        int wtype = ShopData.Instance.GetWeaponTypeInHand(out name);
        ReSetPlayerModel(wtype, name);
    }

    public void ShowGunInHand()
    {
        string name = string.Empty;
        int wtype = ShopData.Instance.GetGunTypeInHand(out name);
        ReSetPlayerGunModel(wtype, name);
    }

    /// <summary>
    /// Fits the equipped gun on every model without moving any model or changing CurrentModel.
    /// </summary>
    public void SetMyGunOnShoulder()
    {
        string name = string.Empty;
        int wtype = ShopData.Instance.GetGunTypeInHand(out name);
        SetAllGuns(wtype, name);
    }



    public int GetWeaponInHand()
    {
        return ShopData.Instance.GetWeaponInHand();
    }

    public int GetGunInHand()
    {
        return ShopData.Instance.GetGunInHand();
    }

    public int GetSkinOnBody()
    {
        return ShopData.Instance.GetSkinOnBody();
    }


    public void SetWeaponInHand(string wid)
    {
        ShopData.Instance.SetWeaponInHand(wid);
    }


    /// <summary>
    /// Hiding all weapons and guns must come first. Otherwise children left active from the
    /// previous choice stay visible beside the new one.
    /// </summary>
    public void ReSetPlayerModel(int weaponType, string weaponName)
    {
        HideAllWeapons();
        HideGunInHand();
        SetNewWeaponInHand(weaponType, weaponName);
    }

    public void ReSetPlayerGunModel(int gunType, string gunName)
    {
        HideAllWeapons();
        HideGunInHand();
        SetNewGunInHand(gunType, gunName);
    }

    private void SetNewGunInHand(int gunType, string gunName)
    {
        // CurrentModel is set by SetNewWeaponInHand. Until a weapon has been shown it may be null,
        // and the gun is then not applied at all.
        ChangeWeapon cw = PlayerManager.CurrentModel;
        if (cw == null)
        {
            return;
        }

        // Applies the gun to every model in Weapons, not only the current one.
        SetAllGuns(gunType, gunName);

        // HideGunInHand pushed every model to z -1520; this brings the current one back to the
        // -520 plane so it is visible.
        cw.transform.localPosition = new Vector3(cw.transform.localPosition.x
                                        , cw.transform.localPosition.y
                                        , BackGroundWorldZ);
        cw.ShowGun(gunType);
        // Records the gun name and type now on show.
        _handG = gunName;
        _beforeGunType = gunType;
    }

    private void SetAllGuns(int gunType, string gunName)
    {
        for (int i = 0; i < PlayerManager.Weapons.Length; i++)
        {
            SetGun(gunType, gunName, PlayerManager.Weapons[i]);
        }
    }

    public void HideAllWeapons()
    {
        for (int i = 0; i < PlayerManager.Weapons.Length; i++)
        {
            PlayerManager.Weapons[i].WeaponShow(false);
            if (PlayerManager.Weapons[i].PlayerHand != null)
            {
                for (int n = 0; n < PlayerManager.Weapons[i].PlayerHand.transform.childCount; n++)
                {
                    PlayerManager.Weapons[i].PlayerHand.transform.GetChild(n).gameObject.SetActive(false);
                }
            }
            if (PlayerManager.Weapons[i].PlayerLeftHand != null)
            {
                for (int n = 0; n < PlayerManager.Weapons[i].PlayerLeftHand.transform.childCount; n++)
                {
                    PlayerManager.Weapons[i].PlayerLeftHand.transform.GetChild(n).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Every gun child is turned off first, so exactly one gun stays active: the default gun, a
    /// child whose name matches, or a newly loaded prefab. Type 1 guns also switch on the child of
    /// the same name under the left hand.
    /// </summary>
    private void SetGun(int gunType, string gunName, ChangeWeapon neww)
    {
        for (int n = 0; n < neww.PlayerGunHand.transform.childCount; n++)
        {
            ResetModel(gunType, neww.PlayerGunHand.transform.GetChild(n).gameObject);
            neww.PlayerGunHand.transform.GetChild(n).gameObject.SetActive(false);
        }

        if (ShopInit.IsDefaultGun(gunName))
        {
            neww.DefaultGun.SetActive(true);
        }
        else
        {
            // FindChild looks only at direct children with this exact name.
            Transform gun = neww.PlayerGunHand.transform.FindChild(gunName);
            if (gun != null)
            {
                gun.gameObject.SetActive(true);
                if (gunType == 1)
                {
                    if (neww.PlayerGunLeftHand != null)
                    {
                        neww.PlayerGunLeftHand.transform.FindChild(gunName).gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                // The loaded copy is named gunName, so on later calls it is found at the lookup
                // above and the prefab is not loaded again for this model.
                GetGunInResource(gunType, gunName, neww);
            }
        }
    }

    /// <summary>
    /// Hides each model by moving it 1000 units behind the background plane (-520 - 1000 = -1520),
    /// then turns off the default gun and every right-hand and left-hand gun child.
    /// </summary>
    public void HideGunInHand()
    {
         for (int i = 0; i < PlayerManager.Weapons.Length; i++)
         {
             ChangeWeapon cw = PlayerManager.Weapons[i];
             cw.transform.localPosition = new Vector3(cw.transform.localPosition.x
                                             , cw.transform.localPosition.y
                                             , BackGroundWorldZ - 1000);
            
                cw.DefaultGun.SetActive(false);
                       for (int n = 0; n < cw.PlayerGunHand.transform.childCount; n++)
                       {
                           cw.PlayerGunHand.transform.GetChild(n).gameObject.SetActive(false);
                       }
                       if (cw.PlayerGunLeftHand != null)
                       {
                           if (cw.PlayerGunLeftHand.transform.childCount > 0)
                           {
                               for (int n = 0; n < cw.PlayerGunLeftHand.transform.childCount; n++)
                               {
                                   Transform left = cw.PlayerGunLeftHand.transform.GetChild(n);
                                   if (left != null)
                                   {
                                       left.gameObject.SetActive(false);
                                   }
                               }
                           }
                       }
         }
    }

    /// <summary>
    /// The z value at which a visible preview model sits.
    /// </summary>
    const float BackGroundWorldZ = -520F;
    private void SetNewWeaponInHand(int weaponType, string weaponName)
    {
        // weaponType counts from 1: type 1 uses Weapons[0] and type 3 uses Weapons[2]. A value of
        // 0, or one larger than the array length, throws IndexOutOfRangeException.
        ChangeWeapon neww = PlayerManager.Weapons[weaponType - 1];
        // CurrentModel is assigned before the null check, so an empty slot leaves it null and
        // later gun calls return early.
        PlayerManager.CurrentModel = neww;
        if (neww == null)
        {
            return;
        }
        neww.gameObject.SetActive(true);

        #region show sword
        // The built-in weapons use the model's DefaultWeapon object instead of a named hand child.
        if (IsDefaultWeapon(weaponName))
        {
            neww.Weapon = neww.DefaultWeapon;
            neww.WeaponShow(true);
        }
        else
        {
            Transform wp = neww.PlayerHand.transform.FindChild(weaponName);
            if (wp != null)
            {
                wp.gameObject.SetActive(true);
                // Type 3 also shows the left-hand child with the same name, and that child must
                // exist under PlayerLeftHand.
                if (weaponType == 3)
                {
                    if (neww.PlayerLeftHand != null)
                    {
                        neww.PlayerLeftHand.transform.FindChild(weaponName).gameObject.SetActive(true);
                    }
                }
                neww.Weapon = wp.gameObject;
            }
            else
            {
                GetWeaponInResource(weaponName, neww);
            }
        }
        #endregion

        // Brings the model forward from the hidden depth that HideGunInHand set, then lets
        // ShowPlayer display it.
        neww.transform.localPosition = new Vector3(neww.transform.localPosition.x
                                                    , neww.transform.localPosition.y
                                                    , BackGroundWorldZ);
        neww.ShowPlayer();
        _handW = weaponName;
        _beforeWeaponType = weaponType;
    }
    /// <summary>
    /// The copy is parented to the hand with local position, rotation and scale reset, so it takes
    /// the hand's pivot. It is also renamed to weaponName, so the next FindChild lookup finds it
    /// instead of loading the prefab again.
    /// </summary>
    private void GetWeaponInResource(string weaponName, ChangeWeapon neww)
    {
        // If no prefab exists at "Weapon/<name>", Instantiate receives null and throws, so the weapon
        // null check does not cover a missing resource.
        GameObject prefab = Resources.Load("Weapon/" + weaponName) as GameObject;
        GameObject weapon = Instantiate(prefab) as GameObject;
        if (weapon != null)
        {
            neww.WeaponShow(false);
            weapon.transform.parent = neww.PlayerHand.transform;
            weapon.transform.localPosition = Vector3.zero;
            weapon.transform.localRotation = Quaternion.identity;
            weapon.transform.localScale = new Vector3(1, 1, 1);
            weapon.name = weaponName;
            neww.Weapon = weapon;

            if (neww.PlayerLeftHand != null)
            {
                // The left-hand prefab uses the "_left" suffix, but its copy is named like the
                // right one. That lets the left-hand lookup in SetNewWeaponInHand find it under
                // the same weaponName.
                GameObject leftPrefab = Resources.Load("Weapon/" + weaponName + "_left") as GameObject;
                GameObject leftWeapon = Instantiate(leftPrefab) as GameObject;
                if (leftWeapon != null)
                {
                    leftWeapon.transform.parent = neww.PlayerLeftHand.transform;
                    leftWeapon.transform.localPosition = Vector3.zero;
                    leftWeapon.transform.localRotation = Quaternion.identity;
                    leftWeapon.transform.localScale = new Vector3(1, 1, 1);
                    leftWeapon.name = weaponName;
                    // Stores the name with a "Left " prefix.
                    _leftHandW = "Left " + weaponName;
                }
            }
        }
    }

    /// <summary>
    /// Works like the weapon loader, but the default gun is switched off instead. A left-hand copy
    /// is only loaded for type 1 guns, matching the left-hand check in SetGun.
    /// </summary>
    private void GetGunInResource(int gunType, string gunName, ChangeWeapon neww)
    {
        GameObject prefab = Resources.Load("Gun/" + gunName) as GameObject;
        GameObject gun = Instantiate(prefab) as GameObject;
        if (gun != null)
        {
            neww.DefaultGun.SetActive(false);
            gun.transform.parent = neww.PlayerGunHand.transform;
            gun.transform.localPosition = Vector3.zero;
            gun.transform.localRotation = Quaternion.identity;
            gun.transform.localScale = new Vector3(1, 1, 1);
            ResetModel(gunType, gun);
            gun.name = gunName;
            if (gunType == 1)
            {
                if (neww.PlayerGunLeftHand != null)
                {
                    GameObject leftPrefab = Resources.Load("Gun/" + gunName + "_left") as GameObject;
                    GameObject leftGun = Instantiate(leftPrefab) as GameObject;
                    if (leftGun != null)
                    {
                        leftGun.transform.parent = neww.PlayerGunLeftHand.transform;
                        leftGun.transform.localPosition = Vector3.zero;
                        leftGun.transform.localRotation = Quaternion.identity;
                        leftGun.transform.localScale = new Vector3(1, 1, 1);
                        leftGun.name = gunName;
                    }
                }
            }
        }
    }

    private static void ResetModel(int gunType, GameObject wmodel)
    {
    }

    /// <summary>
    /// Besides hiding weapons the way HideAllWeapons does, it pushes each model to the hidden
    /// depth, stops its animation and deactivates it.
    /// </summary>
    private void HideWeaponInHand()
    {
        for (int i = 0; i < PlayerManager.Weapons.Length; i++)
        {
            ChangeWeapon cw = PlayerManager.Weapons[i];
            cw.transform.localPosition = new Vector3(cw.transform.localPosition.x
                                           , cw.transform.localPosition.y
                                           , BackGroundWorldZ - 1000);
            cw.WeaponShow(false);
            for (int n = 0; n < cw.PlayerHand.transform.childCount; n++)
            {
                cw.PlayerHand.transform.GetChild(n).gameObject.SetActive(false);
            }
            if (cw.PlayerLeftHand != null)
            {
                for (int n = 0; n < cw.PlayerLeftHand.transform.childCount; n++)
                {
                    cw.PlayerLeftHand.transform.GetChild(n).gameObject.SetActive(false);
                }
            }
            cw.Player.animation.Stop();
            cw.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The match is exact and case-sensitive, so any other spelling counts as a bought item.
    /// </summary>
    public static bool IsDefaultWeapon(string wname)
    {
        if (wname == "Hunter's Sword" || wname == "Hunter's Blade" || wname == "Hunter's Glove")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only this one exact name counts as the default gun.
    /// </summary>
    public static bool IsDefaultGun(string wname)
    {
        if (wname == "Laser Cast")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The id w is saved to ShopData, while the preview uses the separate display name n and the
    /// 1-based type t.
    /// </summary>
    public void SetWeaponInHand(string w, string n, int t)
    {
        ShopData.Instance.SetWeaponInHand(w);
        ReSetPlayerModel(t, n);
    }

    /// <summary>
    /// The gun id is saved first, then the preview is rebuilt by type and name, the same way as
    /// SetWeaponInHand.
    /// </summary>
    public void SetGunInHand(string gunid, string gunName, int gunType)
    {
        ShopData.Instance.SetGunInHand(gunid);
        ReSetPlayerGunModel(gunType, gunName);
    }

    public void SetCrystalInHand(string w)
    {
        ShopData.Instance.SetCrystalInHand(w);
    }


    public void BuyOnceHealthBar()
    {
        ShopData.Instance.AddOnceHealthBar();
    }

    public int GetHealthBarNum()
    {
        return ShopData.Instance.GetHealthBarNum();
    }

    public bool BuyPowerup(string pw)
    {
        return ShopData.Instance.BuyPowerup(pw);
    }

    /// <summary>
    /// The boost is saved before a UI copy is spawned. Each case writes Max and Bar on the UpBoost
    /// object before instantiating it, so the copy carries those values. "4" uses Max 50 with the
    /// Hp bar at y -119, "6" uses Max 20 with Sp at y -191, and "5" uses Max 50 with Damage at y
    /// -156. Other ids only play the sound and save. An active object named "PlayerInfo" must
    /// exist.
    /// </summary>
    public void UpPower(string pw)
    {
        SoundBoost.Play();
        ShopData.Instance.UpPower(pw);

        PlayerInfo playerInfo  = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
        switch(pw)
        {
            case "4":
                AutoHp hpBoost = UpBoost.GetComponent<AutoHp>();
                hpBoost.Max = 50;
                hpBoost.Bar = playerInfo.Hp;
                GameObject hpCopy = Instantiate(UpBoost, new Vector3(-416, -119, 0), Quaternion.identity) as GameObject;

                break;
            case "6":
                AutoHp spBoost = UpBoost.GetComponent<AutoHp>();
                spBoost.Max = 20;
                spBoost.Bar = playerInfo.Sp;
                GameObject spCopy = Instantiate(UpBoost, new Vector3(-416, -191, 0), Quaternion.identity) as GameObject;

                break;
            case "5":
                AutoHp damageBoost = UpBoost.GetComponent<AutoHp>();
                damageBoost.Max = 50;
                damageBoost.Bar = playerInfo.Damage;
                GameObject damageCopy = Instantiate(UpBoost, new Vector3(-416, -156, 0), Quaternion.identity) as GameObject;

                break;
        }
    }

    public void BuySkill(string sk)
    {
        ShopData.Instance.BuySkill(sk);
    }

    public int UpgradeSkill(string sk)
    {
        int lvl = ShopData.Instance.UpgradeSkill(sk);
        ShopData.Instance.AchievementSkillExpert();
        return lvl;
    }


    internal int BuyOnceAccessorySlot()
    {
        return ShopData.Instance.BuyOnceAccessorySlot();
    }

    /// <summary>
    /// Applies the texture straight from the chosen id instead of reading it back from ShopData the
    /// way DefaultSuit does.
    /// </summary>
    internal void SetSkin(string chgid)
    {
        ShopData.Instance.SetSkin(chgid);

       Skin.mainTexture = Resources.Load("Skin/" + chgid) as Texture;
    }

    public GameObject UpBoost;

    public UIButton TryTip;

    /// <summary>
    /// Acts only while the tip is visible. It re-shows the equipped weapon on tab 0 or the equipped
    /// gun on tab 1, and SuitOff reverts a trial skin on any tab.
    /// </summary>
    internal void HideTryTip()
    {
        if (TryTip != null)
        {
            if (TryTip.gameObject.activeSelf)
            {
                {
                    TryTip.gameObject.SetActive(false);

                    switch (PlayerPrefs.GetInt("SelectedTab"))
                    {
                        case 0:
                            ShowWeaponInHand();
                            break;
                        case 1:
                            ShowGunInHand();
                            break;
                    }
                    SuitOff();
                }
            }
        }
    }
    /// <summary>
    /// Set by TryShowTip and read by TryOn. The fields below it track what the preview currently
    /// shows.
    /// </summary>
    BuyItemEvent TryItem;
    private int _beforeWeaponType;
    private string _handW;
    private string _leftHandW;
    private string _handG;
    private string _leftHandG;
    private int _beforeGunType;

    /// <summary>
    /// Does nothing until TryShowTip has stored an item. On tabs 0 and 1, btnBuy.data must hold a
    /// boxed int, or the cast throws InvalidCastException. Tab 3 uses the item object's name as the
    /// skin path, not its label text, and other tabs only call Switch(0).
    /// </summary>
    public void TryOn()
    {
        if (TryItem != null)
        {
            TryItem.Switch(0);
            switch (PlayerPrefs.GetInt("SelectedTab"))
            {
                case 0:
                    Instance.SoundWeapnOn.Play();
                    ReSetPlayerModel((int)TryItem.btnBuy.data, TryItem.ItemName.text);
                    break;
                case 1:
                    Instance.SoundGunOn.Play();
                    ReSetPlayerGunModel((int)TryItem.btnBuy.data, TryItem.ItemName.text);
                    break;
                case 3:
                    //Try suit
                    Skin.mainTexture = Resources.Load("Skin/" + TryItem.name) as Texture;
                    IsTrySuit = true;
                    break;
            }

        }
    }

    /// <summary>
    /// Only tabs 0, 1 and 3 get new text. On any other tab the tip still appears, showing whatever
    /// text it had before.
    /// </summary>
    internal void TryShowTip(BuyItemEvent buyitem)
    {
        TryItem = buyitem;
        switch (PlayerPrefs.GetInt("SelectedTab"))
        {
            case 0:
                TryTip.transform.Find("TipText").GetComponent<SpriteText>().Text = "You can't buy this weapon until Gate " + buyitem.unlockLevel;
                break;
            case 1:
                TryTip.transform.Find("TipText").GetComponent<SpriteText>().Text = "You can't buy this gun until Gate " + buyitem.unlockLevel;
                break;
            case 3:
                TryTip.transform.Find("TipText").GetComponent<SpriteText>().Text = "You can't buy this suit until Gate " + buyitem.unlockLevel;
                break;
        }
        TryTip.gameObject.SetActive(true);
    }
}
