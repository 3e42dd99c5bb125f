/*
 * Hosts the guild screen and swaps its content. Each time it is enabled, it checks whether the
 * account has a guild id, loads either the my-guild or the create-guild prefab, attaches it and
 * offsets its panel depth by this window's depth. UpdateGuild, UpdateMyGuild and UpdateCreateGuild
 * forward refreshes to whichever child is loaded, and SetGuildList stores a list before refreshing
 * the create view. A search cooldown timer advances in Update; other code starts, cancels and
 * reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_GuildWindow : BaseWindow
{
    private const string GUILD_MYGUILD_PATH = "Guild/MyGuildWindow";
    private const string GUILD_CREATE_PATH = "Guild/CreateGuildWindow";
    public static UI_GuildWindow Instance;
    /// <summary>
    /// Set only in InitGuildState. The Update methods use it to reject calls meant for the child
    /// that is not loaded.
    /// </summary>
    private eGuildState guildState;
    public SMsgS2CGuildList m_guildListInfo;
    public List<uint> sendList = new List<uint>();

    private GameObject currentObj;


    public CCalculagraph SearchCD;
    /// <summary>
    /// Update sets this true on a frame where SearchCD.Update returns true while the timer runs,
    /// and sets it false as soon as RUN reads false.
    /// </summary>
    private bool m_bSearchCD;

    private GameObject m_obj;

    private GameObject m_BtnClose;

    private UILabel m_lblTitle;

    private GameObject m_TitleObj;

    void Awake()
    {
        base.Awake(false);
        Instance = this;
        Init();
        m_bSearchCD = false;
        SearchCD = new CCalculagraph(false);
    }
    void Start()
    {
    }
    void OnEnable()
    {
        // The guild state is re-evaluated on every enable, so the view matches the account's guild
        // id at the time the window opens.
        HomeWindow.Instance.InitMaskUI(-1);
        InitGuildState();
    }
    void OnDestroy()
    {
        sendList.Clear();
        sendList = null;

        Clear();
        ClearCurrentObj();
    }
    void onClickBtnClose(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);  
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OnRefreshGuildContribute();
        }
    }
    private void ClearCurrentObj()
    {
        if (currentObj != null)
        {
            // DestroyImmediate removes the old child within the same frame, before InitGuildState
            // instantiates its replacement.
            DestroyImmediate(currentObj);
            currentObj = null;
        }
    }
    private bool HasGuild()
    {
        return !(Single<CAccountData>.Instance.m_uiGuildID == 0);
    }

    public void InitGuildState()
    {
        guildState = HasGuild() == true ? eGuildState.MyGuild : eGuildState.Create;
        this.m_lblTitle.text = Language.Get(10353);
        ClearCurrentObj();
        currentObj = Instantiate(Resources.Load(GetStateName(guildState))) as GameObject;
        MGUtility.Attach(gameObject, currentObj);
        // Child depth is offset by this window's depth. For example, a child panel at 2 under a
        // window at 10 ends at 12.
        currentObj.GetComponent<UIPanel>().depth += gameObject.GetComponent<UIPanel>().depth;

        UpdateGuild();
    }

    public void UpdateMyGuild()
    {
        if (currentObj == null || guildState != eGuildState.MyGuild)
        {
            UnityEngine.Debug.LogError("error not refresh MyGuild");
            return;
        }
        currentObj.GetComponent<MyGuildWindow>().Refresh();
    }
    public void UpdateCreateGuild()
    {
        if (currentObj == null || guildState != eGuildState.Create)
        {
            UnityEngine.Debug.LogError("error not refresh MyGuild");
            return;
        }
        currentObj.GetComponent<CreateGuildWindow>().Refresh();
    }

    public void UpdateGuild()
    {
        if (currentObj == null)
        {
            UnityEngine.Debug.LogError("current is none");
            return;
        }

        switch (guildState)
        {
            case eGuildState.MyGuild:
                currentObj.GetComponent<MyGuildWindow>().UpdateGuildInfo();
                break;
            case eGuildState.Create:
                currentObj.GetComponent<CreateGuildWindow>().UpdateGuildInfo();
                break;
            default:
                UAssert.Assert(false, "程序", "State Error!" + guildState);
                break;
        }
    }

    private string GetStateName(eGuildState type)
    {
        switch (type)
        {
            case eGuildState.MyGuild:
                return GUILD_MYGUILD_PATH;
            case eGuildState.Create:
                return GUILD_CREATE_PATH;
            default:
                UAssert.Assert(false, "程序", "State Error!" + type);
                break;
        }
        // Reached only after the assert for an unknown state, and returns an empty path.
        return string.Empty;
    }

    internal void SetGuildList(SMsgS2CGuildList guildTiplist)
    {
        m_guildListInfo = guildTiplist;
        UpdateCreateGuild();
    }
    void Update()
    {
        if (SearchCD != null)
        {
            if (SearchCD.RUN)
            {
                if (SearchCD.Update())
                {
                    m_bSearchCD = true;
                }
            }
            else
            {
                m_bSearchCD = false;
            }
        }
        
    }
    public float SearchPercent()
    {
        if (!m_bSearchCD)
        {
            return 1;
        }
        // Returns 1 while no cooldown is flagged. Otherwise it returns SearchCD.Second divided by
        // the configured SearchCD; for example, 15 over 60 gives 0.25.
        return SearchCD.Second/Single<GameConfig>.Instance.m_GuildWar.SearchCD;
    }
    public void AddSearchCD()
    {
        SearchCD.SetTime(Single<GameConfig>.Instance.m_GuildWar.SearchCD);
    }
    public void CancelSearchCD()
    {
        // Cancelling goes through SetTime with -1. m_bSearchCD is not cleared here and changes
        // only in Update.
        SearchCD.SetTime(-1f);
    }
    public bool IsSearchCD()
    {
        return m_bSearchCD;
    }
    public void SetTitlePlay()
    {
        // Deactivating and then reactivating the title bar re-runs the enable handling of
        // everything under it.
        m_TitleObj.gameObject.SetActive(false);
        m_TitleObj.gameObject.SetActive(true);
    }
    void Init()
    {
        m_obj = gameObject;
        m_BtnClose = MGUtility.GetObj(m_obj, "UIMenuStateBar/returnMenu");
        // The button object is passed by ref, so ChangeSpt may replace m_BtnClose before the click
        // listener is attached to it.
        IConManager.Instance.ChangeSpt("return", ref m_BtnClose);
        m_lblTitle = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/TopTitleBar/_Title/lblTitle");

        m_TitleObj = MGUtility.GetObj(m_obj, "MainWidget/TopTitleBar");

        UIEventListener.Get(m_BtnClose).onClick = onClickBtnClose;
    }
    void Clear()
    {
        UIEventListener.Remove(m_BtnClose);
        m_BtnClose = null;
    }
}
