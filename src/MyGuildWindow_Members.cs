/*
 * Shows one page of the player's guild members in a scroll view, with left and right buttons to
 * step between pages. OnEnable resets to the first page and asks for that page's members through
 * GetMembers. ChangePage clamps the page against the size of MemberList and asks again. Refresh,
 * called from outside, fills the page from m_GuildMemberTipsList and reuses row objects stored in
 * m_objDic by slot. m_Index and MemberCount are shared by the range request, the page clamp and
 * the page label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MyGuildWindow_Members : MyGuildChild
{
    const string GUILD_MEMBER_PATH = "UI/Template/TemplateGuildMember";

    private int m_Index;         //第几页
    int MemberCount ;//每页个数

    /// <summary>
    /// Row objects keyed by slot 0..MemberCount-1 on the current page; they are created lazily in
    /// Refresh, hidden between refreshes and destroyed only in OnDestroy.
    /// </summary>
    Dictionary<int, GameObject> m_objDic;
    #region 对象
    GameObject m_obj;
    GameObject m_BtnRight;
    GameObject m_BtnLeft;
    UISprite m_SpriteFuncBg;
    UILabel m_LabelPage;
    ScrollExtend m_ScrollView;
    #endregion
    #region Unity回调

    void Awake()
    {
        Init();
        // This is set after Init and before OnEnable runs, so the first GetMembers call already
        // uses ten rows per page.
        MemberCount = 10;
    }

    void Start()
    {
        m_ScrollView.AddDepth(gameObject.GetComponent<UIPanel>().depth);
    }

    void OnEnable()
    {
        m_Index = 0;
        // Snaps the scroll view back to its origin when the window reopens, in step with the page
        // reset above.
        SpringPanel sp = m_ScrollView.GetScroll.gameObject.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.strength = 600.0f;
            sp.target = Vector3.zero;
            sp.enabled = true;
        }
        GetMembers();
    }
    void HideDic()
    {
        if (m_objDic != null)
        {
            foreach (KeyValuePair<int, GameObject> pair in m_objDic)
            {
                if (pair.Value != null)
                    pair.Value.SetActive(false);
            }
        }
    }
    void ClearDic()
    {
        if (m_objDic != null)
        {
            foreach (KeyValuePair<int, GameObject> pair in m_objDic)
            {
                if (pair.Value != null)
                    GameObject.DestroyImmediate(pair.Value);
            }
            m_objDic.Clear();
            m_objDic = null;
        }
    }
    void OnDestroy()
    {
        Clear();
        ClearDic();
    }

    public void GetMembers()
    {
        if (Single<CAccountData>.Instance.m_uiGuildID == 0)//默认帮会ID 为空
            return;
        // Members are requested by inclusive index range for page m_Index; for example, page 2
        // with 10 per page asks for members 20 to 29.
        SMsmC2SRequestGuildMembers req = new SMsmC2SRequestGuildMembers(Single<CAccountData>.Instance.m_uiGuildID, (uint)(m_Index * MemberCount), (uint)((m_Index + 1) * MemberCount-1));
    }
    #endregion
    #region 事件回调
    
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
        // The page count comes from MemberList, so without it no page can be chosen.
        if (Single<CAccountData>.Instance.m_selfGuildInfo.MemberList == null || Single<CAccountData>.Instance.m_selfGuildInfo.MemberList.Count == 0)
        {
            Debug.LogError("MemberList is empty");
            return;
        }

        int curPage = m_Index;

        m_Index += value;

        // Example: 25 members at 10 per page gives CeilToInt(2.5) = 3 pages, so m_Index is clamped
        // to 0..2.
        int maxPage = Mathf.CeilToInt(Single<CAccountData>.Instance.m_selfGuildInfo.MemberList.Count / (float)MemberCount);
        
        if (m_Index >= maxPage)
        {
            m_Index = maxPage - 1;
        }
        else if (m_Index <= 0)
        {
            m_Index = 0;
        }

        // When clamping leaves the page unchanged, no sound plays and no request is sent.
        if(curPage == m_Index)
        {
            //已经是第一页或最后一页
            return;
        }

        LevelMusicManager.instance.PlayMusic(9, false, MusicTag.button);

        GetMembers();
    }
    #endregion
    public override void Refresh()
    {
        if (Single<CAccountData>.Instance.m_GuildMemberTipsList == null)
        {
            Debug.LogError("no memberTips");
            return;
        }
        // Rows beyond the new list's length stay hidden, so a short last page shows only its own
        // members.
        HideDic();
        if (m_objDic == null)
        {
            m_objDic = new Dictionary<int, GameObject>();
        }
        for (int i = 0; i < MemberCount; i++)
        {
            if (i >= Single<CAccountData>.Instance.m_GuildMemberTipsList.Count)
                break;
            if (m_objDic.ContainsKey(i))
            {
                m_objDic[i].gameObject.SetActive(true);
                m_objDic[i].GetComponent<TemplateGuildMember>().Refresh(Single<CAccountData>.Instance.m_GuildMemberTipsList[i], true);
            }
            else
            {
                GameObject obj = m_ScrollView.Create(GUILD_MEMBER_PATH);
                obj.GetComponent<TemplateGuildMember>().Refresh(Single<CAccountData>.Instance.m_GuildMemberTipsList[i],true);
                m_objDic.Add(i, obj);
            }
        }
        m_ScrollView.ToStart();
        m_ScrollView.Reposition();

        // The page label is 1-based while m_Index is 0-based.
        m_LabelPage.text = (m_Index+1).ToString();
    }
    #region init_Clear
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
    }
    #endregion
}
