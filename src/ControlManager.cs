/*
 * Turns touch events on the control panel into player actions and drives the first-level tutorial
 * pads. One instance, looked up through the scene object named Control, sizes and places the panel
 * in Start from screen height and aspect ratio. Start then caches the player logic singleton and
 * two cooldown overlay prefabs. Most skill handlers check the pointer event and _canAttack, switch
 * the player state, disable the pressed button, pass the cached cooldown time to the player and
 * spawn a particle overlay under the skill button. Tutorial hooks read per-name flags and toggle
 * UIButtons under skill2's parent. Start must run before any handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControlManager : MonoBehaviour
{
    /// <summary>
    /// Gates the skill 1 handlers: a skill 1 press starts the cooldown only while this is true, and
    /// doing so sets it back to false. Nothing in this class sets it to true, so it has to be
    /// raised from outside.
    /// </summary>
    public bool isInCharge; 

    /// <summary>
    /// Player logic singleton cached in Start. Every input handler reads and writes flags and
    /// cooldown fields on it, so a handler must not fire before Start has run.
    /// </summary>
    private PlayerLogicManager playerController;

    /* gameObject */
    public GameObject skill1;
    /// <summary>
    /// Skill button objects. Each cooldown overlay is parented to the matching one, and skill2's
    /// parent is the root searched by the tutorial pad methods.
    /// </summary>
    public GameObject skill2;
    public GameObject skill3;
    public GameObject skill4;
    public GameObject skill5;
    /// <summary>
    /// Live cooldown overlay clones, one per skill that has a cooldown here. A handler destroys the
    /// previous clone before making a new one, so at most one overlay per skill is referenced at a
    /// time.
    /// </summary>
    private GameObject skill1cd;
    private GameObject skill2cd;
    private GameObject skill4cd;
    private GameObject skill5cd;

    /// <summary>
    /// Cooldown durations cached on first use. A value of 0 means not yet read, so the skill's CD
    /// is fetched from the player again until it is non-zero. After that, later changes to the
    /// player's skill CD are not seen here.
    /// </summary>
    private float Skill1CD;
    private float Skill2CD;
    private float Skill4CD;
    private float Skill5CD;

    /// <summary>
    /// CD components on the loaded prefabs, not on clones. Handlers write particle lifetime, delay
    /// and size here before each Instantiate so the new clone carries those settings.
    /// </summary>
    private CD cdParticles;
    private CD cd2Particles;
    /// <summary>
    /// Loaded from Resources in Start: CD for skills 1, 2 and 4, and CD2 for skill 5.
    /// </summary>
    private GameObject cdPrefab;
    private GameObject cd2Prefab;


    /// <summary>
    /// Tutorial guide objects hidden by Level1Pad; line01 is shown again by ShowBigSkillPad.
    /// </summary>
    public GameObject line01;
    public GameObject line02;
    public GameObject line03;
    public GameObject line04;
    public GameObject line05;

    /// <summary>
    /// Maps a tutorial name to a flag: 1 means the tutorial is still pending, and SetEndTutorial
    /// writes 0. It is filled by Instance on first lookup and again in Start.
    /// </summary>
    public Dictionary<string, int> tutorial;

    /// <summary>
    /// Hidden by FirstGateTutorial while the first-fight tutorial is pending.
    /// </summary>
    public GameObject gameseting;

    /// <summary>
    /// Tutorial popups. Each is shown by the hook of the matching name once its tutorial flag is
    /// pending.
    /// </summary>
    public WhenPlayerUpgrade2Level WhenPUpgrade2Window;
    public WhenFirstBossFound WhenBossFound;
    public WhenFirstBossShield WhenBossShield;
    public WhenFirstPlayerDieBefore WhenFirstUsingHP;
    public WhenFirstUseEnergyBar WhenFirstUsingSP;

    /// <summary>
    /// Cached singleton. OnDestroy clears it so a later lookup finds the new scene object instead
    /// of a destroyed one.
    /// </summary>
    private static ControlManager _instance = null;
    /// <summary>
    /// Screen height divided by 768, used both as the panel scale and to size the cooldown
    /// particles. For example, a 1536-pixel-high screen gives 2.
    /// </summary>
    private float heightX;

    public static ControlManager Instance()
    {
        if (_instance == null)
        {
            // Requires an active object named Control that carries this component. The tutorial
            // flags are loaded from ShopData at the same time as the first lookup.
            _instance = GameObject.Find("Control").GetComponent<ControlManager>();
            _instance.tutorial = ShopData.Instance.GetTutorialList();
        }
        return _instance;
    }
    private void OnDestroy()
    {
        playerController = null;
        // Only the registered instance clears the static, so destroying a stray copy leaves the
        // live singleton in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }
    //获取屏幕比例（高/宽），返回值为：
    //0(约0.67)  1(约0.75)  2(约0.60)  3(约0.57)，其他比例返回-1
    //根据比例来选择不同的方案布局
    public int GetScreenRatioIndex()
    {
        // Height over width as a percentage, rounded up, then bucketed in the order 0, 3, 1, 2.
        // For example, 640x960 gives 66.67, ceiling 67, index 0; 1080x1920 gives 56.25, ceiling
        // 57, index 3; 768x1024 gives exactly 75, index 1; 600x1024 gives 58.59, ceiling 59, index
        // 2. A 800x1280 screen gives 63 and falls through to -1, as does any portrait screen,
        // where the ratio exceeds 100.
        int ratio = Mathf.CeilToInt((float)Screen.height / Screen.width * 100);

        if (ratio >= 66 && ratio <= 68)
        {
            return 0;
        }

        if (ratio >= 56 && ratio <= 58)
        {
            return 3;
        }

        if (ratio >= 74 && ratio <= 76)
        {
            return 1;
        }

        if (ratio >= 59 && ratio <= 61)
        {
            return 2;
        }

        return -1;
    }
    void Start()
    {
        isInCharge = false; //默认冲锋技能为关闭状态
        float height = Screen.height;
        // The reference height is 768 pixels. heightX is computed before the layout switch because
        // every case scales the panel by it.
        heightX = height / 768f;
        //获取比例，每种比例在UI面板里固定了缩放倍率与位置，只有这样才能保证上UI不会超出平底！

        //获取屏幕的比例系数
        
        Debug.Log("heightX: " + heightX);
        //根据系数设定按钮的大小
        switch (GetScreenRatioIndex())
        {
            // Each known ratio uses the same uniform scale of heightX and differs only in
            // position: a horizontal offset as a fraction of screen width, plus a fixed y and z.
            // Index -1 leaves the transform as it was set in the scene.
            case 0:
                transform.localScale = new Vector3(heightX, heightX, 1);
                transform.position = new Vector3(Screen.width * 0.055f, 0, 500);
                break;
            case 1:
                transform.localScale = new Vector3(heightX, heightX, 1);
                transform.position = new Vector3(0, 0, 500);
                break;
            case 2:
                transform.localScale = new Vector3(heightX, heightX, 1);
                transform.position = new Vector3(Screen.width * 0.1f, 0, 200);
                break;
            case 3:
                transform.localScale = new Vector3(heightX, heightX, 1);
                transform.position = new Vector3(Screen.width * 0.12f, 5, 200);
                break;
            default:
                break;
        }
        // These caches must be ready before any handler fires. The CD components are taken from
        // the prefab assets themselves, so settings written to them carry into later clones.
        playerController = PlayerLogicManager.Instance();
        cdPrefab = Resources.Load("Others/CD") as GameObject;
        cdParticles = cdPrefab.GetComponent<CD>();
        cd2Prefab = Resources.Load("Others/CD2") as GameObject;
        cd2Particles = cd2Prefab.GetComponent<CD>();
        // Reloads the tutorial flags, replacing whatever Instance stored.
        tutorial = ShopData.Instance.GetTutorialList();
    }

    public bool IsShouldTutorial( string n )
    {
        // A tutorial is pending only when its stored flag is exactly 1. A name missing from the
        // dictionary throws KeyNotFoundException, so every name passed here must exist in
        // ShopData's list.
        return tutorial[n] == 1;
    }

    public void SetEndTutorial( string n )
    {
        // Clears the flag locally, then passes the name to ShopData.Instance.IsFirstOpen; that
        // call's return value is ignored here.
        tutorial[n] = 0;
        ShopData.Instance.IsFirstOpen(n);
    }

    public void FireWithGunEvent(ref POINTER_INFO ptr)
    {
        // Shooting stays on while the pointer is pressed, held or dragged and the player has hit
        // points above 0. Any other event, such as a release, turns it off. Because HitPoint is
        // checked on every event, a held button stops firing as soon as HitPoint reaches 0.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            if (playerController.HitPoint > 0)
                playerController._canShoot = true;
            else
                playerController._canShoot = false;
        }
        else
            playerController._canShoot = false;
    }

    public void SwordSkill1Event(ref POINTER_INFO ptr)
    {
        // Skill 1 does not call ChangeState here; it only records the press state. The cooldown
        // and button disabling happen only when isInCharge is true at the moment of pressing.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            playerController._swordSkill1ispress = true;

            if (isInCharge)
            {
                playerController.Skill1isCD = false; //技能可用
                if (Skill1CD == 0) //如果 Skill1CD = 0
                    Skill1CD = playerController.Skill1.CD; //将技能CD传给Skill1CD
                playerController.Skill1CDtime = Skill1CD;
                if (skill1cd == null)
                {
                    // Chained assignment: ps1 lives for the whole cooldown and ps2 starts after
                    // the same delay. With a 5-second CD, ps1 lasts 5 s and ps2 begins at 5 s.
                    // Size is 125 scaled by heightX, for example 187.5 at heightX 1.5. These
                    // writes go to the prefab and must come before Instantiate.
                    cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill1CDtime;
                    cdParticles.ps1.startSize = 125 * heightX;
                    cdParticles.ps2.startSize = 125 * heightX;
                    // The clone is spawned at the origin, then parented and zeroed locally so it
                    // sits centred on the skill button.
                    skill1cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                    skill1cd.transform.parent = skill1.transform;
                    skill1cd.transform.localPosition = Vector3.zero;
                }
                else
                {
                    // Destroy removes the old overlay at the end of the frame. The field is
                    // pointed at a fresh clone right away, so the cooldown display restarts from
                    // full.
                    Destroy(skill1cd);
                    cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill1CDtime;
                    cdParticles.ps1.startSize = 125 * heightX;
                    cdParticles.ps2.startSize = 125 * heightX;
                    skill1cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                    skill1cd.transform.parent = skill1.transform;
                    skill1cd.transform.localPosition = Vector3.zero;
                }
                // Clearing the charge flag means another press needs isInCharge raised again
                // before it restarts the cooldown.
                isInCharge = false;
                ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
        }
        else
        {
            // Any non-press event, including release, clears the pressed flag.
            playerController._swordSkill1ispress = false;
        }
    }

    public void SwordSkill2Event(ref POINTER_INFO ptr)
    {
        // Skills 2, 4 and 5 act only on the press event and only when the player allows attacking.
        // Otherwise the event is ignored; there is no release handling.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
        {
            // Sword skills use STATE_ATTACK_SKILL. The Long and Double handlers below repeat this
            // flow with STATE_ATTACK_L_SKILL and STATE_ATTACK_D_SKILL.
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_2);
            // The pressed button is disabled here, and nothing in this class enables it again.
            ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

            // Sets the player's cooldown flag and time for skill 2 before the overlay is built
            // from that same time.
            playerController.Skill2isCD = false;
            if (Skill2CD == 0)
                Skill2CD = playerController.Skill2.CD;
            playerController.Skill2CDtime = Skill2CD;

            if (skill2cd == null)
            {
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill2CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;
                skill2cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill2cd.transform.parent = skill2.transform;
                skill2cd.transform.localPosition = Vector3.zero;
            }
            else
            {
                Destroy(skill2cd);
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill2CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;
                skill2cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill2cd.transform.parent = skill2.transform;
                skill2cd.transform.localPosition = Vector3.zero;
            }

        }
    }

    public void SwordSkill4Event(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
        {
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_4);
            ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

            playerController.Skill4isCD = false;
            if (Skill4CD == 0)
                Skill4CD = playerController.Skill4.CD;
            playerController.Skill4CDtime = Skill4CD;

            if (skill4cd == null)
            {
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill4CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;

                skill4cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill4cd.transform.parent = skill4.transform;
                skill4cd.transform.localPosition = Vector3.zero;
            }
            else
            {
                Destroy(skill4cd);
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill4CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;

                skill4cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill4cd.transform.parent = skill4.transform;
                skill4cd.transform.localPosition = Vector3.zero;
            }
        }
    }

    public void SwordSkill5Event(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
        {
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_5);
            ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

            playerController.Skill5isCD = false;
            if (Skill5CD == 0)
                Skill5CD = playerController.Skill5.CD;
            playerController.Skill5CDtime = Skill5CD;

            if (skill5cd == null)
            {
                // Skill 5 uses the CD2 prefab and a larger base size of 160, for example 240 at
                // heightX 1.5.
                cd2Particles.ps1.startLifetime = cd2Particles.ps2.startDelay = playerController.Skill5CDtime;
                cd2Particles.ps1.startSize = 160 * heightX;
                cd2Particles.ps2.startSize = 160 * heightX;

                skill5cd = Instantiate(cd2Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill5cd.transform.parent = skill5.transform;
                skill5cd.transform.localPosition = Vector3.zero;
            }
            else
            {
                Destroy(skill5cd);
                cd2Particles.ps1.startLifetime = cd2Particles.ps2.startDelay = playerController.Skill5CDtime;
                cd2Particles.ps1.startSize = 160 * heightX;
                cd2Particles.ps2.startSize = 160 * heightX;

                skill5cd = Instantiate(cd2Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill5cd.transform.parent = skill5.transform;
                skill5cd.transform.localPosition = Vector3.zero;
            }
        }
    }
    public void LongSkill1Event(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            // Same flow as SwordSkill1Event but sets the long-weapon press flag. Both handlers
            // share skill1cd, Skill1CD and isInCharge.
            playerController._longSkill1ispress = true;
            if (isInCharge)
            {
                playerController.Skill1isCD = false; //技能可用
                if (Skill1CD == 0) //如果 Skill1CD = 0
                    Skill1CD = playerController.Skill1.CD; //将技能CD传给Skill1CD
                playerController.Skill1CDtime = Skill1CD;
                if (skill1cd == null)
                {
                    cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill1CDtime;
                    cdParticles.ps1.startSize = 125 * heightX;
                    cdParticles.ps2.startSize = 125 * heightX;
                    skill1cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                    skill1cd.transform.parent = skill1.transform;
                    skill1cd.transform.localPosition = Vector3.zero;
                }
                else
                {
                    Destroy(skill1cd);
                    cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill1CDtime;
                    cdParticles.ps1.startSize = 125 * heightX;
                    cdParticles.ps2.startSize = 125 * heightX;
                    skill1cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                    skill1cd.transform.parent = skill1.transform;
                    skill1cd.transform.localPosition = Vector3.zero;
                }
                isInCharge = false;
                ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
        }
        else
        {
            playerController._longSkill1ispress = false;
        }
    }

    public void LongSkill2Event(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
        {
            // Long-weapon skills mirror the sword handlers and share the same overlay and cached
            // cooldown fields. A sword skill and a long skill of the same number therefore replace
            // each other's overlay.
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_L_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_2);
            ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

            playerController.Skill2isCD = false;
            if (Skill2CD == 0)
                Skill2CD = playerController.Skill2.CD;
            playerController.Skill2CDtime = Skill2CD;

            if (skill2cd == null)
            {
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill2CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;
                skill2cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill2cd.transform.parent = skill2.transform;
                skill2cd.transform.localPosition = Vector3.zero;
            }
            else
            {
                Destroy(skill2cd);
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill2CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;
                skill2cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill2cd.transform.parent = skill2.transform;
                skill2cd.transform.localPosition = Vector3.zero;
            }

        }
    }

    public void LongSkill4Event(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
        {
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_L_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_4);
            ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

            playerController.Skill4isCD = false;
            if (Skill4CD == 0)
                Skill4CD = playerController.Skill4.CD;
            playerController.Skill4CDtime = Skill4CD;

            if (skill4cd == null)
            {
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill4CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;

                skill4cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill4cd.transform.parent = skill4.transform;
                skill4cd.transform.localPosition = Vector3.zero;
            }
            else
            {
                Destroy(skill4cd);
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill4CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;

                skill4cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill4cd.transform.parent = skill4.transform;
                skill4cd.transform.localPosition = Vector3.zero;
            }
        }
    }

    public void LongSkill5Event(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
        {
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_L_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_5);
            ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

            playerController.Skill5isCD = false;
            if (Skill5CD == 0)
                Skill5CD = playerController.Skill5.CD;
            playerController.Skill5CDtime = Skill5CD;
            if (skill5cd == null)
            {
                cd2Particles.ps1.startLifetime = cd2Particles.ps2.startDelay = playerController.Skill5CDtime;
                cd2Particles.ps1.startSize = 160 * heightX;
                cd2Particles.ps2.startSize = 160 * heightX;

                skill5cd = Instantiate(cd2Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill5cd.transform.parent = skill5.transform;
                skill5cd.transform.localPosition = Vector3.zero;
            }
            else
            {
                Destroy(skill5cd);
                cd2Particles.ps1.startLifetime = cd2Particles.ps2.startDelay = playerController.Skill5CDtime;
                cd2Particles.ps1.startSize = 160 * heightX;
                cd2Particles.ps2.startSize = 160 * heightX;

                skill5cd = Instantiate(cd2Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill5cd.transform.parent = skill5.transform;
                skill5cd.transform.localPosition = Vector3.zero;
            }
        }
    }

    public void DoubleSkill1Event(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
        {
            // Unlike the sword and long skill 1 handlers, the double-weapon skill 1 needs no
            // charge. It acts on press when attacking is allowed and calls ChangeState, like
            // skills 2, 4 and 5.
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_D_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_1);
            ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

            playerController.Skill1isCD = false;
            if (Skill1CD == 0)
                Skill1CD = playerController.Skill1.CD;
            playerController.Skill1CDtime = Skill1CD;
            if (skill1cd == null)
            {
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill1CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;
                skill1cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill1cd.transform.parent = skill1.transform;
                skill1cd.transform.localPosition = Vector3.zero;
            }
            else
            {
                Destroy(skill1cd);
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill1CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;
                skill1cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill1cd.transform.parent = skill1.transform;
                skill1cd.transform.localPosition = Vector3.zero;
            }
        }
    }

    public void DoubleSkill2Event(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
        {
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_D_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_2);
            ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

            playerController.Skill2isCD = false;
            if (Skill2CD == 0)
                Skill2CD = playerController.Skill2.CD;
            playerController.Skill2CDtime = Skill2CD;
            if (skill2cd == null)
            {
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill2CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;
                skill2cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill2cd.transform.parent = skill2.transform;
                skill2cd.transform.localPosition = Vector3.zero;
            }
            else
            {
                Destroy(skill2cd);
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill2CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;;
                skill2cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill2cd.transform.parent = skill2.transform;
                skill2cd.transform.localPosition = Vector3.zero;
            }

        }
    }

    public void DoubleSkill4Event(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
        {
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_D_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_4);
            ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

            playerController.Skill4isCD = false;
            if (Skill4CD == 0)
                Skill4CD = playerController.Skill4.CD;
            playerController.Skill4CDtime = Skill4CD;

            if (skill4cd == null)
            {
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill4CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;

                skill4cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill4cd.transform.parent = skill4.transform;
                skill4cd.transform.localPosition = Vector3.zero;
            }
            else
            {
                Destroy(skill4cd);
                cdParticles.ps1.startLifetime = cdParticles.ps2.startDelay = playerController.Skill4CDtime;
                cdParticles.ps1.startSize = 125 * heightX;
                cdParticles.ps2.startSize = 125 * heightX;

                skill4cd = Instantiate(cdPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill4cd.transform.parent = skill4.transform;
                skill4cd.transform.localPosition = Vector3.zero;
            }
        }
    }

    public void DoubleSkill5Event(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && playerController._canAttack)
        {
            // Skill 5 again uses the CD2 overlay at 160 times heightX, parented under skill5.
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_D_SKILL, PlayerLogicManager.LAction.ACTION_SKILL_5);
            ptr.targetObj.gameObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

            playerController.Skill5isCD = false;
            if (Skill5CD == 0)
                Skill5CD = playerController.Skill5.CD;
            playerController.Skill5CDtime = Skill5CD;
            if (skill5cd == null)
            {
                cd2Particles.ps1.startLifetime = cd2Particles.ps2.startDelay = playerController.Skill5CDtime;
                cd2Particles.ps1.startSize = 160 * heightX;
                cd2Particles.ps2.startSize = 160 * heightX;

                skill5cd = Instantiate(cd2Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill5cd.transform.parent = skill5.transform;
                skill5cd.transform.localPosition = Vector3.zero;
            }
            else
            {
                Destroy(skill5cd);
                cd2Particles.ps1.startLifetime = cd2Particles.ps2.startDelay = playerController.Skill5CDtime;
                cd2Particles.ps1.startSize = 160 * heightX;
                cd2Particles.ps2.startSize = 160 * heightX;

                skill5cd = Instantiate(cd2Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                skill5cd.transform.parent = skill5.transform;
                skill5cd.transform.localPosition = Vector3.zero;
            }
        }
    }


    public void SwordAttack()
    {
        // Basic attack buttons request ACTION_ATTACK_NEXT in the weapon's attack state and do
        // nothing while _canAttack is false.
        if (playerController._canAttack)
        {
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK, PlayerLogicManager.LAction.ACTION_ATTACK_NEXT);
        }
    }

    public void LongAttack()
    {
        if (playerController._canAttack)
        {
            // Long-weapon counterpart of SwordAttack, using STATE_ATTACK_L.
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_L, PlayerLogicManager.LAction.ACTION_ATTACK_NEXT);
        }
    }

    public void DoubleAttack()
    {
        if (playerController._canAttack)
        {
            // Double-weapon counterpart, using STATE_ATTACK_D.
            playerController.ChangeState(PlayerLogicManager.LState.STATE_ATTACK_D, PlayerLogicManager.LAction.ACTION_ATTACK_NEXT);
        }
    }

    public void PauseGame()
    {
        // The left joystick is deactivated before time stops, so it takes no input while paused. A
        // time scale of 0 also freezes scaled-time waits, such as the tutorial delay in
        // Player2Level.
        if (PlayerLogicManager.Instance().moveJoyLeft != null)
        {
            PlayerLogicManager.Instance().moveJoyLeft.active = false;
        }
        Time.timeScale = 0.0f;
    }

    public void ResumeGame()
    {
        // Restores joystick input, then sets the time scale to 1 rather than to any earlier value.
        PlayerLogicManager.Instance().ResumeJoy();
        Time.timeScale = 1.0f;
    }

    /*新手教学*/
    //第一关第一个新手教学
    public void Level1Pad()
    {
        //技能按钮
        line01.SetActive(false);
        // Hides all five guide lines and all five skill buttons before the loop below hides the
        // named pads.
        line02.SetActive(false);
        line03.SetActive(false);
        line04.SetActive(false);
        line05.SetActive(false);
        skill1.SetActive(false);
        skill2.SetActive(false);
        skill3.SetActive(false);
        skill4.SetActive(false);
        skill5.SetActive(false);
        // This runs after skill2 is hidden, and without includeInactive, so only active buttons
        // under the shared parent are returned. The match on lowercase skillpad is case-sensitive.
        foreach (var b in skill2.transform.parent.GetComponentsInChildren<UIButton>())
        {
            if (b.name.Contains("skillpad"))
            {
                b.gameObject.SetActive(false);
            }
        }
    }

    public bool FirstGateTutorial()
    {
        // The tutorial path applies only in scene 1, gate 1, with the weapon named Hunter's Sword.
        // Missing PlayerPrefs keys read as 0 and so fail the check.
        if (PlayerPrefs.GetInt( "Scene" ) == 1 && PlayerPrefs.GetInt("Gate")==1 && (PlayerLogicManager.Instance().weaponInHandName) == "Hunter's Sword")
        {
            // A pending first-fight tutorial hides the settings object and keeps the tutorial path
            // active.
            if (IsShouldTutorial(TutorialName.WhenFirstGoFight))
            {
                gameseting.SetActive(false);
                return true;
            }
            else if (GameGlobal.IsFirstOpen())
                return true;
            else
            {
                // When no first-run tutorial applies, all skill pads are shown before returning
                // false. Callers that bail out on false therefore still leave the full pad
                // visible.
                ShowAllSkillPad();
                return false;
            }
        }
        else
            return false;
    }

    public void ShowPad()
    {
        // Only the first pending stage, checked in the order upgrade, boss found, boss shield,
        // sets the pad. If none is pending, the pad stays as FirstGateTutorial left it.
        if (!FirstGateTutorial())
            return;

        if (IsShouldTutorial(TutorialName.WhenPlayerUpgrade2Level))
            Level1Pad();
        else if (IsShouldTutorial(TutorialName.WhenFirstBossFound))
            ShowSkillPad();
        else if (IsShouldTutorial(TutorialName.WhenFirstBossShield))
            ShowBigSkillPad();
    }

    private void ShowSkillPad()
    {
        // Includes inactive buttons so hidden pads can be shown again. Hide rules are checked
        // first: names containing skillpad31 or skillpad51, or exactly skillPad4, skillPad5,
        // line01 or line05, are hidden. Names containing point keep their current state, and every
        // other button is shown.
        foreach (var b in skill2.transform.parent.GetComponentsInChildren<UIButton>(true))
        {
            if( b.name.Contains("skillpad31") || b.name.Contains("skillpad51") || b.name == "skillPad4" || b.name == "skillPad5" || b.name == "line01" || b.name == "line05")
            {
                b.gameObject.SetActive(false);
            }
            else if (b.name.Contains("point"))
            {
            }
            else
                b.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Empty hook; calling it has no effect.
    /// </summary>
    public void WhenFirstCamera()
    {}

    public void WhenPlayerUpgrade2Level(int level)
    {
        // Returns early outside the first-gate tutorial, which may itself show all pads. The popup
        // is scheduled only on reaching level 2 while that tutorial is pending.
        if (!FirstGateTutorial())
            return;

        if (level == 2 && IsShouldTutorial(TutorialName.WhenPlayerUpgrade2Level))
        {
            StartCoroutine( Player2Level() );
        }
    }

    public IEnumerator Player2Level()
    {
        // Waits 2 seconds of scaled time, so a pause stretches the delay. It then reveals the
        // reduced pad before showing the popup.
        yield return new WaitForSeconds(2);
        ShowSkillPad();
        WhenPUpgrade2Window.Show();
    }

    public void WhenFirstBossFound()
    {
        // Uses the same gate as the upgrade hook, then shows the larger pad set and its popup.
        if (!FirstGateTutorial())
            return;

        if (IsShouldTutorial(TutorialName.WhenFirstBossFound))
        {
            ShowBigSkillPad();
            WhenBossFound.Show();
        }
    }

    private void ShowAllSkillPad()
    {
        // Shows every UIButton under skill2's parent, including inactive ones, except names
        // containing point, which keep their current state.
        foreach (var b in skill2.transform.parent.GetComponentsInChildren<UIButton>(true))
        {
            if( b.name.Contains("point") )
            {}
            else
                b.gameObject.SetActive(true);
        }
    }

    private void ShowBigSkillPad()
    {
        foreach (var b in skill2.transform.parent.GetComponentsInChildren<UIButton>(true))
        {
            // Hides fewer pads than ShowSkillPad: skillpad51, skillPad5 and line01 stay visible
            // here. line01 is also activated directly through its field afterwards.
            if (b.name.Contains("skillpad31") || b.name == "skillPad4" || b.name == "line05")
            {
                b.gameObject.SetActive(false);
            }
            else if (b.name.Contains("point"))
            {}
            else
                b.gameObject.SetActive(true);
        }
        line01.SetActive(true);
    }

    public void WhenFirstBossShield()
    {
        // Unlike the upgrade and boss-found hooks, this one does not check FirstGateTutorial, so
        // it acts in any scene while its flag is pending.
        if (IsShouldTutorial(TutorialName.WhenFirstBossShield))
        {            
            ShowAllSkillPad();
            WhenBossShield.Show();
        }
    }

    public void WhenGate3BossShield()
    {
        if (IsShouldTutorial(TutorialName.WhenGate3BossShield))
        {
            // Reuses the boss-shield popup object with its gate 3 display.
            WhenBossShield.Gate3BossShow();
        }
    }

    public void WhenFirstPlayerDieBefore()
    {
        // Shows the HP popup only while its flag is pending; the flag is not cleared here.
        if (IsShouldTutorial(TutorialName.WhenFirstPlayerDieBefore))
        {
            WhenFirstUsingHP.Show();
        }
    }

    public void WhenFirstUseEnergyBar()
    {
        // Shows the energy bar popup only while its flag is pending; this method does not clear
        // the flag either.
        if (IsShouldTutorial(TutorialName.WhenFirstUseEnergyBar))
        {
            WhenFirstUsingSP.Show();
        }
    }

    public bool WhenFirstOpenBox()
    {
        // Returns ShopData's answer directly and neither reads nor changes the local tutorial
        // dictionary.
        return ShopData.Instance.IsFirstOpen(TutorialName.WhenFirstOpenBox);
        
    }

    public bool WhenFirstGift()
    {
        // Same pattern as WhenFirstOpenBox, for the gift tutorial name.
        return ShopData.Instance.IsFirstOpen(TutorialName.WhenFirstGift);
    }
}
