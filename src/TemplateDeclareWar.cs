/*
 * Runs the guild war declaration panel. It switches between search, ready, attack and defend
 * views, fills a scroll list with one TemplateDeclareWarItem row per furnace slot, and runs the
 * ready and attack countdowns. curType is the shared state: SetState shows the matching roots and
 * rebinds the action buttons, while Refresh, RefreshInfo and SearchLose move the panel between
 * states as results arrive. Awake has to run first, because it sets the static Instance that item
 * rows read and caches every widget that Start, SetState and Update use. The search cooldown is
 * kept by UI_GuildWindow and only shown here.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TemplateDeclareWar : MonoBehaviour
{
    #region 字段
    private const string DECLARE_PATH = "Guild/Item/TemplateDeclareWarItem";
    private const string GUILD_MYGUILD_MEMBERS_PATH = "Guild/GuildMembersSet";
    private const string GUILD_LOG = "Guild/GuildLog";
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; item rows check it for null before using LastGuildID,
    /// IsDef and IsAtk.
    /// </summary>
    public static TemplateDeclareWar Instance;

    // 字段
    private UILabel m_lblDefBattle;                     // 防守战力
    private UILabel m_lblAtkBattle;                     // 进攻战力
    private UILabel m_lblAtkTime;                       // 冷却时间
    private GameObject SearchRoot;
    private GameObject AtkRoot;
    private GameObject ReadyRoot;
    private GameObject DefRoot;
    private UISprite ATK;
    private UISprite DEF;

    //属性
    public GuildInfoItem search;    // 寻找对手
    public GuildInfoItem log;   // 我的记录
    public GuildInfoItem searchAgain;   // 再次寻找
    public GuildInfoItem start;     // 战斗
    public GuildInfoItem explain;   // 战争说明

    /// <summary>
    /// Current view. SetState, IsDef and IsAtk all read it, and OnDestroy reads it to decide
    /// whether a pending search must be cancelled.
    /// </summary>
    public eDeclareWar curType;
    /// <summary>
    /// Confirmation countdown that exists only in the ready state. When it runs out, Update builds
    /// a start-war message by itself, so any path that leaves ready sets it to null.
    /// </summary>
    private CCalculagraph readyTime;
    /// <summary>
    /// Countdown to the current war time in the attack state. When it runs out, Update asks for
    /// fresh guild info.
    /// </summary>
    private CCalculagraph atkTime;
    /// <summary>
    /// Opponent guild id. It is sent back with CMsg_SearchGuild and CMsg_StartDeclareWar, and item
    /// rows compare each furnace's guildId with it to tell opponent furnaces from others. Zero
    /// means no opponent, and OnClickStart refuses to start with it.
    /// </summary>
    public uint LastGuildID;    //上一个遇到的对手公会（再次寻找时使用）
    private UISprite searchCD;
    private UISprite searchAgainCD;
    /// <summary>
    /// Slot number of the furnace whose guard is being chosen, stored by SetMember before the
    /// member picker opens.
    /// </summary>
    public byte selectType;
    /// <summary>
    /// Holds the furnaces keyed by the table btType, as given to Refresh. IsInGuard scans it, and
    /// it is null before the first Refresh and after OnDestroy.
    /// </summary>
    public Dictionary<byte, CGuildFurnace> m_curGuildDic;   // 保存 丹炉ID和信息
    #endregion

    
    #region 缓存控件
    private GameObject m_obj = null;
    private UILabel m_LabelEnemyGuildName = null;
    private UILabel m_LabelAtkEnemyGuildName = null;
    private UILabel m_LabelSearchCount = null;
    private UILabel m_LabelReady = null;
    private ScrollExtend m_ScrollView = null;
    #endregion

    #region UnityFunc
    public TemplateDeclareWar()
    {

    }
    void Awake()
    {
        // Assigned before any lookup, so rows created later through Refresh can already reach this
        // panel.
        Instance = this;
      	SearchRoot = MGUtility.GetObj(this.gameObject, "MainWidget/Search");
        AtkRoot = MGUtility.GetObj(this.gameObject, "MainWidget/Atk");
        ReadyRoot = MGUtility.GetObj(this.gameObject, "MainWidget/Ready");
        DefRoot = MGUtility.GetObj(this.gameObject, "MainWidget/Def");
        ATK = MGUtility.GetCompt<UISprite>(gameObject, "MainWidget/GuildBar/ATK");
        DEF = MGUtility.GetCompt<UISprite>(gameObject, "MainWidget/GuildBar/DEF");
        searchCD = MGUtility.GetCompt<UISprite>(gameObject, "MainWidget/Search/search/Btn/Sprite");
        searchAgainCD = MGUtility.GetCompt<UISprite>(gameObject, "MainWidget/Ready/search/Btn/Sprite");
        m_lblDefBattle = MGUtility.GetCompt<UILabel>(gameObject, "MainWidget/Def/_Label/LabelBattle");
        m_lblAtkBattle = MGUtility.GetCompt<UILabel>(gameObject, "MainWidget/Atk/_Label/LabelBattle");
        m_lblAtkTime = MGUtility.GetCompt<UILabel>(gameObject, "MainWidget/Atk/_Label/LabelTime");
        // Caches the second group of widgets. SetState and Refresh use these labels and the scroll
        // view, so neither may run before Awake.
        Init();
        LastGuildID = 0;
    }

   // 工会详情（根据当前角色获取当前公会数据）
    void OnEnable()
    {
        // A guild id of 0 means the player has no guild, so no info request is built.
        if (Single<CAccountData>.Instance.m_uiGuildID == 0)
        {
            Debug.LogError("GuildID == 0");
            return;
        }
        SMsgC2SRequestGuildInfo req1 = new SMsgC2SRequestGuildInfo(Single<CAccountData>.Instance.m_uiGuildID);
        if (Single<CAccountData>.Instance.m_selfGuildInfo == null)
        {
            Debug.LogError("Error selfGuild");
            return;
        }
    }
    void Start()
    {
        // The ATK tab does nothing while an attack-side view (attack, none or ready) is already
        // shown. From search or defence it asks about the declared target if one exists, and
        // otherwise opens the search view.
        UIEventListener.Get(ATK.gameObject).onClick = (obj) =>
        {
           
            if (IsAtk())
            {
                return;
            }
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            m_ScrollView.ClearObjList();
            if (Single<CAccountData>.Instance.m_selfGuildInfo.IsDeclareAtk())
            {
                var msg = new CMsg_HostileGuild(Single<CAccountData>.Instance.m_selfGuildInfo.uiGuildAtkID);
            }
            else
            {
                SetState(eDeclareWar.search);
            }
        };

        // The DEF tab does nothing in defend or defended. If a search is waiting in ready, it is
        // cancelled before the panel asks for hostile info on its own guild.
        UIEventListener.Get(DEF.gameObject).onClick = (obj) =>
        {
            if (IsDef())
            {
                return;
            }
            if( Single<CAccountData>.Instance.m_selfGuildInfo == null)
            {
                Debug.LogError("selfInfo is none");
                return;
            }
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (curType == eDeclareWar.ready)
            {
                CancelSearch();
            }
            var msg = new CMsg_HostileGuild(Single<CAccountData>.Instance.m_selfGuildInfo.uiGuildID);
        };
    }

    // 是否是防守状态
    public bool IsDef()
    {
        return curType == eDeclareWar.defend || curType == eDeclareWar.defended;
    }
    /// <summary>
    /// Counts none and ready as attack-side states along with attack, but not search. The ATK tab
    /// and the item cooldown choice both rely on this grouping.
    /// </summary>
    public bool IsAtk()
    {
        return curType == eDeclareWar.attack || curType == eDeclareWar.none || curType == eDeclareWar.ready;
    }
    public void SetState(eDeclareWar type)
    {
        curType = type;
        // Each root is shown only for its own state. defend and defended share DefRoot.
        SearchRoot.gameObject.SetActive(curType == eDeclareWar.search);
        DefRoot.gameObject.SetActive(curType == eDeclareWar.defend || curType == eDeclareWar.defended);
        ReadyRoot.gameObject.SetActive(curType == eDeclareWar.ready);
        AtkRoot.gameObject.SetActive(curType == eDeclareWar.attack);
        search.gameObject.SetActive(curType == eDeclareWar.search);
        // The log button is hidden in ready and none. The explain button is always shown.
        log.gameObject.SetActive(curType == eDeclareWar.defend || curType == eDeclareWar.defended || curType == eDeclareWar.attack || curType == eDeclareWar.search);
        explain.gameObject.SetActive(true);

        // The tab whose side matches curType gets the first of the two sprite names and the other
        // tab gets the second. The grouping is the same as IsAtk and IsDef.
        ATK.spriteName = (curType == eDeclareWar.attack || curType == eDeclareWar.none || curType == eDeclareWar.ready) ? "renwu_anniu2" : "renwu_anniu1";
        DEF.spriteName = (curType == eDeclareWar.defend || curType == eDeclareWar.defended) ? "renwu_anniu2" : "renwu_anniu1";
       
        // Shows the searches left out of the daily limit. For example, a limit of 5 with
        // uiGuildCount 2 gives "3/5". m_selfGuildInfo must be set before SetState runs.
        m_LabelSearchCount.text = (Single<GameConfig>.Instance.m_GuildWar.DeclareWarNumber - Single<CAccountData>.Instance.m_selfGuildInfo.uiGuildCount)
                                         + "/" + Single<GameConfig>.Instance.m_GuildWar.DeclareWarNumber;

        // Buttons are bound only while active in the hierarchy, so visibility comes from the
        // parent roots and the toggles above. A hidden button keeps whatever handler it had
        // before.
        if (search.gameObject.activeInHierarchy)
        {
            search.InitData(new GuildWar_Search(), OnClickSearch);
        }
        if (searchAgain.gameObject.activeInHierarchy)
        {
            searchAgain.InitData(new GuildWar_Search(), OnClickSearch);
        }
        if (start.gameObject.activeInHierarchy)
        {
            start.InitData(new GuildWar_Start(), OnClickStart);
        }
        if (explain.gameObject.activeInHierarchy)
        {
            explain.InitData(new GuildWar_Explain(), OnClickExplain);
        }
        if (log.gameObject.activeInHierarchy)
        {
            log.InitData(new GuildWar_Log(), OnClickLog);
        }
        switch (curType)
        {
            case eDeclareWar.search:
                break;
            case eDeclareWar.ready:
                // Starts the confirm countdown from the configured ConfirmTime. Update shows it on
                // m_LabelReady and starts the war when it ends.
                readyTime = new CCalculagraph(true);
                readyTime.SetTime(Single<GameConfig>.Instance.m_GuildWar.ConfirmTime);
                break;
            case eDeclareWar.attack:
                atkTime = new CCalculagraph(true);
                // Seconds until the war time. If that is 90 seconds ahead, the countdown starts at
                // 90.
                double cd = (Single<CAccountData>.Instance.CurWarTime() - GameGlobal.Now).TotalSeconds;
                atkTime.SetTime((float)cd);
                m_lblAtkBattle.text = Single<CAccountData>.Instance.m_uiBattleValue.ToString();
                break;
            case eDeclareWar.defend:
                m_lblDefBattle.text = Single<CAccountData>.Instance.m_uiBattleValue.ToString();
                break;
            case eDeclareWar.defended:
                
                m_lblDefBattle.text = Single<CAccountData>.Instance.m_uiBattleValue.ToString();
                break;
            default:
                break;
        }
    }

    private void CancelSearch()
    {
        // mb is 0 here and 1 in OnClickSearch, so the same CMsg_SearchGuild form carries both a
        // cancel and a search for LastGuildID.
        Single<CAccountData>.Instance.mb = 0;
        CMsg_SearchGuild req = new CMsg_SearchGuild(Single<CAccountData>.Instance.mb, this.LastGuildID);
    }

    private void OnClickExplain(GameObject go)
    {
        // Opens the shared log prefab in explain mode for the current state, attaches it under
        // this panel and raises its depth by 50 so it draws on top.
        var obj = Instantiate(Resources.Load(GUILD_LOG)) as GameObject;
        obj.GetComponent<GuildLog>().InitData(this.curType);
        MGUtility.Attach(gameObject, obj);
        MGUtility.AddDepth(this.gameObject, obj, 50);
    }

    /// <summary>
    /// Same prefab as the explain view, filled with the given lines of text instead.
    /// </summary>
    public void ShowLog(List<string> s)
    {
        var obj = Instantiate(Resources.Load(GUILD_LOG)) as GameObject;
        obj.GetComponent<GuildLog>().InitData(s);
        MGUtility.Attach(gameObject, obj);
        MGUtility.AddDepth(this.gameObject, obj, 50);
    }

    // 寻找（对手）
    private void OnClickSearch(GameObject go)
    {
        if ( Single<CAccountData>.Instance.m_selfGuildInfo == null)
        {
            Debug.LogError("guild is none");
            return;
        }

               // 今日匹配次数达到最大次数
        if (Single<CAccountData>.Instance.m_selfGuildInfo.uiGuildCount == Single<GameConfig>.Instance.m_GuildWar.DeclareWarNumber)
        {
            MGUtility.Message(Language.Get(10790));
            return;
        }
 
        // A running cooldown in UI_GuildWindow silently ignores repeated clicks.
        if (UI_GuildWindow.Instance != null && UI_GuildWindow.Instance.IsSearchCD())
        {
            return;
        }
        // A search is only sent while IsWar() holds. The cooldown starts before the request, and
        // Update then drains the searchCD fills from it.
        if (Single<CAccountData>.Instance.IsWar())
        {
            UI_GuildWindow.Instance.AddSearchCD();

            Single<CAccountData>.Instance.mb = 1;
            CMsg_SearchGuild req = new CMsg_SearchGuild(Single<CAccountData>.Instance.mb , this.LastGuildID);
        }
    }


    // tween结束时清除数据
    private void FinishCD(TweenCDTime comp)
    {
        DestroyImmediate(comp);
    }
    // 我（战斗记录）
    private void OnClickLog(GameObject go)
    {
        var req = new CMsg_War_Reports();
    }
    // 开战
    private void OnClickStart(GameObject go)
    {
        // Stopping the ready countdown first keeps Update from building a second start message
        // once the timer ends.
        readyTime = null;
        if (LastGuildID == 0 )
        {
            Debug.Log("公会ID为0");
            return;
        }
        if (Single<CAccountData>.Instance.IsWar())
        {
            var msg = new CMsg_StartDeclareWar(LastGuildID);
        }
    }

    void OnDisable()
    {
        // Dropping both timers means a re-enabled panel shows no countdown until SetState creates
        // new ones.
        readyTime = null;
        atkTime = null;
    }

    void OnDestroy()
    {
        // Closing the panel while it waits in ready also cancels that search.
        if (curType == eDeclareWar.ready)
        {
            CancelSearch();
        }
        if (m_curGuildDic != null)
        {
            m_curGuildDic.Clear();
            m_curGuildDic = null;
        }

        // Once Instance is null, the item rows' Init refuses to run.
        Instance = null;
        Clear();
    }
    #endregion

    #region 自定义函数

    // 寻找对手失败
    public void SearchLose()
    {
        // In the none state a failed search changes nothing. Otherwise the panel goes back to
        // search, stops any ready countdown so no war auto-starts, and empties the list.
        if (curType == eDeclareWar.none)
        {
            return;
        }
        SetState(eDeclareWar.search);
        readyTime = null;
        m_ScrollView.ClearObjList();
    }
    /// <summary>
    /// Builds the furnace list for an opponent or for its own guild. The row index i gives slot
    /// number i+1, which is both the nameDic key and the slot id passed to each row, so i = 0 uses
    /// key 1. Rows are made for slots 0 up to eMetallurgy.Consume minus one. Any missing config key
    /// logs and stops the build.
    /// </summary>
    internal void Refresh(eDeclareWar type, string name, byte metaLevel, Dictionary<byte, CGuildFurnace> dic)
    {
        // Stored before the rows are built, so IsInGuard sees the new furnaces when a row button
        // is clicked.
        m_curGuildDic = dic;
        this.curType = type;
        m_LabelEnemyGuildName.text = name;
        m_LabelAtkEnemyGuildName.text = name;
        SetState(type);
        //清理
        m_ScrollView.ClearObjList();

        //显示
        var data = Single<GameConfig>.Instance.m_metallurgy.dataDic[metaLevel];
        if (data == null)
        {
            Debug.LogError("Error + " + metaLevel);
            return;
        }

        for (int i = 0; i < (int)eMetallurgy.Consume; i++)
        {
            if (i >= Single<GameConfig>.Instance.m_metallurgy.nameDic.Count)
            {
                Debug.LogError("表格长度不对");
                return;
            }
            if (!Single<GameConfig>.Instance.m_metallurgy.nameDic.ContainsKey((byte)(i + 1)))
            {
                Debug.LogError("nameDic not find key " + (byte)(i + 1));
                return;
            }
            // The row is created before the dataDic check below, and it still gets filled even
            // when data.dataList is shorter.
            var tmp = m_ScrollView.Create(DECLARE_PATH);
            if (!Single<GameConfig>.Instance.m_metallurgy.dataDic.ContainsKey(metaLevel))
            {
                Debug.LogError("dataDic not find key " + metaLevel);
                return;
            }
            // Rows past the end of the table list get no table data and show as unoccupied.
            // Table entries are matched to furnaces by btType, not by position.
            if (i < data.dataList.Count)
            {
                var t = data.dataList[i];
                if (dic.ContainsKey(t.btType))
                {
                    tmp.GetComponent<TemplateDeclareWarItem>().Init(
                        type,
                        t,
                        dic[t.btType],
                        Single<GameConfig>.Instance.m_metallurgy.nameDic[(byte)(i + 1)],
                        (byte)(i + 1));
                }
                else
                {
                    tmp.GetComponent<TemplateDeclareWarItem>().Init(type, t, null, Single<GameConfig>.Instance.m_metallurgy.nameDic[(byte)(i + 1)], (byte)(i + 1));
                }
            }
            else
            {
                tmp.GetComponent<TemplateDeclareWarItem>().Init(type, null, null, Single<GameConfig>.Instance.m_metallurgy.nameDic[(byte)(i + 1)], (byte)(i + 1));
            }
        }

        m_ScrollView.Reposition();
    }
    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        // Each timer has three stages: updating its label while RUN, then one expiry step that
        // clears the label and sets the timer to null, so each expiry action runs only once.
        if (readyTime != null)
        {
            if (readyTime.RUN)
            {
                if (readyTime.Update())
                {
                    // The label is rewritten only on ticks where Update() reports a change.
                    m_LabelReady.text = String.Format(Language.Get(10865), readyTime.FormatTimeS());
                }
            }
            else
            {
                m_LabelReady.text = string.Empty;
                readyTime = null;
                var msg = new CMsg_StartDeclareWar(LastGuildID);
            }
        }
        if (atkTime != null)
        {
            if (atkTime.RUN)
            {
                if (atkTime.Update())
                {
                    m_lblAtkTime.text = atkTime.FormatTime();
                }
            }
            else
            {
                m_lblAtkTime.text = string.Empty;
                atkTime = null;
                SMsgC2SRequestGuildInfo msg = new SMsgC2SRequestGuildInfo(Single<CAccountData>.Instance.m_uiGuildID);
            }
        }
        // Both search buttons show the same cooldown fraction from UI_GuildWindow and are reset to
        // empty when it is not running.
        if (UI_GuildWindow.Instance.IsSearchCD())
        {
            searchCD.fillAmount = UI_GuildWindow.Instance.SearchPercent();
            searchAgainCD.fillAmount = UI_GuildWindow.Instance.SearchPercent();
        }
        else
        {
            searchCD.fillAmount = 0f;
            searchAgainCD.fillAmount = 0f;
        }
    }

    public void SetMember(Byte bt)
    {
        this.selectType = bt;
        var obj = Instantiate(Resources.Load(GUILD_MYGUILD_MEMBERS_PATH)) as GameObject;

        MGUtility.Attach(gameObject, obj);
        // The member picker's depth is raised by the panel's depth plus 4, so it sits above this
        // panel. For example, 1 becomes 1 + 10 + 4 = 15 when the panel is at 10.
        obj.GetComponent<UIPanel>().depth += gameObject.GetComponent<UIPanel>().depth + 4;
    }

    /// <summary>
    /// Re-checks the declaration state after a change. The defence views ask again about their own
    /// guild, the attack side asks about the declared target, and with no declared attack the panel
    /// returns to search.
    /// </summary>
    internal void RefreshInfo()
    {
        // 1.主界面判断
        if (curType == eDeclareWar.defend || curType == eDeclareWar.defended)
        {
            if (Single<CAccountData>.Instance.m_selfGuildInfo.IsDeclareDef())
            {
                CMsg_HostileGuild req = new CMsg_HostileGuild(Single<CAccountData>.Instance.m_selfGuildInfo.uiGuildID);
            }
        }
        else
        {
            if (Single<CAccountData>.Instance.m_selfGuildInfo.IsDeclareAtk())
            {
                if (Single<CAccountData>.Instance.m_selfGuildInfo.uiGuildAtkID == 0)
                {
                    Debug.LogError("AtkID = 0");
                    return;
                }
                CMsg_HostileGuild req = new CMsg_HostileGuild(Single<CAccountData>.Instance.m_selfGuildInfo.uiGuildAtkID);
            }
            else
            {
                // 设置为移除对手
                m_ScrollView.ClearObjList();
                SetState(eDeclareWar.search);
            }
        }
    }

    /// <summary>
    /// Reports whether the given character already guards any furnace in the current list. It
    /// returns false when no list has been stored.
    /// </summary>
    public bool IsInGuard(uint chaiID)
    {
        if (m_curGuildDic == null) return false;

        foreach (var v in m_curGuildDic)
        {
            if (v.Value.RoleTip.uiCharID == chaiID)
                return true;
        }
        return false;
    }
    #endregion
    #region 初始化 & 清理

    /// <summary>
    /// Looks up labels and the scroll view under MainWidget. A missing path leaves the field null
    /// and breaks SetState or Refresh later.
    /// </summary>
    private void Init()
    {
        m_obj = this.gameObject;
        m_LabelReady = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/Ready/Label");
        m_LabelEnemyGuildName = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/Ready/LabelEnemyGuildName");
        m_LabelAtkEnemyGuildName = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/Atk/LabelEnemyGuildName");
        m_LabelSearchCount = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/Search/_Label/LabelSearchCount");
        m_ScrollView = MGUtility.GetCompt<ScrollExtend>(m_obj, "ScrollView");
    }

    private void Clear()
    {

    }
    #endregion
}
