/*
 * Shows one furnace slot row in the declare-war list. TemplateDeclareWar.Refresh calls Init with
 * the slot number, its table row and the furnace, or null when the slot is empty. Init picks which
 * parts of the row show, how the occupant's name is coloured, and which button (attack, take back,
 * change or set guard) applies, using the view type and whether the furnace's guildId matches the
 * panel's LastGuildID. Update then runs the attack or defence cooldown on the button mask and
 * blocks clicks until it ends. The button handlers send slot-level requests or open the panel's
 * member picker through TemplateDeclareWar.Instance.
 */
using UnityEngine;

public class TemplateDeclareWarItem : MonoBehaviour 
{
    #region 属性

    public UILabel lbl;  // 有占领时使用 （土豪军团占领）
    /// <summary>
    /// Slot icon, loaded in Init from the path GetTexName gives for the slot number.
    /// </summary>
    UITexture m_tex;
    public GuildInfoItem btnItem;

    private GameObject root;
    private UISprite mask;  // 遮罩
    private byte currentType;   // 策划表与服务器定义的数据是反的（currentType + 1 == server type）
    /// <summary>
    /// Character id of the furnace occupant, set only when a furnace is given. OnClickAtk reads it.
    /// </summary>
    private uint currentChaiID; // 自己占领时，不显示公会名字的文字
    public CCalculagraph CDTime;    // 锁cd时间
    /// <summary>
    /// Full cooldown length in seconds. Update divides the remaining time by it to size the mask.
    /// </summary>
    private double cd;
    #endregion

	#region 缓存控件
	private GameObject m_obj = null;
    private UILabel m_production = null;   // 城池名字
    private UILabel m_Close = null;    // 我方占领
    private UILabel m_Name = null;   // 丹炉名字
    private UILabel m_PlayerBattle = null;
    private UILabel m_PlayerName = null;
    private UILabel m_LabelLevel = null;
    private UISprite m_SpriteHas = null;
    private UISprite m_SpritePlayerIcon = null;
    #endregion

    #region Unity function
    void Awake()
    {
        // Must run before the lookups below, since they use the m_obj it sets.
        Init();
        
        m_tex = MGUtility.GetCompt<UITexture>(m_obj, "Tex");
        root = MGUtility.GetObj(m_obj, "GameObject");
        // Fill sprite inside the shared action button, used as the cooldown mask.
        mask = MGUtility.GetCompt<UISprite>(m_obj, "GuildInfoItem/Btn/Sprite");   // 攻击和守卫共用一个按钮
        lbl.text = Language.Get(1740);
    }

	void Start ()
	{
	}

	void OnEnable ()
	{
	}
    #endregion

    #region 自定义函数

    void OnDestroy()
    {
        Clear();
    }

    /// <summary>
    /// Maps slots 1 to 4 to their icon paths. Any other value logs and returns an empty path.
    /// </summary>
    private string GetTexName(byte bt)
    {
        switch (bt)
        {
            case 1:
                return "Guild/icon_ghlj_hj";
            case 2:
                return "Guild/icon_ghlj_zs";
            case 3:
                return "Guild/icon_ghlj_bw";
            case 4:
                return "Guild/icon_ghlj_jh";
            default:
                Debug.LogError("not type");
                return string.Empty;
        }
    }
    /// <summary>
    /// p1 is the slot's name key, passed through StringX for display, and p2 is the slot number
    /// starting at 1.
    /// </summary>
    internal void Init(eDeclareWar type, CMetallurgyDataInfo dataInfo, CGuildFurnace cGuildFurnace, string p1, byte p2)
    {
        if (Single<CAccountData>.Instance.m_selfGuildInfo == null)
        {
            Debug.LogError("selfGuild is none");
            return;
        }
        if (TemplateDeclareWar.Instance == null)
        {
            Debug.LogError("TemplateDeclareWar is none");
            return;
        }
        this.currentType = p2;

        m_tex.mainTexture = Resources.Load<Texture>(GetTexName(p2));

        // An empty slot shows only its closed label. An occupied one shows the details root.
        m_Close.gameObject.SetActive(cGuildFurnace == null);
        root.gameObject.SetActive(cGuildFurnace != null);
        // 默认隐藏按钮
        btnItem.gameObject.SetActive(false);
        m_Name.text = StringX.GetStringX(p1);
        if (cGuildFurnace != null)
        {
            currentChaiID = cGuildFurnace.RoleTip.uiCharID;
            // A furnace with hero id 0 has no player shown, so the player fields are blanked. In
            // the defend view it offers to take the slot back when it is not the opponent's, and
            // to set a guard when it is.
            if (cGuildFurnace.RoleTip.usHeroID == 0)
            {
                m_PlayerName.text = string.Empty;
                m_PlayerBattle.text = string.Empty;
                m_LabelLevel.text = string.Empty;
                m_SpritePlayerIcon.spriteName = string.Empty;
                if (type == eDeclareWar.defend)
                {
                    btnItem.gameObject.SetActive(true);
                    if (cGuildFurnace.guildId != TemplateDeclareWar.Instance.LastGuildID)
                    {
                        btnItem.InitData(new GuildDef_Grab(), OnClickDefGrab);
                    }
                    else
                    {
                        btnItem.InitData(new GuildDef_Set(), OnClickDefSet);
                    }
                }
            }
            else
            {
                string color = string.Empty;
                if (type == eDeclareWar.attack)
                {
                    // In the attack view a name stays plain only for the player's own guild when
                    // that guild is not the opponent. Every other occupant gets the NGUI colour
                    // prefix. For example, with own guild 7 and opponent 9, a furnace of guild 7
                    // is plain and one of guild 9 is red.
                    color = (cGuildFurnace.guildId != TemplateDeclareWar.Instance.LastGuildID
                            && cGuildFurnace.guildId == Single<CAccountData>.Instance.m_selfGuildInfo.uiGuildID)
                             ? string.Empty 
                             : "[ff0000]";
                }
                else
                {
                    // In the other views a name stays plain only when the furnace's guild is both
                    // the opponent id and the player's own guild.
                    color = cGuildFurnace.guildId == TemplateDeclareWar.Instance.LastGuildID
                            && cGuildFurnace.guildId == Single<CAccountData>.Instance.m_selfGuildInfo.uiGuildID
                             ? string.Empty
                             : "[ff0000]";
                }
                m_PlayerName.text = color + cGuildFurnace.RoleTip.PlayerName;
                m_PlayerBattle.text = cGuildFurnace.RoleTip.uiBattleValue.ToString();
                m_LabelLevel.text = cGuildFurnace.RoleTip.ucLevel.ToString();
    
                // 按起拜图片，根据heroId 得到picName (图集ID_a)
                CHeroInfo hero = Single<GameConfig>.Instance.GetHeroInfo(cGuildFurnace.RoleTip.usHeroID);
                if (hero == null)
                {
                    Debug.LogError("Not find HeroInfo ID : " + cGuildFurnace.RoleTip.usHeroID);
                    // When the hero is missing, the rest of Init is skipped, including the button
                    // and cooldown setup below.
                    return;
                }
                else
                {
                    m_SpritePlayerIcon.atlas = IConManager.Instance.UIAtlas;
                    m_SpritePlayerIcon.spriteName = hero.PictureName;
                }

                // In defence, occupied slots outside the opponent id can be taken back, and those
                // matching it let the guard be changed.
                if (type == eDeclareWar.defend)
                {
                    btnItem.gameObject.SetActive(true);
                    if (cGuildFurnace.guildId != TemplateDeclareWar.Instance.LastGuildID)
                    {
                        btnItem.InitData(new GuildDef_Grab(), OnClickDefGrab);
                    }
                    else
                    {
                        btnItem.InitData(new GuildDef_Change(), OnClickDefChange);
                    }
                }
            }
            m_production.gameObject.SetActive(true);
            if (type == eDeclareWar.attack)
            {
                // In the attack view only furnaces of the opponent guild get the attack button.
                if (cGuildFurnace.guildId == TemplateDeclareWar.Instance.LastGuildID)
                {
                    btnItem.gameObject.SetActive(true);
                    m_production.gameObject.SetActive(false);
                    btnItem.InitData(new GuildDef_Atk(), OnClickAtk);
                }
                else
                {
                    m_production.gameObject.SetActive(true);
                    btnItem.gameObject.SetActive(false);
                }
            }
            // These two lines decide the final visibility. m_production shows only for opponent
            // furnaces, whatever was set above, and m_SpriteHas shows for all other furnaces.
            m_SpriteHas.gameObject.SetActive(cGuildFurnace.guildId != TemplateDeclareWar.Instance.LastGuildID);
            m_production.gameObject.SetActive(cGuildFurnace.guildId == TemplateDeclareWar.Instance.LastGuildID);
        }

        if (dataInfo != null)
        {
            m_production.text = StringX.GetStringX(dataInfo.sDesc);
        }
        // IsDef and IsAtk cover separate states, so at most one cooldown source applies. In search
        // neither applies and no cooldown starts.
        if (TemplateDeclareWar.Instance.IsDef() && Single<CAccountData>.Instance.IsDefFurnaceCD())
        {
            CDTime = new CCalculagraph(true);
            // Seconds left until the defence cooldown ends, measured from GameGlobal.Now.
            cd = (GameGlobal.ConvertDateTime(Single<CAccountData>.Instance.DefFurnaceCD()) - GameGlobal.Now).TotalSeconds;
            CDTime.SetTime((float)cd);
        }
        if (TemplateDeclareWar.Instance.IsAtk() && Single<CAccountData>.Instance.IsAtkFurnaceCD())
        {
            CDTime = new CCalculagraph(true);
            cd = (GameGlobal.ConvertDateTime(Single<CAccountData>.Instance.AtkFurnaceCD()) - GameGlobal.Now).TotalSeconds;
            CDTime.SetTime((float)cd);
        }
    }

    private void OnClickAtk(GameObject go)
    {
        if (!Single<GameConfig>.Instance.m_GuildWar.IsCanBattle()) 
        {
            MGUtility.Message(Language.Get(1020));
            return;
        }

        // Attacking an occupied furnace is refused when the player already guards one in the
        // current list.
        if (currentChaiID != 0 && TemplateDeclareWar.Instance.IsInGuard(Single<CAccountData>.Instance.m_uiCharID))
        {
            Debug.Log("已占领了一个");
            return;
        }

        // Sends the row's slot number, taken from the table side as currentType.
        var msg = new CMsg_AtkFurnace(currentType);
    }

    // 夺回
    private void OnClickDefGrab(GameObject go)
    {
        Debug.Log("夺还");

        if (!Single<GameConfig>.Instance.m_GuildWar.IsCanGuardian())
        {
            MGUtility.Message(Language.Get(1020));
            return;
        }
        var msg = new CMsg_ReseizeFurnace(currentType);
    }
    // 更换
    private void OnClickDefChange(GameObject go)
    {
        Debug.Log("更换");
        // Changing and setting a guard both need the founder. They differ only in the refusal
        // message shown.
        if (!Single<CAccountData>.Instance.IsFounder())
        {
            MGUtility.Message(Language.Get("10887"));
            return;
        }

        if (TemplateDeclareWar.Instance != null)
        {
            TemplateDeclareWar.Instance.SetMember(currentType);
        }
    }
    private void OnClickDefSet(GameObject go)
    {
        if (!Single<CAccountData>.Instance.IsFounder())
        {
            MGUtility.Message(Language.Get("10886"));
            return;
        }

        if (TemplateDeclareWar.Instance != null)
        {
            TemplateDeclareWar.Instance.SetMember(currentType);
        }
    }
    public void Update()
    {
        // cd of 0 means no usable length, and the early return keeps the division below from
        // running with it.
        if (CDTime != null)
        {
            if (cd== 0)
                return;

            if (CDTime.RUN)
            {
                // While the cooldown runs, the button's collider is turned off on each updating
                // tick, so clicks are ignored.
                if (CDTime.Update())
                {
                    if (btnItem.gameObject.activeInHierarchy)
                    {
                        btnItem.GetComponentInChildren<BoxCollider>().enabled = false;
                    }
                }
                // The mask shows the remaining part of the cooldown, so 30 of 60 seconds left
                // gives 0.5.
                mask.fillAmount = CDTime.Second / (float)cd;
            }
            else
            {
                // When the countdown ends, the button works again, the mask empties, and the timer
                // is dropped so this block stops running.
                if (btnItem.gameObject.activeInHierarchy)
                {
                    btnItem.GetComponentInChildren<BoxCollider>().enabled = true;
                }
                mask.fillAmount = 0f;
                CDTime = null;
            }
        }
    }
    #endregion

    #region 初始化 & 清理
    private void Init()
    {
		m_obj = this.gameObject;
        m_production = MGUtility.GetCompt<UILabel>(m_obj, "GameObject/production");
        m_Close = MGUtility.GetCompt<UILabel>(m_obj, "Close");
        m_Name = MGUtility.GetCompt<UILabel>(m_obj, "Name");
        m_PlayerBattle = MGUtility.GetCompt<UILabel>(m_obj, "GameObject/_Label/PlayerBattle");
        m_PlayerName = MGUtility.GetCompt<UILabel>(m_obj, "GameObject/PlayerName");
        m_LabelLevel = MGUtility.GetCompt<UILabel>(m_obj, "GameObject/_Sprite/_Sprite/LabelLevel");
        m_SpriteHas = MGUtility.GetCompt<UISprite>(m_obj, "GameObject/SpriteHas");
        // The cached sprite is passed by reference, so ChangeSpt can swap or alter it before the
        // row uses it.
        IConManager.Instance.ChangeSpt("yzj", ref m_SpriteHas);

        m_SpritePlayerIcon = MGUtility.GetCompt<UISprite>(m_obj, "GameObject/_Sprite/SpritePlayerIcon");
    }

    private void Clear()
    {
    }
    #endregion
}
