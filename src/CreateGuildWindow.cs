/*
 * Runs the guild window for a player without a guild, with a Create tab and a Join tab swapped by
 * two GuildInfoItem buttons. The Create tab shows the founding cost and an emblem grid built once
 * on first enable, and sends the chosen name and emblem index. The Join tab pages through the
 * guild list ten at a time: ChangePage clamps the page index and sends a list request, and Refresh
 * later draws rows from UI_GuildWindow.Instance.m_guildListInfo into pooled row objects. m_Index
 * is shared between paging, the request start index and the page label.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateGuildWindow : MonoBehaviour
{
    /// <summary>
    /// Page size for the request start index; ChangePage uses a literal 10f for the page count, so
    /// both must change together.
    /// </summary>
    const ushort ONE_PAGE_GUILD_NUM = 10;
    const string GUILD_ITEM_PATH = "UI/Template/TemplateGuildItem";
    const string GUILD_ICON_PATH = "Guild/BtnSelectIcon";
    public GuildInfoItem JoinItem;
    public GuildInfoItem CreateItem;
    private GameObject m_obj;
    private UIGrid IconGrid;
    private GameObject m_objCreate;
    private GameObject m_objJoin;
    private eCreateGuildState m_currentState;
    private int m_Index;
    private GameObject m_objIcon;
    private GameObject selectIconEff;
    private int selectIdx;
    /// <summary>
    /// Set on the first enable so later enables do not add a second set of emblem buttons.
    /// </summary>
    private bool m_iconsCreated;
    /// <summary>
    /// Pooled guild rows keyed by row position 0..9 on the page, reused across pages.
    /// </summary>
    Dictionary<int, GameObject> m_objDic;
    #region 控件
    private GameObject m_BtnCreate;
    private GameObject m_BtnRight;
    private GameObject m_BtnLeft;
    private UISprite m_JoinGuildBg;
    private UISprite m_LeftGuildBg;
    private UILabel m_LabelCreateInput;
    private UILabel m_LabelPage;
    private UILabel m_LabelNeed;
    private UIInput m_InputGuildName;
    private ScrollExtend m_JoinScrollView;
    private ScrollExtend m_LeftScrollView;
    #endregion

    void Awake()
    {
        Init();
        m_objCreate = MGUtility.GetObj(m_obj, "Create");
        m_objJoin = MGUtility.GetObj(m_obj, "Join");
        IconGrid = MGUtility.GetCompt<UIGrid>(m_obj, "Create/Stretch/GameObject/IconRoot");
        selectIconEff = MGUtility.GetObj(m_obj, "Create/Stretch/GameObject/Keep_UI_xuanze02");
    }

    void Start()
    {
        CreateItem.InitData(new GuildInfoItemData_Create(), OnClickCreateItem);
        JoinItem.InitData(new GuildInfoItemData_Join(), OnClickJoinItem);
        // Starting at Create makes ChangeState(Join) pass its equality check, so the Create panel
        // is hidden and Join shown on open.
        m_currentState = eCreateGuildState.Create;
        ChangeState(eCreateGuildState.Join);
        // Both scroll views and both tab panels are shifted by this window's panel depth so they
        // draw above it.
        m_JoinScrollView.AddDepth(gameObject.GetComponent<UIPanel>().depth);
        m_LeftScrollView.AddDepth(gameObject.GetComponent<UIPanel>().depth);
        m_objCreate.GetComponent<UIPanel>().depth += gameObject.GetComponent<UIPanel>().depth;
        m_objJoin.GetComponent<UIPanel>().depth += gameObject.GetComponent<UIPanel>().depth;
        m_LabelNeed.text = Single<GameConfig>.Instance.m_guildData.m_foundNeed.m_uiCoinNumber.ToString();
    }

    public void UpdateGuildInfo()
    {
        // Restarts at the first page; the reply is drawn later by Refresh.
        m_Index = 0;
        SendMsgGuildList();
    }

    /// <summary>
    /// Runs on every enable, but the emblem buttons are instantiated in the grid only on the first
    /// enable.
    /// </summary>
    void OnEnable()
    {
        if (m_iconsCreated)
        {
            return;
        }
        m_iconsCreated = true;
        for (int i = 0; i < Single<GameConfig>.Instance.m_guildData.EmblemList.Count; i++)
        {
            if (m_objIcon == null)
            {
                m_objIcon = Resources.Load(GUILD_ICON_PATH) as GameObject;
            }
            GameObject obj = (GameObject)GameObject.Instantiate(m_objIcon);
            obj.GetComponent<UISprite>().atlas = IConManager.Instance.UIAtlas;
            obj.GetComponent<UISprite>().spriteName = Single<GameConfig>.Instance.m_guildData.EmblemList[i];
            MGUtility.Attach(IconGrid.gameObject, obj);
            // A per-iteration copy, so each click handler keeps its own index and not the loop
            // variable.
            int idx = i;
            UIEventListener.Get(obj).onClick = (GameObject go) =>
            {
                selectIdx = idx;
                selectIconEff.transform.parent = go.transform;
                selectIconEff.transform.localPosition = Vector3.zero;
                selectIconEff.gameObject.SetActive(true);
            };
            // The first emblem is selected by default, so selectIdx is 0 if the player never
            // clicks.
            if (idx == 0)
            {
                selectIdx = idx;
                selectIconEff.transform.parent = obj.transform;
                selectIconEff.transform.localPosition = obj.transform.localPosition;
                selectIconEff.gameObject.SetActive(true);
            }
            // The grid is laid out after each icon is added and once more after the loop, which
            // also covers an empty emblem list.
            IconGrid.Reposition();
        }
        IconGrid.Reposition();
    }


    void OnDestroy()
    {
        // Destroys the pooled rows before the listeners are unhooked in Clear.
        if (m_objDic != null)
        {
            foreach (KeyValuePair<int, GameObject> item in m_objDic)
            {
                GameObject.DestroyImmediate(item.Value);
            }
            m_objDic.Clear();
            m_objDic = null;
        }
        Clear();
        m_objIcon = null;
    }

    void ChangeState(eCreateGuildState state)
    {
        // A click on the tab already shown returns before the button sound plays.
        if (m_currentState == state)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The old panel is hidden before m_currentState changes, since SetStateObj is keyed on the
        // state it is given.
        SetStateObj(m_currentState, false);
        m_currentState = state;
        SetStateObj(m_currentState, true);

        // The active tab gets the "ghjm_an" sprite and the other tab gets "ghjm_an2".
        CreateItem.ChangeSptName(m_currentState == eCreateGuildState.Create ? "ghjm_an" : "ghjm_an2");
        JoinItem.ChangeSptName(m_currentState == eCreateGuildState.Join ? "ghjm_an" : "ghjm_an2");
    }

    void SetStateObj(eCreateGuildState state, bool active)
    {
        switch (state)
        {
            case eCreateGuildState.Create:
                m_objCreate.SetActive(active);
                break;
            case eCreateGuildState.Join:
                m_objJoin.SetActive(active);
                break;
            default:
                break;
        }
    }

    void OnClickCreateItem(GameObject go)
    {
        ChangeState(eCreateGuildState.Create);
    }

    void OnClickJoinItem(GameObject go)
    {
        ChangeState(eCreateGuildState.Join);
    }

    void onClickBtnCreate(GameObject go)
    {
        // A name containing a shielded word stops here without a message.
        if (MGUtility.IsHaveShieldWorld(m_InputGuildName.value))
        {
            return;
        }
        if(!Single<GameConfig>.Instance.m_guildData.IsCreate()){
			MGUtility.Message (Language.Get(2104));
			return ;
		}

        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

        // The name comes from the input's label text and the emblem is the grid index of the
        // selected icon, cast to a byte.
        SMsgC2SCreateGuild sb = new SMsgC2SCreateGuild(m_LabelCreateInput.text, 1, (byte)selectIdx);
    }

    void onClickBtnRight(GameObject go)
    {
        ChangePage(1);
    }

    void onClickBtnLeft(GameObject go)
    {
        ChangePage(-1);
    }

    void ChangePage(int value)
    {
        // With an empty list, paging logs and stops, so the page count below is not computed from
        // empty data.
        if (UI_GuildWindow.Instance != null && UI_GuildWindow.Instance.m_guildListInfo.GuildList.Count == 0)
        {
            Debug.LogError("empty");
            return;
        }
        // Holds the page before the change to detect a clamp that leaves it unchanged.
        int increment = m_Index;
        m_Index += value;
        // Page count is the total rounded up over 10; e.g. 23 guilds give 3 pages, so m_Index is
        // clamped to 0..2.
        int num = System.Convert.ToInt32(Mathf.Ceil(UI_GuildWindow.Instance.m_guildListInfo.usTotal / 10f));
        if (m_Index >= num)
        {
            m_Index = num - 1;
        }
        else if (m_Index <= 0)
        {
            m_Index = 0;
        }
        // E.g. pressing left on page 0 clamps back to 0, so no sound plays and no request is sent.
        if (increment == m_Index)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(9, false, MusicTag.button);
        SendMsgGuildList();
    }

    void SendMsgGuildList()
    {
        SMsgC2SGuildList sb = new SMsgC2SGuildList()
        {
            uiStartIndex = (uint)(m_Index * ONE_PAGE_GUILD_NUM)
        };
        sb.SerializeSend(0);
    }
    void onClickBtnSelectIcon(GameObject go)
    {

    }

    void onChangeInputGuildName()
    {

    }

    void HideDic()
    {
        if (m_objDic != null)
        {
            foreach (KeyValuePair<int, GameObject> item in m_objDic)
            {
                item.Value.gameObject.SetActive(false);
            }
        }
    }
    internal void Refresh()
    {
        // A null list logs and leaves the rows already shown as they are.
        if (UI_GuildWindow.Instance.m_guildListInfo.GuildList == null)
        {
            Debug.LogError("no GuildTip");
            return;
        }
        if (m_objDic == null)
        { m_objDic = new Dictionary<int, GameObject>(); }
        // All rows are hidden first, so a short last page shows only its own guilds; e.g. 3 guilds
        // leave rows 3..9 hidden.
        HideDic();
        for (int i = 0; i < ONE_PAGE_GUILD_NUM; i++)
        {
            if (i >= UI_GuildWindow.Instance.m_guildListInfo.GuildList.Count)
                break;
            if (m_objDic.ContainsKey(i))
            {
                m_objDic[i].gameObject.SetActive(true);
                m_objDic[i].GetComponent<TemplateGuildItem>().Refresh(UI_GuildWindow.Instance.m_guildListInfo.GuildList[i]);
            }
            else
            {
                // New rows are created in the scroll view only when the pool lacks that position,
                // then kept in m_objDic.
                GameObject obj = m_JoinScrollView.Create(GUILD_ITEM_PATH);
                obj.GetComponent<TemplateGuildItem>().Refresh(UI_GuildWindow.Instance.m_guildListInfo.GuildList[i]);
                m_objDic.Add(i, obj);
            }
        }
        // A SpringPanel is added on first use and then aimed at the origin, scrolling the list
        // back to its top on each refresh.
        SpringPanel spring = m_JoinScrollView.GetScroll.GetComponent<SpringPanel>();
        if (spring == null)
        {
            spring = m_JoinScrollView.GetScroll.gameObject.AddComponent<SpringPanel>();
        }
        spring.strength = 600;
        spring.target = Vector3.zero;
        spring.enabled = true;
        m_JoinScrollView.Reposition();
        // The label shows a 1-based page number, so m_Index 0 reads "1".
        m_LabelPage.text = (m_Index + 1).ToString();
    }

    private void Init()
    {
        m_obj = gameObject;
        m_BtnCreate = MGUtility.GetObj(m_obj, "Create/Stretch/BtnCreate");
        m_BtnRight = MGUtility.GetObj(m_obj, "Join/Stretch/BtnRight");
        m_BtnLeft = MGUtility.GetObj(m_obj, "Join/Stretch/BtnLeft");
        m_LabelCreateInput = MGUtility.GetCompt<UILabel>(m_obj, "Create/Stretch/InputGuildName/LabelCreateInput");
        m_LabelPage = MGUtility.GetCompt<UILabel>(m_obj, "Join/Stretch/LabelPage");
        m_LabelNeed = MGUtility.GetCompt<UILabel>(m_obj, "Create/Stretch/_Sprite/LabelNeed");
        m_JoinGuildBg = MGUtility.GetCompt<UISprite>(m_obj, "Stretch/JoinGuildBg");
        m_LeftGuildBg = MGUtility.GetCompt<UISprite>(m_obj, "Stretch/LeftGuildBg");
        m_JoinScrollView = MGUtility.GetCompt<ScrollExtend>(m_obj, "Join/JoinScrollView");
        m_LeftScrollView = MGUtility.GetCompt<ScrollExtend>(m_obj, "LeftScrollView");

        m_InputGuildName = MGUtility.GetCompt<UIInput>(m_obj, "Create/Stretch/InputGuildName");
        UIEventListener.Get(m_BtnCreate).onClick = onClickBtnCreate;
        UIEventListener.Get(m_BtnRight).onClick = onClickBtnRight;
        UIEventListener.Get(m_BtnLeft).onClick = onClickBtnLeft;
        EventDelegate.Add(m_InputGuildName.onChange, onChangeInputGuildName);
    }


    //这个时候，对象ComponentThis，monobehaviour已经不能使用了，这个时候可以清理gameobject的事件
    private void Clear()
    {
        UIEventListener.Remove(m_BtnCreate); m_BtnCreate = null;
        UIEventListener.Remove(m_BtnRight); m_BtnRight = null;
        UIEventListener.Remove(m_BtnLeft); m_BtnLeft = null;

        // The input's onChange hook is removed before the reference is cleared.
        EventDelegate.Remove(m_InputGuildName.onChange, onChangeInputGuildName);
        m_InputGuildName = null;
    }
}
