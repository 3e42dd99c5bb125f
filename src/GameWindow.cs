/*
 * Runs the in-battle HUD as a Unity component with a static Instance. Awake looks up child widgets
 * by path, wires button listeners and runs OnInit or OnInitStory depending on the scene type.
 * LateUpdate then refreshes held-button attacks, the combo timer, pet bars, enemy or expedition
 * bars, skill-button layout, the clocks and the resurrect countdown on every frame. Public methods
 * such as SetRoleHP, SetEnimyHP, OnSkillCoolDown and ShowResurrectWindow let other game code
 * update widgets and spawn floating HUD text. SkillArray maps button slots to skill ids, and
 * skillCDTagArray marks slots that are cooling down. Pause, resurrect confirmation and exit drive
 * Time.timeScale, and OnDestroy unhooks listeners before it nulls the shared arrays and Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// 游戏界面逻辑处理类
/// </summary>
public class GameWindow : BaseWindow 
{
    #region UI控件管理

    /// <summary>
    /// 扩框   
    /// 2015/1/31
    /// </summary>
    public UISprite com;
    public UIGrid gridStarCondition;
    /// <summary>
    /// Blocks the transform skill button and the cancel-transform tap while true; OnInit,
    /// OnInitStory, ResetSkill, FinishStory and OnRefreshEffectFinish set it back to false.
    /// </summary>
    private bool bFreshCD = false;
    /// <summary>
    /// 显示技能特效
    /// </summary>
    public UnityEngine.GameObject Effece7;
    public UnityEngine.GameObject ExpeditionRoot;
    public UnityEngine.GameObject CancelTrans;
    public UnityEngine.GameObject ObjUI;
    public UnityEngine.GameObject spiritRoot;
    public UISprite spiritWid;
    public UILabel spiritCount;
    public TweenAlpha MaskUITweenComp;
    public UISprite MaskSprite;
    public UISprite GameStopButton;
    public UISprite GameFlagEffectObj;
    public UISprite m_spWaveNumFlag;
    public UnityEngine.GameObject m_goFlagEffectBg;
    public UnityEngine.GameObject m_goGodnessBeAttack;
    public UnityEngine.GameObject m_goBackstabTip;
    /// <summary>
    /// Shared gate for the goddess-attacked banner and the backstab tip. Whichever shows first
    /// closes it, and OnShowGodnessCountDown reopens it after a delay, so the two never show on top
    /// of each other.
    /// </summary>
    private bool m_bShowGodnessBeAttack;

    /// <summary>
    /// 黑暗门
    /// </summary>
    [Header("黑暗门")]
    public UnityEngine.GameObject DarkPortalStateBar;
    public UISprite DarkPortalWaveSprite;
    
    [Header("主角")]
    /// <summary>
    /// 主角状态条控件
    /// </summary>
    public UnityEngine.GameObject playerBar;
    /// <summary>
    /// 血量过低相关
    /// </summary>
    public UITexture HPprompt;
    /// <summary>
    /// 主角血量状态条
    /// </summary>
    public UISprite playerHpSlider;
    public UILabel playerHpLabel;
    public UILabel playerLevelLabel;
    public UILabel playerNameLabel;

    public UISprite PlayerHpBloodEffectBar;
    public UISprite playerIconSprite;
    public UISprite petIcon;
    public UISprite petHpSprite;
    public UILabel petXpLabel;
    public UILabel petHpLabel;
    public UILabel lblPetHp;
    public UILabel lblPetCrit;
    public UISprite sptPetCanTran;
    /// <summary>
    /// Length of the transformation state in seconds. ActiveCriticalStateBar seeds it, and the crit
    /// bar divides the time left until playerXp by it.
    /// </summary>
    public float PetMaxXP = 0;

    [Header("护盾值")]
    /// <summary>
    /// 主角能量状态条
    /// </summary>
    public UISprite enimyStaminaBar;
    public UISprite enimyEpEmptySlider;

    /// <summary>
    /// 转换状态时状态条
    /// </summary>
    public UISlider CritStateBar;

    public UnityEngine.GameObject petEffect;
    public UISprite CritStateBarTop;

    [Header("怪物血条")]
    /// <summary>
    /// 怪物状态条控件
    /// </summary>
    public UnityEngine.GameObject EnimyStateBar;
    /// <summary>
    /// 怪物血量状态条
    /// </summary>
    public UISprite EnimyBossHpBar;
    public UISprite EnimyBossHpBloodEffectBar;
    public UILabel EnimyHpLabel;
    public UILabel EnimyNameLabel;

    [Header("摇杆")]
    /// <summary>
    /// 摇杆控件
    /// </summary>
    public JoyControl JoyControlBar;

    [Header("技能")]
    /// <summary>
    /// 技能1控件
    /// </summary>
    public UnityEngine.GameObject dodge;
    public UnityEngine.GameObject SkillBar;
    public HUDTextManager enimyHUDManager;
    public HUDTextManager playerHUDTextManager;
    public HUDTextManager critHUDTextManager;


    /// <summary>
    /// 当前连击次数
    /// </summary>
    public UILabel hitLabel;
    /// <summary>
    /// 连击底图
    /// </summary>
    public UILabel hitBackground;

    /// <summary>
    /// 连击数提示
    /// </summary>
    public UILabel hitTips;
    /// <summary>
    /// 连击数量
    /// </summary>
    public UILabel hitNum;

    /// <summary>
    /// 连击计时条
    /// </summary>
    public UISprite hitBar;
    /// <summary>
    /// 连击界面缩放使用的Curve
    /// </summary>
    public AnimationCurve hitCurve;

    /// <summary>
    /// 连击文字动画
    /// </summary>
    public Animation m_aniHit;

    /// <summary>
    /// 自动和半自动战斗的图片显示
    /// </summary>
    public UISprite[] AutoCombatButton;
    /// <summary>
    /// Auto-combat button objects. Only element 0 gets a click handler, and OnGameTimeUpdate
    /// decides their visibility again on every frame.
    /// </summary>
    public UnityEngine.GameObject[] m_btnAutoCombat;

    /// <summary>
    /// 游戏时间
    /// </summary>
    public UILabel GameTimeLabel;
	public UILabel m_AutoLabel;
	public UILabel m_AutoLabel2;
    /// <summary>
    /// 暂停按钮
    /// </summary>
    [Header("暂停")]
    public UnityEngine.GameObject pauseRoot;
    public UnityEngine.GameObject continueButton;
    public UnityEngine.GameObject exitButton;
    public UnityEngine.GameObject m_objAgainBtn;

    /// <summary>
    /// 剧情
    /// </summary>
    [Header("剧情")]
    public UnityEngine.GameObject mainRoot;
    /// <summary>
    /// 宠物被击动画
    /// </summary>
    [Header("宠物被击动画")]
    public Animator animPet;

    #region 大boss血条相关属性
    [Header("大boss血条")]
    public UnityEngine.GameObject m_objBossHpBar;
    public UILabel m_labNum;
    public UILabel m_labName;
    public UILabel m_labHp;
    /// <summary>
    /// 大波次
    /// </summary>
    public UnityEngine.GameObject m_objCenterBottom;
    /// <summary>
    /// 战斗结算相关
    /// </summary>
    public UISprite[] sp_Star;
    public UILabel lb_freshEnemyNum;
    public UILabel lb_freshTime;
    public UILabel lb_freshTitle;    

    //初始化的时候得到组件，然后显示的时候动态add
    private UIGrid m_gridWave;
    private GameObject m_preWaveItem;

    #endregion
    #endregion


    /// <summary>
    /// Enemy slots used only in expedition scenes. LateUpdate fills them in list order with
    /// monsters of btType 1 and stops once the array is full.
    /// </summary>
    public ExpeditonEnemyItem[] expeditons = new ExpeditonEnemyItem[3];
	/// <summary>
	/// Ally slots for expedition scenes. Element 0 holds the player, and later elements hold
	/// friendly alliance fighters in list order.
	/// </summary>
	public ExpeditonEnemyItem[] expeditonsPlayer = new ExpeditonEnemyItem[3];

	/// <summary>
	/// Per-pet widgets indexed by position in CAccountData.currentPetID; these arrays are sized for
	/// two pets.
	/// </summary>
	public UnityEngine.GameObject[] playerPetItemBar = new UnityEngine.GameObject[2];
	public UnityEngine.GameObject[] playerPetItemIcon = new UnityEngine.GameObject[2];
	public UnityEngine.GameObject[] playerPetItemIconBg = new UnityEngine.GameObject[2];
	public UnityEngine.GameObject[] playerPetItemHpSlide = new UnityEngine.GameObject[2];
	public UnityEngine.GameObject[] playerPetItemHp = new UnityEngine.GameObject[2];
    /// <summary>
    /// Slot arrays are sized by the integer value of eST_GUILDSKILL, because an enum's GetHashCode
    /// returns its underlying value. Every index into them is an eSkillType value, and
    /// InitSkillData and learnSkill drop skills whose button index reaches that size.
    /// </summary>
    public UISprite[] UISkillSpriteArray = new UISprite[eSkillType.eST_GUILDSKILL.GetHashCode()];
    /// <summary>
    /// 技能CD动画
    /// </summary>
    public UISprite[] UISkillCDSpriteArray = new UISprite[eSkillType.eST_GUILDSKILL.GetHashCode()];
    /// <summary>
    /// 技能CD显示
    /// </summary>
    public UILabel[] UISkilCDLabelArray = new UILabel[eSkillType.eST_GUILDSKILL.GetHashCode()];
    /// <summary>
    /// 技能等级解锁信息
    /// </summary>
    public UILabel[] UISkillLevelArray = new UILabel[4];
    /// <summary>
    /// 技能LEAVEUP效果
    /// </summary>
    public UnityEngine.GameObject[] UISkilCDEffectArray = new UnityEngine.GameObject[eSkillType.eST_GUILDSKILL.GetHashCode()] ;

    /// <summary>
    /// Colors for floating combat text. Color takes channels from 0 to 1, so 20f/255f is the 8-bit
    /// value 20 scaled down to about 0.078.
    /// </summary>
    private Color RecoveryColor = new Color(90f/255f, 1f, 0f);

    private Color ElementColor = new Color(0f, 0f, 1f);

    private Color RoleHurtColor = new Color(1f, 20f/255f, 0f);

    private Color ParryHurtColor = new Color(135f / 255f, 235f / 255f, 1f);

    private Color PetHurtColor = new Color(1f, 20f/255f, 0f);

    private Color MonsterHurtColor = new Color(1f, 150f/255f, 0f);

    private Color MonsterCritColor = new Color(1f, 228f / 255f, 0f);

    private Color GoldColor1 = new Color(1f, 238f/255f, 167f/255f);

    private Color GoldColor2 = new Color(1f, 0.6f, 0f);

    private Color XPColor1 = new Color(0f, 1f, 1f);

    private Color XPColor2 = new Color(90f/255f, 1f, 1f);

	/// <summary>
	/// 设置大boss血条数组
	/// </summary>
	public UISprite[] m_sprBossHp = new UISprite[4];

    /// <summary>
    /// 游戏内经验关信息
    /// </summary>
    #region 经验关信息
    [Header("经验关信息")]
    GameObject m_rootPitfall;
    UILabel m_lbKillEnemyNum;
    public NumberRoll m_NumberRoll;
    public UILabel m_lbExp;
    PitfallAwardItem[] m_pitfallItemArr;
    UISprite m_spKillEnemy;
    #endregion

    #region 复活
    [Header("复活")]
    GameObject m_rootResurrect;
    GameObject m_btnConfirmOfResurrect;
    GameObject m_btnCancelOfResurrect;
    UILabel m_lbDesOfResurrect;
    UILabel m_lbCDOfResurrect;
    UILabel m_lbMatOfResurrect;
    AwardIcon m_iconOfResurrect;
    #endregion

    #region 死亡
    [Header("死亡")]
    GameObject m_rootDie;
    GameObject m_btnConfirmOfDie;
    GameObject m_btnCancelOfDie;
    UILabel m_lbDesOfDie;
    UILabel m_lbCDOfDie;
    /// <summary>
    /// A single countdown serves both the resurrect panel and the die panel; OnResurrectTimeUpdate
    /// decides what expiry means from which panel is open.
    /// </summary>
    CCalculagraph m_ResurrectCD;
    UILabel m_lbMatOfDie;
    AwardIcon m_iconOfDie;
    #endregion

    #region variables
    /// <summary>
    /// Battle clock. When it stops running during a started non-PvP fight, OnGameTimeUpdate ends
    /// the fight.
    /// </summary>
    public CCalculagraph gameTime = null;
    CCalculagraph freshTime = null;
    /// <summary>
    /// 当前连击持续时间
    /// </summary>
    float fHitShowTimeup = 0;
    /// <summary>
    /// 连击计时器，用来计算当前显示时间
    /// </summary>
    private float hitTime = 0;

    /// <summary>
    /// Monster total for the pitfall kill bar. Awake takes it from scene data before SetPitfallUI
    /// divides by it.
    /// </summary>
    float m_fTotalMonsterNum;

    /// <summary>
    /// 是否初始化无双状态数据
    /// </summary>
    private bool initCriticalStrikeData = false;

    /// <summary>
    /// 是否存在无双技能
    /// </summary>
    public bool hasCriticalSkill = false;

    /// <summary>
    /// Skill id that LateUpdate fires repeatedly while a press-type button (basic attack or dodge)
    /// is held.
    /// </summary>
    private ushort selectSkill;
    private float cacheCriticalStateTime;
    private bool isXPsound;
    private bool isGuide;
    private string StringValue;
    private bool IsOnceSkillInStory;
    private bool isSkillCoolDownTag;

    /// <summary>
    /// True for each slot whose cooldown is running. OnSkillCoolDown and NextGuideSkill set it,
    /// CDTimeFinished and ResetSkill clear it, and the button handlers check it before a skill
    /// fires.
    /// </summary>
    public bool[] skillCDTagArray = new bool[eSkillType.eST_GUILDSKILL.GetHashCode()];

    /// <summary>
    /// Skill id for each button slot. A 0 leaves the slot empty, as InitCriticalStrikeData does for
    /// the transform slot before it looks up the current skill.
    /// </summary>
    public ushort[] SkillArray = new ushort[eSkillType.eST_GUILDSKILL.GetHashCode()];

    /// <summary>
    /// Story tutorial stage flags. Each ShowBtn*FormStory call clears one flag, and
    /// StoryButtonEvent reveals a button group only once all earlier stages are cleared.
    /// </summary>
    private bool bOnce = true;
    private bool bOnce1 = true;
    private bool bOnce2 = true;
    private bool bOnce3 = true;

	public GameWindow()
	{
		
	}

	/// <summary>
	/// Set in Awake and nulled in ClearReference, so it is null before the window wakes and after
	/// it is destroyed.
	/// </summary>
	public static GameWindow Instance
	{
        get;
        private set;
	}

    /// <summary>
    /// Shows the pet hit animation and schedules animFinish by name 1 second later in scaled time.
    /// Renaming animFinish breaks the Invoke without any compile error.
    /// </summary>
    private void animPlay()
    {
        animPet.gameObject.SetActive(true);
        animPet.Play("Anim_chongwu");
        this.Invoke("animFinish", 1.0f);//持续1s后animFinish(技能执行持续时间)
    }

    private void animFinish()
    {
        petHpLabel.text = string.Empty;
        petHpLabel.gameObject.SetActive(false);
        animPet.gameObject.SetActive(false);
    }
    #endregion

    #region 临时代码
    Vector3 LabelPos;
    /// <summary>
    /// Wave count from the scene's first area. OnInit sets it, and Awake creates one WaveItem per
    /// wave only after OnInit has run, so the story path, which skips OnInit, creates none.
    /// </summary>
    ushort usTotalWave = 0;
    public bool isPressDown = false;
    /// <summary>
    /// Time.time at which the transformation state ends. The crit bar shows playerXp - Time.time
    /// out of PetMaxXP, and AddXP moves it later.
    /// </summary>
    public float playerXp = 0;
    /// <summary>
    /// Earliest Time.time for the next held-button skill. LateUpdate moves it 0.1 seconds ahead on
    /// each fire, which caps repeats at about ten per second.
    /// </summary>
    float AttackRate;
    float startTime = 0;
    /// <summary>
    /// Latch that makes the base or boss intro play once. SetEnimyHP clears it when a boss-type bar
    /// empties, and OnShowBossEffectEffectsFinished sets it again.
    /// </summary>
    bool isFinished = false;


    /// <summary>
    /// The setter stores the anchor point. Each get adds a random offset (x from -100 to 100, y
    /// from 0 to 50) to the stored value and returns it, so callers set it right before reading to
    /// start from the target's position. Example: after setting (0,0), one read might return
    /// (37,12), and a second read adds a further offset on top of that.
    /// </summary>
    public Vector3 labelTmpPos
    {

        set
        {
            LabelPos = value;
        }

        get
        {
            LabelPos.x += UnityEngine.Random.Range(-100f, 100f);
            LabelPos.y += UnityEngine.Random.Range(0f, 50f);
            return LabelPos;
        }
    }
    #endregion

    #region interface

    /// <summary>
    /// Instance is assigned before anything else, so code run from this method can already reach
    /// GameWindow.Instance.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        base.Awake(false);

        // These lookups depend on the exact child paths in the prefab; moving or renaming those
        // children breaks the lookups here.
        m_gridWave = MGUtility.GetCompt<UIGrid>(gameObject, "GameObject/UIStretchView/RightTop/Grid_Wave");
        m_preWaveItem = Resources.Load("WaveItem") as UnityEngine.GameObject;
        m_rootPitfall = MGUtility.GetObj(gameObject, "GameObject/UIStretchView/PlayerStateBar/PitfallRoot");
        m_spKillEnemy = MGUtility.GetCompt<UISprite>(m_rootPitfall, "sp_KillEnemy");
        m_lbKillEnemyNum = MGUtility.GetCompt<UILabel>(m_rootPitfall, "lb_KillEnemy");
        // The true argument includes inactive children, so award items hidden in the prefab still
        // get SetUI in the pitfall setup further down.
        m_pitfallItemArr = m_spKillEnemy.transform.GetComponentsInChildren<PitfallAwardItem>(true);

        m_NumberRoll = MGUtility.GetCompt<NumberRoll>(gameObject, "GameObject/NumberRoll/UIStretchView/PlayerStateBar/Mask");
        m_lbExp = MGUtility.GetCompt<UILabel>(gameObject, "GameObject/UIStretchView/PlayerStateBar/PitfallRoot/lb_Exp");

        //Resurrect
        m_rootResurrect = MGUtility.GetObj(gameObject, "Root_Resurrect");
        m_btnConfirmOfResurrect = MGUtility.GetObj(m_rootResurrect, "UIStretchX/btn_Confirm");
        m_btnCancelOfResurrect = MGUtility.GetObj(m_rootResurrect, "UIStretchX/btn_Cancel");
        m_lbDesOfResurrect = MGUtility.GetCompt<UILabel>(m_rootResurrect, "UIStretchX/lb_Des");
        m_lbMatOfResurrect = MGUtility.GetCompt<UILabel>(m_rootResurrect, "UIStretchX/lb_MaterialNum");
        m_iconOfResurrect = MGUtility.GetCompt<AwardIcon>(m_rootResurrect, "UIStretchX/AwardIcon");
        m_lbCDOfResurrect = MGUtility.GetCompt<UILabel>(m_rootResurrect, "UIStretchX/lb_CD");

        //Die
        m_rootDie = MGUtility.GetObj(gameObject, "Root_Die");
        m_btnConfirmOfDie = MGUtility.GetObj(m_rootDie, "UIStretchX/btn_Confirm");
        m_btnCancelOfDie = MGUtility.GetObj(m_rootDie, "UIStretchX/btn_Cancel");
        m_lbDesOfDie = MGUtility.GetCompt<UILabel>(m_rootDie, "UIStretchX/lb_Des");
        m_lbMatOfDie = MGUtility.GetCompt<UILabel>(m_rootDie, "UIStretchX/lb_MaterialNum");
        m_iconOfDie = MGUtility.GetCompt<AwardIcon>(m_rootDie, "UIStretchX/AwardIcon");
        m_lbCDOfDie = MGUtility.GetCompt<UILabel>(m_rootDie, "UIStretchX/lb_CD");

        //Resurrect events
        UIEventListener.Get(m_btnConfirmOfResurrect).onClick = OnBtnConfirmResurrectClick;
        UIEventListener.Get(m_btnCancelOfResurrect).onClick = OnBtnCancelResurrectClick;
        UIEventListener.Get(m_btnConfirmOfDie).onClick = OnBtnConfirmResurrectClick;
        UIEventListener.Get(m_btnCancelOfDie).onClick = OnBtnCancelResurrectClick;

        IConManager.Instance.ChangeSpt("shms_nssj", ref m_goGodnessBeAttack);
        IConManager.Instance.ChangeSpt("combo", ref com);

        // Both clocks are created here. freshTime, by contrast, is created on the first
        // SetFreshTime call.
        m_ResurrectCD = new CCalculagraph(false);
        this.gameTime = new CCalculagraph(false);
        LoadNextAreaUIEffects();
        // Preloaded so the HUDText property normally returns the cached prefab without loading it
        // again.
        _HUDText = Resources.Load<UILabel>("HUDText");
        if (RoleSelectWindow.Instance != null)
        {
            Single<CUIManager>.Instance.DesortyPopupUI(eUIState.eUI_CreateRole);
        }

        GameMain.Instance.UIAudioSourceComp.Stop();

        // Tapping the cancel area ends the transformation early unless bFreshCD is set.
        UIEventListener.Get(this.CancelTrans).onClick = (UnityEngine.GameObject go) =>
        {
            if (this.bFreshCD) { return; }
            this.OnCriticalStateEffectFinish();
        };
        Single<CSceneManager>.Instance.FlagTime = 0f;
        // Scene type 13 takes the story setup. Every other type takes OnInit, which also sets
        // usTotalWave for the wave loop further down.
        if (Single<CSceneManager>.Instance.m_SceneData.type != 13)
            this.OnInit();
        else
            this.OnInitStory();

        // In backstab, gold, pitfall and life-well scenes the auto-combat buttons are hidden and
        // auto mode is forced to None.
        for (int i = 0; i < m_btnAutoCombat.Length; i++)
        {
            m_btnAutoCombat[i].gameObject.SetActive(!Single<CSceneManager>.Instance.IsBackstab() && !Single<CSceneManager>.Instance.IsGold() && !Single<CSceneManager>.Instance.IsPitfall() && !Single<CSceneManager>.Instance.IsLifeWell());
        }

        if (Single<CSceneManager>.Instance.IsBackstab() || Single<CSceneManager>.Instance.IsGold() || Single<CSceneManager>.Instance.IsPitfall() || Single<CSceneManager>.Instance.IsLifeWell())
        {
            Single<CAccountData>.Instance.autoState = eAuto.None;
        }

        SetBtnAutoCombatSprite();
        SetBtnColor(AutoCombatButton[0]);

        // An unlock-level label shows only over a slot whose sprite is still the placeholder
        // skill0.
        for (int i = 0; i < UISkillLevelArray.Length; i++)
        {
            
            if (UISkillSpriteArray[i + 1].spriteName == "skill0")
            {
                UISkillLevelArray[i].gameObject.SetActive(true);
            }
            else
            {
                UISkillLevelArray[i].gameObject.SetActive(false);
            }
        }

        // Basic attack and dodge use onPress so LateUpdate can repeat them while the button is
        // held. Every other slot fires once per click through OnSkillButton_Attack.
        for (int i = 0; i < UISkillSpriteArray.Length; i++)
        {
            if (i == eSkillType.eST_ACTIVESKILL.GetHashCode())//0
            {
                UIEventListener.Get(this.UISkillSpriteArray[i].gameObject).onPress = delegate(UnityEngine.GameObject go, bool isDown)
                {
                    selectSkill = SkillArray[eSkillType.eST_ACTIVESKILL.GetHashCode()];
                    this.OnBaseAttack(isDown);
                };
            }
            else if (i == eSkillType.eST_DODGESKILL.GetHashCode())//6
            {
                UIEventListener.Get(this.UISkillSpriteArray[i].gameObject).onPress = delegate(UnityEngine.GameObject go, bool isDown)
                {
                    selectSkill = SkillArray[eSkillType.eST_DODGESKILL.GetHashCode()];
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AIBreak, 0.5f);
                    // The slot index is parsed from the object name after stripping SkillIcon and
                    // Skill, so SkillIcon6 becomes 6. A name that leaves anything but digits makes
                    // int.Parse throw.
                    int skillIndex = int.Parse(go.name.Replace("SkillIcon", string.Empty).Replace("Skill", string.Empty).Replace("Skill", string.Empty).Trim());
                    // If the dodge slot is cooling down, the press is ignored and isPressDown
                    // keeps its previous value.
                    if (skillCDTagArray[skillIndex])
                    {
                        return;
                    }
                    this.isPressDown = isDown;
                };
            }
            else
            {
                UIEventListener.Get(this.UISkillSpriteArray[i].gameObject).onClick = delegate(UnityEngine.GameObject go)
                {
                    OnSkillButton_Attack(go);
                };
            }
        }

        UIEventListener.Get(this.GameStopButton.gameObject).onClick = this.OnStopGameEvent;
		UIEventListener.Get(this.m_btnAutoCombat[0]).onClick = this.OnAutoCombatButtonEvent;

        // Scene type 10 fills the big boss HP label as full/full, using the boss's configured max
        // health at the player's level. If the attribute table is missing, Awake returns here and
        // the rest of this setup does not run.
        if (Single<CSceneManager>.Instance.m_SceneData.type == 10)
        {
            Dictionary<eAttribute, float> monsterAttribute = Single<GameConfig>.Instance.GetMonsterAttribute(Single<GameConfig>.Instance.GetMonsterInfo(Single<CUIManager>.Instance.m_uiBossMonsterId).btAttribute, Single<CAccountData>.Instance.m_ucLevel);

            if (null == monsterAttribute)
                return;

            int hp = (int)monsterAttribute[eAttribute.eAT_MaxHealthPoint];
            m_labHp.text = string.Format("{0}/{1}", hp, hp);
        }

        // 设置波次
        for (int i = 0; i < usTotalWave; i++)
        {
            GameObject go = GameObject.Instantiate(m_preWaveItem) as GameObject;
            MGUtility.Attach(m_gridWave.gameObject, go);
            go.GetComponent<WaveItem>().m_WaveIndex = (byte)(i + 1);
        }

        //浮动hp血条
        for (int i = 0; i < 10; ++i)
        {
            playerHUDTextManager.Add(string.Empty, Color.blue, 0f, 1, Vector3.zero, false, 1, false);
        }

        // 初始化经验关信息
        m_rootPitfall.gameObject.SetActive(false);
        m_NumberRoll.gameObject.SetActive(false);
        // Pitfall scenes show the kill progress and give each award item its index.
        if (Single<CSceneManager>.Instance.IsPitfall())
        {
            m_fTotalMonsterNum = Single<CSceneManager>.Instance.m_SceneData.TotalMonsterCount;
            m_rootPitfall.gameObject.SetActive(true);
            SetPitfallUI();
            for (byte i = 0; i < m_pitfallItemArr.Length; i++)
            {
                m_pitfallItemArr[i].SetUI(i);
            }
        }

        if (Single<CSceneManager>.Instance.IsPvP())
        {
            Single<CAccountData>.Instance.autoState = eAuto.None;//PVP,自动策略关闭
        }

		playerPetItemBar[0].SetActive(false);
		playerPetItemBar[1].SetActive(false);

		// One pet bar per current pet, except in life-well, gold and CanPetBattle scenes.
		if (Single<CAccountData>.Instance != null && !Single<CSceneManager>.Instance.IsLifeWell() && !Single<CSceneManager>.Instance.IsGold() && !Single<CSceneManager>.Instance.CanPetBattle())
		{
			for (int i = 0; i < Single<CAccountData>.Instance.currentPetID.Count; ++i)
			{
				playerPetItemBar[i].SetActive(true);			
			}
		}

		if (Single<CSceneManager>.Instance.IsSpiritWorld())
		{
			spiritRoot.SetActive(false);
		}

		if (Single<CSceneManager>.Instance.IsBackDoor())
		{
			DarkPortalStateBar.SetActive(false);
		}

		ExpeditionRoot.SetActive(Single<CSceneManager>.Instance.IsExpedition());
    }
    #endregion

    #region 加载相关
    /// <summary>
    /// 清除复活界面
    /// </summary>
    public void ClearResurrect()
    {
        // Hides the resurrect panel and stops its countdown only if the panel is showing. The
        // player is then set to 1 HP in either case.
        if (m_rootResurrect.activeInHierarchy)
        {
            m_rootResurrect.SetActive(false);
            m_ResurrectCD.SetTime(-1);
        }

        Single<CFighterManager>.Instance.Player.HP.Value = 1;
    }

    /// <summary>
    /// Cancel on either panel hides both panels and reports the mission as lost.
    /// </summary>
    void OnBtnCancelResurrectClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        m_rootResurrect.SetActive(false);
        m_rootDie.SetActive(false);
        Single<CSceneManager>.Instance.OnMissonLoseEvent();
    }

    void OnBtnConfirmResurrectClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // If IsMeetResurrect returns None, the click only pops up a message, and the pause and
        // confirmation below are skipped.
        eResurrectItem eID = Single<GameConfig>.Instance.IsMeetResurrect((eCampaignType)Single<CSceneManager>.Instance.m_SceneData.type, Single<CSceneManager>.Instance.m_ResurrectCount);
        if (eID == eResurrectItem.None)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("10729"));
            }
            return;
        }

        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            // Pausing the countdown, disabling the drop-blood tween and setting timeScale to 0
            // freeze the battle while the confirmation is open. Both the OK callback and the
            // Cancel callback undo all three.
            m_ResurrectCD.Pause(true);

           TweenDropBlood td = this.CritStateBar.gameObject.GetComponent<TweenDropBlood>();
        
            if (td != null)
            {
                td.enabled      = false;
            }
            Time.timeScale  = 0;

            CResurrectData data = Single<GameConfig>.Instance.GetResurrectData((eCampaignType)Single<CSceneManager>.Instance.m_SceneData.type, Single<CSceneManager>.Instance.m_ResurrectCount);
            if (null == data)
                return;
            CItem item = Single<GameConfig>.Instance.GetItemInfo(data.m_useItem.usItemId);
            if (item == null)
                return;
            // The cost text shows diamonds (m_uiUseGem) when the check returned Diamond; otherwise
            // it shows the item count followed by the item's name.
            string des = eID == eResurrectItem.Diamond ? string.Format("{0}{1}", data.m_uiUseGem, Language.Get("1404"))
                                                     : string.Format("{0}{1}", data.m_useItem.usCount, StringX.GetStringX(item.sName));
            MessageWindow.Instance.Show(Language.Get("TIPS"), string.Format(Language.Get("10823"), des), eMessageButtonType.eOKCancelButton);
            // OK closes both panels, unfreezes the battle and then revives the player through
            // ResurrectWithFullState.
            MessageWindow.Instance.OnOkEvent = delegate()
            {
                MessageWindow.Instance.Hide();
                m_rootDie.SetActive(false);
                m_rootResurrect.SetActive(false);
                m_ResurrectCD.Pause(false);

                TweenDropBlood t = this.CritStateBar.gameObject.GetComponent<TweenDropBlood>();
                if (t != null)
                {
                    t.enabled = true;
                }
                Time.timeScale = 1;

               ResurrectWithFullState();
            };

            MessageWindow.Instance.OnCancelEvent = delegate()
            {
                MessageWindow.Instance.Hide();
                m_ResurrectCD.Pause(false);

                TweenDropBlood t = this.CritStateBar.gameObject.GetComponent<TweenDropBlood>();
                if (t != null)
                {
                    t.enabled = true;
                }
                Time.timeScale = 1;
            };
        }
    }

    private void ResurrectWithFullState()
    {
        // The request is sent before Resurrect increments m_ResurrectCount, so the server receives
        // the count for this revive. ResetAttribute runs after the increment and reads the data of
        // the count before it, this revive's.
        SendResurrectMsg();
       Resurrect();
        ResetAttribute();
    }

    /// <summary>
    /// Restores the player, skills, pets and HUD, then counts the revive. The increment comes last,
    /// so the steps before it and SendResurrectMsg still see the count for this revive.
    /// </summary>
    private void Resurrect()
    {
        ResurrectPlayer();
        ResetSkill();
        ResurrectPet();
        ResetUI();
        Single<CSceneManager>.Instance.m_ResurrectCount++;
    }

    private void ResurrectPlayer()
    {
        // HP is refilled, the collider re-enabled and the idle action played. The HUD is set
        // straight to max/max and a full bar instead of going through SetRoleHP.
        Single<CFighterManager>.Instance.Player.HP.Value = Single<CFighterManager>.Instance.Player.HP.Max;
        Single<CFighterManager>.Instance.Player.Controller.collider.enabled = true;
        Single<CFighterManager>.Instance.Player.PlayAction("Idle");
        Single<CFighterManager>.Instance.Player.ResetSkillCD();
        playerHpLabel.text = string.Format("{0}/{0}", Single<CFighterManager>.Instance.Player.HP.Max.ToString("f0"));
        playerHpSlider.fillAmount = 1;
	}

    private void ResurrectPet()
    {
        // City scenes skip pet revival. Each other pet is reactivated and given its AI again from
        // its pet config before its HP is refilled.
        if (Single<CSceneManager>.Instance.IsCityK())
        {
            return;
        }

		for (int i = 0; i < Single<CAccountData>.Instance.currentPetID.Count; ++i)
		{
			Single<CFighterManager>.Instance.Player.m_TestPet[i].gameObject.SetActive(true);
			CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(Single<CAccountData>.Instance.currentPetID[i]);
			Single<CFighterManager>.Instance.Player.m_TestPet[i].SetAI(Single<CBehaviorTreeManager>.Instance.GetAI(petInfo.usAIID));
			Single<CFighterManager>.Instance.Player.m_TestPet[i].HP.Value = Single<CFighterManager>.Instance.Player.m_TestPet[i].HP.Max;
			Single<CFighterManager>.Instance.Player.m_TestPet[i].Controller.collider.enabled = true;
			Single<CFighterManager>.Instance.Player.m_TestPet[i].PlayAction("Idle");
			petHpSprite.fillAmount = 1;
		}
    }

    private void ResetSkill()
    {
        // Setting this flag makes the next ActiveCriticalStateBar call reseed the transformation
        // length and deadline.
        initCriticalStrikeData = true;
        this.InitCriticalStrikeData();
        SetPetUI();
        this.ActiveShapeshiftingSkillButton(Single<CFighterManager>.Instance.Player.IsActionLock(eActionLock.eAL_HeroTransform));

        for (int i = 0; i < skillCDTagArray.Length; i++)
        {
            skillCDTagArray[i] = false;
        }

        // Slot 0 is skipped. Running cooldown tweens are destroyed outright, so CDTimeFinished
        // never fires for them; that is why the tags above are cleared by hand and the fill and
        // labels are reset here.
        for (int i = 1; i < UISkillCDSpriteArray.Length; i++)
        {
            if ((bool)UISkillCDSpriteArray[i].GetComponent<TweenCDTime>())
            {
                DestroyImmediate(UISkillCDSpriteArray[i].GetComponent<TweenCDTime>());
            }

            UISkillCDSpriteArray[i].fillAmount = 0;
        }

        for (int i = 1; i < UISkilCDLabelArray.Length; i++)
        {
            UISkilCDLabelArray[i].text = string.Empty;
        }

        this.bFreshCD = false;
    }

    private void ResetUI()
    {
        // Stops and hides the low-HP warning that SetRoleHP turns on.
        if (this.HPprompt.GetComponent<AudioSource>().isPlaying)
        {
            this.HPprompt.GetComponent<AudioSource>().Stop();
        }
        HPprompt.gameObject.SetActive(false);
    }

    private void ResetAttribute()
    {
        CResurrectData data = Single<GameConfig>.Instance.GetResurrectData((eCampaignType)Single<CSceneManager>.Instance.m_SceneData.type, (ushort)(Single<CSceneManager>.Instance.m_ResurrectCount - 1));
        if (null == data)
            return;
        // Each entry changes one attribute, keyed by its eAttribute value, for fLifeTime. Entries
        // with bPercent go through SetAttributePercent, and the rest go through SetAttributeExtra.
        foreach (KeyValuePair<byte, CSkillConfig.CAttributeChange> pair in data.attChangeDic)
        {
            if (pair.Value.bPercent)
            {

                Single<CFighterManager>.Instance.Player.SetAttributePercent((eAttribute)(int)pair.Key, pair.Value.fValue, pair.Value.fLifeTime);
            }
            else
            {

                Single<CFighterManager>.Instance.Player.SetAttributeExtra((eAttribute)(int)pair.Key, pair.Value.fValue, pair.Value.fLifeTime);
            }

        }
    }

    public void ShowResurrectWindow(CResurrectData data, CResurrect re)
    {
        // The icon and count show the configured item when the check returns None, and diamonds
        // otherwise. The cancel button stays hidden until a delayed call 5 seconds later shows it
        // again, provided the panel is still open.
        eResurrectItem eID = Single<GameConfig>.Instance.IsMeetResurrect((eCampaignType)Single<CSceneManager>.Instance.m_SceneData.type, Single<CSceneManager>.Instance.m_ResurrectCount);
        m_btnCancelOfResurrect.SetActive(false);
        m_rootResurrect.SetActive(true);
        m_lbDesOfResurrect.text = data.m_sIntroduction;
        CItem item = Single<GameConfig>.Instance.GetItemInfo(eID == eResurrectItem.None ? data.m_useItem.usItemId : GameGlobal.gemItemID);
        if (item == null)
            return;
        m_iconOfResurrect.InitICon(item, false);
        m_lbMatOfResurrect.text = eID == eResurrectItem.None ? data.m_useItem.usCount.ToString() : data.m_uiUseGem.ToString();

        // Starting the shared countdown hands expiry to OnResurrectTimeUpdate, which revives the
        // player for free if this panel is still open when the countdown ends.
        m_ResurrectCD.SetTime(data.m_fCountdown);
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(5, delegate(object[] par) {
            if (m_rootResurrect != null && m_rootResurrect.activeInHierarchy)
            {
                m_btnCancelOfResurrect.SetActive(true);
            }
        }, 1, false);
    }

    public void ShowDieWindow(CResurrectData data, CResurrect re)
    {
        // Same setup as ShowResurrectWindow but without the delayed cancel button. If the
        // countdown expires while this panel is open, the mission is lost.
        eResurrectItem eID = Single<GameConfig>.Instance.IsMeetResurrect((eCampaignType)Single<CSceneManager>.Instance.m_SceneData.type, Single<CSceneManager>.Instance.m_ResurrectCount);
        m_rootDie.SetActive(true);
        m_lbDesOfDie.text = StringX.GetStringX(data.m_sIntroduction);
        CItem item = Single<GameConfig>.Instance.GetItemInfo(eID == eResurrectItem.None ? data.m_useItem.usItemId : GameGlobal.gemItemID);
        if (item == null)
            return;
        m_iconOfDie.InitICon(item, false);
        m_lbMatOfDie.text = eID == eResurrectItem.None ? data.m_useItem.usCount.ToString() : data.m_uiUseGem.ToString();

        m_ResurrectCD.SetTime(data.m_fCountdown);
    }

    public void CloseResurrectWindow()
    {
        m_rootDie.SetActive(false);
        m_rootResurrect.SetActive(false);
    }

    void SendResurrectMsg()
    {
        // Nothing is sent when the check returns None. The packet carries the check result as its
        // extra byte, then the scene type as a byte and the current revive count as a 16-bit
        // value.
        eResurrectItem eID = Single<GameConfig>.Instance.IsMeetResurrect((eCampaignType)Single<CSceneManager>.Instance.m_SceneData.type, Single<CSceneManager>.Instance.m_ResurrectCount);
        if (eID == eResurrectItem.None)
        {
            return;
        }
        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_RESURRECTION);
        packet.SetMsgExtra((byte)eID);
        packet.PushU8(Single<CSceneManager>.Instance.m_SceneData.type);
        packet.PushU16(Single<CSceneManager>.Instance.m_ResurrectCount);
        packet.SendMsgToServer();
    }
    #endregion

    #region 强制半自动
    public void PauseSemiAuto()
    {
        // Sets the eAL_AIBreak lock for 0.5; the manual skill paths set the same lock before they
        // fire.
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AIBreak, 0.5f);
    }
    #endregion

    #region 剧情状态
    private void OnInitStory()
    {

        // Mirrors OnInit, but takes skills from the hero config instead of account data. It also
        // hides the clock, wave grid, refresh labels, spirit counter and pause button, and hides
        // the joystick until a call delayed by 2 seconds shows it again.
        isXPsound = true;
        this.bFreshCD = false;
        pauseRoot.SetActive(false);
        CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        if (null == heroInfo)
        {
            Debug.LogError("Not find HeroInfo ID : " + Single<CFighterManager>.Instance.Player.HeroInfo.usHeroID);
            return;
        }
        if (this.HPprompt.GetComponent<AudioSource>().isPlaying)
        {
            this.HPprompt.GetComponent<AudioSource>().Stop();
        }
        HPprompt.gameObject.SetActive(false);

        CritStateBar.gameObject.SetActive(false);
        playerIconSprite.atlas = IConManager.Instance.UIAtlas;
        playerIconSprite.spriteName = heroInfo.PictureName;
        playerLevelLabel.text = Single<CAccountData>.Instance.m_ucLevel.ToString();
        playerNameLabel.text = Single<CAccountData>.Instance.SetNameColor(eNameColor.eNC_White, Single<CAccountData>.Instance.m_stNickName);
        playerHpLabel.text = string.Format("{0}/{0}", Single<CFighterManager>.Instance.Player.HP.Max.ToString("f0"));

        InitSkillData(Single<CFighterManager>.Instance.Player.HeroInfo.m_SkillArray);
        InitSkillICon();
        this.InitDodgeSkillInfo();
        initCriticalStrikeData = true;
        InitCriticalStrikeData();
        SetPetUI();
        DarkPortalStateBar.SetActive(false);
        GameTimeLabel.gameObject.SetActive(false);
        m_gridWave.gameObject.SetActive(false);
        this.lb_freshEnemyNum.gameObject.SetActive(false);
        this.lb_freshTime.gameObject.SetActive(false);
        spiritRoot.SetActive(false);
        this.GameStopButton.gameObject.SetActive(false);
        this.JoyControlBar.gameObject.SetActive(false);

        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(2, delegate(object[] obj) 
        {
            this.JoyControlBar.gameObject.SetActive(true);

        }, 1, false);

        this.InitTransSkill();
    }
    #endregion

    #region 普通状态  
    /// <summary>
    /// 警告界面没用了 原来是记数动画，现在没用
    /// </summary>
    public void OnReadyUIEffectFinish()
    {
    }

    /// <summary>
    /// Ready/go banner chain: ready shows now, OnGoEffects switches to go 0.75 seconds later, and
    /// OnGoEffectsFinished hides it 0.75 seconds after that. Invoke finds these methods by name and
    /// runs on scaled time.
    /// </summary>
    private void OnReadyEffectsFinished()
    {
        m_goFlagEffectBg.SetActive(false);
        m_spWaveNumFlag.gameObject.SetActive(false);
        GameFlagEffectObj.gameObject.SetActive(true);
        IConManager.Instance.ChangeSpt("ready", ref GameFlagEffectObj);
        GameFlagEffectObj.MakePixelPerfect();
        this.Invoke("OnGoEffects", 0.75f);
    }

    private void OnGoEffects()
    {
        IConManager.Instance.ChangeSpt("go", ref GameFlagEffectObj);
        GameFlagEffectObj.MakePixelPerfect();
        this.Invoke("OnGoEffectsFinished", 0.75f);
    }

    private void OnGoEffectsFinished()
    {
        GameFlagEffectObj.gameObject.SetActive(false);
    }


    void OnEnable()
    {
        // Runs each time the window is enabled. The again button shows only in scene type 1, held
        // input is cleared, the banner gate is reopened, and the auto label shows only in Auto
        // mode.
        m_objAgainBtn.SetActive(Single<CSceneManager>.Instance.m_SceneData.type == 1);
        isPressDown = false;
        m_bShowGodnessBeAttack = true;
        m_AutoLabel2.gameObject.SetActive(false);
		if (Single<CAccountData>.Instance.autoState == eAuto.Auto)
		{
			m_AutoLabel2.gameObject.SetActive(true);
			m_AutoLabel2.text = Language.Get(30000);
		}
    }

    public void showGodnessBeAttack()
    {
        // The banner hides after 0.75 seconds and the gate reopens after 6, so further hits inside
        // that window show nothing.
        if (m_bShowGodnessBeAttack)
        {
            m_bShowGodnessBeAttack = false;
            m_goGodnessBeAttack.SetActive(true);
            Single<CTimeDelayerManager>.Instance.SetTimeDelayer(0.75f, OnShowGodnessFinish, 1, false);
            Single<CTimeDelayerManager>.Instance.SetTimeDelayer(6f, OnShowGodnessCountDown, 1, false);
        }
    }

    void ShowBackstabTip()
    {
        // Called from every LateUpdate. The tip shows only while GetMum returns a fighter and the
        // shared gate is open; it hides after 1.5 seconds and the gate reopens after 3.
        CFighter fighter = Single<CFighterManager>.Instance.GetMum();
        if (fighter == null)
            return;
        if (m_bShowGodnessBeAttack)
        {
            m_bShowGodnessBeAttack = false;
            m_goBackstabTip.SetActive(true);
            Single<CTimeDelayerManager>.Instance.SetTimeDelayer(1.5f, delegate(object[] par)
            {
                if (m_goBackstabTip != null)
                    m_goBackstabTip.SetActive(false);
            }, 1, false);
            Single<CTimeDelayerManager>.Instance.SetTimeDelayer(3f, OnShowGodnessCountDown, 1, false);
        }
    }

    public void ShowWaveNum(params object[] obj)
    {
        // obj[0] must be a boxed int. Any wave except the last (index Count - 1 in the first
        // area's list) shows its number sprite with the wave banner, and the last wave shows the
        // other banner. Example: with 3 waves, 0 and 1 show shms_0 and shms_1, and 2 shows
        // shms_emjl.
        if (obj.Length < 1) return;
        int num = (int)obj[0];

        if (num != Single<CSceneManager>.Instance.m_SceneData.AreaList[0].WaveList.Count - 1)
        {
            this.m_spWaveNumFlag.spriteName = "shms_" + num;
            this.m_spWaveNumFlag.gameObject.SetActive(true);
            IConManager.Instance.ChangeSpt("shms_bc", ref GameFlagEffectObj);
        }
        else
        {
            this.m_spWaveNumFlag.gameObject.SetActive(false);
            IConManager.Instance.ChangeSpt("shms_emjl", ref GameFlagEffectObj);
        }
        this.m_goFlagEffectBg.SetActive(true);
        GameFlagEffectObj.MakePixelPerfect();
        GameFlagEffectObj.gameObject.SetActive(true);
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(0.75f, OnShowWaveNumFinish, 1, false);
    }

    /// <summary>
    /// Called by the delayer 0.75 seconds after ShowWaveNum and hides the banner.
    /// </summary>
    private void OnShowWaveNumFinish(params object[] obj)
    {
        GameFlagEffectObj.gameObject.SetActive(false);
    }

    private void OnShowGodnessFinish(params object[] obj)
    {
        m_goGodnessBeAttack.SetActive(false);
    }

    /// <summary>
    /// Reopens the gate shared by the goddess banner and the backstab tip.
    /// </summary>
    private void OnShowGodnessCountDown(params object[] obj)
    {
        m_bShowGodnessBeAttack = true;
    }

    public void AutoCombat()
    {
        // The pause button needs the NeedLevel level and a non-story scene. Autoplay starts again
        // only in Auto mode, using the transformed hero's type while the player is transformed.
        GameStopButton.gameObject.SetActive((Single<CAccountData>.Instance.m_ucLevel >= GameGlobal.NeedLevel && !Single<CSceneManager>.Instance.IsStory()));
        SetBtnAutoCombatSprite();
        if (Single<CAccountData>.Instance.autoState != eAuto.None)
        {

            CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CFighterManager>.Instance.Player.bIsTranform ? Single<CFighterManager>.Instance.Player.m_tranHeroID : Single<CAccountData>.Instance.m_usRoleID);
            if (null == heroInfo)
            {
				Debug.LogError("Hero is not found , ID: " + Single<CAccountData>.Instance.m_usRoleID);
                return;
            }

            if (Single<CAccountData>.Instance.autoState == eAuto.Auto)
            {
                Single<CFighterManager>.Instance.Player.AutoPlay(heroInfo.btHeroType);
            }
        }
    }

    private void SetBtnAutoCombatSprite()
    {
        if (Single<CAccountData>.Instance.autoState == eAuto.Auto)
        {
            AutoCombatButton[0].spriteName = "button_auto_2";
            m_AutoLabel.text = Language.Get(10943);
        }
        else
        {
            AutoCombatButton[0].spriteName = "button_auto_1";
            m_AutoLabel.text = Language.Get(10945);
        }

    }

    private void SetBtnColor(UISprite auto)
    {
        // Greyed out while the account level is below AutoCombatLevel.
        ColorEffect.changeGrey(auto, (Single<CAccountData>.Instance.m_ucLevel < GameGlobal.AutoCombatLevel));
    }

    private void OnInit()
    {

        // Account-based setup: hero icon, level, name and a full HP label, then skills from the
        // account skill list, the dodge skill, the transform skill and the pet icons.
        isXPsound = true;
        this.bFreshCD = false;
        pauseRoot.SetActive(false);
        CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        if (null == heroInfo)
        {
            Debug.LogError("Not find HeroInfo ID : " + Single<CAccountData>.Instance.m_usRoleID);
            return;
        }
        if (this.HPprompt.GetComponent<AudioSource>().isPlaying)
        {
            this.HPprompt.GetComponent<AudioSource>().Stop();
        }
        HPprompt.gameObject.SetActive(false);
        playerIconSprite.atlas = IConManager.Instance.UIAtlas;
        playerIconSprite.spriteName = heroInfo.PictureName;
        playerLevelLabel.text = Single<CAccountData>.Instance.m_ucLevel.ToString();
        playerNameLabel.text = Single<CAccountData>.Instance.resetName(Single<CAccountData>.Instance.m_EquipArray, Single<CAccountData>.Instance.m_stNickName, false);
        playerHpLabel.text = string.Format("{0}/{0}", Single<CFighterManager>.Instance.Player.HP.Max.ToString("f0"));

        CritStateBar.gameObject.SetActive(false);

        InitSkillData(Single<CAccountData>.Instance.m_SkillArray);
        InitSkillICon();
        this.InitDodgeSkillInfo();
        initCriticalStrikeData = true;
        InitCriticalStrikeData();
        SetPetUI();

		playerPetItemBar[0].SetActive(false);
		playerPetItemBar[1].SetActive(false);
		int count = 0;
		// Pet bars follow currentPetID order. A pet with no item config logs an error and returns
		// from OnInit, so the scene-specific setup below does not run.
		if (Single<CAccountData>.Instance != null && !Single<CSceneManager>.Instance.IsLifeWell() && !Single<CSceneManager>.Instance.IsGold() && !Single<CSceneManager>.Instance.CanPetBattle())
		{
			foreach (var i in Single<CAccountData>.Instance.currentPetID)
			{
				playerPetItemBar[count].SetActive(true);
				ushort petID = i;
				CPetData petData = Single<CAccountData>.Instance.GetPetData(petID);
				CItem item = Single<GameConfig>.Instance.GetItemInfo(petID);
				if (item == null)
				{
					Debug.LogError("item id is none" + petID);
					return;
				}
				playerPetItemIcon[count].GetComponent<UISprite>().atlas = IConManager.Instance.ItemAtlas;
				playerPetItemIcon[count].GetComponent<UISprite>().spriteName = item.PictureName;
				int quality = petData.btQuality;
				// Pet types use their own quality times 10 plus 1 for the frame sprite, and other
				// items use their item quality. Example: pet quality 3 gives quality31.
				playerPetItemIconBg[count].GetComponent<UISprite>().spriteName = "quality" + (PetDataManage.Instance.IsPetType(petID) ? petData.btQuality * 10 + 1 : item.btQuality);
				count++;
			}
		}

        // Scene types 5, 6 and 7 show the dark portal bar, and type 14 hides the player bar below.
        if (Single<CSceneManager>.Instance.m_SceneData.type == 5)
        {
            DarkPortalStateBar.SetActive(true);
        }
        else if (Single<CSceneManager>.Instance.m_SceneData.type == 6)
        {
            DarkPortalStateBar.SetActive(true);
        }
        else if (Single<CSceneManager>.Instance.m_SceneData.type == 7)
        {
            DarkPortalStateBar.SetActive(true);
        }
        else
        {
            DarkPortalStateBar.SetActive(false);
        }
        playerBar.gameObject.SetActive(!(Single<CSceneManager>.Instance.m_SceneData.type == 14));


        // The wave grid is hidden for scene types 2, 10, 11, 12, 14, 15, 18 and 22.
        m_gridWave.gameObject.SetActive((Single<CSceneManager>.Instance.m_SceneData.type != 2

            && Single<CSceneManager>.Instance.m_SceneData.type != 11
            && Single<CSceneManager>.Instance.m_SceneData.type != 14

            && Single<CSceneManager>.Instance.m_SceneData.type != 12    //先隐藏
            && Single<CSceneManager>.Instance.m_SceneData.type != 10

            && Single<CSceneManager>.Instance.m_SceneData.type != 18

            && Single<CSceneManager>.Instance.m_SceneData.type != 15

            && Single<CSceneManager>.Instance.m_SceneData.type != 22
            
            ));
        this.lb_freshEnemyNum.gameObject.SetActive(false);
        this.lb_freshTime.gameObject.SetActive(false);
        GameTimeLabel.gameObject.SetActive(true);

        // Scene type 4 shows the spirit counter, starting at 0/5.
        if (Single<CSceneManager>.Instance.m_SceneData.type == 4)
        {
            spiritRoot.SetActive(true);
            initSpirit(0);
        }
        else
        {
            spiritRoot.SetActive(false);
        }

        // Must run before Awake's wave-item loop, which reads usTotalWave. Adding 0/0 below only
        // redraws the refresh-enemy label.
        usTotalWave = (ushort)Single<CSceneManager>.Instance.m_SceneData.AreaList[0].WaveList.Count;
        ChangeFreshEnemyCount(0, 0);

        this.GameStopButton.gameObject.SetActive(false);
        this.InitTransSkill();

    }

    public void ChangeEnemyCount(ushort usCurrentEnemy, ushort usCurrentWaveIndex)
    {
        // Every wave item gets the same current wave index and enemy count, and each WaveItem
        // works out its own look from them. Both values are cast to byte, so values above 255
        // wrap.
        foreach (UnityEngine.Transform go in m_gridWave.GetChildList())
        {
            go.GetComponent<WaveItem>().SetUI((byte)usCurrentWaveIndex, (byte)usCurrentEnemy);
        }
    }

    private void initSpirit(int count)
    {

        // Each spirit is a fifth of the bar: count 3 gives fillAmount 0.6 and the label 3/5.
        spiritWid.fillAmount = count * 0.2f;
        spiritCount.text = string.Format("{0}/5", count);

    }

    public void SetPlayerTime(float time)
    {
        // Starts the battle clock; OnGameTimeUpdate shows it and ends the fight when it stops.
        OnReadyUIEffectFinish();
        gameTime.SetTime(time);
    }

    private void InitSkillData(List<ushort> skill)
    {
        //初始化技能数据
        for (int i = 0; i < skill.Count; ++i)
        {
            // Each skill lands at its configured button index. Unknown ids are logged and skipped,
            // and indexes at or past the slot count are dropped, so SkillArray stays in range.
            ushort skillId = skill[i];
            CSkillConfig cs = Single<CSkillManager>.Instance.GetConfig(skillId);

            if (null == cs)
            {
                Debug.LogError("SkillInfo ID  " + skillId + "is not found");
                continue;
            }

            if (cs.byButtonIndex >= eSkillType.eST_GUILDSKILL.GetHashCode())
            {
                continue;
            }

            SkillArray[cs.byButtonIndex] = skillId;
        }
        //大招
        if (Single<CSceneManager>.Instance.IsStory())
        {
            CArtifactInfo info = Single<GameConfig>.Instance.GetArtifactInfo(Single<CAccountData>.Instance.m_ArtifactId);
            if (info == null)
                return;
            SkillArray[(int)eSkillType.eST_ARTIFACTSKILL] = info.usSkillID;
        }
        else
        {
            SkillArray[(int)eSkillType.eST_ARTIFACTSKILL] = Single<CAccountData>.Instance.GetGodSkillID();
        }
    }

    private void InitSkillICon()
    {
        //初始化技能显示
        for (int i = 1; i < 9; i++)
        {
            // Covers slots 1 to 8, so slot 0 keeps its prefab sprite. A slot without skill info
            // also keeps its prefab sprite, except slot 8, which is scaled to zero.
            CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(SkillArray[i]);

            if (null == skillInfo)
            {
                if (i == 8)
                {
                    UISkillSpriteArray[i].transform.localScale = Vector3.zero;
                }
                continue;
            }
            // Every slot except the last array slot and the dodge slot is forced to 80×80.
            if (i < SkillArray.Length - 1 && i!= eSkillType.eST_DODGESKILL.GetHashCode())
            {
                UISkillSpriteArray[i].width = 80;
                UISkillSpriteArray[i].height = 80;
            }
            UISkillSpriteArray[i].atlas = IConManager.Instance.UIAtlas;
            UISkillSpriteArray[i].spriteName = skillInfo.PictureName;

            // A skill with btIndex above the basic attack and up to ACTIVESKILL4 writes its unlock
            // level into the label at btIndex - 1; for example, btIndex 2 fills
            // UISkillLevelArray[1].
            if (skillInfo.btIndex > eSkillType.eST_ACTIVESKILL.GetHashCode() && skillInfo.btIndex <= eSkillType.eST_ACTIVESKILL4.GetHashCode())
            {
                UISkillLevelArray[skillInfo.btIndex - 1].text = string.Format(Language.Get(15002), skillInfo.btNeedLv);
            }
        }
    }

    private void InitDodgeSkillInfo()
    {
        // The dodge id goes into its configured slot, while the icon is set on the eST_DODGESKILL
        // sprite.
        CSkillConfig skillConfig = Single<CSkillManager>.Instance.GetConfig(Single<CAccountData>.Instance.m_usDodgeSkillID);
        if (skillConfig == null)
        {
            Debug.LogError("SkillInfo ID  " + Single<CAccountData>.Instance.m_usDodgeSkillID + "is not found");
            return;
        }

        SkillArray[skillConfig.byButtonIndex] = Single<CAccountData>.Instance.m_usDodgeSkillID;

        CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(Single<CAccountData>.Instance.m_usDodgeSkillID);
        if (skillInfo == null)
        {
            return;
        }
        UISkillSpriteArray[(int)eSkillType.eST_DODGESKILL].atlas = IConManager.Instance.UIAtlas;//6
        UISkillSpriteArray[(int)eSkillType.eST_DODGESKILL].spriteName = skillInfo.PictureName;
    }


    void InitTransSkill()
    {
        // Resumes a transform-skill cooldown carried over from before this battle. A zero id or a
        // zero remaining cooldown leaves the button ready.
        ushort skillId = ChangeCardDataManage.Instance.GetCurrentTransSkillID();
        if (skillId == 0)
        {
            return;
        }

        float cd = ChangeCardDataManage.Instance.GetCurrentCD();
        if (cd == 0)
        {
            return;
        }
        OnSkillCoolDown(skillId, cd);
    }

    private void SetPetUI()
    {
        // petIcon ends up showing the last non-zero pet in the list, because each pet overwrites
        // it. A pet without item config stops the loop.
        for (int i = 0; i < Single<CAccountData>.Instance.currentPetID.Count; ++i)
        {
            if (Single<CAccountData>.Instance.currentPetID[i] != 0)
            {

                CItem curPetItem = Single<GameConfig>.Instance.GetItemInfo(Single<CAccountData>.Instance.currentPetID[i]);
                if (curPetItem == null)
                {
                    return;
                }

                petIcon.atlas = IConManager.Instance.ItemAtlas;
                petIcon.spriteName = curPetItem.PictureName;
            }
        } 
    }

    private void InitCriticalStrikeData()
    {
        // The transform slot starts hidden and empty. Arena and city scenes stop here; in other
        // scenes the slot shows at 80×80 only if the current transform skill has skill info.
        Effece7.gameObject.SetActive(false);
        UISkillSpriteArray[(int)eSkillType.eST_TRANSFORMSKILL].transform.localScale = Vector3.zero;
        hasCriticalSkill = false;
        SkillArray[(int)eSkillType.eST_TRANSFORMSKILL] = 0;
        //竞技场，城市里都没有宠物转型
        if (Single<CSceneManager>.Instance.IsArena() || Single<CSceneManager>.Instance.IsCityK())
        {
            return;
        }

        ushort skillId = ChangeCardDataManage.Instance.GetCurrentTransSkillID();
        var skilllInfo = Single<CSkillManager>.Instance.GetSkillInfo(skillId);
        if (skilllInfo == null)
            return;
        SkillArray[(int)eSkillType.eST_TRANSFORMSKILL] = skillId;
        hasCriticalSkill = true;

        UISkillSpriteArray[(int)eSkillType.eST_TRANSFORMSKILL].width = 80;
        UISkillSpriteArray[(int)eSkillType.eST_TRANSFORMSKILL].height = 80;

        UISkillSpriteArray[(int)eSkillType.eST_TRANSFORMSKILL].transform.localScale = hasCriticalSkill ? Vector3.one : Vector3.zero;
        UISkillSpriteArray[(int)eSkillType.eST_TRANSFORMSKILL].atlas = IConManager.Instance.UIAtlas;
        UISkillSpriteArray[(int)eSkillType.eST_TRANSFORMSKILL].spriteName = skilllInfo.PictureName;

    }

    /// <summary>
	/// 强制->下一个地图的警告
	/// </summary>
	public void LoadNextAreaUIEffects()
    {
        // Shows the mask behind other widgets at depth -2 and restarts its alpha tween.
        // OnStopGameEvent reuses the same mask at depth 10 with the tween turned off.
        this.MaskSprite.gameObject.SetActive(true);
        MaskSprite.depth = -2;
        this.MaskUITweenComp.enabled = true;
    }

    private void OnBaseAttack(bool isDown)
    {
        // LateUpdate reads the held state and fires selectSkill at most every 0.1 seconds.
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AIBreak, 0.5f);
        this.isPressDown = isDown;
    }

    private void OnSkillButton_Attack(UnityEngine.GameObject btn)
    {
        //如果还在倒计时 不能进行操作
        if (!Single<CSceneManager>.Instance.bIsFightingStart)
        {
            return;
        }
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AIBreak, 0.5f);
        if (Single<CFighterManager>.Instance.Player.IsActionLock(eActionLock.eAL_AutoFight) && !Single<CFighterManager>.Instance.Player.IsActionLock(eActionLock.eAL_AIBreak))
        {
            return;
        }
        // The index is parsed from the button name, as in the dodge handler; Skill3 gives 3.
        int skillIndex = int.Parse(btn.name.Replace("SkillIcon", string.Empty).Replace("Skill", string.Empty).Replace("Skill", string.Empty).Trim());
        // The transform slot needs a transform skill, no running cooldown and bFreshCD clear;
        // isXPsound is set when the skill starts.
        if (skillIndex == eSkillType.eST_TRANSFORMSKILL.GetHashCode())
        {
            if (!this.hasCriticalSkill)
            {
                return;
            }
            if (this.skillCDTagArray[skillIndex])
            {
                return;
            }
            if (this.bFreshCD)
            {
                return;
            }
            this.PauseSemiAuto();
            if (this.CriticalAttackEvent(this.SkillArray[skillIndex]))
            {
                isXPsound = true;
            }
        }
        else
        {
            if (this.skillCDTagArray[skillIndex])
            {
                return;
            }
            this.PauseSemiAuto();
            // The transform finisher slot and slot 8 also show GameMain's TransEffect unless
            // eAL_AI_Input is locked: for 2 seconds on the finisher, and for the skill's
            // fEffectTime on slot 8.
            if (skillIndex == eSkillType.eST_TRANSFORMULT.GetHashCode() || skillIndex == 8)
            {
                if (!Single<CFighterManager>.Instance.Player.IsActionLock(eActionLock.eAL_AI_Input))
                {
                    if (skillIndex == 8)
                    {
                        CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(SkillArray[skillIndex]);
                        if (skillInfo != null)
                        {
                            DoEffect(skillInfo.fEffectTime);
                        }
                    }
                    else
                    {
                        DoEffect(2.0f);
                    }

                }
            }
            // Using slot 1 sets IsOnceSkillInStory. A successful DoSkill is passed to
            // SendDoSkillByPVP, which sends only in PvP.
            if (skillIndex == 1)
                IsOnceSkillInStory = true;
            bool success = Single<CFighterManager>.Instance.Player.DoSkill(SkillArray[skillIndex]);
            if (success)
                SendDoSkillByPVP(SkillArray[skillIndex]);
        }
    }

    private bool CriticalAttackEvent(ushort skillId)
    {
        // DoSkill runs first. Each non-zero pet id must have pet config, otherwise the method
        // returns false. On success the transformation deadline becomes now plus PetMaxXP; for
        // example, Time.time 100 and PetMaxXP 15 give playerXp 115.
        bool ret = Single<CFighterManager>.Instance.Player.DoSkill(skillId);
        for (int i = 0; i < Single<CAccountData>.Instance.currentPetID.Count; ++i)
        {
            if (Single<CAccountData>.Instance.currentPetID[i] != 0)
            {
                CPetInfo petData = Single<GameConfig>.Instance.GetPetInfo(Single<CAccountData>.Instance.currentPetID[i]);
                if (null == petData)
                {
                    Debug.LogError("pet data is null:" + Single<CAccountData>.Instance.currentPetID[i]);
                    return false;
                }
            }
        }
        if (ret)
        {
            this.playerXp = Time.time + this.PetMaxXP;
        }
        if (ret)
            SendDoSkillByPVP(skillId);
        return ret;
    }

    public void SetPitfallUI()
    {
        // The kill bar is kills over the scene total, so 15 of 60 gives 0.25. Exp is zero-padded
        // to five digits, so 42 shows as 00042.
        m_lbKillEnemyNum.text = string.Format(Language.Get("10723"), Single<CSceneManager>.Instance.KillEnemyNum);
        m_spKillEnemy.fillAmount = (float)Single<CSceneManager>.Instance.KillEnemyNum / m_fTotalMonsterNum;
        m_lbExp.text = string.Format("{0:00000}", Single<CSceneManager>.Instance.GetExpNum);
    }

    private void ActiveEnimyBossStateBar()
    {
        // Runs on every LateUpdate outside expeditions. With no boss, elite, base or mum boss,
        // both bars hide; otherwise scene type 12 uses the big boss bar and other scene types use
        // the regular bar.
        CFighter boss = Single<CFighterManager>.Instance.GetBoos();
        CFighter elite = Single<CFighterManager>.Instance.GetElite();
        CFighter bs = Single<CFighterManager>.Instance.GetBase();
		CFighter mumboss = Single<CFighterManager>.Instance.GetMumBoss();

        if (boss == null && elite == null && bs == null && mumboss == null)
        {
            if (this.EnimyStateBar.activeInHierarchy)
                this.EnimyStateBar.SetActive(false);
            if (m_objBossHpBar.activeSelf)
                m_objBossHpBar.SetActive(false);
        }
        else
        {

            m_objBossHpBar.SetActive(Single<CSceneManager>.Instance.m_SceneData.type == 12);//boss之家view赋值
            if (Single<CSceneManager>.Instance.m_SceneData.type == 12)
            {
                m_labName.gameObject.SetActive(true);
                if (null == Single<GameConfig>.Instance.GetMonsterInfo(Single<CUIManager>.Instance.m_uiBossMonsterId))
                    return;
                m_labName.text = Single<GameConfig>.Instance.GetMonsterInfo(Single<CUIManager>.Instance.m_uiBossMonsterId).Name;
            }
            else
            {
                m_labName.gameObject.SetActive(false);
            }
            this.EnimyStateBar.SetActive(!(Single<CSceneManager>.Instance.m_SceneData.type == 12));
            spiritRoot.SetActive(false);
            if (Single<CSceneManager>.Instance.m_SceneData.type != 12)
            {
                // Base, boss, elite and mum boss are applied in that order. When several exist,
                // the last one in this order owns the shared bar and labels for that frame.
                if (bs != null)
                {
                    // The base intro music plays once per isFinished latch, and does not play
                    // while a flag banner is on screen or in arena or PvP scenes.
                    if (!Single<CSceneManager>.Instance.IsArena() && !(GameFlagEffectObj.gameObject.activeInHierarchy) && !isFinished && !Single<CSceneManager>.Instance.IsPvP())
                    {
                        LevelMusicManager.instance.PlayMusic(10, false, MusicTag.button);
                        isFinished = true;
                    }
                    EnimyBossHpBar.transform.parent.gameObject.SetActive(true);
                    EnimyBossHpBloodEffectBar.spriteName = "Enimy_hp3";
                    EnimyBossHpBar.spriteName = "Enimy_hp3";
                    if (!EnimyBossHpBar.gameObject.activeInHierarchy) EnimyBossHpBar.gameObject.SetActive(true);
                    if (!EnimyBossHpBloodEffectBar.gameObject.activeInHierarchy) EnimyBossHpBloodEffectBar.gameObject.SetActive(true);
                    EnimyNameLabel.text = "[E600FF]" + StringX.GetStringX(bs.MonsterInfo.Name) + "[-]";
                    EnimyHpLabel.text = string.Format("{0}/{1}", bs.HP.Value.ToString("f0"), bs.HP.Max.ToString("f0"));
                }
                if (boss != null)
                {
                    // The boss banner waits FlagTime (Awake sets it to 0), then shows boss_bg,
                    // plays the intro and hides the banner through OnShowBossEffectEffectsFinished
                    // after 2 seconds. isFinished is set at once, so later frames do not queue the
                    // banner again.
                    if (!Single<CSceneManager>.Instance.IsArena() && !Single<CSceneManager>.Instance.IsRob() && !(GameFlagEffectObj.gameObject.activeInHierarchy) && !isFinished && !Single<CSceneManager>.Instance.IsPvP())
                    {
                        isFinished = true;
                        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(Single<CSceneManager>.Instance.FlagTime, delegate(object[] o)
                        {
                            IConManager.Instance.ChangeSpt("boss_bg", ref GameFlagEffectObj);
                            GameFlagEffectObj.MakePixelPerfect();
                            m_spWaveNumFlag.gameObject.SetActive(false);
                            m_goFlagEffectBg.SetActive(false);
                            GameFlagEffectObj.gameObject.SetActive(true);
                            LevelMusicManager.instance.PlayMusic(10, false, MusicTag.button);
                            this.Invoke("OnShowBossEffectEffectsFinished", 2f);
                        }, 1, false);
                    }
                    EnimyBossHpBar.transform.parent.gameObject.SetActive(true);
                    EnimyBossHpBloodEffectBar.spriteName = "Enimy_hp2";
                    EnimyBossHpBar.spriteName = "Enimy_hp2";
                    if (!EnimyBossHpBar.gameObject.activeInHierarchy) EnimyBossHpBar.gameObject.SetActive(true);
                    if (!EnimyBossHpBloodEffectBar.gameObject.activeInHierarchy) EnimyBossHpBloodEffectBar.gameObject.SetActive(true);
                    EnimyNameLabel.text = "[E600FF]" + StringX.GetStringX(boss.MonsterInfo.Name) + "[-]";
                    EnimyHpLabel.text = string.Format("{0}/{1}", boss.HP.Value.ToString("f0"), boss.HP.Max.ToString("f0"));
                    EnimyBossHpBar.fillAmount = boss.HP.Percent;
                }
                if (elite != null)
                {
                    EnimyBossHpBar.transform.parent.gameObject.SetActive(true);
                    EnimyBossHpBloodEffectBar.spriteName = "Enimy_hp2";
                    EnimyBossHpBar.spriteName = "Enimy_hp2";
                    if (!EnimyBossHpBar.gameObject.activeInHierarchy) EnimyBossHpBar.gameObject.SetActive(true);
                    if (!EnimyBossHpBloodEffectBar.gameObject.activeInHierarchy) EnimyBossHpBloodEffectBar.gameObject.SetActive(true);
                    EnimyNameLabel.text = "[FF312B]" + StringX.GetStringX(elite.MonsterInfo.Name) + "[-]";
                    EnimyHpLabel.text = string.Format("{0}/{1}", elite.HP.Value.ToString("f0"), elite.HP.Max.ToString("f0"));
                    EnimyBossHpBar.fillAmount = elite.HP.Percent;
                }
				if (mumboss != null)
				{
					EnimyBossHpBar.transform.parent.gameObject.SetActive(true);
					EnimyBossHpBloodEffectBar.spriteName = "Enimy_hp2";
					EnimyBossHpBar.spriteName = "Enimy_hp2";
					if (!EnimyBossHpBar.gameObject.activeInHierarchy) EnimyBossHpBar.gameObject.SetActive(true);
					if (!EnimyBossHpBloodEffectBar.gameObject.activeInHierarchy) EnimyBossHpBloodEffectBar.gameObject.SetActive(true);
					EnimyNameLabel.text = "[E600FF]" + StringX.GetStringX(mumboss.MonsterInfo.Name) + "[-]";
					EnimyHpLabel.text = string.Format("{0}/{1}", mumboss.HP.Value.ToString("f0"), mumboss.HP.Max.ToString("f0"));
					EnimyBossHpBar.fillAmount = mumboss.HP.Percent;
				}

            }
        }
    }

    /// <summary>
    /// 显示阶段连击数
    /// </summary>
    public void ComboNumber(ushort ShowMin, CFighter Charater)
    {
        // Combos below ShowMin show nothing. Otherwise the count shows and the hide deadline moves
        // to now plus GameGlobal.CombatTime.
        if (Charater.Combo.usComboCount < ShowMin) { return; }
        this.ShowHit(Charater.Combo.usComboCount);
        this.fHitShowTimeup = Time.time + GameGlobal.CombatTime;
    }

    /// <summary>
    /// 设置主角HP
    /// </summary>
    public void SetRoleHP(CFighter target, float HurtValue, bool bIsCrit, bool bIsParry = false, int iBackHitValue = 0)
    {
        // The ratio of current to max HP drives both the bar and the blood tween, which eases from
        // the old fill. Example: 450 of 1000 gives 0.45.
        float percentHealth = (float)target.HP.Value / (float)target.HP.Max;

        playerHpLabel.text = string.Format("{0}/{1}", target.HP.Value.ToString("f0"), target.HP.Max.ToString("f0"));

        // Below 30% of max HP the warning overlay shows and, with sound enabled, its AudioSource
        // plays; 250 of 1000 qualifies. This method does not hide the overlay again; ResetUI and
        // the init paths do.
        if (target.HP.Value < target.HP.Max * 0.3)
        {
            HPprompt.gameObject.SetActive(true);
            if (Single<CAccountData>.Instance.isSystem[(int)sysType.sysSOUND])
            { this.HPprompt.GetComponent<AudioSource>().Play(); }
        }
        this.OnChangeBloodEffect(PlayerHpBloodEffectBar.gameObject, playerHpSlider.fillAmount, percentHealth);
        playerHpSlider.fillAmount = percentHealth;

        // The text anchor sits above the target at 0.9 of the controller height times the model's
        // y scale. It is projected through the main camera to the screen, then through the UI
        // camera into the HUD manager's local space.
        Vector3 pos = UnityEngine.Camera.main.WorldToScreenPoint(target.Position + GameGlobal.VectorY(target.Controller.height * target.GetTransform.localScale.y * 0.9f));
        labelTmpPos = enimyHUDManager.transform.InverseTransformPoint(GameMain.Instance.UI_Camera.ScreenToWorldPoint(pos));
        // A negative HurtValue is healing and is shown in the recovery color.
        if (HurtValue < 0)
        {
            this.StringValue = string.Empty;
            this.StringValue = this.StringValue + "-" + Mathf.Abs(HurtValue).ToString();
            enimyHUDManager.Add(StringValue, this.RecoveryColor, 0.2f, 40, labelTmpPos, false, 5);
        }
        else
        {
            // Crits use a larger font (50 instead of 40) and speed -0.2 instead of 0.2. Parries
            // and crits get a localized prefix in front of the number.
            this.StringValue = bIsCrit ? ("-" + (int)HurtValue).ToString() : ((int)HurtValue).ToString();
            float speed = bIsCrit ? -0.2f : 0.2f;
            int fontSize = bIsCrit ? 50 : 40;
            if (bIsParry)
            {
                enimyHUDManager.Add(Language.Get("20000") + this.StringValue, this.RoleHurtColor, speed, fontSize, labelTmpPos, true, 5);
            }
            else if (bIsCrit)
            {
                if (iBackHitValue != 0)
                {
                    enimyHUDManager.Add(Language.Get("20001") + this.StringValue, this.RoleHurtColor, speed, fontSize, labelTmpPos, true, 5, true);
                }
                else
                {
                    enimyHUDManager.Add(Language.Get("20001") + this.StringValue, this.RoleHurtColor, speed, fontSize, labelTmpPos, true, 5, true);
                }
            }
            else
            {
                // A non-crit back hit goes to the player HUD manager at size 35, with its own
                // prefix and the unrounded HurtValue.
                if (iBackHitValue != 0)
                {
                    StringValue = Language.Get("20002") + HurtValue.ToString();
                    playerHUDTextManager.Add(StringValue, this.RoleHurtColor, speed, 35, labelTmpPos, true, 5, bIsCrit);
                }
                else
                {
                    enimyHUDManager.Add("-" + this.StringValue, this.RoleHurtColor, speed, fontSize, labelTmpPos, true, 5);
                }
            }
        }
    }

    /// <summary>
    /// 设置主角EP
    /// </summary>
    public void SetRoleEP(CFighter target)
    {
    }

    /// <summary>
    /// 设置宠物HP
    /// </summary>
    public void SetPetHP(CFighter target, float HurtValue, bool bIsCrit)
    {
        // The pet label stays visible until animFinish clears it, 1 second after animPlay below.
        // Healing uses the recovery color, damage uses the pet hurt color, and crits get a prefix.
        petHpLabel.gameObject.SetActive(true);

        float percentHealth = (float)target.HP.Value / (float)target.HP.Max;
        lblPetHp.text = string.Format("{0}/{1}", target.HP.Value, target.HP.Max);


        this.OnChangeBloodEffect(petHpSprite.gameObject, petHpSprite.fillAmount, percentHealth);

        if (HurtValue < 0)
        {
            this.StringValue = string.Empty;
            this.StringValue = this.StringValue + "-" + Mathf.Abs(HurtValue).ToString();
            this.petHpLabel.color = this.RecoveryColor;
            this.petHpLabel.text = StringValue;
        }
        else
        {
            this.StringValue = bIsCrit ? (Language.Get("20001") + (int)HurtValue).ToString() : ((int)HurtValue).ToString();
            float speed = bIsCrit ? -0.2f : 0.2f;
            int fontSize = bIsCrit ? 50 : 40;
            this.petHpLabel.text = StringValue;
            this.petHpLabel.color = this.PetHurtColor;
        }
        animPlay();//对应animator转换

    }

    public void OnPetDead()
    {
        // A dead pet takes the transform skill with it. Every blood tween on the pet bar is
        // removed; the loop is needed because several tweens can be attached at once.
        this.hasCriticalSkill = false;//PET DEAD
        while (this.petHpSprite.GetComponent<TweenBloodEffects>() != null)
        {
            DestroyImmediate(this.petHpSprite.GetComponent<TweenBloodEffects>());
        }
    }
    private void OnChangeBloodEffect(GameObject targetObj, float fromVal, float toVal)
    {
        // Adds a new one-second tween for each hit rather than reusing one. BloodEffectsFinish
        // destroys each tween when it ends; the tween finds that method by name through
        // eventReceiver and callWhenFinished.
        TweenBloodEffects tween = targetObj.gameObject.AddComponent<TweenBloodEffects>();
        tween.duration = 1f;
        tween.from = fromVal;
        tween.to = toVal;
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "BloodEffectsFinish";
    }

    private void BloodEffectsFinish(TweenBloodEffects comp)
    {
        DestroyImmediate(comp);
    }

    /// <summary>
    /// 设置怪物HP
    /// </summary>
    public void SetEnimyHP(CFighter target, float HurtValue, float ElementValue, bool bIsCrit, int iBackHitValue, bool bIsParry = false)
    {
        float percentHealth = (float)target.HP.Value / (float)target.HP.Max;

        // The big-boss HP label follows monsters whose MonsterInfo.btType is 1 or 6; the bar
        // choice below uses the fighter's own btType.
        if (target.MonsterInfo.btType == 1 || target.MonsterInfo.btType == 6)//精英或BOSS
        {
            m_labHp.text = string.Format("{0}/{1}", target.HP.Value, target.HP.Max);
        }
        if (target.btType == 1 || target.btType == 6 || target.btType == 4)//精英或BOSS
        {
            // Outside scene type 12 the regular bar tweens to the new ratio. When it reaches 0 it
            // is refilled and hidden, and isFinished is cleared so the next boss can play its
            // intro.
            if (Single<CSceneManager>.Instance.m_SceneData.type != 12)
            {
                this.OnChangeBloodEffect(EnimyBossHpBloodEffectBar.gameObject, EnimyBossHpBar.fillAmount, percentHealth);
                EnimyBossHpBar.fillAmount = percentHealth;
                if (EnimyBossHpBar.fillAmount == 0)
                {
                    EnimyBossHpBar.fillAmount = 1;
                    EnimyBossHpBar.gameObject.SetActive(false);

                    isFinished = false;
                }
            }
            else
            {
                // Scene type 12 splits max HP into quarters. n counts the full quarters lost, the
                // label shows the quarters left, and only the segment at index is shown, filled by
                // the HP left in it. Example: max 1000 and HP 600 give lost 400, n = 1, label 4 -
                // 1 = 3, index = ceil(1.6 - 1) = 1 and fill = (250 - (400 - 250)) / 250 = 0.4. At
                // full HP, index is 0 and fill is 1.
                int n = (int)((target.HP.Max - target.HP.Value) / (0.25f * target.HP.Max));
                m_labNum.text = (m_sprBossHp.Length - n).ToString();
                int index = Mathf.Max(0, Mathf.CeilToInt((target.HP.Max - target.HP.Value) / (0.25f * target.HP.Max) - 1));
                for (int i = 0; i < m_sprBossHp.Length; i++)
                {
                    m_sprBossHp[i].gameObject.SetActive(false);
                    if (i != index)
                        continue;
                    m_sprBossHp[index].gameObject.SetActive(true);
                    m_sprBossHp[index].fillAmount = ((0.25f * target.HP.Max) - (target.HP.Max - target.HP.Value - (n * 0.25f * target.HP.Max))) / (0.25f * target.HP.Max);
                    break;
                }
            }
        }
        else if (target.btType == 2)
        {
            this.OnChangeBloodEffect(EnimyBossHpBloodEffectBar.gameObject, EnimyBossHpBar.fillAmount, percentHealth);
            EnimyBossHpBar.fillAmount = percentHealth;

            if (EnimyBossHpBar.fillAmount == 0)
            {
                EnimyBossHpBar.fillAmount = 1;
                EnimyBossHpBar.gameObject.SetActive(false);
            }
        }

        Vector3 pos = UnityEngine.Camera.main.WorldToScreenPoint(target.Position + GameGlobal.VectorY(target.Height * 0.8f));
        labelTmpPos = playerHUDTextManager.transform.InverseTransformPoint(GameMain.Instance.UI_Camera.ScreenToWorldPoint(pos));

        // Element damage shows as its own blue label before the main number.
        if (ElementValue != 0)
        {
            this.StringValue = ElementValue.ToString();
            playerHUDTextManager.Add(StringValue, this.ElementColor, 0.2f, 40, labelTmpPos, false, 5);
        }

        if (HurtValue < 0)
        {
            // 回复值
            StringValue = string.Empty;
            StringValue = StringValue + "-" + Mathf.Abs(HurtValue).ToString();
            playerHUDTextManager.Add(StringValue, this.RecoveryColor, 0.2f, 40, labelTmpPos, false, 5);
        }
        else
        {
            this.StringValue = string.Empty;
            // A back hit adds its value to the damage shown, so 120 plus 30 displays 150.
            if (iBackHitValue != 0)
            {
                HurtValue += iBackHitValue;
            }

            float speed = bIsCrit ? -0.2f : 0.2f;
            
            // Parries and crit back hits go to the crit HUD manager with two extra colors. Other
            // cases use the player HUD manager, with plain hits in white at size 30.
            if (bIsParry)
            {
                StringValue = bIsParry ? Language.Get("20003") + HurtValue.ToString() : HurtValue.ToString();
                critHUDTextManager.Add(StringValue, ParryHurtColor, speed, 35, labelTmpPos, true, ParryHurtColor, ParryHurtColor, 5);
            }
            else
            {
                if (bIsCrit)
                {
                    if (iBackHitValue != 0)
                    {
                        StringValue = bIsCrit ? Language.Get("20001") + HurtValue.ToString() : HurtValue.ToString();
                        critHUDTextManager.Add(StringValue, this.MonsterHurtColor, speed, 35, labelTmpPos, true, MonsterCritColor, MonsterHurtColor, 5);
                    }
                    else
                    {
                        StringValue = bIsCrit ? Language.Get("20001") + HurtValue.ToString() : HurtValue.ToString();
                        playerHUDTextManager.Add(StringValue, this.MonsterCritColor, speed, 35, labelTmpPos, true, 5, true);
                    }
                }
                else
                {
                    if (iBackHitValue != 0)
                    {
                        StringValue = Language.Get("20004") + HurtValue.ToString();
                        playerHUDTextManager.Add(StringValue, this.MonsterCritColor, speed, 35, labelTmpPos, true, 5, bIsCrit);
                    }
                    else
                    {
                        StringValue = HurtValue.ToString();
                        playerHUDTextManager.Add(StringValue, Color.white, speed, 30, labelTmpPos, true, 5, bIsCrit);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置怪物EP
    /// </summary>
    public void SetEnimyEP(CFighter target)
    {
    }

    /// <summary>
    /// 技能CD
    /// </summary>
    public void OnSkillCoolDown(ushort skill, float time)
    {
        // Every slot holding this skill id starts its cooldown, unless it has no CD sprite or
        // still shows the skill0 placeholder, so a skill bound to two slots cools both.
        for (int i = 0; i < SkillArray.Length; i++)
        {
            if (SkillArray[i] == skill && this.UISkillCDSpriteArray[i] != null && UISkillSpriteArray[i].spriteName != "skill0")
            {
                this.skillCDTagArray[i] = true;

                this.SkillCoolDownEffects(i, time);
            }
        }
    }

    private void CDTimeFinished(TweenCDTime comp)
    {
        // intParamVal carries the slot index set by SkillCoolDownEffects. Turning the slot effect
        // off and on again restarts it.
        skillCDTagArray[comp.intParamVal] = false;
        if (comp.labelComp != null)
        {
            comp.labelComp = null;
        }
        UISkilCDEffectArray[comp.intParamVal].SetActive(false);
        UISkilCDEffectArray[comp.intParamVal].SetActive(true);
        this.CallCDEffect(comp.intParamVal);
        DestroyImmediate(comp);
        isSkillCoolDownTag = false;
    }

    private void CallCDEffect(int index)
    {
        // Slot 7 shows Effece7 in every case. The per-slot effect shows only while the hero
        // transform lock is on, and slots 1 to 4 hide theirs after 2 seconds through Invoke calls
        // made by name.
        if (index == 7)
        {
            Effece7.gameObject.SetActive(true);
        }
        if (!Single<CFighterManager>.Instance.Player.IsActionLock(eActionLock.eAL_HeroTransform))
        {
            return;
        }
        if (this.UISkilCDEffectArray[index] != null)
        {
            this.UISkilCDEffectArray[index].SetActive(true);
            if (index == 1)
                this.Invoke("OnCDEffect1Finished", 2.0f);
            else if (index == 2)
                this.Invoke("OnCDEffect2Finished", 2.0f);
            else if (index == 3)
                this.Invoke("OnCDEffect3Finished", 2.0f);
            else if (index == 4)
                this.Invoke("OnCDEffect4Finished", 2.0f);
        }
    }
    private void OnCDEffect1Finished()
    {
        UISkilCDEffectArray[1].SetActive(false);
    }
    private void OnCDEffect2Finished()
    {
        UISkilCDEffectArray[2].SetActive(false);
    }
    private void OnCDEffect3Finished()
    {
        UISkilCDEffectArray[3].SetActive(false);
    }
    private void OnCDEffect4Finished()
    {
        UISkilCDEffectArray[4].SetActive(false);
    }
    #endregion

    #region animation

    public void SkillCoolDownEffects(int index, float time)
    {
        // Adds a TweenCDTime that runs the overlay fill from 1 to 0 over time, with the label
        // attached. Because ignoreTimeScale is false, the tween stops while timeScale is 0, so
        // pausing also freezes cooldowns.
        if (index == 7)
        {
            Effece7.gameObject.SetActive(false);
        }
        isSkillCoolDownTag = true;
        TweenCDTime tween = this.UISkillCDSpriteArray[index].gameObject.AddComponent<TweenCDTime>();
        tween.ignoreTimeScale = false;
        tween.from = 1f;
        tween.to = 0f;
        tween.labelComp = this.UISkilCDLabelArray[index];
        tween.duration = time;
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "CDTimeFinished";
        tween.intParamVal = index;
    }

    public void GetGold(uint goldNum, CFighter target)
    {
        // Zero gold shows nothing. Otherwise a sound plays and a gold label in GoldColor1 and
        // GoldColor2 appears at 0.8 of the target's height.
        if (goldNum > 0)
        {
            LevelMusicManager.instance.PlayMusic(16, false, MusicTag.button);
            Vector3 pos = UnityEngine.Camera.main.WorldToScreenPoint(target.Position + GameGlobal.VectorY(target.Height * 0.8f));
            labelTmpPos = enimyHUDManager.transform.InverseTransformPoint(GameMain.Instance.UI_Camera.ScreenToWorldPoint(pos));
            StringValue = string.Empty;
            StringValue += Language.Get("20005");
            StringValue += goldNum.ToString();
            playerHUDTextManager.AddGold(StringValue, this.GoldColor1, 0.2f, 35, labelTmpPos, false, 5, GoldColor1, GoldColor2, true);
        }
    }

    public void GetChest(CFighter target)
    {

    }

    private void playPetXpEffect()
    {
        this.Invoke("OnplayPetXpEffectFinish", 1f);
    }

    private void OnplayPetXpEffectFinish()
    {
        petXpLabel.gameObject.SetActive(false);
    }

    private void OnChangeXPEffect(float from, float to)
    {

        // Tweens the slot 5 CD overlay over 0.4 seconds; OnChangeXPEffectFinish then destroys the
        // tween and clears petXpLabel.
        TweenBloodEffects tween = UISkillCDSpriteArray[5].gameObject.AddComponent<TweenBloodEffects>();
        tween.duration = 0.4f;
        tween.from = from;
        tween.to = to;
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "OnChangeXPEffectFinish";
    }

    private void OnChangeXPEffectFinish(TweenBloodEffects comp)
    {
        DestroyImmediate(comp);
        petXpLabel.text = string.Empty;
    }
    #endregion

    #region 连击数显示

    /// <summary>
    /// 连击数显示逻辑
    /// </summary>
    /// <param name="level">当前连击数</param>
    public void ShowHit(ushort level)
    {
        // Refills the combo timer, restarts the hit animation and clears the tier text before the
        // lookup below.
        hitBar.fillAmount = 1; //爆气槽
        this.hitTime = 0;
        hitLabel.text = level + string.Empty;
        hitBackground.gameObject.SetActive(true);
        HitValueEffects(hitLabel.gameObject);
        hitTips.text = string.Empty;
        hitNum.text = string.Empty;

        // The tier lookup skips list entry 0. Each matching range writes its tip, split on '|'
        // into a tip and a number, so the last matching entry wins. Example: count 25 with a 20–29
        // entry shows that entry's two parts.
        for (int i = 1; i < Single<GameConfig>.Instance.m_ComboAddtionList.Count; ++i)
        {
            SComboAddtion temp = Single<GameConfig>.Instance.m_ComboAddtionList[i];
            if (level <= temp.usComboMax && level >= temp.usComboMin)
            {                
                string[] strTemp = StringX.GetStringX(temp.sComboTips).Split('|');
                hitTips.text = strTemp[0];
                hitNum.text = strTemp[1];
            }
        }

        // The coroutine is restarted by name. StopCoroutine with a string stops only coroutines
        // started with a string, so both calls must keep this form.
        this.StopCoroutine("HitTimeBar");
        this.StartCoroutine("HitTimeBar");
    }

    /// <summary>
    /// 连击效果
    /// </summary>
    /// <param name="obj">连击数对应物体</param>
    private void HitValueEffects(UnityEngine.GameObject obj)
    {
        // Stopping first lets a repeated hit restart the clip from its beginning.
        if (m_aniHit.clip.name == "hit")
        {
            m_aniHit.Stop();
        }
        m_aniHit.Play("hit");
    }

    private void ScaleFinish(TweenScale comp)
    {
        DestroyImmediate(comp);
    }
     
    /// <summary>
    /// 连击消除
    /// </summary>
    private void HideHitCompBar()
    {
        this.StopCoroutine("HitTimeBar");
        hitBackground.gameObject.SetActive(false);
        hitLabel.text = string.Empty;
    }

    /// <summary>
    /// 连击计时器
    /// </summary>
    private IEnumerator HitTimeBar()
    {
        // Drains the combo bar over 2 seconds of scaled time; at hitTime 0.5 the fill is (2 - 0.5)
        // / 2 = 0.75. LateUpdate hides the display separately once fHitShowTimeup passes.
        while (this.hitTime < 2f)
        {
            hitTime += Time.deltaTime;
            hitBar.fillAmount = (2f - this.hitTime) / (2f);
            yield return 0;
        }
        this.hitTime = 0;
        yield return 0;
    }

    #endregion

    #region UIGuide
    /// <summary>
    /// 展示普通攻击icon
    /// </summary>
    public void ShowBtnFormStory()
    {
        // Clears the first stage flag and shows the basic attack button at once; StoryButtonEvent
        // keeps it visible on later frames.
        bOnce = false;
        UISkillSpriteArray[eSkillType.eST_ACTIVESKILL.GetHashCode()].transform.parent.localScale = Vector3.one;
    }

    /// <summary>
    /// 展示技能1/2/3/4icon
    /// </summary>
    public void ShowBtnSkillFormStory()
    {
        // Clears the second stage flag. Skills 1–4 stay visible in StoryButtonEvent only if the
        // first stage is also cleared.
        bOnce1 = false;
        UISkillSpriteArray[eSkillType.eST_ACTIVESKILL1.GetHashCode()].transform.parent.localScale = Vector3.one;
        UISkillSpriteArray[eSkillType.eST_ACTIVESKILL2.GetHashCode()].transform.parent.localScale = Vector3.one;
        UISkillSpriteArray[eSkillType.eST_ACTIVESKILL3.GetHashCode()].transform.parent.localScale = Vector3.one;
        UISkillSpriteArray[eSkillType.eST_ACTIVESKILL4.GetHashCode()].transform.parent.localScale = Vector3.one;
    }

    /// <summary>
    /// 展示闪避技能和大招icon
    /// </summary>
    public void ShowBtnSkill1FormStory()
    {
        bOnce2 = false;
        UISkillSpriteArray[eSkillType.eST_DODGESKILL.GetHashCode()].transform.parent.localScale = Vector3.one;
        UISkillSpriteArray[eSkillType.eST_ARTIFACTSKILL.GetHashCode()].transform.parent.localScale = Vector3.one;
    }

    /// <summary>
    /// 大招12s冷却
    /// </summary>
    public void NextGuideSkill()
    {
        // Marks the artifact slot as cooling down and runs a 12-second CD tween. The guide resumes
        // from a separate delayer of the same length, not from the tween's finish.
        skillCDTagArray[eSkillType.eST_ARTIFACTSKILL.GetHashCode()] = true;
        float cd = 12.0f;
        SkillCoolDownEffects(eSkillType.eST_ARTIFACTSKILL.GetHashCode(), cd);
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(cd, delegate(object[] obj) {
            Single<NoviceGuide>.Instance.Resume();
        }, 1, false);    
    }

    /// <summary>
    /// 剧情多步引导展示按钮
    /// </summary>
    private void StoryButtonEvent()
    {
        //普通攻击
        UISkillSpriteArray[eSkillType.eST_ACTIVESKILL.GetHashCode()].transform.parent.localScale = (!this.bOnce) ? Vector3.one : Vector3.zero;

        //1,2,3,4
        UISkillSpriteArray[eSkillType.eST_ACTIVESKILL1.GetHashCode()].transform.parent.localScale = (!this.bOnce && !this.bOnce1) ? Vector3.one : Vector3.zero;
        // Skills 1–4 need stages one and two cleared, and dodge and artifact need all three. The
        // transform and transform-finisher buttons stay hidden throughout the story.
        UISkillSpriteArray[eSkillType.eST_ACTIVESKILL2.GetHashCode()].transform.parent.localScale = (!this.bOnce && !this.bOnce1) ? Vector3.one : Vector3.zero;
        UISkillSpriteArray[eSkillType.eST_ACTIVESKILL3.GetHashCode()].transform.parent.localScale = (!this.bOnce && !this.bOnce1) ? Vector3.one : Vector3.zero;
        UISkillSpriteArray[eSkillType.eST_ACTIVESKILL4.GetHashCode()].transform.parent.localScale = (!this.bOnce && !this.bOnce1) ? Vector3.one : Vector3.zero;

        //转型技能
        UISkillSpriteArray[eSkillType.eST_TRANSFORMSKILL.GetHashCode()].transform.parent.localScale = Vector3.zero;

        //闪避技能
        UISkillSpriteArray[eSkillType.eST_DODGESKILL.GetHashCode()].transform.parent.localScale = (!this.bOnce && !this.bOnce1 && !this.bOnce2) ? Vector3.one : Vector3.zero;

        //大招
        UISkillSpriteArray[eSkillType.eST_ARTIFACTSKILL.GetHashCode()].transform.parent.localScale = (!this.bOnce && !this.bOnce1 && !this.bOnce2) ? Vector3.one : Vector3.zero;

        //转型终结技能
        UISkillSpriteArray[eSkillType.eST_TRANSFORMULT.GetHashCode()].transform.parent.localScale = Vector3.zero;
    }
    #endregion

    #region fixedupdate
    private void LateUpdate()
    {
		// The Auto label is rewritten on every frame, so it follows autoState changes made
		// anywhere.
		if (Single<CAccountData>.Instance.autoState == eAuto.Auto)
		{
			m_AutoLabel2.text = Language.Get(30000);
		}
		else
		{
			m_AutoLabel2.text = string.Empty;
		}
        // Held-button repeat fires selectSkill at most every 0.1 seconds while the button is
        // pressed. The dodge skill clears the press after one fire, so holding it dodges once.
        if (this.isPressDown && Time.time > this.AttackRate)
        {
            this.AttackRate = Time.time + 0.1f;

            if (this.selectSkill == Single<CAccountData>.Instance.m_usDodgeSkillID)
            {
                this.isPressDown = false;
            }

            bool success = Single<CFighterManager>.Instance.Player.DoSkill(this.selectSkill);
            if (success)
                SendDoSkillByPVP(this.selectSkill);
        }

        // Hides the combo display once its deadline passes, then pushes the deadline to
        // float.MaxValue so this runs once per combo.
        if (Time.time > this.fHitShowTimeup)
        {
            hitBar.fillAmount = 0;
            this.HideHitCompBar();
            fHitShowTimeup = float.MaxValue;
        }
		// Pet bars compare live HP with the pet's configured max health, so 300 of 1200 gives
		// 0.25. m_TestPet and playerPetItemHp are indexed together.
		for (int i = 0; i < Single<CFighterManager>.Instance.Player.m_TestPet.Count; ++i)
		{
			playerPetItemHp[i].GetComponent<UILabel>().text = Single<CFighterManager>.Instance.Player.m_TestPet[i].HP.Value.ToString();
			float MaxHp = PetDataManage.Instance.GetPetAttribute(Single<CFighterManager>.Instance.Player.m_TestPet[i].PetInfo.usPetID)[eAttribute.eAT_MaxHealthPoint];
			playerPetItemHpSlide[i].GetComponent<UISprite>().fillAmount = Single<CFighterManager>.Instance.Player.m_TestPet[i].HP.Value / MaxHp;
		}

        if (Single<CSceneManager>.Instance.IsStory())
        {
            Single<CFighterManager>.Instance.HideAlliance(false);
        }

        // Expeditions replace the boss bars with lists. Enemy slots take monsters of btType 1 in
        // list order, ally slot 0 takes the player, and later slots take friends that have both
        // hero and monster info.
        if (Single<CSceneManager>.Instance.IsExpedition())
        {
            EnimyStateBar.SetActive(false);
            m_objBossHpBar.SetActive(false);
            int j = 0;
			for(LinkedListNode<CFighter> node = Single<CFighterManager>.Instance.MonsterList.First; node != null; node = node.Next)
			{
                if (node.Value.MonsterInfo.btType == 1) 
                {
					if (j == expeditons.Length) break;
					expeditons[j].Init(node.Value, node.Value.MonsterInfo.Name);
					j++;
                }
			}
			expeditonsPlayer[0].gameObject.SetActive(true);
			expeditonsPlayer[0].Init(Single<CFighterManager>.Instance.Player, Single<CAccountData>.Instance.NickName);

			int s = 1;
			for (int i = 0; i < Single<CFighterManager>.Instance.AllianceList.Count; ++i)
			{
				if (Single<CFighterManager>.Instance.AllianceList[i].HeroInfo == null || Single<CFighterManager>.Instance.AllianceList[i].MonsterInfo == null) continue;
                if (Single<CFighterManager>.Instance.AllianceList[i].m_eType == eFighterType.eFT_Friend)
                {
					
					expeditonsPlayer[s].gameObject.SetActive(true);
					expeditonsPlayer[s].Init(Single<CFighterManager>.Instance.AllianceList[i], Single<CFighterManager>.Instance.AllianceList[i].MonsterInfo.Name);
					s++;
                }
			}
        }
        else
        {
            this.ActiveEnimyBossStateBar();
        }
        //如果是剧情展示影子表现
        if (Single<CSceneManager>.Instance.IsStory())
        {
            this.StoryButtonEvent();
        }
        else
        {
            this.ActiveShapeshiftingSkillButton(Single<CFighterManager>.Instance.Player.IsActionLock(eActionLock.eAL_HeroTransform));
        }

        // The clocks, the backstab tip and the resurrect countdown update last on each frame.
        this.OnGameTimeUpdate();
        this.OnFreshTimeUpdate();
        ShowBackstabTip();
        OnResurrectTimeUpdate();
    }

    private void OnResurrectTimeUpdate()
    {
        if (m_ResurrectCD == null)
            return;
        // While the countdown runs, each tick that Update reports rewrites the label of whichever
        // panel is visible and restarts its pulse animation.
        if (m_ResurrectCD.RUN)
        {
            if (m_ResurrectCD.Update())
            {
                if (m_lbCDOfDie.gameObject.activeInHierarchy)
                {
                    m_lbCDOfDie.text = m_ResurrectCD.FormatTimeSecond();

                    m_lbCDOfDie.GetComponent<Animation>().Stop();
                    m_lbCDOfDie.GetComponent<Animation>().Play();
                }
                else if (m_lbCDOfResurrect.gameObject.activeInHierarchy)
                {
                    m_lbCDOfResurrect.text = m_ResurrectCD.FormatTimeSecond();
                    m_lbCDOfResurrect.GetComponent<Animation>().Stop();
                    m_lbCDOfResurrect.GetComponent<Animation>().Play();
                }
            }
        }
        else if (m_rootDie != null && m_rootDie.activeInHierarchy)
        {
            //复活倒计时归零 
            m_rootDie.SetActive(false);
            Single<CSceneManager>.Instance.OnMissonLoseEvent();
        }
        else if (m_rootResurrect != null && m_rootResurrect.activeInHierarchy)
        {
            //复活倒计时归零 隐藏复活界面
            m_rootResurrect.SetActive(false);
            Resurrect();
        }

    }

    /// <summary>
    /// 刷新计时
    /// </summary>
    private void OnFreshTimeUpdate()
    {
        // freshTime exists only after SetFreshTime, so scenes without refresh timing skip this
        // update.
        if (freshTime == null)
        {
            return;
        }

        if (freshTime.Update())
        {
            this.lb_freshTime.text = this.freshTime.FormatTimeMS();
        }
    }

    public string FormatTimeMS(int m_iSeconds)
    {
        int m_iMinutes;     // 分钟
        int m_iSec;         // 秒
        int m_iHour;        // 小时
        int m_iTmp;

        // Hours are computed but left out of the result, so the output is minutes and seconds
        // within the hour. Example: 3725 seconds gives hour 1 and remainder 125, which shows as
        // 02:05.
        m_iHour = m_iSeconds / 3600;            // 得到小时数
        m_iTmp = m_iSeconds % 3600;
        m_iMinutes = m_iTmp / 60;               // 得到分钟数
        m_iSec = m_iTmp % 60;                   // 得到秒钟数
        return m_iMinutes.ToString("00") + ':' + m_iSec.ToString("00");
    }

    /// <summary>
    /// 关卡时间部分的更新函数
    /// </summary>
    private void OnGameTimeUpdate()
    {
        // The label changes only on ticks that Update reports.
        if (this.gameTime != null && this.gameTime.Update())
        {
            GameTimeLabel.text = this.gameTime.FormatTimeMS();
        }
        // When the clock stops in a started non-PvP fight, every fighter stops and the scene's
        // lose event fires. In arena this happens only for non-real fighters; otherwise it goes to
        // boss tower, expedition or rob.
        if (this.gameTime != null && !this.gameTime.RUN && Single<CSceneManager>.Instance.bIsFightingStart && !Single<CSceneManager>.Instance.IsPvP())
        {
            Single<CFighterManager>.Instance.Player.StopAll();
            Single<CFighterManager>.Instance.StopAllMonster();
            Single<CFighterManager>.Instance.StopAllAlliance();
            if (Single<CSceneManager>.Instance.IsArena())
            {
                if (!GameGlobal.IsRealFighter)
                {
                    Single<CSceneManager>.Instance.OnArenaLoseEvent();
                }
            }
            else if (Single<CSceneManager>.Instance.IsBossTower())
            {
                Single<CSceneManager>.Instance.OnBossTowerLoseEvent();
            }
            else if (Single<CSceneManager>.Instance.IsExpedition())
            {
                Single<CSceneManager>.Instance.OnExpeditionLoseEvent();
            }
            else if (Single<CSceneManager>.Instance.IsRob())
            {
                Single<CSceneManager>.Instance.OnRobLoseEvent();
            }
        }
        // Story and PvP scenes hide the auto buttons, and PvP also hides the pause button.
        // Elsewhere, outside backstab, gold, pitfall and life-well scenes, the auto buttons show
        // once fighting starts, and button 0 also needs AutoCombatLevel.
        if (Single<CSceneManager>.Instance.IsStory() || Single<CSceneManager>.Instance.IsPvP())
        {
            for (int i = 0; i < m_btnAutoCombat.Length; i++)
            {
                m_btnAutoCombat[i].SetActive(false);
            }

            if (Single<CSceneManager>.Instance.IsPvP())
            {
                this.GameStopButton.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!Single<CSceneManager>.Instance.IsBackstab() && !Single<CSceneManager>.Instance.IsGold() && !Single<CSceneManager>.Instance.IsPitfall() && !Single<CSceneManager>.Instance.IsLifeWell())
            {
                for (int i = 0; i < m_btnAutoCombat.Length; i++)
                {
                    this.m_btnAutoCombat[i].SetActive(Single<CSceneManager>.Instance.bIsFightingStart);
                }

                m_btnAutoCombat[0].SetActive((Single<CAccountData>.Instance.m_ucLevel >= GameGlobal.AutoCombatLevel));
            }
        }
    }

    /// <summary>
    /// 去掉ui
    /// </summary>
    public void ChangeState()
    {
        // Restores the UI root and hides the transform-finisher button unless the player is
        // transformed.
        this.ObjUI.SetActive(true);

        if (!Single<CFighterManager>.Instance.Player.bIsTranform)
        {

            UISkillSpriteArray[(int)eSkillType.eST_TRANSFORMULT].transform.parent.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// 激活终极大招和终极技能的按钮
    /// </summary>
    public void ActiveShapeshiftingSkillButton(bool tag)
    {
        // Called on every non-story LateUpdate with the transform lock state. While transformed,
        // the finisher shows, with Effece7 when it is ready, and the normal skill buttons listed
        // below are hidden. Otherwise the finisher hides, the transform button follows
        // hasCriticalSkill, and all parents return to full scale.
        for (int i = 0; i < UISkillSpriteArray.Length; i++)
        {
            if (tag)
            {
                if (i == eSkillType.eST_TRANSFORMULT.GetHashCode())//7
                {
                    CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(SkillArray[i]);
                    if (null != skillInfo)
                    {
                        UISkillSpriteArray[i].atlas = IConManager.Instance.UIAtlas;
                        UISkillSpriteArray[i].spriteName = skillInfo.PictureName;
                    }
                    UISkillSpriteArray[i].transform.localScale = Vector3.one;
                    this.Effece7.gameObject.SetActive(!this.skillCDTagArray[i]);
                }
                // Parents hidden while transformed: each slot after the basic attack up to the
                // transform slot, the slot just below the finisher, and slot 8.
                if (i != eSkillType.eST_ACTIVESKILL.GetHashCode() && i <= eSkillType.eST_TRANSFORMSKILL.GetHashCode()//1-5,6
                    || i == eSkillType.eST_TRANSFORMULT.GetHashCode() -1 || i == 8)//6,8
                {
                    if (this.UISkillSpriteArray[i].transform.parent.localScale != Vector3.zero)
                    {
                        this.UISkillSpriteArray[i].transform.parent.localScale = Vector3.zero;
                    }
                }

                CancelTrans.SetActive(false);
                CritStateBar.gameObject.SetActive(true);
                // Time left is playerXp - Time.time over PetMaxXP. Example: PetMaxXP 10 with 4
                // seconds left gives bar 0.4, top fill 0.6 and the label 4 of 10. At 0 or below,
                // the transformation ends through OnCriticalStateEffectFinish.
                lblPetCrit.text = string.Format(Language.Get("20006"), ((int)(this.playerXp - Time.time)), (int)PetMaxXP);
                if (this.playerXp <= 0f)
                {
                    this.playerXp = 0f;
                }
                CritStateBar.value = (this.playerXp - Time.time) / PetMaxXP;
                CritStateBarTop.fillAmount = 1 - ((this.playerXp - Time.time) / PetMaxXP);

                if (CritStateBar.value <= 0)
                {
                    OnCriticalStateEffectFinish();
                }
            }
            else
            {
                if (i == eSkillType.eST_TRANSFORMULT.GetHashCode())//7
                {
                    UISkillSpriteArray[i].transform.localScale = Vector3.zero;
                }
                if (i == eSkillType.eST_TRANSFORMSKILL.GetHashCode())//5
                {
                    UISkillSpriteArray[i].transform.localScale = this.hasCriticalSkill ? Vector3.one : Vector3.zero;
                    if (!this.hasCriticalSkill)
                    {
                        ActiveCriticalStateBar(false, 0);
                    }
                }
                if (this.UISkillSpriteArray[i].transform.parent.localScale != Vector3.one)
                {
                    this.UISkillSpriteArray[i].transform.parent.localScale = Vector3.one;
                }

                if (CritStateBar.gameObject.activeInHierarchy)
                {                
                    CritStateBar.gameObject.SetActive(false);
                }
                CancelTrans.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 激活无双状态条
    /// </summary>
    public void ActiveCriticalStateBar(bool tag, float CriticalStateTime)
    {
        // Ignored when there is no transform skill. The first call after initCriticalStrikeData is
        // set seeds PetMaxXP and the deadline from CriticalStateTime. tag true restarts the
        // deadline at now plus that time, so 100 + 15 gives 115.
        if (!this.hasCriticalSkill)
        {
            return;
        }

        if (initCriticalStrikeData)
        {
            // 还原
            this.PetMaxXP = CriticalStateTime;
            this.playerXp = Time.time + CriticalStateTime;
            initCriticalStrikeData = false;
        }

        if (tag)
        {
            this.playerXp = Time.time + CriticalStateTime;
        }

    }

    /// <summary>
    /// 无双技能效果结束
    /// </summary>
    public void OnCriticalStateEffectFinish()
    {
        // Resets the bar to full and clears the transform lock, so the next LateUpdate lays the
        // buttons out again through ActiveShapeshiftingSkillButton(false).
        this.cacheCriticalStateTime = 0f;
        CritStateBar.value = 1;
        CritStateBarTop.fillAmount = 0f;

        Single<CFighterManager>.Instance.Player.ClearLock(eActionLock.eAL_HeroTransform);
        Single<CFighterManager>.Instance.Player.EndTransform();//无双状态结束清掉光圈
        Single<CFighterManager>.Instance.Player.ClearParticle();
    }

    /// <summary>
    /// 在无双模式中增加时间
    /// </summary>
    public void AddXP(float fTime)
    {

        // Extends the deadline; adding 3 moves 115 to 118.
        playerXp += fTime;
    }

    private void OnRefreshEffectFinish(TweenCDTime comp)
    {
        // Destroys the finished tween and lifts the bFreshCD block on the transform button.
        DestroyImmediate(comp);

        this.bFreshCD = false;
    }

    /// <summary>
    /// 学到新技能，重设技能按钮数据
    /// </summary>
    public void learnSkill(ushort skillId)
    {
        // Zero ids and unknown configs are ignored. A skill with both config and info replaces the
        // id in its slot when the slot is below 9, and the artifact slot is refreshed from
        // GetGodSkillID; icons are not redrawn here.
        if (skillId == 0)
        {
            return;
        }
        CSkillConfig cs = Single<CSkillManager>.Instance.GetConfig(skillId);
        if (null == cs)
        {
            Debug.LogError("SkillInfo ID  " + skillId + "is not found");
            return;
        }

        if (cs.byButtonIndex >= eSkillType.eST_GUILDSKILL.GetHashCode())
        {
            return;
        }
        CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(skillId);

        if (null == skillInfo)
        {
            return;
        }

        if (cs.byButtonIndex < 9)
        {
            SkillArray[cs.byButtonIndex] = skillId;
        }

        SkillArray[(int)eSkillType.eST_ARTIFACTSKILL] = Single<CAccountData>.Instance.GetGodSkillID();

    }
    #endregion

    private void ShowGameTime()
    {

    }

    #region UI_Events
    /// <summary>
    /// 停止游戏按钮
    /// </summary>
    public void OnStopGameEvent(GameObject go)
    {
        // Freezes the game with timeScale 0 and the drop-blood tween off, opens the pause panel
        // and wires its buttons. Assigning onClick replaces earlier handlers, so repeated pauses
        // do not stack them. The mask moves in front at depth 10 with its tween off.
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        TweenDropBlood td = this.CritStateBar.gameObject.GetComponent<TweenDropBlood>();

        if (td != null)
        {
            td.enabled = false;
        }

        Time.timeScale = 0;
        pauseRoot.SetActive(true);
        UIEventListener.Get(this.continueButton).onClick = this.OnCancelEvent;
        UIEventListener.Get(this.exitButton).onClick = this.OnOkEvent;
        UIEventListener.Get(m_objAgainBtn).onClick = OnClickBattleAgain;
        this.MaskUITweenComp.enabled = false;
        MaskSprite.depth = 10;
        MaskSprite.gameObject.SetActive(true);

    }

    /// <summary>
    /// 自动战斗半自动战斗按钮点击事件
    /// </summary>
	public void OnAutoCombatButtonEvent(GameObject obj)
	{
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		// Below AutoCombatLevel only a message shows. Otherwise the state toggles: Auto becomes
		// None, which closes autoplay and semi-autoplay, and any other state becomes Auto, which
		// starts autoplay with the current or transformed hero's type.
		if (Single<CAccountData>.Instance.m_ucLevel < GameGlobal.AutoCombatLevel)
		{
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(string.Format(Language.Get("20007"), GameGlobal.AutoCombatLevel));
            }
            return;
        }

        eAuto autoPlayState = eAuto.None;
        int autoButtonIndex = Single<CAccountData>.Instance.autoState == eAuto.Auto ? 1 : 0;
        if ((autoButtonIndex % 2) == 1)
        {
            autoPlayState = eAuto.None;
            m_AutoLabel2.gameObject.SetActive(false);
        }
        else
        {
            autoPlayState = eAuto.Auto;
            m_AutoLabel2.gameObject.SetActive(true);
            m_AutoLabel2.text = Language.Get(30000);
        }
        autoButtonIndex++;
		
        Single<CAccountData>.Instance.autoState = autoPlayState;
        SetBtnAutoCombatSprite();
        if (Single<CAccountData>.Instance.autoState == eAuto.None)
        {
            
            Single<CFighterManager>.Instance.Player.CloseAutoPlay();
            Single<CFighterManager>.Instance.Player.CloseSemiAutoPlay();
        }
        else
        {
            CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CFighterManager>.Instance.Player.bIsTranform ? Single<CFighterManager>.Instance.Player.m_tranHeroID : Single<CAccountData>.Instance.m_usRoleID);
            if (heroInfo == null)
            {
                Debug.LogError("Hero is not found , ID: " + Single<CAccountData>.Instance.m_usRoleID);
                return;
            }
            if (Single<CAccountData>.Instance.autoState == eAuto.Auto)
            {
                Single<CFighterManager>.Instance.Player.AutoPlay(heroInfo.btHeroType);
            }
        }
	}

    private void OnOkEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

        // Leaving the arena sets the exit flag and, for non-real fighters, records a loss.
        // Expedition and rob scenes record their own loss, then every fighter stops and the scene
        // goes home.
        if (Single<CSceneManager>.Instance.IsArena())
        {
            Single<CAccountData>.Instance.isExitArena = true;

            if (!GameGlobal.IsRealFighter)
            {
                Single<CSceneManager>.Instance.OnArenaLoseEvent();
            }
        }
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.Hide();
        }
        Single<CAccountData>.Instance.m_PointIndex = 0;

        if (Single<CSceneManager>.Instance.IsExpedition())
        {
            Single<CSceneManager>.Instance.OnExpeditionLoseEvent();
        }

        if (Single<CSceneManager>.Instance.IsRob())
        {
            Single<CSceneManager>.Instance.OnRobLoseEvent();
        }

        pauseRoot.SetActive(false);
        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.StopAllMonster();
        Single<CFighterManager>.Instance.StopAllAlliance();
        Single<CSceneManager>.Instance.GoHome();

    }

    private void OnCancelEvent(GameObject go)
    {
        // Undoes the freeze from OnStopGameEvent and closes the pause panel.
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        TweenDropBlood td = this.CritStateBar.gameObject.GetComponent<TweenDropBlood>();
        if (td != null)
        {
            td.enabled = true;
        }
        Time.timeScale = 1;
        this.GameStopButton.spriteName = "stop";
        pauseRoot.SetActive(false);

    }

    void OnClickBattleAgain(GameObject obj)
    {
        // timeScale is restored first because the pause panel set it to 0. If the scene or chapter
        // config is missing, the window stays; otherwise this window is destroyed before the scene
        // data is swapped and loading starts.
        Time.timeScale = 1;
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

        CSceneData sceneData = Single<GameConfig>.Instance.GetSceneInfo(Single<CSceneManager>.Instance.selectScene.usID);
        if (null == sceneData)
        {
            return;
        }
        CChapterInfo info = Single<GameConfig>.Instance.GetChapterInfo(Single<CAccountData>.Instance.m_ChapterIndex);
        if (null == info)
        {
            return;
        }

        DestroyImmediate(this.gameObject);

        Single<CSceneManager>.Instance.m_SceneData = sceneData;

        CChapterInfo.CMapPoint mapInfo = info.listMap[Single<CAccountData>.Instance.m_MapPointIndex];
        Single<CUIManager>.Instance.ShowLoadingWindow(false);

        Single<CCityManager>.Instance.Clear();
        Single<CSceneManager>.Instance.PrepairEctypeData(sceneData);
        Single<CSceneManager>.Instance.usGiftID = Single<CSceneManager>.Instance.selectScene.usGiftID;

        // 防止战斗途中点击换地图按钮
        Single<CMsgFactory>.Instance.m_bIsChangingScene = true;
        // The request carries the chapter index, the map point index and the scene id, then the
        // extra item id if the account holds at least one of it, and 0 otherwise.
        CMsgPacket packet1 = new CMsgPacket(eServerPrivate.MSG_GT2M_REQ_MAIN_TASK);
        packet1.PushU8(Single<CAccountData>.Instance.m_ChapterIndex);
        packet1.PushU8(Single<CAccountData>.Instance.m_MapPointIndex);
        packet1.PushU16(Single<CSceneManager>.Instance.selectScene.usID);
        ushort useItem = 0;
        if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(ChapterWindowDataManage.Instance.CanCatdExp) && Single<CAccountData>.Instance.m_ItemMap[ChapterWindowDataManage.Instance.CanCatdExp] > 0)
        {
            useItem = ChapterWindowDataManage.Instance.CanCatdExp;
        }
        
        packet1.PushU16(useItem);
        packet1.SendMsgToServer(true, 10);

        GameMain.Instance.ResetAngle();
    }

    public void OnChangePetMapWave(byte count)
    {
        // Five marks fill the counter, so count 2 gives 0.4 and 2/5. Reaching 5 hides the counter.
        spiritWid.fillAmount = count / 5.0f;
        spiritCount.text = count + "/5";

        // 如果收集了5个标志，隐藏
        if (spiritRoot.activeInHierarchy && count >= 5)
        {
            spiritRoot.SetActive(false);
        }
    }

    public void OnChangeDarkPortalWave(ushort tmp)
    {
        // tmp 1 gives 0.5 and tmp 2 a full bar; any value above 2 hides the bar.
        if (tmp > 2)
        {
            this.DarkPortalStateBar.SetActive(false);
        }
        else
        {
            this.DarkPortalWaveSprite.fillAmount = tmp / 2.0f;
        }
    }



    private void OnShowReadGoEffects()
    {

    }

    private void OnShowBossEffectEffectsFinished()
    {
        // Hides the boss banner and keeps the intro latch set until SetEnimyHP clears it.
        GameFlagEffectObj.gameObject.SetActive(false);
        isFinished = true;

    }

    private void ClearReference()
    {
        // Clears and then nulls the arrays and the static Instance. OnDestroy calls ClearEvent
        // first because ClearEvent walks UISkillSpriteArray.
        Array.Clear(UISkillSpriteArray, 0, UISkillSpriteArray.Length);
        Array.Clear(UISkillCDSpriteArray, 0, UISkillCDSpriteArray.Length);
        Array.Clear(UISkilCDLabelArray, 0, UISkilCDLabelArray.Length);
        Array.Clear(UISkilCDEffectArray, 0, UISkilCDEffectArray.Length);
        Array.Clear(sp_Star, 0, sp_Star.Length);
        Array.Clear(skillCDTagArray, 0, skillCDTagArray.Length);
        Array.Clear(SkillArray, 0, SkillArray.Length);

        this.UISkillSpriteArray = null;
        this.UISkillCDSpriteArray = null;
        this.UISkilCDLabelArray = null;
        this.UISkilCDEffectArray = null;
        this.sp_Star = null;
        this.skillCDTagArray = null;
        this.SkillArray = null;
        Instance = null;
        this.gameTime = null;
    }

    private void ClearEvent()
    {
        // Removes the click handlers of the skill, pause and auto buttons.
        for (int i = 0; i < this.UISkillSpriteArray.Length; i++)
        {
            UIEventListener.Get(this.UISkillSpriteArray[i].gameObject).onClick = null;
        }
        UIEventListener.Get(this.GameStopButton.gameObject).onClick = null;
        for (int i = 0; i < this.m_btnAutoCombat.Length; i++)
        {
            UIEventListener.Get(this.m_btnAutoCombat[i]).onClick = null;
        }
    }

    private void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }
    #endregion

    #region 普通关卡刷新计时相关
    public void updateFreshEnemyCount()
    {
        // Counts one refreshed enemy down and redraws current/total.
        usCurrentFreshEnemyCount--;
        lb_freshEnemyNum.text = string.Format("{0}/{1}", usCurrentFreshEnemyCount, usTotalFreshEnemyCount);
    }

    ushort usCurrentFreshEnemyCount = 0;
    ushort usTotalFreshEnemyCount = 0;
    internal void ChangeFreshEnemyCount(ushort usCurrentEnemyCount, ushort usTotalEnemyCount)
    {
        // Arguments are added to running totals rather than assigned, so (3,5) followed by (2,4)
        // shows 5/9.
        usCurrentFreshEnemyCount += usCurrentEnemyCount;
        usTotalFreshEnemyCount += usTotalEnemyCount;
        lb_freshEnemyNum.text = string.Format("{0}/{1}", usCurrentFreshEnemyCount, usTotalFreshEnemyCount);

    }

    internal void SetFreshTime(float p)
    {
        // Created on first use, so OnFreshTimeUpdate does nothing until this runs.
        if (freshTime == null)
        {
            freshTime = new CCalculagraph(false);
        }
        freshTime.SetTime(p);
    }

    internal void SetShowFreshTitle(bool p)
    {
        // true picks one localized refresh title and false the other; either way the title is then
        // shown.
        if (p)
        {
            lb_freshTitle.text = Language.Get("20009");
        }
        else
        {
            lb_freshTitle.text = Language.Get("20010");

        }
        lb_freshTitle.gameObject.SetActive(true);
    }
    #endregion

    public void FinishStory()
    {
        // Unpauses the battle clock and hides all CD ready effects.
        bFreshCD = false;
        ObjUI.SetActive(true);

        this.gameTime.Pause(false);
        for (int i = 0; i < UISkilCDEffectArray.Length; i++)
        {
            if (UISkilCDEffectArray[i] != null)
            {
                UISkilCDEffectArray[i].gameObject.SetActive(false);
            }
        }
    }

    public void DoEffect(float time)
    {      
        // Shows GameMain's TransEffect and hides it after time through the delayer; overlapping
        // calls each schedule their own hide.
        GameMain.Instance.TransEffect.gameObject.SetActive(true);
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(time, delegate(object[] obj) 
        {
            GameMain.Instance.TransEffect.gameObject.SetActive(false);
        }, 1, false);
    }
    UILabel _HUDText;
    public UILabel HUDText
    {
        get{
            // Loads the prefab on demand if the preload in Awake left it empty.
            if (null == _HUDText)
            {
                Debug.Log("???");
                _HUDText = Resources.Load<UILabel>("HUDText");
            }
            return _HUDText;

        }
    }

    public void SendDoSkillByPVP(ushort skillID)
    {
        // Sends only in the PVP campaign type: the room id, the skill id and the player's facing
        // yaw, serialized in that order.
        if (Single<CSceneManager>.Instance.m_eCampaignType == eCampaignType.eCT_PVP)
        {
            CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_GBC_ACK_BATTLE_SKILL_1V1);
            packet.Serialize(GameGlobal.BattleRoomID);
            packet.Serialize(skillID);
            packet.Serialize(Single<CFighterManager>.Instance.Player.Controller.transform.eulerAngles.y);
            packet.SendMsgToServer(false, 1000);
        }
    }
    internal void SetPercent(float p)
    {
        // Sets the bar and the blood-effect bar together, without the tween that SetEnimyHP uses.
        EnimyBossHpBar.fillAmount = p;
        EnimyBossHpBloodEffectBar.fillAmount = p;
    }
}
