/*
 * Paged guild member panel showing up to MemberCount rows per page. Enabling it resets to the
 * first page and calls GetMembers to build a member-range request, while the page buttons step
 * m_Index within the bounds of the guild's member list. Refresh fills rows from the account's
 * member tips list and skips members that TemplateDeclareWar reports as in guard. A static
 * Instance points at the live panel between Awake and OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildMemberSet : MonoBehaviour
{
    const string GUILD_MEMBER_PATH = "UI/Template/TemplateGuildMember";

    public static GuildMemberSet Instance;
    /// <summary>
    /// Zero-based page index; the page label shows it plus one.
    /// </summary>
    int m_Index = 0;
    /// <summary>
    /// Page size, set to 10 in Awake, and the upper bound on rows that Refresh fills.
    /// </summary>
    int MemberCount;
    /// <summary>
    /// Rows keyed by their index in the tips list, reused across Refresh calls and destroyed in
    /// ClearDic.
    /// </summary>
    Dictionary<int, GameObject> m_objDic;
    GameObject close;

    GameObject m_obj;
    GameObject m_BtnRight;
    GameObject m_BtnLeft;
    UISprite m_SpriteFuncBg;
    UILabel m_LabelPage;
    ScrollExtend m_ScrollView;
    void Awake()
    {
        Instance = this;
        Init();
        MemberCount = 10;
        close = MGUtility.GetObj(m_obj, "Stretch/Close");
    }

    void Start()
    {

        m_ScrollView.AddDepth(this.gameObject.GetComponent<UIPanel>().depth);
        UIEventListener.Get(close).onClick = OnClickClose;
    }

    public void OnClickClose(GameObject go)
    {
        DestroyImmediate(this.gameObject);
    }

    void OnEnable()
    {
        m_Index = 0;

        // Only an existing SpringPanel is used; when none is present the scroll position stays as
        // it is.
        SpringPanel sp = m_ScrollView.GetScroll.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.strength = 600;
            sp.target = Vector3.zero;
            sp.enabled = true;
        }

        GetMembers();
    }

    void HideDic()
    {
        if (m_objDic != null)
        {
            foreach (KeyValuePair<int, GameObject> kv in m_objDic)
            {
                if (kv.Value != null)
                {
                    kv.Value.SetActive(false);
                }
            }
        }
    }

    void ClearDic()
    {
        if(m_objDic != null)
        {
            foreach (KeyValuePair<int, GameObject> kv in m_objDic)
            {
                if (kv.Value != null)
                {
                    DestroyImmediate(kv.Value);
                }
            }
            m_objDic.Clear();
            m_objDic = null;
        }
    }

    void OnDestroy()
    {
        Instance = null;
        Clear();
        ClearDic();
    }

    public void GetMembers()
    {
        // Returns without building a request when the account has no guild (ID 0).
        if (Single<CAccountData>.Instance.m_uiGuildID == 0)
            return;
        // Builds a request for an inclusive member range: with MemberCount 10, m_Index 0 gives
        // 0..9 and m_Index 2 gives 20..29.
        SMsmC2SRequestGuildMembers data = new SMsmC2SRequestGuildMembers((uint)Single<CAccountData>.Instance.m_uiGuildID, (uint)(m_Index * MemberCount), (uint)((m_Index + 1) * MemberCount - 1));
    }

    void onClickBtnLeft(GameObject go)
    {
        ChangePage(-1);
    }

    void onClickBtnRight(GameObject go)
    {
        ChangePage(1);
    }

    void ChangePage(int value)
    {
        // Paging needs the member list to know the page count, so a null or empty list aborts with
        // an error log.
        if (Single<CAccountData>.Instance.m_selfGuildInfo.MemberList == null || Single<CAccountData>.Instance.m_selfGuildInfo.MemberList.Count == 0)
        {
            Debug.LogError("MemberList is empty");
            return;
        }
        int m_memberIndexOld = m_Index;
        m_Index += value;
        // For example, 25 members give ceil(2.5) = 3 pages, so m_Index is clamped to 0..2 and
        // stepping right from 2 lands back on 2.
        int pageCount = Mathf.CeilToInt((float)Single<CAccountData>.Instance.m_selfGuildInfo.MemberList.Count / (float)MemberCount);
        if (m_Index >= pageCount)
        {
            m_Index = pageCount - 1;
        }
        else if (m_Index <= 0)
        {
            m_Index = 0;
        }
        // An unchanged index, as at either end, plays no sound and does not call GetMembers.
        if (m_memberIndexOld == m_Index)
            return;
        LevelMusicManager.instance.PlayMusic(9, false, MusicTag.button);
        GetMembers();
    }

    public void Refresh()
    {
        if (Single<CAccountData>.Instance.m_GuildMemberTipsList == null)
        {
            Debug.LogError("no memberTips");
            return;
        }
        if (TemplateDeclareWar.Instance == null)
        {
            Debug.LogError("no TemplateDeclareWar");
            return;
        }
        // All cached rows are hidden first so that rows not reached in this pass stay invisible.
        HideDic();
        if (m_objDic == null)
            m_objDic = new Dictionary<int, GameObject>();
        for (int i = 0; i < MemberCount; i++)
        {
            if (i >= Single<CAccountData>.Instance.m_GuildMemberTipsList.Count)
                break;
            // A skipped member's index key is left untouched, so any old row under it stays
            // hidden.
            if (TemplateDeclareWar.Instance.IsInGuard(Single<CAccountData>.Instance.m_GuildMemberTipsList[i].info.uiCharID))
                continue;
            // A row already made for this index is reactivated and refreshed; otherwise one is
            // created from the template and cached.
            if (m_objDic.ContainsKey(i))
            {
                m_objDic[i].gameObject.SetActive(true);
                m_objDic[i].GetComponent<TemplateGuildMember>().Refresh(Single<CAccountData>.Instance.m_GuildMemberTipsList[i], false);
            }
            else
            {
                GameObject obj = m_ScrollView.Create(GUILD_MEMBER_PATH);
                obj.GetComponent<TemplateGuildMember>().Refresh(Single<CAccountData>.Instance.m_GuildMemberTipsList[i], false);
                m_objDic.Add(i, obj);
            }
        }
        m_ScrollView.ToStart();
        m_ScrollView.Reposition();

        m_LabelPage.text = (m_Index + 1).ToString();
    }


    void Init()
    {
        m_obj = gameObject;
        m_SpriteFuncBg = MGUtility.GetCompt<UISprite>(m_obj, "Stretch/SpriteFuncBg");
        m_ScrollView = MGUtility.GetCompt<ScrollExtend>(m_obj, "ScrollView");
        m_BtnRight = MGUtility.GetObj(m_obj, "Stretch/BtnRight");
        m_BtnLeft = MGUtility.GetObj(m_obj, "Stretch/BtnLeft");
        m_LabelPage = MGUtility.GetCompt<UILabel>(m_obj, "Stretch/LabelPage");

        UIEventListener.Get(m_BtnRight).onClick = onClickBtnRight;
        UIEventListener.Get(m_BtnLeft).onClick = onClickBtnLeft;
    }

    void Clear()
    {
        UIEventListener.Remove(m_BtnRight);
        m_BtnRight = null;
        UIEventListener.Remove(m_BtnLeft);
        m_BtnLeft = null;
        UIEventListener.Remove(close);
        close = null;
    }
}
