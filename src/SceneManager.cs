/*
 * Runs one combat level: Awake reads the current map, equipped crystals, monster waves, skin and
 * weapons from ShopData, places the map and player, and spawns the first wave at once. Update
 * counts down timers, spawns the next wave once the live enemy count is zero and the wait has run
 * out, and shows the victory screen after the last wave. resetNumbers is the hook that advances
 * the wave index and picks each wave's delay, opening doors for some scene, gate and wave
 * combinations. The remaining handlers spend or stock health, energy and attack boosts for coins
 * or stones, pause the game for shop and settings panels, and switch the camera zoom, which is
 * kept in PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using System.Collections;


/// <summary>
/// Single scene component reached through Instance(); its public fields are inspector references
/// that Awake and the click handlers use without null checks.
/// </summary>
public class SceneManager : MonoBehaviour
{
    private static SceneManager _instance = null;
    /// <summary>
    /// Lazily caches the component from the scene object named "SceneManager"; if no such object
    /// exists, GameObject.Find returns null and the GetComponent call throws.
    /// </summary>
    public static SceneManager Instance()
    {
        if (_instance == null)
        {
            GameObject manager = GameObject.Find("SceneManager");
            _instance = manager.GetComponent<SceneManager>();
        }
        return _instance;
    }
    public Light DirectLightInScene;
    GameObject currentScene;
    /// <summary>
    /// Pool of enemies handed back through AddEnemyInAllEnemys; SpawnOnceEnemy takes a matching one
    /// out of it before it instantiates a new one.
    /// </summary>
    private List<EnemyController> AllEnemys = new List<EnemyController>();

    /// <summary>
    /// Prefabs for the health, energy and attack effects; the underscored fields below hold the
    /// live copies, and a non-null copy marks that effect as running.
    /// </summary>
    public GameObject bloodEffect;
    public GameObject energyEffect;
    public GameObject attackEffect;
    /// <summary>
    /// Purchase panels are shown and hidden by moving them (x 0 to show, x 6000 to hide) rather
    /// than by activating them.
    /// </summary>
    public GameObject TakeCoin;
    public GameObject TakeStone;
    public GameObject Exit;
    /// <summary>
    /// The label text doubles as the on/off state: ClickSoundMa and ClickMusicMa compare against
    /// the exact strings, including the two spaces in "  ON".
    /// </summary>
    public SpriteText sound;
    public SpriteText music;
    GameObject _bloodEffect;
    GameObject _energyEffect;
    GameObject _attackEffect;
    /// <summary>
    /// Stock counters for the three boosts; handlers parse this text with int.Parse, so it must
    /// always hold a plain integer.
    /// </summary>
    public SpriteText bloodNum;
    public SpriteText energyNum;
    public SpriteText attackNum;
    public SpriteText moneyValue;
    public SpriteText diamandValue;
    public GameObject GameSet;
    public Material Skin;
    GameObject dieUI;
    GameObject victoryUI;
    /// <summary>
    /// Player logic taken from PlayerLogicManager.Instance() in Awake; stays null if the weapon
    /// type matches none of the switch cases.
    /// </summary>
    PlayerLogicManager FirstPlayer;
    public HUD playerattributeTex;
    /// <summary>
    /// Health injection state used by Update: timeOK1 is the time until the next tick and
    /// buxueTimes counts ticks done.
    /// </summary>
    bool canBloodInjection = false;
    private float timeOK1;
    private int buxueTimes;
    /// <summary>
    /// Energy injection state used the same way: timeOK2 is the countdown and bulanTimes the tick
    /// count.
    /// </summary>
    private float timeOK2;
    private int bulanTimes;
    bool canEnergyInjection = false;
    public bool _enableSFX = true;
    /// <summary>
    /// Enemies spawned or scheduled in the current wave; this class only raises it, and the wave
    /// loop in Update waits for it to be back at zero.
    /// </summary>
    public int _curentEnemyCount;
    /// <summary>
    /// Zero-based index into monsters of the wave now in play; resetNumbers raises it before Update
    /// spawns the next wave.
    /// </summary>
    private int _nowWave;
    /// <summary>
    /// Delay before the victory screen, set to 3 seconds by resetNumbers after the last wave and
    /// counted down in Update.
    /// </summary>
    private float uiwaitTime;
    /// <summary>
    /// Label position used when a counter has two or more digits; AssignSingleNum moves
    /// single-digit labels further right.
    /// </summary>
    private Vector3 VlocalPositon;
    private void OnDestroy()
    {
        // Clears the static cache only when this object is the cached one, so the next Instance()
        // call searches the new scene.
        if (_instance == this)
        {
            _instance = null;
            FirstPlayer = null;
            // Frees the map, enemy and UI assets loaded through Resources now that the level is
            // gone.
            Resources.UnloadUnusedAssets();
        }
    }
    #region <Quick shop> ui button click event 快速商店按钮的点击事件
    /// <summary>
    /// YES MORE: open the gem shop
    /// </summary>
    public void ClickYesBuyMore()
    {
        // Hides the prompt before opening the stone panel, which also pauses the game.
        BuyMoreTip.SetActive(false);
        ClickStonejiaBtn();
    }
    /// <summary>
    /// NO :Stop to buy
    /// </summary>
    public void ClickNOBuyMore()
    {
        BuyMoreTip.SetActive(false);
    }
    #region Buy digital currency
    /// <summary>
    /// Purchase 15000 coins
    /// </summary>
    public void PurchaseCoins5500()
    {
        // Marks a store purchase as under way so OnApplicationPause shows AppleTip while the app
        // is in the background.
        IsMoneyTip = true;
        ShopData.Instance.MoneyPurchase("15000coins");
    }
    /// <summary>
    /// Purchase 45000 coins
    /// </summary>
    public void PurchaseCoins100000()
    {
        IsMoneyTip = true;
        ShopData.Instance.MoneyPurchase("45000coins");
    }
    /// <summary>
    /// Purchase 150 gems
    /// </summary>
    public void PurchaseGems110()
    {
        IsMoneyTip = true;
        ShopData.Instance.MoneyPurchase("150gems");
    }
    /// <summary>
    /// Purchase 450 gems
    /// </summary>
    public void PurchaseGems2000()
    {
        IsMoneyTip = true;
        ShopData.Instance.MoneyPurchase("450gems");
    }
    /// <summary>
    /// Trigger it when the App returns to the backstage
    /// </summary>
    /// <param name="pauseState"></param>
    void OnApplicationPause(bool pauseState)
    {
        // Going to the background during a purchase shows AppleTip; coming back hides it and
        // clears the flag, so the tip appears for one pause and resume only.
        if (IsMoneyTip && pauseState)
        {
            AppleTip.SetActive(true);     
        }
        if (!pauseState && IsMoneyTip)
        {
            IsMoneyTip = false; 
            AppleTip.SetActive(false);    
        }
    }
    /// <summary>
    /// Static, so it outlives a single SceneManager; Awake sets it back to false for each new
    /// level.
    /// </summary>
    public static bool IsMoneyTip;
    public GameObject AppleTip;
    #endregion
    #endregion
    /// <summary>
    /// Start runs after every Awake, so the camera setup and ad request see a level that is already
    /// built.
    /// </summary>
    void Start()
    {
        // Reapplies the zoom saved in PlayerPrefs, defaulting to the far view on first run.
        LoadCameraSize();
        AdEventHandler.Instance.RequestInterstitial();
    }
    /// <summary>
    /// Builds the level; later steps depend on earlier ones, since the crystal flags must be set
    /// before the player switch copies them onto FirstPlayer.
    /// </summary>
    void Awake()
    {
        // Starts each level with an empty enemy pool.
        AllEnemys.Clear();
        // Seeds the static kill counter from the saved total.
        EnemyKillCount = ShopData.Instance.GetKilledCount();
        // Finds the follow camera by tag; resetNumbers points it at doors and Update looks it up
        // again if it is lost.
        cameraInScene = GameObject.FindGameObjectWithTag("CameraInScene").GetComponent<FollowTransform>();
        //按照 跳转过来的 传递的scene 与 gate 的值, 确定出要读取那个 地图, 以及 地图的 合理的摆放位置
        mapinfo = ShopData.Instance.GetCurrentMapInfo();
        // The map prefab is loaded by name from Resources; mapInstance holds the instance, and
        // resetNumbers looks up doors among its children.
        MAP = Resources.Load(mapinfo.Name) as GameObject;
        // The map is placed at the saved position with the prefab's own rotation; resetNumbers
        // later looks up door objects among this instance's children.
        mapInstance = Instantiate(MAP, mapinfo.MapPos, MAP.transform.rotation) as GameObject;
        // Resets the static purchase flag that a previous level may have left set.
        IsMoneyTip = false;
        sound.Text = "Sound  ON";
        music.Text = "Music  ON";
        //读取所有的 装备的 水晶信息 左下角---Crystal
        foreach (var crystal in ShopData.Instance.GetMyCrystalList().Where(c => c.Equipped == 1))
        {
            // Sets one flag per equipped crystal; IDs other than 6 to 10 set nothing.
            switch (crystal.CrystalID)
            {
                case 6:
                    PlayerhasLowerSPcrystal = true;
                    break;
                case 7:
                    PlayerhasIncreaseDamagecrystal = true;
                    break;
                case 8:
                    PlayerhasIncreaseHealthcrystal = true;
                    break;
                case 9:
                    PlayerHasRecoveryHealthCrystal = true;
                    break;
                case 10:
                    PlayerHasRecoveryEnergyCrystal = true;
                    break;
            }
        }

        // Two-digit label position, shared with LoadIconInScene's hard-coded coordinates.
        VlocalPositon = new Vector3(8.9f, -21.84f, 0.0f);
        // Fills the coin, stone and boost labels from saved data before any click handler parses
        // them.
        LoadIconInScene();


        //按照 输入的scene与gate 参数的对应情况 , 出现对应的敌人出现! 
        _nowWave = 0;
        // Counts the first wave as it is spawned below, so Update's wave loop does not start while
        // it is alive.
        _curentEnemyCount = 0;
        _enemyWaves = ShopData.Instance.GetMonsterWaveTotal();
        // Needs at least one wave: monsters[0] is read just below, and an empty array would throw
        // there.
        monsters = new List<Monster>[_enemyWaves];

        for (int i = 0; i < _enemyWaves; i++)
        {
            // ShopData numbers waves from 1, so slot i holds wave i+1; with 3 waves, slots 0, 1, 2
            // hold waves 1, 2, 3.
            monsters[i] = ShopData.Instance.GetMonsterListInWave(i + 1);
        }

        // The first wave appears at once with no stagger, unlike later waves spawned through
        // SpawnEnemy.
        foreach (var m in monsters[_nowWave])
        {
            SpawnOnceEnemy(m);
            _curentEnemyCount++;
        }

        // Sets the texture on the shared Skin material, so every renderer using that material
        // shows the chosen skin.
        Skin.mainTexture = Resources.Load("Skin/" + ShopData.Instance.GetSkinOnBody()) as Texture;

        string weaponName = string.Empty;
        string gunName = string.Empty;
        // Both calls also return a name through out, which nothing below reads.
        int weapontype = ShopData.Instance.GetWeaponTypeInHand(out weaponName);
        int guntype = ShopData.Instance.GetGunTypeInHand(out gunName);
        // Weapon type picks the player prefab and hand flag: 1 sword, 2 long, 3 double; each case
        // also copies the five crystal flags and sets the gun flag.
        switch (weapontype)
        {
            case 1:
                GameObject SwordPlayer = Instantiate(Resources.Load("Player_Sword"), mapinfo.PlayerSpawnPos, Quaternion.identity) as GameObject;
                FirstPlayer = PlayerLogicManager.Instance();
                FirstPlayer.HANDSWORD = true;
                FirstPlayer.hasRecoveryHealthcrystal = PlayerHasRecoveryHealthCrystal;
                FirstPlayer.hasRecoveryEnergycrystal = PlayerHasRecoveryEnergyCrystal;
                FirstPlayer.hasLowerSPcrystal = PlayerhasLowerSPcrystal;
                FirstPlayer.hasIncreaseDamagecrystal = PlayerhasIncreaseDamagecrystal;
                FirstPlayer.hasIncreaseHealthcrystal = PlayerhasIncreaseHealthcrystal;
                // Gun type 2 gives the long gun; 1 and any other value give the short gun.
                if (guntype == 1)
                {
                    FirstPlayer.GUNISSHORT = true;
                }
                else if (guntype == 2)
                {
                    FirstPlayer.GUNISLONG = true;
                }
                else
                {
                    FirstPlayer.GUNISSHORT = true;
                }

                break;
            // Same setup as case 1 with the double-weapon prefab and flag.
            case 3:
                GameObject DoublePlayer = Instantiate(Resources.Load("Player_Double"), mapinfo.PlayerSpawnPos, Quaternion.identity) as GameObject;
                FirstPlayer = PlayerLogicManager.Instance();
                FirstPlayer.HANDDOUBLE = true;
                FirstPlayer.hasRecoveryHealthcrystal = PlayerHasRecoveryHealthCrystal;
                FirstPlayer.hasRecoveryEnergycrystal = PlayerHasRecoveryEnergyCrystal;
                FirstPlayer.hasLowerSPcrystal = PlayerhasLowerSPcrystal;
                FirstPlayer.hasIncreaseDamagecrystal = PlayerhasIncreaseDamagecrystal;
                FirstPlayer.hasIncreaseHealthcrystal = PlayerhasIncreaseHealthcrystal;
                if (guntype == 1)
                {
                    FirstPlayer.GUNISSHORT = true;
                }
                else if (guntype == 2)
                {
                    FirstPlayer.GUNISLONG = true;
                }
                else
                {
                    FirstPlayer.GUNISSHORT = true;
                }
                break;
            // Same setup again with the long-weapon prefab and flag.
            case 2:
                GameObject LongPlayer = Instantiate(Resources.Load("Player_Long"), mapinfo.PlayerSpawnPos, Quaternion.identity) as GameObject;
                FirstPlayer = PlayerLogicManager.Instance();
                FirstPlayer.HANDLONG = true;
                FirstPlayer.hasRecoveryHealthcrystal = PlayerHasRecoveryHealthCrystal;
                FirstPlayer.hasRecoveryEnergycrystal = PlayerHasRecoveryEnergyCrystal;
                FirstPlayer.hasLowerSPcrystal = PlayerhasLowerSPcrystal;
                FirstPlayer.hasIncreaseDamagecrystal = PlayerhasIncreaseDamagecrystal;
                FirstPlayer.hasIncreaseHealthcrystal = PlayerhasIncreaseHealthcrystal;
                if (guntype == 1)
                {
                    FirstPlayer.GUNISSHORT = true;
                }
                else if (guntype == 2)
                {
                    FirstPlayer.GUNISLONG = true;
                }
                else
                {
                    FirstPlayer.GUNISSHORT = true;
                }
                break;
        }
    }
    /// <summary>
    /// Advances to the next wave and sets waitTime, the delay before Update spawns it; it must run
    /// once the live count reaches zero, because Update spawns monsters[_nowWave] whenever the
    /// count is zero and the delay has run out.
    /// </summary>
    public void resetNumbers()
    {
        // Raised first, so every check below sees the index of the wave about to spawn; after wave
        // 0 clears, _nowWave is 1.
        _nowWave++;
        // Scene and gate come from PlayerPrefs here, not from the MapInfo that Awake loaded.
        int sceneNow = PlayerPrefs.GetInt("Scene");
        int gateNow = PlayerPrefs.GetInt("Gate");
        // Without a map instance there are no doors to find, and waitTime is left as it was.
        if (mapInstance != null)
        {
            switch (sceneNow)
            {
                #region
                case 1:
                    // Scene 1 defaults to a 3 second wait; each gate below may shorten it for some
                    // waves.
                    waitTime = 3f;
                    switch (gateNow)
                    {
                        // Gate 1 waits 2 seconds, and 1 second before wave index 1.
                        case 1:
                            waitTime = 2f;
                            if (_nowWave == 1)
                            {
                                waitTime = 1f;
                            }

                            break;
                        case 2:
                            if (_nowWave == 2 || _nowWave == 3 || _nowWave == 5 || _nowWave == 6 || _nowWave == 8 || _nowWave == 9 || _nowWave == 11 || _nowWave == 13)
                            {
                                waitTime = 1f;
                            }

                            break;
                        case 3:
                            if (_nowWave == 1 || _nowWave == 3 || _nowWave == 4 || _nowWave == 6 || _nowWave == 7)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 5)
                            {
                                // Opening a door finds the named child of the map, points the
                                // follow camera at it, makes its tint fully opaque, marks it OPEN,
                                // and gives a 4 second wait; if the child is missing, the
                                // .gameObject access throws.
                                GameObject door = mapInstance.transform.FindChild("S1G3W56").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                // Only alpha changes; the tint's RGB stays as read from the door's
                                // material.
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                // GetComponent is called a second time here; it returns the same
                                // component already held in dis.
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 4:
                            if (_nowWave == 1 || _nowWave == 2 || _nowWave == 4)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 6 || _nowWave == 7)
                            {
                                waitTime = 2f;
                            }
                            else if (_nowWave == 3)
                            {
                                GameObject door = mapInstance.transform.FindChild("S1G4W34").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 5:
                            // Waves 1, 4, 6 and 7 wait 1 second, but wave 6 also opens a door and
                            // raises the wait to 2 seconds, because the inner block runs after the
                            // shorter value is set.
                            if (_nowWave == 1 || _nowWave == 4 || _nowWave == 6 || _nowWave == 7)
                            {
                                waitTime = 1f;
                                if (_nowWave == 6)
                                {
                                    GameObject door = mapInstance.transform.FindChild("S1G5W67").gameObject;
                                    cameraInScene.targetTransform = door.transform;
                                    DoorInScene dis = door.GetComponent<DoorInScene>();
                                    Color c = dis.men.GetColor("_TintColor");
                                    c.a = 1f;
                                    dis.men.SetColor("_TintColor", c);
                                    door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }
                            }
                            else if (_nowWave == 2)
                            {
                                GameObject door = mapInstance.transform.FindChild("S1G5W23").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 6:
                            if (_nowWave == 1 || _nowWave == 4 || _nowWave == 5 || _nowWave == 6 || _nowWave == 7)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 8)
                            {
                                waitTime = 2f;
                            }
                            else if (_nowWave == 2)
                            {
                                GameObject door = mapInstance.transform.FindChild("S1G6W23").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }

                            break;
                        case 7:
                            if (_nowWave == 1 || _nowWave == 3 || _nowWave == 5 || _nowWave == 6)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 2)
                            {
                                GameObject door = mapInstance.transform.FindChild("S1G7W23").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            else if (_nowWave == 7)
                            {
                                GameObject door = mapInstance.transform.FindChild("S1G7W78").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }

                            break;
                        case 8:
                            if (_nowWave == 1 || _nowWave == 5 || _nowWave == 8)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 2)
                            {
                                GameObject door = mapInstance.transform.FindChild("S1G8W23").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            else if (_nowWave == 6)
                            {
                                GameObject door = mapInstance.transform.FindChild("S1G8W67").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            else if (_nowWave == 7)
                            {
                                GameObject door = mapInstance.transform.FindChild("S1G8W78").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }

                            break;
                        case 9:
                            if (_nowWave == 1 || _nowWave == 4 || _nowWave == 5 || _nowWave == 7)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 2)
                            {
                                waitTime = 2f;
                            }
                            else if (_nowWave == 6)
                            {
                                GameObject door = mapInstance.transform.FindChild("S1G9W67").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 10:
                            if (_nowWave == 1 || _nowWave == 3 || _nowWave == 8)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 4)
                            {
                                GameObject door = mapInstance.transform.FindChild("S1G10W45").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                    }
                    break;
                #endregion
                #region
                case 2:
                    // Scene 2 uses the same 3 second default and the same door sequence with its
                    // own child names.
                    waitTime = 3f;
                    switch (gateNow)
                    {
                        case 1:
                            // Gate 1 of scene 2 waits 2 seconds before each wave.
                            waitTime = 2f;
                            if (_nowWave == 1 && _nowWave == 2 && _nowWave == 3 && _nowWave == 4)
                            {
                                waitTime = 2f;
                            }

                            break;
                        case 2:
                            if (_nowWave == 1 || _nowWave == 2 || _nowWave == 4)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 3)
                            {
                                GameObject door = mapInstance.transform.FindChild("S2G2W34").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 3:
                            if (_nowWave == 2 || _nowWave == 3 || _nowWave == 5)
                            {
                                waitTime = 1f;
                                // As in scene 1 gate 5, a door wave inside the short-wait list
                                // ends with a 2 second wait rather than 4.
                                if (_nowWave == 3)
                                {
                                    GameObject door = mapInstance.transform.FindChild("S2G3W34").gameObject;
                                    cameraInScene.targetTransform = door.transform;
                                    DoorInScene dis = door.GetComponent<DoorInScene>();
                                    Color c = dis.men.GetColor("_TintColor");
                                    c.a = 1f;
                                    dis.men.SetColor("_TintColor", c);
                                    door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }
                            }
                            break;
                        case 4:
                            if (_nowWave == 2 || _nowWave == 5)
                            {
                                waitTime = 1f;
                                if (_nowWave == 5)
                                {
                                    GameObject door = mapInstance.transform.FindChild("S2G4W56").gameObject;
                                    cameraInScene.targetTransform = door.transform;
                                    DoorInScene dis = door.GetComponent<DoorInScene>();
                                    Color c = dis.men.GetColor("_TintColor");
                                    c.a = 1f;
                                    dis.men.SetColor("_TintColor", c);
                                    door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }
                            }
                            else if (_nowWave == 3)
                            {
                                GameObject door = mapInstance.transform.FindChild("S2G4W34").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 5:
                            if (_nowWave == 2 || _nowWave == 4 || _nowWave == 7)
                            {
                                waitTime = 1f;
                                if (_nowWave == 4)
                                {
                                    GameObject door = mapInstance.transform.FindChild("S2G5W45").gameObject;
                                    cameraInScene.targetTransform = door.transform;
                                    DoorInScene dis = door.GetComponent<DoorInScene>();
                                    Color c = dis.men.GetColor("_TintColor");
                                    c.a = 1f;
                                    dis.men.SetColor("_TintColor", c);
                                    door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }
                            }
                            else if (_nowWave == 3)
                            {
                                GameObject door = mapInstance.transform.FindChild("S2G5W34").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 6:
                            if (_nowWave == 1 || _nowWave == 3 || _nowWave == 5)
                            {
                                waitTime = 1f;
                                if (_nowWave == 1)
                                {
                                    GameObject door = mapInstance.transform.FindChild("S2G6W12").gameObject;
                                    cameraInScene.targetTransform = door.transform;
                                    DoorInScene dis = door.GetComponent<DoorInScene>();
                                    Color c = dis.men.GetColor("_TintColor");
                                    c.a = 1f;
                                    dis.men.SetColor("_TintColor", c);
                                    door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }
                            }
                            else if (_nowWave == 2)
                            {
                                GameObject door = mapInstance.transform.FindChild("S2G6W23").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 7:
                            if (_nowWave == 3)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 1 || _nowWave == 5)
                            {
                                waitTime = 2f;
                            }
                            else if (_nowWave == 4)
                            {
                                GameObject door = mapInstance.transform.FindChild("S2G7W45").gameObject;
                                cameraInScene.targetTransform = door.transform;
                                DoorInScene dis = door.GetComponent<DoorInScene>();
                                Color c = dis.men.GetColor("_TintColor");
                                c.a = 1f;
                                dis.men.SetColor("_TintColor", c);
                                door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 8:
                            if (_nowWave == 2 || _nowWave == 4 || _nowWave == 5 || _nowWave == 7 || _nowWave == 9 || _nowWave == 10 || _nowWave == 11)
                            {
                                waitTime = 1f;
                            }
                            break;
                        case 9:
                            if (_nowWave == 2 || _nowWave == 3)
                            {
                                waitTime = 1f;
                                if (_nowWave == 3)
                                {
                                    GameObject door = mapInstance.transform.FindChild("S2G9W34").gameObject;
                                    cameraInScene.targetTransform = door.transform;
                                    DoorInScene dis = door.GetComponent<DoorInScene>();
                                    Color c = dis.men.GetColor("_TintColor");
                                    c.a = 1f;
                                    dis.men.SetColor("_TintColor", c);
                                    door.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }
                            }
                            else if (_nowWave == 5)
                            {
                                waitTime = 2f;
                            }
                            break;
                        case 10:
                            if (_nowWave == 1 || _nowWave == 2 || _nowWave == 3 || _nowWave == 6 || _nowWave == 7 || _nowWave == 8)
                            {
                                waitTime = 1f;
                            }
                            break;
                    }
                    break;
                    #endregion
            }
        }

        // After the last wave is cleared, _nowWave equals the wave total: with 5 waves, clearing
        // index 4 makes it 5, which stops Update's spawn branch and starts the 3 second wait for
        // the victory screen.
        if (_curentEnemyCount == 0 && _nowWave == _enemyWaves)
        {
            uiwaitTime = 3.0f;
        }
    }
    /// <summary>
    /// Per frame: refreshes the camera reference, counts down both timers, runs either the spawn
    /// branch or the victory branch, then applies any running health or energy injection tick.
    /// </summary>
    void Update()
    {
        // Unity's null check on a destroyed object is false, so a lost camera is fetched again by
        // tag.
        if (!cameraInScene)
        {
            cameraInScene = GameObject.FindGameObjectWithTag("CameraInScene").GetComponent<FollowTransform>();
        }
        // The timers stop at or just below zero and are never clamped; only their sign is tested.
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
        }
        if (uiwaitTime > 0)
        {
            uiwaitTime -= Time.deltaTime;
        }
        // Spawns when waves remain, the delay is over and nothing is alive; SpawnEnemy raises the
        // count at once, so this branch does not fire again next frame.
        if (_nowWave < _enemyWaves && waitTime <= 0 && _curentEnemyCount == 0)
        {
            SpawnEnemy();
        }
        else if (_nowWave >= _enemyWaves && _curentEnemyCount == 0 && uiwaitTime <= 0 && victoryUI == null && FirstPlayer.HitPoint>0)
        {
            // Victory needs every wave done, the UI delay over, no victory screen yet and a living
            // player; the victoryUI check makes it run once, and the player loses damage and
            // shooting first.
            FirstPlayer._canHurt = false;
            FirstPlayer._canShoot = false;
            // Loaded from Resources and placed at z 50.
            victoryUI = Instantiate(Resources.Load("Others/Victory"), new Vector3(0, 0, 50), Quaternion.identity) as GameObject;
            // At a height of exactly 1536 the scale is fixed at 2; otherwise it is height/768, so
            // 1080 gives 1.40625 and 1536 would also give 2.
            if (Screen.height == 1536)
            {
                victoryUI.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
            }
            else
            {
                float hei = Screen.height;
                float wid = Screen.width;
                victoryUI.transform.localScale = new Vector3(hei / 768, hei / 768, 1.0f);
            }
            // Turning off the player component stops its Update, and the left joystick is hidden.
            FirstPlayer.enabled = false;
            FirstPlayer.moveJoyLeft.active = false;
        }

        // Heals in ticks: the first lands on the frame after activation because timeOK1 starts at
        // 0, then one every 0.5 s, 6 in all for +100 each, so 600 HP over about 2.5 s.
        if (canBloodInjection == true)
        {
            timeOK1 -= Time.deltaTime;
            if (timeOK1 <= 0)
            {
                FirstPlayer.HitPoint += 100;
                buxueTimes++;
                // At the sixth tick the counters reset and the effect is destroyed, which nulls
                // _bloodEffect so ClickBloodBar can start a new injection.
                if (buxueTimes == 6)
                {
                    canBloodInjection = false;
                    timeOK1 = 0;
                    buxueTimes = 0;
                    Destroy(_bloodEffect);
                }
                else
                {
                    // Not the final tick, so the next one is scheduled half a second later.
                    timeOK1 = 0.5f;
                }
            }

        }
        // Energy works the same way with 10 ticks of a tenth of the maximum, so a full bar's worth
        // over about 4.5 s.
        if (canEnergyInjection == true)
        {
            timeOK2 -= Time.deltaTime;
            if (timeOK2 <= 0)
            {
                // Nothing here caps EnergyPoint at _energyPointMax.
                FirstPlayer.EnergyPoint += FirstPlayer._energyPointMax * 0.1f;
                bulanTimes++;
                if (bulanTimes == 10)
                {
                    canEnergyInjection = false;
                    timeOK2 = 0;
                    bulanTimes = 0;
                    Destroy(_energyEffect);
                }
                else
                {
                    timeOK2 = 0.5f;
                }
            }
        }
    }

    /// <summary>
    /// Spawns one monster after a delay, so a wave enters in sequence rather than all on one frame.
    /// </summary>
    IEnumerator WaitTimeSpawnEnemy(Monster m, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SpawnOnceEnemy(m);
    }
    public void SpawnEnemy()
    {
        // Delays grow by 0.2 s per monster: three monsters spawn at 0.2, 0.4 and 0.6 s.
        float time = 0.0f;
        foreach (var m in monsters[_nowWave])
        {
            time += 0.2f;
            // Counted when scheduled, not when spawned, so the wave is live at once and Update
            // cannot start it twice.
            _curentEnemyCount++;
            StartCoroutine(WaitTimeSpawnEnemy(m, time));
        }

        // Only in scene 1, gate 1, at wave index 4, ControlManager is told about the first boss 4
        // seconds later.
        if (PlayerPrefs.GetInt("Scene") == 1 && PlayerPrefs.GetInt("Gate") == 1 && _nowWave == 4)
        {
            StartCoroutine(WaitShowBigSkill(4.0f));
        }
    }

    /// <summary>
    /// Places one monster from wave data, reusing a pooled enemy of the same prefab and OthersID
    /// when there is one, then writes all its stats from the Monster record.
    /// </summary>
    private void SpawnOnceEnemy(Monster m)
    {
        GameObject enemy = null;
        // Unity names instances "<prefab>(Clone)", so this matches pooled enemies made from the
        // same prefab and with the same other type.
        EnemyController oldEnemy = AllEnemys.Where(e=>e.name== m.Name+"(Clone)" && (int)e._myOtherType== m.OthersID).FirstOrDefault();
        if (oldEnemy != null)
        {
            // Taken out of the pool so a second monster in the same wave cannot claim it.
            AllEnemys.Remove(oldEnemy);
            enemy = oldEnemy.gameObject;
            // Unparented and moved to the wave's position, and its layer set to 9.
            enemy.transform.parent = null;
            enemy.transform.position = new Vector3(m.PositionX, m.PositionY, m.PositionZ);
            enemy.gameObject.layer = 9;
        }
        else
        {
            // No pooled match, so a new enemy is loaded from Resources under "Enemy/".
            enemy = Instantiate(Resources.Load("Enemy/" + m.Name), new Vector3(m.PositionX, m.PositionY, m.PositionZ), Quaternion.identity) as GameObject;
        }
        EnemyController ec = enemy.GetComponent<EnemyController>();
        ec._myType = (EnemyStatic.EnemyType)m.EnemyType;
        ec._myOtherType = (EnemyStatic.EnemyOtherType)m.OthersID;
        ec._myAttackType = (EnemyStatic.AttackType)m.AttackType;
        ec._mySkillType = (EnemyStatic.SkillType)m.SkillType;
        ec._myWeaponType = (EnemyStatic.WeaponType)m.WeaponType;
        // Both current and maximum health are set, so a reused enemy comes back at full health.
        ec._hitPointMax = ec._hitPoint = m.BloodValue;
        ec.damage = m.PowerValue;
        ec.exp = m.ExpValue;
        ec.CoinPosi = m.CoinDropPL;
        ec.CoinNum = m.CoinDropNum;
        // First-wave enemies get idle distance 1, bosses in later waves 30, and other later
        // enemies 1000.
        if (_nowWave == 0)
        {
            ec._idleDistance = 1.0f;
        }
        else if (ec._myType == EnemyStatic.EnemyType.BOSS)
        {
            ec._idleDistance = 30f;
        }
        else
        {
            ec._idleDistance = 1000.0f;
        }

        // A reused enemy may be inactive; Unity runs Start only once per component, so it is
        // called by hand after reactivation to run its setup again.
        if (!enemy.active)
        {
            enemy.active = true;
            ec.Start();
        }
    }

    /// <summary>
    /// Waits, then tells ControlManager that the first boss was found.
    /// </summary>
    IEnumerator WaitShowBigSkill(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ControlManager.Instance().WhenFirstBossFound();
    }


    #region 商店UI界面上按钮的点击事件

    #region 左下角二个按钮的点击事件
    /// <summary>
    /// Uses or buys an energy boost, costing 2 stones for each purchase; a failed purchase opens
    /// the stone panel.
    /// </summary>
    void ClickEnergyBar()
    {
        // Does nothing at a stock of 100 or more or when the player is dead.
        if (int.Parse(energyNum.Text) < 100 && FirstPlayer._hitPoint > 0)
        {
            // With no injection running, a click either buys stock, pays to inject directly, or
            // uses one stored bar; with one running, it can only buy stock.
            if (_energyEffect == null)
            {
                // When the HUD's currenEnergyBlockageNum is 10, the click buys a bar into stock
                // instead of injecting.
                if (playerattributeTex.currenEnergyBlockageNum == 10)
                {
                    int stoneLeft;
                    if (ShopData.Instance.ConsumeStone(2, out stoneLeft))
                    {
                        diamandValue.Text = stoneLeft.ToString();
                        ShopData.Instance.AddOnceEnergyBar();
                        energyNum.Text = (int.Parse(energyNum.Text) + 1).ToString();
                        // The count just went up: below 10 the label shifts right for one digit,
                        // otherwise it returns to the two-digit position, so going from 9 to 10
                        // moves it back.
                        if (int.Parse(energyNum.Text) < 10)
                        {
                            AssignSingleNum("energy");
                        }
                        else
                        {
                            energyNum.transform.localPosition = VlocalPositon;

                        }

                    }
                    else
                    {
                        ClickStonejiaBtn();
                    }
                }
                else if (int.Parse(energyNum.Text) == 0)
                {
                    // With no stock, the injection is paid in stones on the spot and the counter
                    // is untouched.
                    int stoneLeft;
                    if (ShopData.Instance.ConsumeStone(2, out stoneLeft))
                    {
                        diamandValue.Text = stoneLeft.ToString();
                        _energyEffect = Instantiate(energyEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                        _energyEffect.transform.parent = FirstPlayer.transform;
                        canEnergyInjection = true;
                    }
                    else
                    {
                        ClickStonejiaBtn();
                    }

                }
                else
                {
                    // Uses a stored bar: the label and the saved count each drop by one, and the
                    // injection starts; 10 to 9 shifts the label to the single-digit position.
                    energyNum.Text = (int.Parse(energyNum.Text) - 1).ToString();
                    if (int.Parse(energyNum.Text) < 10)
                    {
                        AssignSingleNum("energy");
                    }
                    ShopData.Instance.ConsumeOnceEnergyBar();
                    _energyEffect = Instantiate(energyEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                    _energyEffect.transform.parent = FirstPlayer.transform;
                    canEnergyInjection = true;
                }

            }
            else
            {
                // While an injection runs, a click buys one more bar into stock.
                int stoneLeft;
                if (ShopData.Instance.ConsumeStone(2, out stoneLeft))
                {
                    diamandValue.Text = stoneLeft.ToString();
                    ShopData.Instance.AddOnceEnergyBar();
                    energyNum.Text = (int.Parse(energyNum.Text) + 1).ToString();
                    if (int.Parse(energyNum.Text) < 10)
                    {
                        AssignSingleNum("energy");

                    }
                    else
                    {
                        energyNum.transform.localPosition = VlocalPositon;
                    }

                }
                else
                {
                    ClickStonejiaBtn();
                }
            }
        }
    }
    /// <summary>
    /// Same plan as ClickEnergyBar, but the gate is the player's attack buff flag and the boost is
    /// an 8 second buff with no HUD check.
    /// </summary>
    void ClickAttackBar()
    {
        // Does nothing at a stock of 100 or more or when the player is dead.
        if (int.Parse(attackNum.Text) < 100 && FirstPlayer._hitPoint > 0)
        {
            if (FirstPlayer._hasAttackBuff == false)
            {
                if (int.Parse(attackNum.Text) == 0)
                {
                    int stoneLeft;
                    if (ShopData.Instance.ConsumeStone(2, out stoneLeft))
                    {
                        diamandValue.Text = stoneLeft.ToString();
                        GameObject attack= Instantiate(attackEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                        attack.transform.parent = FirstPlayer.transform;
                        // The buff timer and the effect lifetime are both 8 seconds, so the visual
                        // ends with the buff.
                        FirstPlayer.increaseBuffTime = 8.0f;
                        FirstPlayer._hasAttackBuff = true;
                        Destroy(attack, 8.0f);
                    }
                    else
                    {
                        ClickStonejiaBtn();
                    }
                }
                else
                {
                    // Uses a stored attack bar: label and saved count drop by one before the buff
                    // starts.
                    attackNum.Text = (int.Parse(attackNum.Text) - 1).ToString();
                    if (int.Parse(attackNum.Text) < 10)
                    {
                        AssignSingleNum("attack");
                    }
                    ShopData.Instance.ConsumeOncePowerBar();
                    GameObject attack = Instantiate(attackEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                    attack.transform.parent = FirstPlayer.transform;
                    FirstPlayer.increaseBuffTime = 8.0f;
                    FirstPlayer._hasAttackBuff = true;
                    Destroy(attack, 8.0f);
                }
            }

            else
            {
                // While the buff is active, a click buys one bar into stock for 2 stones.
                int stoneLeft;
                if (ShopData.Instance.ConsumeStone(2, out stoneLeft))
                {
                    diamandValue.Text = stoneLeft.ToString();
                    ShopData.Instance.AddOncePowerBar();
                    attackNum.Text = (int.Parse(attackNum.Text) + 1).ToString();
                    if (int.Parse(attackNum.Text) < 10)
                    {
                        AssignSingleNum("attack");

                    }
                    else
                    {
                        attackNum.transform.localPosition = VlocalPositon;
                    }

                }
                else
                {
                    ClickStonejiaBtn();
                }
            }
        }
    }

    /// <summary>
    /// Same plan as ClickEnergyBar for health, paid with 100 coins for each purchase; a failed
    /// purchase opens the coin panel.
    /// </summary>
    void ClickBloodBar()
    {
        // Does nothing at a stock of 100 or more or when the player is dead.
        if (int.Parse(bloodNum.Text) < 100 && FirstPlayer._hitPoint > 0)
        {
            if (_bloodEffect == null)
            {
                // When the HUD's currentHpBlockageNum is 11, the click buys a bar into stock
                // instead of healing.
                if (playerattributeTex.currentHpBlockageNum == 11)
                {
                    int coinLeft;
                    if (ShopData.Instance.ConsumeCoin(100, out coinLeft))
                    {
                        moneyValue.Text = coinLeft.ToString();
                        ShopData.Instance.AddOnceHealthBar();
                        bloodNum.Text = (int.Parse(bloodNum.Text) + 1).ToString();
                        if (int.Parse(bloodNum.Text) < 10)
                        {
                            AssignSingleNum("blood");

                        }
                        else
                        {
                            bloodNum.transform.localPosition = VlocalPositon;
                        }

                    }
                    else
                    {
                        ClickGoldjiaBtn();
                    }
                }
                else if (int.Parse(bloodNum.Text) == 0)
                {
                    // With no stock, 100 coins pay for the injection directly and the counter is
                    // untouched.
                    int coinLeft;
                    if (ShopData.Instance.ConsumeCoin(100, out coinLeft))
                    {
                        moneyValue.Text = coinLeft.ToString();
                        _bloodEffect = Instantiate(bloodEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                        _bloodEffect.transform.parent = FirstPlayer.transform;
                        canBloodInjection = true;
                    }
                    else
                    {
                        ClickGoldjiaBtn();
                    }
                }
                else
                {
                    // Uses a stored health bar: label and saved count drop by one, and Update
                    // starts the 6 tick heal.
                    bloodNum.Text = (int.Parse(bloodNum.Text) - 1).ToString();
                    if (int.Parse(bloodNum.Text) < 10)
                    {
                        AssignSingleNum("blood");
                    }
                    ShopData.Instance.ConsumeOnceHealthBar();
                    _bloodEffect = Instantiate(bloodEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                    _bloodEffect.transform.parent = FirstPlayer.transform;
                    canBloodInjection = true;

                }

            }
            else
            {

                // While a heal runs, a click buys one more bar into stock.
                int coinLeft;
                if (ShopData.Instance.ConsumeCoin(100, out coinLeft))
                {
                    moneyValue.Text = coinLeft.ToString();
                    ShopData.Instance.AddOnceHealthBar();
                    bloodNum.Text = (int.Parse(bloodNum.Text) + 1).ToString();
                    if (int.Parse(bloodNum.Text) < 10)
                    {
                        AssignSingleNum("blood");

                    }
                    else
                    {
                        bloodNum.transform.localPosition = VlocalPositon;
                    }

                }
                else
                {
                    ClickGoldjiaBtn();
                }

            }
        }
    }


    #endregion
    /// <summary>
    /// Hides the left joystick and puts the stick back at the centre.
    /// </summary>
    void ResumeJoy()
    {
        PlayerLogicManager.Instance().moveJoyLeft.active = false;
        PlayerLogicManager.Instance().moveJoystick.Position = Vector2.zero;
    }

    /// <summary>
    /// Opens the coin panel and freezes the game by setting the time scale to zero;
    /// ClickCoinCancelBtn undoes both.
    /// </summary>
    void ClickGoldjiaBtn()
    {
        PlayerLogicManager.Instance().moveJoyLeft.active = false;
        // With the time scale at zero, Update's timers and WaitForSeconds coroutines stop, so
        // waves and injections pause too.
        Time.timeScale = 0f;
        if (Screen.height == 1536)
        {
            TakeCoin.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        }
        // Moved into view in front of the scene; the cancel handler moves it back out to x 6000.
        TakeCoin.transform.localPosition = new Vector3(0, 0, -140);
    }

    /// <summary>
    /// Stone version of ClickGoldjiaBtn, used when a stone purchase fails and by ClickYesBuyMore.
    /// </summary>
    void ClickStonejiaBtn() //弹出界面：Unlock more  coins!
    {
        PlayerLogicManager.Instance().moveJoyLeft.active = false;
        Time.timeScale = 0f;
        if (Screen.height == 1536)
        {
            TakeStone.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        }
        TakeStone.transform.localPosition = new Vector3(0, 0, -140);

    }

    /// <summary>
    /// Hides the coin panel, gives joystick control back through PlayerLogicManager, and sets the
    /// time scale back to 1.
    /// </summary>
    void ClickCoinCancelBtn()
    {
        TakeCoin.transform.localPosition = new Vector3(6000, 0, -140);
        PlayerLogicManager.Instance().ResumeJoy();
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Hides the stone panel and resumes the game the same way.
    /// </summary>
    void ClickStoneCancelBtn()
    {
        TakeStone.transform.localPosition = new Vector3(6000, 0, -140);
        PlayerLogicManager.Instance().ResumeJoy();
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Pauses the game and shows the settings panel; ClickResume or the exit prompt closes it.
    /// </summary>
    void ClickGameSet()
    {
        PlayerLogicManager.Instance().moveJoyLeft.active = false;
        Time.timeScale = 0f;
        GameSet.transform.localPosition = new Vector3(0, 0, 160);
    }
    void ClickCamera()
    {
        ReSizeCamera();
    }

    /// <summary>
    /// Switches zoom: a field of view of exactly 15 goes far, any other value goes near.
    /// </summary>
    void ReSizeCamera()
    {
        if (sceneCamera.fieldOfView == 15.0f)
        {
            FarSize();
        }
        else
        {
            NearSize();
        }
    }

    /// <summary>
    /// With no saved value, or a saved 25, the far view is used; any other saved number gives the
    /// near view.
    /// </summary>
    public void LoadCameraSize()
    {
        if (!PlayerPrefs.HasKey("fieldOfView") || PlayerPrefs.GetInt("fieldOfView") == 25)
        {
            FarSize();
        }
        else
        {
            NearSize();
        }
    }

    /// <summary>
    /// Near view: field of view 15, saved to PlayerPrefs, and a smaller cameraCub scale.
    /// </summary>
    void NearSize()
    {
        sceneCamera.fieldOfView = 15.0f;
        PlayerPrefs.SetInt("fieldOfView", 15);
        // The cameraCub scale depends on whether the screen is exactly 1024 pixels wide.
        if (Screen.width == 1024)
        {
            cameraCub.localScale = new Vector3(5.2f, 3.8f, 5.0f);
        }
        else
        {
            cameraCub.localScale = new Vector3(4.9f, 2.74f, 5f);
        }
    }

    /// <summary>
    /// Far view: field of view 25, saved to PlayerPrefs, and a larger cameraCub scale.
    /// </summary>
    void FarSize()
    {
        sceneCamera.fieldOfView = 25.0f;
        PlayerPrefs.SetInt("fieldOfView", 25);
        if (Screen.width == 1024)
        {
            cameraCub.localScale = new Vector3(8.8f, 6.3f, 5.0f);
        }
        else
        {
            cameraCub.localScale = new Vector3(8.3f, 4.7f, 5.0f);
        }
    }



    /// <summary>
    /// Replaces the settings panel with the exit prompt; the game stays paused from ClickGameSet.
    /// </summary>
    void ClickExit()
    {
        GameSet.transform.localPosition = new Vector3(6000, 0, -20);
        Exit.transform.localPosition = new Vector3(0, 0, -20);

    }
    /// <summary>
    /// Switches sound effects by reading the label, so the label and _enableSFX change together.
    /// </summary>
    void ClickSoundMa()
    {
        if (sound.Text == "Sound  ON")
        {
            _enableSFX = false;
            sound.Text = "Sound OFF";

        }
        else
        {
            _enableSFX = true;
            sound.Text = "Sound  ON";
        }

    }
    /// <summary>
    /// Switches background music through SoundManager, with the label as the state.
    /// </summary>
    void ClickMusicMa()
    {
        if (music.Text == "Music  ON")
        {
            SoundManager.Instance.EnableBGM = false;
            music.Text = "Music OFF";

        }
        else
        {
            SoundManager.Instance.EnableBGM = true;
            music.Text = "Music  ON";
        }
    }


    /// <summary>
    /// Closes settings, gives joystick control back and restores normal time.
    /// </summary>
    void ClickResume()
    {
        PlayerLogicManager.Instance().ResumeJoy();
        Time.timeScale = 1f;
        GameSet.transform.localPosition = new Vector3(6000, 0, 0);
    }
    /// <summary>
    /// Cancels the exit prompt and resumes the game.
    /// </summary>
    void ClickNO()
    {
        Time.timeScale = 1f;
        PlayerLogicManager.Instance().ResumeJoy();
        Exit.transform.localPosition = new Vector3(6000, 0, -20);

    }
    void ClickYES()
    {
        // Time scale is global and carries over scene loads, so it is restored before leaving for
        // the shop.
        Time.timeScale = 1f;
        GameGlobal.ReturnShop();
        // Shows an interstitial ad, passing an empty string.
        AdEventHandler.Instance.ShowInterstitial(string.Empty);

    }

    #endregion
    /// <summary>
    /// Moves a counter label to the single-digit position at x 20.3; unknown names do nothing.
    /// </summary>
    void AssignSingleNum(string counter)
    {
        switch (counter)
        {
            case "blood":
                bloodNum.transform.localPosition = new Vector3(8.9f, 0, 0);
                bloodNum.transform.localPosition = new Vector3(20.3f, -21.84f, 0);
                break;
            case "energy":
                energyNum.transform.localPosition = new Vector3(20.3f, -21.84f, 0);
                break;
            case "attack":
                attackNum.transform.localPosition = new Vector3(20.3f, -21.84f, 0);
                break;
        }
    }


    /// <summary>
    /// Writes the saved coin, stone and boost counts into the labels and places each boost label by
    /// digit count, so later handlers parse real numbers.
    /// </summary>
    public void LoadIconInScene()
    {
        // Coin and stone labels are only changed again after a successful ConsumeCoin or
        // ConsumeStone.
        moneyValue.Text = ShopData.Instance.GetCoin().ToString();
        diamandValue.Text = ShopData.Instance.GetStone().ToString();
        bloodNum.Text = ShopData.Instance.GetHealthBarNum().ToString();
        if (int.Parse(bloodNum.Text) < 10)
        {
            AssignSingleNum("blood");

        }
        else
        {
            bloodNum.transform.localPosition = new Vector3(8.9f, -21.84f, 0);

        }
        energyNum.Text = ShopData.Instance.GetEnergyBarNum().ToString();
        if (int.Parse(energyNum.Text) < 10)
        {
            AssignSingleNum("energy");

        }
        else
        {
            energyNum.transform.localPosition = new Vector3(8.9f, -21.84f, 0);
        }
        attackNum.Text = ShopData.Instance.GetPowerBarNum().ToString();
        if (int.Parse(attackNum.Text) < 10)
        {
            AssignSingleNum("attack");
        }
        else
        {
            attackNum.transform.localPosition = new Vector3(8.9f, -21.84f, 0);

        }
    }
    #region 水晶
    /// <summary>
    /// Set in Awake from equipped crystals 6 to 10 and copied onto the player when it is created.
    /// </summary>
    private bool PlayerHasRecoveryHealthCrystal = false;
    private bool PlayerHasRecoveryEnergyCrystal = false;
    private bool PlayerhasLowerSPcrystal = false;
    private bool PlayerhasIncreaseDamagecrystal = false;
    private bool PlayerhasIncreaseHealthcrystal = false;
    #endregion
    #region <相机部分>
    /// <summary>
    /// Its field of view is the zoom state read by ReSizeCamera.
    /// </summary>
    public Camera sceneCamera;
    /// <summary>
    /// Scaled along with each zoom change.
    /// </summary>
    public Transform cameraCub;
    #endregion
    #region <界面提示部分>
    //弹出二种付费框
    public GameObject BuyMoreTip;
    #endregion
    #region <爆怪>
    /// <summary>
    /// Follow camera; resetNumbers aims it at doors as they open.
    /// </summary>
    private FollowTransform cameraInScene;
    /// <summary>
    /// Number of waves from ShopData, the upper bound for _nowWave.
    /// </summary>
    private int _enemyWaves;
    /// <summary>
    /// Monster lists for each wave, indexed from 0.
    /// </summary>
    private List<Monster>[] monsters;
    private GameObject MAP;
    private MapInfo mapinfo;
    private GameObject mapInstance;
    public AudioSource MoneySuccessAudio;
    public Transform SceneManagerTransform;
    /// <summary>
    /// Static kill total, seeded from ShopData in Awake.
    /// </summary>
    public static int EnemyKillCount = 0;
    #endregion

    /// <summary>
    /// Delay before the next wave, set by resetNumbers and counted down in Update; the next wave
    /// spawns once it is zero or below.
    /// </summary>
    private float waitTime = 0.0f;

    /// <summary>
    /// Returns an enemy to the pool for reuse; the Contains check keeps it from being listed twice.
    /// </summary>
    public void AddEnemyInAllEnemys(EnemyController want)
    {
        if (!AllEnemys.Contains(want))
            AllEnemys.Add(want);
    }
}
