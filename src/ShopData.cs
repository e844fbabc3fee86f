/*
 * Keeps the game's saved player state and its fixed data tables behind one long-lived
 * MonoBehaviour. Most reads and writes go through the static TJO component, whose dictionaries of
 * JSONObject rows hold both catalog tables (weapons, guns, skills, monsters, bank items, powerups)
 * and player state (coins, equipment, achievements, unlocked floors). Instance creates the object
 * on first use, and Awake keeps it across scene loads and creates the TJO it depends on, so the
 * data methods work only after one of them has run. Each mutating method changes a row in memory
 * and then passes the whole dictionary to QueryUpdateDoc, which saves it under a table name such
 * as "Player" or "Achievement". Player stats sit in the single PlayerDictionary row keyed "1", and
 * the current scene and gate are read from PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ShopData : MonoBehaviour
{
    /// <summary>
    /// Shared by every data method in the class and assigned in Awake, or in Instance if Awake left
    /// it unset. Any method that reads a dictionary through it throws NullReferenceException if it
    /// is called before either of those has run.
    /// </summary>
    public static TxtToJsonObject TJO;
    private static bool firstPurchase = true;
    /// <summary>
    /// The one component kept as the singleton; only Awake assigns it.
    /// </summary>
    private static ShopData instance;
    private float runtime;
    private bool isrun;

    /// <summary>
    /// When no component exists yet, a new GameObject is made and ShopData is added to it.
    /// AddComponent runs Awake at once on an active object, and Awake assigns instance and TJO, so
    /// the value returned below is the new component. The !TJO branch runs only if TJO is still
    /// unset after that.
    /// </summary>
    public static ShopData Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject(typeof(ShopData).Name);
                go.AddComponent<ShopData>();

                if (!TJO)
                {
                    var go2 = new GameObject(typeof(TxtToJsonObject).Name);
                    go2.AddComponent<TxtToJsonObject>();
                    // GameObject.Find matches by name, and the object created just above carries
                    // the type's name, so Find returns that object or another one in the scene
                    // with the same name.
                    GameObject txt = GameObject.Find("TxtToJsonObject");
                    TJO = txt.GetComponent<TxtToJsonObject>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Reports whether a component already exists without creating one, unlike Instance, which
    /// builds one on demand.
    /// </summary>
    public static bool HasUse
    {
        get { return instance != null; }
    }

    #region unity method
    /// <summary>
    /// The first component to wake claims the singleton, survives scene loads and builds a fresh
    /// TxtToJsonObject for TJO. Any later ShopData removes itself in the else branch.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Keeping the object across loads means OnDestroy, and with it the experience flush in
            // SyncBag, does not run on ordinary scene changes.
            DontDestroyOnLoad(gameObject);

            var go2 = new GameObject(typeof(TxtToJsonObject).Name);
            go2.AddComponent<TxtToJsonObject>();
            GameObject txt = GameObject.Find("TxtToJsonObject");
            TJO = txt.GetComponent<TxtToJsonObject>();
        }
        else
        {
            // Destroy(this) removes only this component; its GameObject stays in the scene.
            Destroy(this);
        }
    }

    /// <summary>
    /// Writes any experience still held in _tmpexp, so a value that SetExp buffered between timed
    /// saves is not lost.
    /// </summary>
    void OnDestroy()
    {
        SyncBag();
    }

    #endregion

    #region CoinPurchase method
    /// <summary>
    /// Credits the bank item through Purchase and then refreshes the on-screen balance of whichever
    /// scene is loaded. A code containing "coin" updates the coin label and any other code updates
    /// the stone label, which matches the currency that Purchase chose. In scenes other than "Shop"
    /// and "HunterSpace" only the stored balance changes.
    /// </summary>
    public static void PurchaseMoney(string code)
    {
        Instance.Purchase(code);
        // The two scene checks are independent, and each one hides its tip object, plays its
        // purchase sound and clears its own money-tip flag.
        if (GameGlobal.GetLoadName() == "Shop")
        {
            if (code.Contains("coin"))
            {
                ShopInit.Instance.Money.CoinNum.Text = Instance.GetCoin().ToString();
            }
            else
            {
                ShopInit.Instance.Money.StoneNum.Text = Instance.GetStone().ToString();
            }
            ShopInit.Instance.AppleTip.SetActive(false);
            ShopInit.Instance.SoundBuy.Play();
            ClickOnMe.IsMoneyTip = false;
        }

        if (GameGlobal.GetLoadName() == "HunterSpace")
        {
            if (code.Contains("coin"))
            {
                SceneManager.Instance().moneyValue.Text = Instance.GetCoin().ToString();
            }
            else
            {
                SceneManager.Instance().diamandValue.Text = Instance.GetStone().ToString();
            }
            SceneManager.Instance().AppleTip.SetActive(false);
            SceneManager.Instance().MoneySuccessAudio.Play();
            SceneManager.IsMoneyTip = false;
        }
    }

    /// <summary>
    /// Passes the product code to ZCStoreEventHandler.Instance.Purchase and changes no balance
    /// here; crediting happens in PurchaseMoney.
    /// </summary>
    public void MoneyPurchase(string code)
    {
        ZCStoreEventHandler.Instance.Purchase(code);
    }
    #endregion

    #region Tutorial method
    /// <summary>
    /// Maps each tutorial Name to its IsFirst flag. Two rows with the same Name make Dictionary.Add
    /// throw ArgumentException.
    /// </summary>
    public Dictionary<string, int> GetTutorialList()
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();
        foreach (var item in TJO.TutorialDictionary)
        {
            dic.Add(item.Value.GetField("Name").str, (int)item.Value.GetField("IsFirst").n);
        }
        return dic;
    }
    #endregion

    #region Achievement method
    /// <summary>
    /// Returns only the rows whose IsGotIt is 1, so IsGotIt is set to 1 for every item instead of
    /// being read back.
    /// </summary>
    public List<AchievementData> GetAchievementListReport()
    {
        List<AchievementData> ald = new List<AchievementData>();
        foreach (var item in TJO.AchievementDictionary)
        {
            if ((int)item.Value.GetField("IsGotIt").n == 1)
            {
                AchievementData ad = new AchievementData();
                ad.ID = (int)item.Value.GetField("ID").n;
                ad.Name = item.Value.GetField("Name").str;
                ad.Target = item.Value.GetField("Target").str;
                ad.Points = item.Value.GetField("Points").n;
                ad.IsGotIt = 1;
                ad.NowCount = (int)item.Value.GetField("NowCount").n;
                ad.TargetCount = (int)item.Value.GetField("TargetCount").n;
                ad.Reported = (int)item.Value.GetField("Reported").n;
                ald.Add(ad);
            }
        }
        return ald;
    }

    /// <summary>
    /// Returns every achievement row, whether achieved or not, with its progress counts as stored.
    /// </summary>
    public List<AchievementData> GetAchievementList()
    {
        List<AchievementData> ald = new List<AchievementData>();
        foreach (var item in TJO.AchievementDictionary)
        {
            AchievementData ad = new AchievementData();
            ad.ID = (int)item.Value.GetField("ID").n;
            ad.Name = item.Value.GetField("Name").str;
            ad.Target = item.Value.GetField("Target").str;
            ad.Points = item.Value.GetField("Points").n;
            ad.IsGotIt = (int)item.Value.GetField("IsGotIt").n;
            ad.NowCount = (int)item.Value.GetField("NowCount").n;
            ad.TargetCount = (int)item.Value.GetField("TargetCount").n;
            ad.Reported = (int)item.Value.GetField("Reported").n;
            ald.Add(ad);
        }
        return ald;
    }

    /// <summary>
    /// The kill count is kept on the single player row keyed "1".
    /// </summary>
    public int GetKilledCount()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("KillCount").n;
    }

    /// <summary>
    /// Every setter in this class calls this after changing a row in memory, passing the whole
    /// dictionary and its table name. The in-memory dictionaries are what later reads use, and this
    /// call keeps the saved file in step with them.
    /// </summary>
    public void QueryUpdateDoc(string FileName, Dictionary<string, JSONObject> dbj)
    {
        TJO.UpdateFile(FileName, dbj);
    }

    /// <summary>
    /// Overwrites KillCount with the given total instead of adding to it, saves it, and then checks
    /// the kill thresholds. For example, killcount 120 marks rows "3" and "4" but not "5".
    /// </summary>
    public void SaveKilledEmeny(int killcount)
    {
        TJO.PlayerDictionary["1"].SetField("KillCount", new JSONObject(killcount));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
        // Each threshold is checked on every save, so the same achievement gets marked and written
        // again on each later kill.
        if (killcount >= 1)
        {
            AchievementFirstblood();
        }
        if (killcount >= 100)
        {
            AchievementImProfessional();
        }
        if (killcount >= 500)
        {
            AchievementHeroOfTheLeague();
        }
    }

    /// <summary>
    /// Counts the achieved rows and compares the count with the table size minus one. With 10 rows
    /// and 9 achieved, row "1" is marked and the method returns true. After that, all 10 rows count
    /// as achieved, 10 no longer equals 9, and later calls return false.
    /// </summary>
    public bool AchievementKingOfHunters()
    {
        int gotitcount = 0;
        foreach (var item in TJO.AchievementDictionary)
        {
            if ((int)item.Value.GetField("IsGotIt").n == 1)
            {
                gotitcount++;
            }
        }
        if (gotitcount == TJO.AchievementDictionary.Count - 1)
        {
            TJO.AchievementDictionary["1"].SetField("IsGotIt", new JSONObject(1));
            QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets IsGotIt on achievement row "3" and saves. Calling it again writes the same value and
    /// saves again.
    /// </summary>
    public void AchievementFirstblood()
    {
        TJO.AchievementDictionary["3"].SetField("IsGotIt", new JSONObject(1));
        QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
    }

    /// <summary>
    /// Same as AchievementFirstblood but for row "4"; SaveKilledEmeny calls it once the total
    /// reaches 100.
    /// </summary>
    public void AchievementImProfessional()
    {
        TJO.AchievementDictionary["4"].SetField("IsGotIt", new JSONObject(1));
        QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
    }

    /// <summary>
    /// Same pattern for row "5"; SaveKilledEmeny calls it at 500 kills or more.
    /// </summary>
    public void AchievementHeroOfTheLeague()
    {
        TJO.AchievementDictionary["5"].SetField("IsGotIt", new JSONObject(1));
        QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
    }

    /// <summary>
    /// Stores the number of owned gun rows as NowCount on every call and marks row "6" only when
    /// that number equals the gun catalog size. For example, owning 3 of 8 guns saves NowCount 3
    /// and returns false.
    /// </summary>
    public bool AchievementGunExpert()
    {
        int gc = TJO.PlayerGunDictionary.Count;
        TJO.AchievementDictionary["6"].SetField("NowCount", new JSONObject(gc));
        QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
        if (gc == TJO.GunDictionary.Count)
        {
            TJO.AchievementDictionary["6"].SetField("IsGotIt", new JSONObject(1));
            QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same pattern as AchievementGunExpert, with owned weapon rows compared against the full
    /// weapon catalog for row "7".
    /// </summary>
    public bool AchievementWeaponExpert()
    {
        int wc = TJO.PlayerWeaponDictionary.Count;
        TJO.AchievementDictionary["7"].SetField("NowCount", new JSONObject(wc));
        QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
        if (wc == TJO.WeaponDictionary.Count)
        {
            TJO.AchievementDictionary["7"].SetField("IsGotIt", new JSONObject(1));
            QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Marks row "8" and sets its NowCount to 20 on every call, with no condition, and always
    /// returns true. NextGate calls it when scene 2, gate 10 is finished.
    /// </summary>
    public bool AchievementFightToTheEnd()
    {
        TJO.AchievementDictionary["8"].SetField("IsGotIt", new JSONObject(1));
        TJO.AchievementDictionary["8"].SetField("NowCount", new JSONObject(20));
        QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
        return true;
    }

    /// <summary>
    /// Counts owned skills at SkillLevel 5 and marks row "9" only when every owned skill is at that
    /// level. With no skill rows, both counts are 0, so the row is marked and true is returned.
    /// </summary>
    public bool AchievementSkillExpert()
    {
        int fitfullskillcount = 0;
        foreach (var item in TJO.PlayerSkillDictionary)
        {
            if ((int)item.Value.GetField("SkillLevel").n == 5)
            {
                fitfullskillcount++;
            }
        }
        if (fitfullskillcount == TJO.PlayerSkillDictionary.Count)
        {
            TJO.AchievementDictionary["9"].SetField("IsGotIt", new JSONObject(1));
            QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores the number of owned crystal rows as NowCount and marks row "10" when it equals the
    /// accessory catalog size minus one. For example, a 6-row catalog with 5 owned crystals returns
    /// true.
    /// </summary>
    public bool AchievementAccesorryExpert()
    {
        int ac = TJO.PlayerCrystalDictionary.Count;
        TJO.AchievementDictionary["10"].SetField("NowCount", new JSONObject(ac));
        QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
        if (ac == TJO.AccessoryDictionary.Count - 1)
        {
            TJO.AchievementDictionary["10"].SetField("IsGotIt", new JSONObject(1));
            QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
            return true;
        }
        return false;
    }
    #endregion

    #region Init method
    /// <summary>
    /// Acts as a one-shot check. The first call for a name that is still flagged returns true and
    /// clears IsFirst on every row with that name, so the next call returns false. The table is
    /// saved only when something was cleared.
    /// </summary>
    public bool IsFirstOpen(string n)
    {
        bool isf = IsFirst(n);

        if (isf)
        {
            foreach (var item in TJO.TutorialDictionary)
            {
                if (item.Value.GetField("Name").str == n)
                {
                    item.Value.SetField("IsFirst", new JSONObject(0));
                }
            }
            QueryUpdateDoc("Tutorial", TJO.TutorialDictionary);
        }
        return isf;
    }

    /// <summary>
    /// Returns true if any row with this Name still has IsFirst equal to 1. An unknown name gives
    /// false, and nothing is changed.
    /// </summary>
    public bool IsFirst(string n)
    {
        foreach (var item in TJO.TutorialDictionary)
        {
            if (item.Value.GetField("Name").str == n
                && item.Value.GetField("IsFirst").n == 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Scene and gate come from PlayerPrefs, which return 0 when unset. The first matching row
    /// wins. Its coordinates are stored as strings and read with float.Parse, which follows the
    /// current culture's number format. When no row matches, Vector3.zero is returned.
    /// </summary>
    public Vector3 GetSpwanPosInMap()
    {
        int currentscene = PlayerPrefs.GetInt("Scene");
        int currentgate = PlayerPrefs.GetInt("Gate");

        foreach (var item in TJO.PlayerSpawnPositionDictionary)
        {
            if (item.Value.GetField("Scene").n == currentscene
                && item.Value.GetField("Gate").n == currentgate)
            {
                return new Vector3(float.Parse(item.Value.GetField("PositionX").str), float.Parse(item.Value.GetField("PositionY").str), float.Parse(item.Value.GetField("PositionZ").str));
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Matches rows the same way as GetSpwanPosInMap, but the loop does not stop, so the last
    /// matching row fills the result. When nothing matches, a MapInfo with default fields is
    /// returned.
    /// </summary>
    public MapInfo GetCurrentMapInfo()
    {
        MapInfo info = new MapInfo();
        int currentscene = PlayerPrefs.GetInt("Scene");
        int currentgate = PlayerPrefs.GetInt("Gate");

        foreach (var item in TJO.PlayerSpawnPositionDictionary)
        {
            if (item.Value.GetField("Scene").n == currentscene
                && item.Value.GetField("Gate").n == currentgate)
            {
                info.PlayerSpawnPos = new Vector3(float.Parse(item.Value.GetField("PositionX").str),
                    float.Parse(item.Value.GetField("PositionY").str),
                    float.Parse(item.Value.GetField("PositionZ").str));

                info.MapPos = new Vector3(float.Parse(item.Value.GetField("MapPositionX").str),
                    float.Parse(item.Value.GetField("MapPositionY").str),
                    float.Parse(item.Value.GetField("MapPositionZ").str));
                info.Name = item.Value.GetField("Map").str;
            }
        }
        return info;
    }

    /// <summary>
    /// Builds the player's combat stats by layering several sources. HP is the level row's
    /// BloodValue plus AddHealthValue, equipped crystal bonuses and any skin bonus. Damage is the
    /// fixed 50 plus the equipped weapon's BaseDamage plus AddPowerValue. SP is the fixed 200 plus
    /// AddEnergyValue plus crystal and skin bonuses. For example, BloodValue 500, AddHealthValue
    /// 100, crystal 1 with Value1 50 and skin 12 give HP 500+100+50+400 = 1050.
    /// </summary>
    public PlayerData GetPlayerInfo()
    {
        PlayerData pd = new PlayerData();

        pd.Level = Instance.GetLevel();
        pd.HP = GetHealthValue(pd.Level);
        // GetWeaponBaseDamage resolves the equipped weapon's table row through GetRealInHand; the
        // permanent AddPowerValue bonus is added a few lines below.
        pd.Damage = GetPowerValue() + GetWeaponBaseDamage();
        pd.UpgradEXP = GetUpgradeExp(pd.Level);

        var p = TJO.PlayerDictionary["1"];
        pd.HP += (int)p.GetField("AddHealthValue").n;
        pd.EXP = (int)p.GetField("Exp").n;
        pd.SP = GetEnergyValue() + (int)p.GetField("AddEnergyValue").n;
        pd.Damage += (int)p.GetField("AddPowerValue").n;
        pd.SkinID = (int)p.GetField("EquippedSkin").n;

        // Only equipped crystals count. IDs 1 to 3 add their catalog Value1 to HP, IDs 4 and 5 add
        // it to SP, and any other ID adds nothing.
        var li = GetMyCrystalList().Where(c => c.Equipped == 1).ToList();
        foreach (var item in li)
        {
            if (item.CrystalID == 1
                || item.CrystalID == 2
                || item.CrystalID == 3)
            {
                pd.HP += (int)TJO.AccessoryDictionary[item.CrystalID.ToString()].GetField("Value1").n;
            }
            if (item.CrystalID == 4
                || item.CrystalID == 5)
            {
                pd.SP += (int)TJO.AccessoryDictionary[item.CrystalID.ToString()].GetField("Value1").n;
            }
        }

        // Skin bonuses are applied after the crystal bonuses. Skins 14 and 15 add 1000 HP and 200
        // SP, skins 12 and 13 add 400 HP and 100 SP, and the two checks cannot both match.
        if (pd.SkinID == 14 || pd.SkinID == 15)
        {
            pd.HP = pd.HP + 1000;
            pd.SP = pd.SP + 200;
        }
        if (pd.SkinID == 12 || pd.SkinID == 13)
        {
            pd.HP = pd.HP + 400;
            pd.SP = pd.SP + 100;
        }

        return pd;
    }
    #endregion

    #region PlayerInfo method
    /// <summary>
    /// The upgrade table is keyed by level as a string, so a level with no row makes the lookup
    /// throw KeyNotFoundException. GetUpgradeExp below reads the same row.
    /// </summary>
    public int GetHealthValue(int level)
    {
        return (int)TJO.PlayerUpgradeDictionary[level.ToString()].GetField("BloodValue").n;
    }

    public int GetUpgradeExp(int level)
    {
        return (int)TJO.PlayerUpgradeDictionary[level.ToString()].GetField("UpgradeExp").n;
    }

    /// <summary>
    /// Fixed base damage that GetPlayerInfo adds to the weapon's damage.
    /// </summary>
    public int GetPowerValue()
    {
        return 50;
    }

    /// <summary>
    /// Fixed base SP that GetPlayerInfo starts from.
    /// </summary>
    public int GetEnergyValue()
    {
        return 200;
    }

    public int GetStone()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("Stone").n;
    }

    public int GetLevel()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("Level").n;
    }

    /// <summary>
    /// Overwrites the stored level and saves. GetPlayerInfo then reads BloodValue and UpgradeExp
    /// from the row for this level.
    /// </summary>
    public void SetLevel(int lvl)
    {
        TJO.PlayerDictionary["1"].SetField("Level", new JSONObject(lvl));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    public int GetHealthBarNum()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("HealthBarNum").n;
    }

    /// <summary>
    /// Reads the stored count, adds one and saves the player table. The energy-bar and power-bar
    /// methods below follow the same read-change-save pattern.
    /// </summary>
    public void AddOnceHealthBar()
    {
        int count = (int)TJO.PlayerDictionary["1"].GetField("HealthBarNum").n;
        count++;
        TJO.PlayerDictionary["1"].SetField("HealthBarNum", new JSONObject(count));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    /// <summary>
    /// Writes the current count minus one and saves the player table.
    /// </summary>
    public void ConsumeOnceHealthBar()
    {
        int count = GetHealthBarNum() - 1;
        TJO.PlayerDictionary["1"].SetField("HealthBarNum", new JSONObject(count));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    public int GetEnergyBarNum()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("EnergyBarNum").n;
    }

    public void AddOnceEnergyBar()
    {
        int count = (int)TJO.PlayerDictionary["1"].GetField("EnergyBarNum").n;
        count++;
        TJO.PlayerDictionary["1"].SetField("EnergyBarNum", new JSONObject(count));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    public void ConsumeOnceEnergyBar()
    {
        int count = GetEnergyBarNum() - 1;
        TJO.PlayerDictionary["1"].SetField("EnergyBarNum", new JSONObject(count));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    public int GetPowerBarNum()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("PowerBarNum").n;
    }

    public void AddOncePowerBar()
    {
        int count = (int)TJO.PlayerDictionary["1"].GetField("PowerBarNum").n;
        count++;
        TJO.PlayerDictionary["1"].SetField("PowerBarNum", new JSONObject(count));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    public void ConsumeOncePowerBar()
    {
        int count = GetPowerBarNum() - 1;
        TJO.PlayerDictionary["1"].SetField("PowerBarNum", new JSONObject(count));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    /// <summary>
    /// Takes a weapon table key directly. The overload without arguments works out the equipped row
    /// first through GetRealInHand.
    /// </summary>
    public int GetWeaponBaseDamage(int id)
    {
        return (int)TJO.WeaponDictionary[id.ToString()].GetField("BaseDamage").n;
    }

    /// <summary>
    /// Collects the skill entries for the weapon type currently held. For each owned skill it finds
    /// that skill's row at its current level and, if the weapon type matches, adds that row plus up
    /// to two following rows whose names are the base name with "2" or "3" appended.
    /// </summary>
    public List<SkillData> GetSkillListInHand()
    {
        string wname = string.Empty;
        int wt = GetWeaponTypeInHand(out wname);
        List<SkillData> li = new List<SkillData>();
        foreach (var item in TJO.PlayerSkillDictionary)
        {
            // Skill rows are laid out in blocks of SkillPartCount per level. For example, SkillID
            // 7 at SkillLevel 3 with SkillPartCount 30 gives row 7 + 2*30 = 67.
            int row = (int)item.Value.GetField("SkillID").n + ((int)item.Value.GetField("SkillLevel").n - 1) * (int)item.Value.GetField("SkillPartCount").n;
            if (TJO.SkillDictionary[row.ToString()].GetField("WeaponType").n == wt)
            {
                JSONObject jo = TJO.SkillDictionary[row.ToString()];

                SkillData sd = new SkillData();
                sd.ID = (int)jo.GetField("ID").n;
                sd.Name = jo.GetField("Name").str;
                sd.Level = (int)jo.GetField("Level").n;
                sd.CD = (int)jo.GetField("CD").n;
                sd.WeaponType = wt;
                sd.PartID = (int)jo.GetField("PartID").n;
                sd.SkillCost = (int)jo.GetField("SkillCost").n;
                // The table keeps SkillDamage as a whole-number percentage, so 150 becomes 1.5.
                sd.SkillDamage = jo.GetField("SkillDamage").n / 100f;
                sd.SkillDamageAdd = (int)jo.GetField("SkillDamageAdd").n;
                sd.DuringTime = (int)jo.GetField("DuringTime").n;
                li.Add(sd);

                // The next row is looked up with no check that it exists, so SkillDictionary must
                // contain the row after each matching base row.
                row++;
                if (TJO.SkillDictionary[row.ToString()].GetField("Name").str == sd.Name + "2")
                {
                    JSONObject jo1 = TJO.SkillDictionary[row.ToString()];
                    SkillData sd1 = new SkillData();
                    sd1.ID = (int)jo1.GetField("ID").n;
                    sd1.Name = jo1.GetField("Name").str;
                    sd1.Level = (int)jo1.GetField("Level").n;
                    sd1.CD = (int)jo1.GetField("CD").n;
                    sd1.WeaponType = wt;
                    sd1.PartID = (int)jo1.GetField("PartID").n;
                    sd1.SkillCost = (int)jo1.GetField("SkillCost").n;
                    sd1.SkillDamage = jo1.GetField("SkillDamage").n / 100f;
                    sd1.SkillDamageAdd = (int)jo1.GetField("SkillDamageAdd").n;
                    sd1.DuringTime = (int)jo1.GetField("DuringTime").n;
                    li.Add(sd1);
                }

                row++;
                // The row < 91 test keeps the lookup from going past that row number before the
                // name comparison runs.
                if (row < 91 && TJO.SkillDictionary[row.ToString()].GetField("Name").str == sd.Name + "3")
                {
                    JSONObject jo2 = TJO.SkillDictionary[row.ToString()];
                    SkillData sd2 = new SkillData();
                    sd2.ID = (int)jo2.GetField("ID").n;
                    sd2.Name = jo2.GetField("Name").str;
                    sd2.Level = (int)jo2.GetField("Level").n;
                    sd2.CD = (int)jo2.GetField("CD").n;
                    sd2.WeaponType = wt;
                    sd2.PartID = (int)jo2.GetField("PartID").n;
                    sd2.SkillCost = (int)jo2.GetField("SkillCost").n;
                    sd2.SkillDamage = jo2.GetField("SkillDamage").n / 100f;
                    sd2.SkillDamageAdd = (int)jo2.GetField("SkillDamageAdd").n;
                    sd2.DuringTime = (int)jo2.GetField("DuringTime").n;
                    li.Add(sd2);
                }
            }
        }
        return li;
    }

    public int GetGunBaseDamage(int id)
    {
        return (int)TJO.GunDictionary[id.ToString()].GetField("BaseDamage").n;
    }

    /// <summary>
    /// Uses the table row of the equipped weapon at its owned level, not the base ID stored on the
    /// player.
    /// </summary>
    public int GetWeaponBaseDamage()
    {
        int rowId = GetRealInHand(EqItemType.Weapon);
        return (int)TJO.WeaponDictionary[rowId.ToString()].GetField("BaseDamage").n;
    }

    public int GetGunBaseDamage()
    {
        int rowId = GetRealInHand(EqItemType.Gun);
        return (int)TJO.GunDictionary[rowId.ToString()].GetField("BaseDamage").n;
    }

    /// <summary>
    /// Turns an equipped item's base ID and its owned level into a table row: rowId = baseid +
    /// realid - 1. For example, EquippedGun 4 owned at GunLevel 2 gives row 5. If several owned
    /// rows match, the last one's level is used.
    /// </summary>
    public int GetRealInHand(string what)
    {
        int baseid = 0;
        int realid = 0;
        switch (what)
        {
            case "Gun":
                baseid = (int)TJO.PlayerDictionary["1"].GetField("EquippedGun").n;
                if (baseid > 0)
                {
                    foreach (var item in TJO.PlayerGunDictionary)
                    {
                        if ((int)item.Value.GetField("GunID").n == baseid)
                        {
                            realid = (int)item.Value.GetField("GunLevel").n;
                        }
                    }
                }
                break;
            case "Weapon":
                baseid = (int)TJO.PlayerDictionary["1"].GetField("EquippedWeapon").n;
                if (baseid > 0)
                {
                    foreach (var item in TJO.PlayerWeaponDictionary)
                    {
                        if ((int)item.Value.GetField("WeaponID").n == baseid)
                        {
                            realid = (int)item.Value.GetField("WeaponLevel").n;
                        }
                    }
                }
                break;
            case "Skin":
                baseid = (int)TJO.PlayerDictionary["1"].GetField("EquippedSkin").n;
                if (baseid > 0)
                {
                    foreach (var item in TJO.PlayerSkinDictionary)
                    {
                        if ((int)item.Value.GetField("SkinID").n == baseid)
                        {
                            realid = (int)item.Value.GetField("SkinLevel").n;
                        }
                    }
                }
                break;

            default:
                break;
        }
        int rowId = baseid + realid - 1;
        // With nothing equipped, or an unknown kind, baseid and realid stay 0, giving -1, and the
        // result falls back to row 1.
        return rowId > 0 ? rowId : 1;
    }

    public int GetGunInHand()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("EquippedGun").n;
    }

    public int GetWeaponInHand()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("EquippedWeapon").n;
    }

    /// <summary>
    /// Uses the stored EquippedWeapon value as the weapon table key directly, without the level
    /// offset that GetRealInHand adds. It returns the row's WeaponType and gives back its Name
    /// through wname.
    /// </summary>
    public int GetWeaponTypeInHand(out string wname)
    {
        int weatype = 0;
        wname = string.Empty;
        int wid = GetWeaponInHand();
        wname = TJO.WeaponDictionary[wid.ToString()].GetField("Name").str;
        weatype = (int)(TJO.WeaponDictionary[wid.ToString()].GetField("WeaponType").n);
        return weatype;
    }

    /// <summary>
    /// Same as GetWeaponTypeInHand but reads EquippedGun from the gun table and returns GunType.
    /// </summary>
    public int GetGunTypeInHand(out string wname)
    {
        int weatype = 0;
        wname = string.Empty;
        int wid = GetGunInHand();
        wname = TJO.GunDictionary[wid.ToString()].GetField("Name").str;
        weatype = (int)(TJO.GunDictionary[wid.ToString()].GetField("GunType").n);
        return weatype;
    }

    public int GetSkinOnBody()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("EquippedSkin").n;
    }

    /// <summary>
    /// The ID arrives as a string and is parsed with int.Parse, which throws FormatException on
    /// text that is not a number. Ownership is not checked here.
    /// </summary>
    public void SetWeaponInHand(string wid)
    {
        TJO.PlayerDictionary["1"].SetField("EquippedWeapon", new JSONObject(int.Parse(wid)));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    public void SetGunInHand(string wid)
    {
        TJO.PlayerDictionary["1"].SetField("EquippedGun", new JSONObject(int.Parse(wid)));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    /// <summary>
    /// Equips a crystal while keeping the number of equipped crystals within the slot count from
    /// GetAccessorySlotCount. When no slot is free, the first equipped crystal in list order is
    /// unequipped and saved before the new one is equipped.
    /// </summary>
    public void SetCrystalInHand(string wid)
    {
        List<CrystalData> li = GetMyCrystalList();
        int count = li.Where(p => p.Equipped == 1).Count();

        int maxslot = GetAccessorySlotCount();
        // Example: 2 slots with 2 crystals equipped gives leavenum 0, so one crystal is taken off
        // first. With 0 slots and none equipped, FirstOrDefault returns null and nothing is taken
        // off.
        int leavenum = maxslot - count;
        if (leavenum <= 0)
        {
            CrystalData cd = li.Where(p => p.Equipped == 1).FirstOrDefault();
            if (cd != null)
            {
                foreach (var item in TJO.PlayerCrystalDictionary)
                {
                    if ((int)item.Value.GetField("CrystalID").n == cd.CrystalID)
                    {
                        item.Value.SetField("Equipped", new JSONObject(0));
                    }
                }
                QueryUpdateDoc("PlayerCrystal", TJO.PlayerCrystalDictionary);
            }
        }

        // Every owned row with this CrystalID is marked equipped. If the crystal is not owned,
        // nothing matches, but the table is still saved.
        foreach (var item in TJO.PlayerCrystalDictionary)
        {
            if ((int)item.Value.GetField("CrystalID").n == int.Parse(wid))
            {
                item.Value.SetField("Equipped", new JSONObject(1));
            }
        }
        QueryUpdateDoc("PlayerCrystal", TJO.PlayerCrystalDictionary);
    }

    /// <summary>
    /// Spends coins only when the balance covers the cost. For example, cost 100 with 80 coins
    /// returns false with newcoin 80 and writes nothing. Cost 50 writes 30, saves and returns true.
    /// </summary>
    public bool ConsumeCoin(int coin, out int newcoin)
    {
        int co = GetCoin();

        if (coin > co)
        {
            newcoin = co;
            return false;
        }
        newcoin = co - coin;
        TJO.PlayerDictionary["1"].SetField("Coin", new JSONObject(newcoin));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);

        return true;
    }

    /// <summary>
    /// Same rule as ConsumeCoin applied to the Stone balance.
    /// </summary>
    public bool ConsumeStone(int stone, out int newstone)
    {
        int so = GetStone();

        if (stone > so)
        {
            newstone = so;
            return false;
        }

        newstone = so - stone;
        TJO.PlayerDictionary["1"].SetField("Stone", new JSONObject(newstone));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);

        return true;
    }

    /// <summary>
    /// Called from OnDestroy so that buffered experience is written once more.
    /// </summary>
    public void SyncBag()
    {
        ResetExpBag();
    }
    private int _tmpexp;
    /// <summary>
    /// Writes _tmpexp only if it is positive, so a buffer that was never filled leaves the stored
    /// Exp unchanged.
    /// </summary>
    private void ResetExpBag()
    {
        if (_tmpexp > 0)
        {
            TJO.PlayerDictionary["1"].SetField("Exp", new JSONObject(_tmpexp));
            QueryUpdateDoc("Player", TJO.PlayerDictionary);
        }
    }

    /// <summary>
    /// Time.time of the last timed experience save; 0 until SetExp first runs.
    /// </summary>
    private float expuptime;
    /// <summary>
    /// Experience is kept in _tmpexp and written at most once every 20 seconds of game time.
    /// Anything left unsaved is written by SyncBag when this object is destroyed.
    /// </summary>
    public void SetExp(int exp)
    {
        // A value of 0 means no timer has started yet. If the first call comes at the very start
        // of the game, the timer stays 0 and starts again on the next call.
        if (expuptime == 0)
        {
            expuptime = Time.time;
        }

        if (exp > 0)
        {
            // Only positive values replace the buffer, so a 0 passed in later does not wipe the
            // value kept for SyncBag.
            _tmpexp = exp;
        }

        // For example, if the timer started at 5 s, a call at 26 s passes the 20-second test,
        // saves the given exp and restarts the timer at 26.
        if (Time.time - expuptime > 20)
        {
            expuptime = Time.time;
            // The saved value is the exp argument of this call, not the buffered _tmpexp.
            TJO.PlayerDictionary["1"].SetField("Exp", new JSONObject(exp));
            QueryUpdateDoc("Player", TJO.PlayerDictionary);
        }
    }

    /// <summary>
    /// Adds the given amount to the coin balance through BuyCoin and discards the new total that
    /// BuyCoin returns.
    /// </summary>
    public void SyncCoinBank(int mmo)
    {
        BuyCoin(mmo);
    }

    public int GetCoin()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("Coin").n;
    }

    /// <summary>
    /// Adds the amount to the stored coins, saves and returns the new total: 300 plus 50 returns
    /// 350. The sum is not range-checked.
    /// </summary>
    public int BuyCoin(int coin)
    {
        int co = GetCoin();
        int newcoin = co + coin;
        TJO.PlayerDictionary["1"].SetField("Coin", new JSONObject(newcoin));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
        return newcoin;
    }

    /// <summary>
    /// Same as BuyCoin for the Stone balance.
    /// </summary>
    public int BuyStone(int stone)
    {
        int so = GetStone();
        int newstone = so + stone;
        TJO.PlayerDictionary["1"].SetField("Stone", new JSONObject(newstone));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
        return newstone;
    }

    /// <summary>
    /// Fills two parallel lists in the same order, so index i of wid and index i of wl describe the
    /// same owned weapon. Only rows with PlayerID 1 are included, and the numbers are stored as
    /// strings.
    /// </summary>
    public void GetMyWeaponList(out ArrayList wid, out ArrayList wl)
    {
        wid = new ArrayList();
        wl = new ArrayList();
        foreach (var item in TJO.PlayerWeaponDictionary)
        {
            if ((int)item.Value.GetField("PlayerID").n == 1)
            {
                wid.Add(item.Value.GetField("WeaponID").n.ToString());
                wl.Add(item.Value.GetField("WeaponLevel").n.ToString());
            }
        }
    }

    public void GetMySkillList(out ArrayList wid, out ArrayList wl)
    {
        wid = new ArrayList();
        wl = new ArrayList();
        foreach (var item in TJO.PlayerSkillDictionary)
        {
            if ((int)item.Value.GetField("PlayerID").n == 1)
            {
                wid.Add(item.Value.GetField("SkillID").n.ToString());
                wl.Add(item.Value.GetField("SkillLevel").n.ToString());
            }
        }
    }

    /// <summary>
    /// Unlike the weapon and skill lists, gun rows are not filtered by PlayerID.
    /// </summary>
    public void GetMyGunList(out ArrayList wid, out ArrayList wl)
    {
        wid = new ArrayList();
        wl = new ArrayList();
        foreach (var item in TJO.PlayerGunDictionary)
        {
            wid.Add(item.Value.GetField("GunID").n.ToString());
            wl.Add(item.Value.GetField("GunLevel").n.ToString());
        }
    }

    /// <summary>
    /// Pairs each powerup catalog row with ID 4, 5 or 6 with every owned row of the same PowerupID.
    /// BuyLimit comes from the catalog, and the unused and bought counts come from the owned row. A
    /// powerup the player has never bought adds no entry.
    /// </summary>
    public List<BoostData> GetMyBoostList()
    {
        List<BoostData> li = new List<BoostData>();
        foreach (var item in TJO.PowerUpDictionary)
        {
            if (item.Value.GetField("ID").n == 4)
            {
                foreach (var item1 in TJO.PlayerPowerupDictionary)
                {
                    if (item1.Value.GetField("PowerupID").n == 4)
                    {
                        BoostData bd = new BoostData();
                        bd.ID = 4;
                        bd.BuyLimit = (int)item.Value.GetField("BuyLimit").n;
                        bd.UnUsedCount = (int)item1.Value.GetField("Num").n;
                        bd.BuyCount = (int)item1.Value.GetField("Count").n;
                        li.Add(bd);
                    }
                }
            }
            else if (item.Value.GetField("ID").n == 5)
            {
                foreach (var item1 in TJO.PlayerPowerupDictionary)
                {
                    if (item1.Value.GetField("PowerupID").n == 5)
                    {
                        BoostData bd = new BoostData();
                        bd.ID = 5;
                        bd.BuyLimit = (int)item.Value.GetField("BuyLimit").n;
                        bd.UnUsedCount = (int)item1.Value.GetField("Num").n;
                        bd.BuyCount = (int)item1.Value.GetField("Count").n;
                        li.Add(bd);
                    }
                }
            }
            else if (item.Value.GetField("ID").n == 6)
            {
                foreach (var item1 in TJO.PlayerPowerupDictionary)
                {
                    if (item1.Value.GetField("PowerupID").n == 6)
                    {
                        BoostData bd = new BoostData();
                        bd.ID = 6;
                        bd.BuyLimit = (int)item.Value.GetField("BuyLimit").n;
                        bd.UnUsedCount = (int)item1.Value.GetField("Num").n;
                        bd.BuyCount = (int)item1.Value.GetField("Count").n;
                        li.Add(bd);
                    }
                }
            }
        }
        return li;
    }

    /// <summary>
    /// Returns the owned crystals of player 1 with their Equipped flag; GetPlayerInfo and
    /// SetCrystalInHand both start from this list.
    /// </summary>
    public List<CrystalData> GetMyCrystalList()
    {
        List<CrystalData> li = new List<CrystalData>();
        foreach (var item in TJO.PlayerCrystalDictionary)
        {
            if ((int)item.Value.GetField("PlayerID").n == 1)
            {
                CrystalData cd = new CrystalData();
                cd.CrystalID = (int)item.Value.GetField("CrystalID").n;
                cd.Equipped = (int)item.Value.GetField("Equipped").n;
                li.Add(cd);
            }
        }
        return li;
    }

    /// <summary>
    /// Returns only the skin IDs that player 1 owns.
    /// </summary>
    public List<SkinData> GetMySkinList()
    {
        List<SkinData> li = new List<SkinData>();
        foreach (var item in TJO.PlayerSkinDictionary)
        {
            if ((int)item.Value.GetField("PlayerID").n == 1)
            {
                SkinData sd = new SkinData();
                sd.SkinID = (int)item.Value.GetField("SkinID").n;
                li.Add(sd);
            }
        }
        return li;
    }

    /// <summary>
    /// Builds parallel arrays for the level-1, part-1 skills of one weapon type. Each value is
    /// appended with a separator and the last separator is cut off before splitting. For example,
    /// names "A" and "B" become "A,B," and then ["A","B"]. The same index in each array refers to
    /// the same skill.
    /// </summary>
    public string[] SkillNameList(WeaponType type, out string[] des, out string[] prs, out string[] stone, out string[] id)
    {
        string nameStr = string.Empty;
        string desStr = string.Empty;
        string priceStr = string.Empty;
        string stoneStr = string.Empty;
        string idStr = string.Empty;
        foreach (var item in TJO.SkillDictionary)
        {
            if (item.Value.GetField("Level").n == 1
                && item.Value.GetField("PartID").n == 1
                && item.Value.GetField("WeaponType").n == (int)type)
            {
                nameStr = nameStr + item.Value.GetField("Name").str + ",";
                // Descriptions are not read; each matching row adds a single-space entry so that
                // des stays the same length as the other arrays.
                desStr += " |";
                priceStr = priceStr + item.Value.GetField("CoinPrice").n.ToString() + "|";
                stoneStr = stoneStr + item.Value.GetField("StonePrice").n.ToString() + "|";
                idStr = idStr + item.Value.GetField("ID").n.ToString() + "|";
            }
        }
        // At least one row must match. With none, the string is empty and Substring(0, -1) throws
        // ArgumentOutOfRangeException.
        des = desStr.Substring(0, desStr.Length - 1).Split('|');
        prs = priceStr.Substring(0, priceStr.Length - 1).Split('|');
        stone = stoneStr.Substring(0, stoneStr.Length - 1).Split('|');
        id = idStr.Substring(0, idStr.Length - 1).Split('|');
        return nameStr.TrimEnd(',').Split(',');
    }

    /// <summary>
    /// Same building scheme as SkillNameList, over weapon rows at Level 1 only, adding damage,
    /// type, ID and unlock level arrays. A name that contains a comma would split into extra
    /// entries in the returned array.
    /// </summary>
    public string[] WeaponNameList(out string[] des, out string[] prs, out string[] stone, out string[] damages, out string[] types, out string[] id, out string[] ull)
    {
        string nameStr = string.Empty;
        string desStr = string.Empty;
        string priceStr = string.Empty;
        string stoneStr = string.Empty;
        string damageStr = string.Empty;
        string typeStr = string.Empty;
        string idStr = string.Empty;
        string unlockStr = string.Empty;
        foreach (var item in TJO.WeaponDictionary)
        {
            if (item.Value.GetField("Level").n == 1)
            {
                nameStr = nameStr + item.Value.GetField("Name").str + ",";
                desStr += " |";
                priceStr = priceStr + item.Value.GetField("CoinPrice").n + "|";
                stoneStr = stoneStr + item.Value.GetField("StonePrice").n + "|";
                damageStr = damageStr + item.Value.GetField("BaseDamage").n + "|";
                typeStr = typeStr + item.Value.GetField("WeaponType").n + "|";
                idStr = idStr + item.Value.GetField("ID").n + "|";
                unlockStr = unlockStr + item.Value.GetField("UnlockLevel").n + "|";
            }
        }
        des = desStr.Substring(0, desStr.Length - 1).Split('|');
        prs = priceStr.Substring(0, priceStr.Length - 1).Split('|');
        stone = stoneStr.Substring(0, stoneStr.Length - 1).Split('|');
        damages = damageStr.Substring(0, damageStr.Length - 1).Split('|');
        types = typeStr.Substring(0, typeStr.Length - 1).Split('|');
        id = idStr.Substring(0, idStr.Length - 1).Split('|');
        ull = unlockStr.Substring(0, unlockStr.Length - 1).Split('|');
        return nameStr.TrimEnd(',').Split(',');
    }

    /// <summary>
    /// Same scheme as WeaponNameList but over every gun row with no level filter, and with the type
    /// taken from GunType.
    /// </summary>
    public string[] GunNameList(out string[] des, out string[] prs, out string[] stone, out string[] damages, out string[] types, out string[] id, out string[] ull)
    {
        string nameStr = string.Empty;
        string desStr = string.Empty;
        string priceStr = string.Empty;
        string stoneStr = string.Empty;
        string damageStr = string.Empty;
        string typeStr = string.Empty;
        string idStr = string.Empty;
        string unlockStr = string.Empty;
        foreach (var item in TJO.GunDictionary)
        {
            nameStr = nameStr + item.Value.GetField("Name").str + ",";
            desStr += " |";
            priceStr = priceStr + item.Value.GetField("CoinPrice").n + "|";
            stoneStr = stoneStr + item.Value.GetField("StonePrice").n + "|";
            damageStr = damageStr + item.Value.GetField("BaseDamage").n + "|";
            typeStr = typeStr + item.Value.GetField("GunType").n + "|";
            idStr = idStr + item.Value.GetField("ID") + "|";
            unlockStr = unlockStr + item.Value.GetField("UnlockLevel").n + "|";
        }
        des = desStr.Substring(0, desStr.Length - 1).Split('|');
        prs = priceStr.Substring(0, priceStr.Length - 1).Split('|');
        stone = stoneStr.Substring(0, stoneStr.Length - 1).Split('|');
        damages = damageStr.Substring(0, damageStr.Length - 1).Split('|');
        types = typeStr.Substring(0, typeStr.Length - 1).Split('|');
        id = idStr.Substring(0, idStr.Length - 1).Split('|');
        ull = unlockStr.Substring(0, unlockStr.Length - 1).Split('|');
        return nameStr.TrimEnd(',').Split(',');
    }

    /// <summary>
    /// Builds parallel arrays from every bank row. USD is read as a string field and CNY as a
    /// number, and code holds the product codes that Purchase later looks up.
    /// </summary>
    public string[] BankNameList(out string[] des, out string[] code, out string[] usd, out string[] cny)
    {
        string nameStr = string.Empty;
        string desStr = string.Empty;
        string usdStr = string.Empty;
        string cnyStr = string.Empty;
        string codeStr = string.Empty;
        foreach (var item in TJO.BankDictionary)
        {
            nameStr = nameStr + item.Value.GetField("Name").str + ",";
            desStr = desStr + item.Value.GetField("Description").str + "|";
            usdStr = usdStr + item.Value.GetField("USD").str + "|";
            cnyStr = cnyStr + item.Value.GetField("CNY").n + "|";
            codeStr = codeStr + item.Value.GetField("Code").str + "|";
        }
        des = desStr.Substring(0, desStr.Length - 1).Split('|');
        usd = usdStr.Substring(0, usdStr.Length - 1).Split('|');
        cny = cnyStr.Substring(0, cnyStr.Length - 1).Split('|');
        code = codeStr.Substring(0, codeStr.Length - 1).Split('|');
        return nameStr.TrimEnd(',').Split(',');
    }

    /// <summary>
    /// Copies every accessory catalog row into an AccessoryData, keeping table order.
    /// </summary>
    public List<AccessoryData> AccessoryList()
    {
        List<AccessoryData> li = new List<AccessoryData>();
        foreach (var item in TJO.AccessoryDictionary)
        {
            AccessoryData ad = new AccessoryData();
            ad.Name = item.Value.GetField("Name").str;
            ad.Description = item.Value.GetField("Description").str;
            ad.StonePrice = (int)item.Value.GetField("StonePrice").n;
            ad.ID = (int)item.Value.GetField("ID").n;
            ad.Value1 = (int)item.Value.GetField("Value1").n;
            ad.Value2 = (int)item.Value.GetField("Value2").n;
            ad.CoinPrice = (int)item.Value.GetField("CoinPrice").n;
            ad.AccessoryType = (int)item.Value.GetField("AccessoryType").n;
            li.Add(ad);
        }
        return li;
    }

    /// <summary>
    /// Appends an owned-weapon row at level 1 keyed Count + 1, with REALID set to the same number.
    /// It does not check whether the weapon is already owned. If a row with that key already
    /// exists, Dictionary.Add throws ArgumentException.
    /// </summary>
    internal void BuyWeapon(string wid)
    {
        int count = TJO.PlayerWeaponDictionary.Count + 1;
        JSONObject jo = new JSONObject();
        jo.AddField("REALID", count);
        jo.AddField("WeaponID", int.Parse(wid));
        jo.AddField("PlayerID", 1);
        jo.AddField("WeaponLevel", 1);

        TJO.PlayerWeaponDictionary.Add(count.ToString(), jo);
        QueryUpdateDoc("PlayerWeapon", TJO.PlayerWeaponDictionary);
    }

    /// <summary>
    /// Buying a gun either adds it or upgrades it. A gun player 1 does not own yet is added at the
    /// catalog row's Level. An owned gun has its GunLevel raised by one, for example from 2 to 3.
    /// The upgrade loop matches GunID on every row, whatever its PlayerID.
    /// </summary>
    internal void BuyGun(string wid)
    {
        int nc = (int)TJO.GunDictionary[wid].GetField("Level").n;
        int ng = 0;
        foreach (var item in TJO.PlayerGunDictionary)
        {
            if ((int)item.Value.GetField("PlayerID").n == 1
                && (int)item.Value.GetField("GunID").n == int.Parse(wid))
            {
                ng = (int)item.Value.GetField("GunLevel").n;
            }
        }
        if (ng == 0)
        {
            JSONObject jo = new JSONObject();
            int count = TJO.PlayerGunDictionary.Count + 1;
            jo.AddField("REALID", new JSONObject(count));
            jo.AddField("GunID", new JSONObject(int.Parse(wid)));
            jo.AddField("PlayerID", new JSONObject(1));
            jo.AddField("GunLevel", new JSONObject(nc));

            TJO.PlayerGunDictionary.Add(count.ToString(), jo);
            QueryUpdateDoc("PlayerGun", TJO.PlayerGunDictionary);
        }
        else
        {
            ng++;
            foreach (var item in TJO.PlayerGunDictionary)
            {
                if ((int)item.Value.GetField("GunID").n == int.Parse(wid))
                {
                    item.Value.SetField("GunLevel", new JSONObject(ng));
                }
            }
            QueryUpdateDoc("PlayerGun", TJO.PlayerGunDictionary);
        }
    }

    /// <summary>
    /// Adds a crystal row, unequipped, only when player 1 does not own it yet; buying an owned
    /// crystal changes nothing.
    /// </summary>
    internal void BuyCrystal(string wid)
    {
        int cc = 0;
        foreach (var item in TJO.PlayerCrystalDictionary)
        {
            if (item.Value.GetField("CrystalID").n == int.Parse(wid)
                && item.Value.GetField("PlayerID").n == 1)
            {
                cc = int.Parse(wid);
            }
        }
        if (cc == 0)
        {
            int count = TJO.PlayerCrystalDictionary.Count + 1;
            JSONObject jo = new JSONObject();
            jo.AddField("REALID", count);
            jo.AddField("CrystalID", int.Parse(wid));
            jo.AddField("PlayerID", 1);
            jo.AddField("Equipped", 0);

            TJO.PlayerCrystalDictionary.Add(count.ToString(), jo);
            QueryUpdateDoc("PlayerCrystal", TJO.PlayerCrystalDictionary);
        }
    }

    /// <summary>
    /// Adds a skin row only when player 1 does not own that skin yet.
    /// </summary>
    internal void BuySkin(string wid)
    {
        int ss = 0;
        foreach (var item in TJO.PlayerSkinDictionary)
        {
            if ((int)item.Value.GetField("SkinID").n == int.Parse(wid)
                && item.Value.GetField("PlayerID").n == 1)
            {
                ss = int.Parse(wid);
            }
        }
        if (ss == 0)
        {
            int count = TJO.PlayerSkinDictionary.Count + 1;
            JSONObject jo = new JSONObject();
            jo.AddField("REALID", count);
            jo.AddField("SkinID", int.Parse(wid));
            jo.AddField("PlayerID", 1);

            TJO.PlayerSkinDictionary.Add(count.ToString(), jo);
            QueryUpdateDoc("PlayerSkin", TJO.PlayerSkinDictionary);
        }
    }

    /// <summary>
    /// The first purchase creates the owned row with Num 1 and Count 1. Later purchases may be
    /// refused against the catalog BuyLimit and otherwise reset Num to 1 and write a new Count. The
    /// method returns false only when the limit check refuses.
    /// </summary>
    internal bool BuyPowerup(string wid)
    {
        int pp = 0;
        foreach (var item in TJO.PlayerPowerupDictionary)
        {
            if ((int)item.Value.GetField("PowerupID").n == int.Parse(wid)
                && item.Value.GetField("PlayerID").n == 1)
            {
                pp = int.Parse(wid);
            }
        }
        if (pp == 0)
        {
            int count = TJO.PlayerPowerupDictionary.Count + 1;
            JSONObject jo = new JSONObject();
            jo.AddField("REALID", count);
            jo.AddField("PowerupID", int.Parse(wid));
            jo.AddField("PlayerID", 1);
            jo.AddField("Num", 1);
            jo.AddField("Count", 1);

            TJO.PlayerPowerupDictionary.Add(count.ToString(), jo);
            QueryUpdateDoc("PlayerPowerup", TJO.PlayerPowerupDictionary);
        }
        else
        {
            string name = string.Empty;
            int value = 0;
            // 2000 is the limit used when no catalog row has this ID.
            int limit = 2000;
            foreach (var item in TJO.PowerUpDictionary)
            {
                if (item.Value.GetField("ID").n == int.Parse(wid))
                {
                    name = item.Value.GetField("Name").str;
                    value = (int)item.Value.GetField("Value").n;
                    limit = (int)item.Value.GetField("BuyLimit").n;
                }
            }

            string[] str = name.Split(' ');
            int prec = 0;

            // The limit is checked only for powerups with a positive Value and a Name of exactly
            // two space-separated words. Otherwise prec stays 0 and Count is written as 1.
            if (value > 0 && str != null && str.Length == 2)
            {
                foreach (var item1 in TJO.PlayerPowerupDictionary)
                {
                    if ((int)item1.Value.GetField("PowerupID").n == int.Parse(wid))
                    {
                        prec = (int)item1.Value.GetField("Count").n;
                    }
                }

                // Example: with BuyLimit 5, a stored Count of 4 is refused. A Count of 3 is
                // allowed and becomes 4.
                if (prec >= limit-1)
                {
                    return false;
                }
            }

            foreach (var item1 in TJO.PlayerPowerupDictionary)
            {
                if ((int)item1.Value.GetField("PowerupID").n == int.Parse(wid))
                {
                    item1.Value.SetField("Num", new JSONObject(1));
                    item1.Value.SetField("Count", new JSONObject(prec + 1));
                    QueryUpdateDoc("PlayerPowerup", TJO.PlayerPowerupDictionary);
                }
            }
        }
        return true;
    }

    internal int GetWeaponType(int wid)
    {
        return (int)TJO.WeaponDictionary[wid.ToString()].GetField("WeaponType").n;
    }

    /// <summary>
    /// Applies a stat powerup. The first word of its catalog Name picks the player field to raise,
    /// the owned row's Num is set to 0, and the catalog Value is added to the field. Nothing
    /// happens unless Value is positive and the Name has exactly two words.
    /// </summary>
    internal void UpPower(string pw)
    {
        string name = string.Empty;
        int value = 0;
        foreach (var item in TJO.PowerUpDictionary)
        {
            if (item.Value.GetField("ID").n == int.Parse(pw))
            {
                name = item.Value.GetField("Name").str;
                value = (int)item.Value.GetField("Value").n;
            }
        }

        string[] words = name.Split(' ');
        if (value > 0 && words != null && words.Length == 2)
        {
            // For example, a Name whose first word is "Health" gives "AddHealthValue", which
            // GetPlayerInfo adds to HP. The first word must match an existing player field.
            string fv = "Add" + words[0] + "Value";
            int statValue = (int)TJO.PlayerDictionary["1"].GetField(fv).n;
            statValue += value;
            foreach (var item1 in TJO.PlayerPowerupDictionary)
            {
                if ((int)item1.Value.GetField("PowerupID").n == int.Parse(pw))
                {
                    item1.Value.SetField("Num", new JSONObject(0));
                    QueryUpdateDoc("PlayerPowerup", TJO.PlayerPowerupDictionary);
                }
            }
            TJO.PlayerDictionary["1"].SetField(fv, new JSONObject(statValue));
            QueryUpdateDoc("Player", TJO.PlayerDictionary);
        }
    }

    internal void BuySkill(string sk)
    {

    }

    /// <summary>
    /// Raises the first owned row with this SkillID that has a level above 0, saves it and returns
    /// the new level, for example 2 to 3. If no row qualifies, nothing is written and 1 is
    /// returned.
    /// </summary>
    internal int UpgradeSkill(string sk)
    {
        int skl = 0;
        foreach (var item in TJO.PlayerSkillDictionary)
        {
            if ((int)item.Value.GetField("SkillID").n == int.Parse(sk))
            {
                skl = (int)item.Value.GetField("SkillLevel").n;
                if (skl > 0)
                {
                    skl++;
                    item.Value.SetField("SkillLevel", new JSONObject(skl));
                    QueryUpdateDoc("PlayerSkill", TJO.PlayerSkillDictionary);
                    return skl;
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Music and Sound are stored as 1 for on and 0 for off; the getters below treat any value
    /// other than 1 as off.
    /// </summary>
    public void OpenMusic()
    {
        TJO.PlayerDictionary["1"].SetField("Music", new JSONObject(1));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    public void CloseMusic()
    {
        TJO.PlayerDictionary["1"].SetField("Music", new JSONObject(0));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    public void OpenSound()
    {
        TJO.PlayerDictionary["1"].SetField("Sound", new JSONObject(1));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    public void CloseSound()
    {
        TJO.PlayerDictionary["1"].SetField("Sound", new JSONObject(0));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    public bool IsMusicOn()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("Music").n == 1 ? true : false;
    }

    public bool IsSoundOn()
    {
        return (int)TJO.PlayerDictionary["1"].GetField("Sound").n == 1 ? true : false;
    }

    /// <summary>
    /// Returns the floor IDs that are unlocked for the given GateID value, in table order.
    /// </summary>
    internal List<int> GetUnlockFloorByGateID(int gate)
    {
        List<int> li = new List<int>();
        foreach (var item in TJO.FloorDictionary)
        {
            if ((int)item.Value.GetField("Unlock").n == 1
                 && (int)item.Value.GetField("GateID").n == gate)
            {
                li.Add((int)item.Value.GetField("ID").n);
            }
        }
        return li;
    }

    /// <summary>
    /// The wave count is the highest Wave among the current gate's rows in the current scene's
    /// monster table. It is 0 when no rows match or when Scene is neither 1 nor 2.
    /// </summary>
    public int GetMonsterWaveTotal()
    {
        int gt = PlayerPrefs.GetInt("Gate");
        int st = PlayerPrefs.GetInt("Scene");

        int maxWave = 0;
        if (st == 1)
        {
            foreach (var item in TJO.Scene1MonsterDictionary)
            {
                if (item.Value.GetField("Gate").n == gt
                    && item.Value.GetField("Wave").n > maxWave)
                {
                    maxWave = (int)item.Value.GetField("Wave").n;
                }
            }
        }
        else if (st == 2)
        {
            foreach (var item in TJO.Scene2MonsterDictionary)
            {
                if (item.Value.GetField("Gate").n == gt
                    && item.Value.GetField("Wave").n > maxWave)
                {
                    maxWave = (int)item.Value.GetField("Wave").n;
                }
            }
        }
        return maxWave;
    }

    /// <summary>
    /// Builds a Monster for each row in the current scene and gate with the requested wave.
    /// Coordinates and the drop chance are parsed from strings with float.Parse.
    /// </summary>
    public List<Monster> GetMonsterListInWave(int wave)
    {
        int st = PlayerPrefs.GetInt("Scene");
        int gt = PlayerPrefs.GetInt("Gate");
        List<Monster> li = new List<Monster>();
        if (st == 1)
        {
            foreach (var item in TJO.Scene1MonsterDictionary)
            {
                if (item.Value.GetField("Gate").n == gt
                    && item.Value.GetField("Wave").n == wave)
                {
                    Monster m = new Monster();
                    m.Wave = (int)item.Value.GetField("Wave").n;
                    m.CoinDropPL = float.Parse(item.Value.GetField("CoinDropPL").str);
                    // The int overload of Random.Range excludes its upper bound, so CoinDropNum1 2
                    // and CoinDropNum2 5 give 2, 3 or 4. Scene 1 multiplies this by 5, giving 10,
                    // 15 or 20.
                    m.CoinDropNum = UnityEngine.Random.Range((int)item.Value.GetField("CoinDropNum1").n, (int)item.Value.GetField("CoinDropNum2").n) * 5;
                    m.Name = item.Value.GetField("Name").str.ToLower();
                    m.BloodValue = (int)item.Value.GetField("BloodValue").n;
                    m.PowerValue = (int)item.Value.GetField("PowerValue").n;
                    m.ExpValue = (int)item.Value.GetField("ExpValue").n;
                    m.PositionX = float.Parse(item.Value.GetField("PositionX").str);
                    m.PositionY = float.Parse(item.Value.GetField("PositionY").str);
                    m.PositionZ = float.Parse(item.Value.GetField("PositionZ").str);
                    m.EnemyType = (int)item.Value.GetField("EnemyType").n;
                    m.SkillType = (int)item.Value.GetField("SkillType").n;
                    m.AttackType = (int)item.Value.GetField("AttackType").n;
                    m.WeaponType = (int)item.Value.GetField("WeaponType").n;
                    m.OthersID = (int)item.Value.GetField("OthersID").n;
                    li.Add(m);
                }
            }
        }
        else if (st == 2)
        {
            foreach (var item in TJO.Scene2MonsterDictionary)
            {
                if (item.Value.GetField("Gate").n == gt
                    && item.Value.GetField("Wave").n == wave)
                {
                    Monster m = new Monster();
                    m.Wave = (int)item.Value.GetField("Wave").n;
                    m.CoinDropPL = float.Parse(item.Value.GetField("CoinDropPL").str);
                    // Scene 2 uses the random drop count without the factor of 5 applied in scene
                    // 1.
                    m.CoinDropNum = UnityEngine.Random.Range((int)item.Value.GetField("CoinDropNum1").n, (int)item.Value.GetField("CoinDropNum2").n);
                    m.Name = item.Value.GetField("Name").str.ToLower();
                    m.BloodValue = (int)item.Value.GetField("BloodValue").n;
                    m.PowerValue = (int)item.Value.GetField("PowerValue").n;
                    m.ExpValue = (int)item.Value.GetField("ExpValue").n;
                    m.PositionX = float.Parse(item.Value.GetField("PositionX").str);
                    m.PositionY = float.Parse(item.Value.GetField("PositionY").str);
                    m.PositionZ = float.Parse(item.Value.GetField("PositionZ").str);
                    m.EnemyType = (int)item.Value.GetField("EnemyType").n;
                    m.SkillType = (int)item.Value.GetField("SkillType").n;
                    m.AttackType = (int)item.Value.GetField("AttackType").n;
                    m.WeaponType = (int)item.Value.GetField("WeaponType").n;
                    m.OthersID = (int)item.Value.GetField("OthersID").n;
                    li.Add(m);
                }
            }
        }
        return li;
    }

    /// <summary>
    /// Returns one prefab per distinct lower-cased monster name in the current gate, loaded from
    /// Resources under "Enemy/". Resources.Load returns null for a missing asset, and that null is
    /// stored.
    /// </summary>
    public Dictionary<string, UnityEngine.Object> GetMonsterTypeInCurrentGate()
    {
        int st = PlayerPrefs.GetInt("Scene");
        int gt = PlayerPrefs.GetInt("Gate");
        List<string> li = new List<string>();
        Dictionary<string, UnityEngine.Object> prefabs = new Dictionary<string, UnityEngine.Object>();
        if (st == 1)
        {
            foreach (var item in TJO.Scene1MonsterDictionary)
            {
                string lowered = item.Value.GetField("Name").str.ToLower();
                if (item.Value.GetField("Gate").n == gt
                    && !li.Contains(lowered))
                {
                    li.Add(lowered);
                    prefabs.Add(lowered, Resources.Load("Enemy/" + lowered));
                }
            }
        }
        else if (st == 2)
        {
            foreach (var item in TJO.Scene2MonsterDictionary)
            {
                string lowered = item.Value.GetField("Name").str.ToLower();
                if (item.Value.GetField("Gate").n == gt
                    && !li.Contains(lowered))
                {
                    li.Add(lowered);
                    prefabs.Add(lowered, Resources.Load("Enemy/" + lowered));
                }
            }
        }
        return prefabs;
    }

    /// <summary>
    /// Unlocks floor 1 for the given gate by adding a row keyed Count + 1, but only when no
    /// unlocked floor-1 row exists for it yet.
    /// </summary>
    internal void OpenFirstFloor(int gate)
    {
        bool isPlaying = false;
        foreach (var item in TJO.FloorDictionary)
        {
            if (item.Value.GetField("GateID").n == gate
                && item.Value.GetField("ID").n == 1
                && item.Value.GetField("Unlock").n == 1)
            {
                isPlaying = true;
            }
        }

        if (!isPlaying)
        {
            int count = TJO.FloorDictionary.Count + 1;
            JSONObject jo = new JSONObject();
            jo.AddField("REALID", new JSONObject(count));
            jo.AddField("ID", new JSONObject(1));
            jo.AddField("Unlock", new JSONObject(1));
            jo.AddField("GateID", new JSONObject(gate));

            TJO.FloorDictionary.Add(count.ToString(), jo);
            QueryUpdateDoc("Floor", TJO.FloorDictionary);
        }
    }

    /// <summary>
    /// Unlocks the next floor after the player finishes one. Finishing scene 2, gate 10 goes to
    /// AchievementFightToTheEnd instead. Otherwise floor is the highest unlocked ID among rows
    /// whose GateID equals sence.
    /// </summary>
    internal void NextGate(int sence, int gate)
    {
        if (gate == 10 && sence == 2)
        {
            AchievementFightToTheEnd();
            return;
        }
        int floor = 0;
        foreach (var item in TJO.FloorDictionary)
        {
            if (item.Value.GetField("Unlock").n == 1
                && item.Value.GetField("GateID").n == sence
                && item.Value.GetField("ID").n > floor)
            {
                floor = (int)item.Value.GetField("ID").n;
            }
        }

        // Only finishing the newest unlocked floor moves progress forward. For example, with floor
        // 4 the highest in scene 1, finishing gate 4 unlocks 5, while replaying gate 2 changes
        // nothing.
        if (floor == gate && floor < 20)
        {
            // After floor 10 of scene 1, progress moves to floor 1 of scene 2.
            if (floor == 10 && sence == 1)
            {
                floor = 0;
                sence = 2;
            }
            floor++;
            bool rowFound = false;
            // An existing row for the target floor is reused and marked unlocked; otherwise the
            // block below adds one keyed Count + 1.
            foreach (var item in TJO.FloorDictionary)
            {
                if (item.Value.GetField("GateID").n == sence
                    && item.Value.GetField("ID").n == floor)
                {
                    rowFound = true;
                    item.Value.SetField("ID", new JSONObject(floor));
                    item.Value.SetField("Unlock", new JSONObject(1));
                    item.Value.SetField("GateID", new JSONObject(sence));
                    QueryUpdateDoc("Floor", TJO.FloorDictionary);
                }
            }
            if (!rowFound)
            {
                int count = TJO.FloorDictionary.Count;
                count++;
                JSONObject jo = new JSONObject();
                jo.AddField("REALID", new JSONObject(count));
                jo.AddField("ID", new JSONObject(floor));
                jo.AddField("Unlock", new JSONObject(1));
                jo.AddField("GateID", new JSONObject(sence));

                TJO.FloorDictionary.Add(count.ToString(), jo);
                QueryUpdateDoc("Floor", TJO.FloorDictionary);
            }
        }
    }

    /// <summary>
    /// Finds the catalog row with ID 1 and returns its coin price, or 0 when there is none; the
    /// energy-bar and power-bar getters below return StonePrice instead.
    /// </summary>
    internal int GetHealthBarPrice()
    {
        foreach (var item in TJO.PowerUpDictionary)
        {
            if (item.Value.GetField("ID").n == 1)
            {
                return (int)item.Value.GetField("CoinPrice").n;
            }
        }
        return 0;
    }

    internal int GetEnergyBarPrice()
    {
        foreach (var item in TJO.PowerUpDictionary)
        {
            if (item.Value.GetField("ID").n == 2)
            {
                return (int)item.Value.GetField("StonePrice").n;
            }
        }
        return 0;
    }

    internal int GetPowerBarPrice()
    {
        foreach (var item in TJO.PowerUpDictionary)
        {
            if (item.Value.GetField("ID").n == 3)
            {
                return (int)item.Value.GetField("StonePrice").n;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the stone price of the row one level above the given level. For example, id "7" with
    /// SkillPartCount 30 and level "2" gives row 7 + 30*2 = 67. An empty level counts as 1, and an
    /// unowned skill gives 0.
    /// </summary>
    internal int GetSkillNextLevelPrice(string id, string level)
    {
        if (String.IsNullOrEmpty(level))
        {
            level = "1";
        }
        foreach (var item in TJO.PlayerSkillDictionary)
        {
            if (item.Value.GetField("SkillID").n == int.Parse(id))
            {
                int sid = int.Parse(id) + (int)item.Value.GetField("SkillPartCount").n * int.Parse(level);
                return (int)TJO.SkillDictionary[sid.ToString()].GetField("StonePrice").n;
            }
        }
        return 0;
    }

    /// <summary>
    /// Reads the row for the given level: id + SkillPartCount*(level - 1). SkillDamage here keeps
    /// the table's whole number instead of the /100 ratio used in GetSkillListInHand. An unowned
    /// skill returns an empty SkillData.
    /// </summary>
    public SkillData GetSkillInfo(string id, string level)
    {
        SkillData sd = new SkillData();

        foreach (var item in TJO.PlayerSkillDictionary)
        {
            if (item.Value.GetField("SkillID").n == int.Parse(id))
            {
                int sid = int.Parse(id) + (int)item.Value.GetField("SkillPartCount").n * ((int.Parse(level)) - 1);
                JSONObject jo = TJO.SkillDictionary[sid.ToString()];

                sd.ID = (int)jo.GetField("ID").n;
                sd.Name = jo.GetField("Name").str;
                sd.Level = (int)jo.GetField("Level").n;
                sd.CD = (int)jo.GetField("CD").n;
                sd.WeaponType = (int)jo.GetField("WeaponType").n;
                sd.PartID = (int)jo.GetField("PartID").n;
                sd.SkillCost = (int)jo.GetField("SkillCost").n;
                sd.SkillDamage = (int)jo.GetField("SkillDamage").n;
                sd.SkillDamageAdd = (int)jo.GetField("SkillDamageAdd").n;
                sd.DuringTime = (int)jo.GetField("DuringTime").n;
                return sd;
            }
        }

        return sd;
    }

    /// <summary>
    /// The last recommendation row for the gate wins. ID stays 0 when there is none, and IsMine is
    /// then left unset; otherwise it becomes true when any owned weapon row has the recommended ID.
    /// </summary>
    internal WeaponData GetRecommWeapon(int gate)
    {
        WeaponData wd = new WeaponData();
        wd.ID = 0;

        foreach (var item in TJO.RecommWeaponDictionary)
        {
            if ((int)item.Value.GetField("Gate").n == gate)
            {
                int id = (int)item.Value.GetField("WeaponID").n;
                JSONObject jo = TJO.WeaponDictionary[id.ToString()];
                wd.ID = (int)jo.GetField("ID").n;
                wd.Name = jo.GetField("Name").str;
                wd.Level = (int)jo.GetField("Level").n;
                wd.WeaponType = (int)jo.GetField("WeaponType").n;
                wd.CoinPrice = (int)jo.GetField("CoinPrice").n;
                wd.StonePrice = (int)jo.GetField("StonePrice").n;
                wd.BaseDamage = (int)jo.GetField("BaseDamage").n;
            }

        }

        if (wd.ID > 0)
        {
            foreach (var item in TJO.PlayerWeaponDictionary)
            {
                if ((int)item.Value.GetField("WeaponID").n == wd.ID)
                {
                    wd.IsMine = true;
                }
            }
        }

        return wd;
    }

    /// <summary>
    /// Same as GetRecommWeapon for guns. GunType fills the WeaponType field of the result.
    /// </summary>
    internal WeaponData GetRecommGun(int gate)
    {
        WeaponData wd = new WeaponData();
        wd.ID = 0;

        foreach (var item in TJO.RecommGunDictionary)
        {
            if ((int)item.Value.GetField("Gate").n == gate)
            {
                int id = (int)item.Value.GetField("GunID").n;
                JSONObject jo = TJO.GunDictionary[id.ToString()];
                wd.ID = (int)jo.GetField("ID").n;
                wd.Name = jo.GetField("Name").str;
                wd.Level = (int)jo.GetField("Level").n;
                wd.WeaponType = (int)jo.GetField("GunType").n;
                wd.CoinPrice = (int)jo.GetField("CoinPrice").n;
                wd.StonePrice = (int)jo.GetField("StonePrice").n;
                wd.BaseDamage = (int)jo.GetField("BaseDamage").n;
            }

        }

        if (wd.ID > 0)
        {
            foreach (var item in TJO.PlayerGunDictionary)
            {
                if ((int)item.Value.GetField("GunID").n == wd.ID)
                {
                    wd.IsMine = true;
                }
            }
        }

        return wd;
    }

    /// <summary>
    /// Looks up the credit amount for a bank code; if several rows share the code the last one
    /// wins, and an unknown code credits 0. A code containing "coin" adds coins and any other code
    /// adds stones.
    /// </summary>
    internal void Purchase(string code)
    {
        int point = 0;
        foreach (var item in TJO.BankDictionary)
        {
            if (item.Value.GetField("Code").str == code)
            {
                point = (int)item.Value.GetField("Price").n;
            }
        }

        if (code.Contains("coin"))
        {
            BuyCoin(point);
        }
        else
        {
            BuyStone(point);
        }
    }

    /// <summary>
    /// Adds one accessory slot, held as the Count of the owned row with PowerupID 7, up to 10. At
    /// 10 the count is returned unchanged, and without that row 0 is returned.
    /// </summary>
    internal int BuyOnceAccessorySlot()
    {
        foreach (var item in TJO.PlayerPowerupDictionary)
        {
            if ((int)item.Value.GetField("PowerupID").n == 7)
            {
                int acc = (int)item.Value.GetField("Count").n;
                if (acc < 10)
                {
                    acc++;
                    item.Value.SetField("Count", new JSONObject(acc));
                    QueryUpdateDoc("PlayerPowerup", TJO.PlayerPowerupDictionary);
                }

                return acc;
            }
        }
        return 0;
    }

    /// <summary>
    /// Reads the slot count that SetCrystalInHand uses as its limit; 0 when the player has no
    /// PowerupID 7 row.
    /// </summary>
    internal int GetAccessorySlotCount()
    {
        foreach (var item in TJO.PlayerPowerupDictionary)
        {
            if ((int)item.Value.GetField("PowerupID").n == 7)
            {
                return (int)item.Value.GetField("Count").n;
            }
        }

        return 0;
    }

    /// <summary>
    /// Stores the skin ID; GetPlayerInfo then applies the skin bonus for it.
    /// </summary>
    internal void SetSkin(string chgid)
    {
        TJO.PlayerDictionary["1"].SetField("EquippedSkin", new JSONObject(int.Parse(chgid)));
        QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    /// <summary>
    /// Yielding the WWW object makes the coroutine wait until the request finishes.
    /// </summary>
    IEnumerator Download(WWW www)
    {
        yield return www;
    }

    /// <summary>
    /// Resets the saved scene and gate to 1 and starts both database copies. The two coroutines run
    /// side by side and this method returns before they finish.
    /// </summary>
    internal void InitDatabase()
    {
        PlayerPrefs.SetInt("Scene", 1);
        PlayerPrefs.SetInt("Gate", 1);
        StartCoroutine(CheckDatabase("SpaceHunter.db"));
        StartCoroutine(CheckDatabase("SpaceHunterNew.db"));
    }

    /// <summary>
    /// Copies a database file from streaming assets to the persistent data path, but only when it
    /// is not there yet, so existing player data is never overwritten.
    /// </summary>
    public IEnumerator CheckDatabase(string fname)
    {
        string filepath = Application.persistentDataPath + "/" + fname;
        if (!System.IO.File.Exists(filepath))
        {
            string fileName = fname;
            byte[] binary = null;
            string filepath1 = Application.streamingAssetsPath + "/" + fileName;
            var loader = new WWW(filepath1);
            // loader.bytes is read only once the download has finished, as streaming assets load
            // asynchronously on some platforms.
            yield return StartCoroutine(Download(loader));
            binary = loader.bytes;
            loader.Dispose();
            if (binary != null)
            {
                // Any exception while writing is swallowed, so the coroutine ends quietly. If no
                // file was created, the next call tries the copy again.
                try
                {
                    using (System.IO.FileStream stream = new System.IO.FileStream(filepath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                    {
                        stream.Write(binary, 0, binary.Length);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Copies every powerup catalog row, including its buy limit and description lines, into a
    /// PowerupData.
    /// </summary>
    internal List<PowerupData> PowerupList()
    {
        List<PowerupData> li = new List<PowerupData>();
        foreach (var item in TJO.PowerUpDictionary)
        {
            PowerupData pd = new PowerupData();
            pd.Name = item.Value.GetField("Name").str;
            pd.StonePrice = (int)item.Value.GetField("StonePrice").n;
            pd.ID = (int)item.Value.GetField("ID").n;
            pd.CoinPrice = (int)item.Value.GetField("CoinPrice").n;
            pd.PowerupType = (int)item.Value.GetField("PowerupType").n;
            pd.BuyLimit = (int)item.Value.GetField("BuyLimit").n;
            pd.DesRow1 = item.Value.GetField("DesRow1").str;
            pd.DesRow2 = item.Value.GetField("DesRow2").str;
            pd.UnlockLevel = (int)item.Value.GetField("UnlockLevel").n;
            li.Add(pd);
        }
        return li;
    }

    /// <summary>
    /// Counts unlocked floor rows across all gates and scenes, so unlocking a new floor raises the
    /// result by one.
    /// </summary>
    public int GetMaxGate()
    {
        int unlocked = 0;
        foreach (var item in TJO.FloorDictionary)
        {
            if (item.Value.GetField("Unlock").n == 1)
            {
                unlocked++;
            }
        }
        return unlocked;
    }
    #endregion
}
