/*
 * Runs a ranking window with three tabs: level, battle value and arena. Each tab has its own
 * UIGrid and its own list of row objects. Opening or switching tabs sends a paged request to the
 * server through sendRankList. The reply comes back into RefreshRank, which starts a coroutine
 * that adds the rows one at a time with a short delay. When a batch ends, dragging to the bottom
 * of the scroll view asks for the next page. A refresh timer and a per-tab isChange flag decide
 * whether rows already built are kept or cleared and requested again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankingWindow : BaseWindow
{
    public UILabel lblTital;                                    //界面标题
    public UISprite tab0Bar, tab1Bar, tab2Bar;                  //排行榜tab
    public UIGrid levelGrid, combatGrid, arenaGrid;            //排行榜item容器
    /// <summary>
    /// Loaded from Resources in Awake. Its Animation component is switched on or off before each
    /// row is cloned from it.
    /// </summary>
    GameObject RankingItemPrefab;                               //排行榜子物体行预设对象
    public RankingItem MyRank;   //我的排名

    public GameObject closeButton;                              //关闭按钮


    public static RankingWindow Instance { get; private set; }
    public UIScrollView scrollView;
    /// <summary>
    /// RefreshRankList overwrites this for every row: 0.12 seconds normally, 0 once m_isHideAni is
    /// set.
    /// </summary>
    public float m_fDelayTime = 0.3f;     //每隔几秒显示一个
    public List<GameObject> levelItemList;          //等级排行
    public List<GameObject> combatItemList;         //战力排行
    public List<GameObject> arenaItemList;          //竞技场排行
    /// <summary>
    /// True means this tab's rows must be cleared and requested again. RefreshRankList sets it to
    /// false once a row of that type arrives.
    /// </summary>
    public bool isChangeLevel = false;          //是否第一次加载此页数据
    public bool isChangeCombat = false;          //是否第一次加载此页数据
    public bool isChangeArena = false;          //是否第一次加载此页数据
    private bool m_isDrag = false;          //是否开始拖拽
    /// <summary>
    /// Set by the first drag that pages further, so later pages appear without animation or delay.
    /// Reset on enable and on every tab switch.
    /// </summary>
    private bool m_isHideAni = false;          //是否隐藏动画效果
    private eRankType curState;         //当前是那种排行榜
    /// <summary>
    /// False means the next OnShowSelectTabBar clears all three tabs and requests the current one
    /// again. It starts false, so the first time the window is shown always fetches.
    /// </summary>
    private bool isRefreshCDFinish;     //排行榜刷新cd
    float curTime;                      //开始刷新时间
    /// <summary>
    /// Zero-based page of the current tab. Each page covers GameGlobal.RankCount ranks.
    /// </summary>
    private int m_index = 0;           //当前加载的页数
    /// <summary>
    /// The local player's rank for each type is kept, because InitPlayerUI takes all three even
    /// though only one changes per call.
    /// </summary>
    private uint MyLevelIndex = 0;
    private uint MyCombatIndex = 0;
    private uint MyArenaIndex = 0;


    void Awake()
    {
        Instance = this;
        base.Awake(false);
        curTime = Time.realtimeSinceStartup;
        RankingItemPrefab = (Resources.Load("RankingItem") as GameObject);
        levelItemList = new List<GameObject>(50);
        combatItemList = new List<GameObject>(50);
        arenaItemList = new List<GameObject>(50);
        UIEventListener.Get(tab0Bar.gameObject).onClick = OnSelectTab0BarEvent;
        UIEventListener.Get(tab1Bar.gameObject).onClick = OnSelectTab1BarEvent;
        UIEventListener.Get(tab2Bar.gameObject).onClick = OnSelectTab2BarEvent;
        // IConManager.Instance must already exist. The close button's sprite is switched to
        // "return" from the language atlas.
        IConManager.Instance.ChangeSpt("return", ref closeButton);
        UIEventListener.Get(closeButton).onClick = OnCloseButtonEvent;
        // All tabs start out marked for loading.
        isChangeLevel = true;
        isChangeCombat = true;
        isChangeArena = true;
    }

    void OnEnable()
    {
        m_isHideAni = false;
        if (HomeWindow.Instance != null)
            HomeWindow.Instance.InitMaskUI(-1);
        // The window always opens on the level tab.
        curState = eRankType.RankType_Level;
        OnShowSelectTabBar((int)curState);
        RefreshPlayerInfo();
    }

    /// <summary>
    /// Arena indexes are stored as received, while battle-value and level indexes get 1 added. For
    /// example, a level index of 4 becomes 5 and shows "5", and an arena index of 0 makes the
    /// player row show the "50" fallback.
    /// </summary>
    public void UpdatePlayer(uint index, eRankType type)
    {
        switch (type)
        {
            default:
                break;
            case eRankType.RankType_None:
                break;
            case eRankType.RankType_Arena:
                {
                    MyArenaIndex = index;
                }
                break;
            case eRankType.RankType_BattleValue:
                {
                    MyCombatIndex = index + 1;
                }
                break;
            case eRankType.RankType_Level:
                {
                    MyLevelIndex = index + 1;
                }
                break;

        }
        MyRank.InitPlayerUI(type, MyLevelIndex, MyCombatIndex, MyArenaIndex);
    }
    /// <summary>
    /// 发送请求各类数据
    /// </summary>
    private void sendRankList()
    {
        // The requested range is 1-based and inclusive. If RankCount were 10, page 0 asks for 1 to
        // 10 and page 1 for 11 to 20. The message extra byte carries the rank type, and the reply
        // echoes it back for RefreshRankList to read.
        switch (curState)
        {
            default:
                break;
            case eRankType.RankType_Level:
                CMsgPacket msgLevel = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_RANKLIST);
                msgLevel.SetMsgExtra((byte)eRankType.RankType_Level);
                msgLevel.PushU32((uint)(1 + m_index * GameGlobal.RankCount));
                msgLevel.PushU32((uint)((1 + m_index) * GameGlobal.RankCount));
                msgLevel.SendMsgToServer();
                break;
            case eRankType.RankType_BattleValue:
                CMsgPacket msgRob = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_RANKLIST);
                msgRob.SetMsgExtra((byte)eRankType.RankType_BattleValue);
                msgRob.PushU32((uint)(1 + m_index * GameGlobal.RankCount));
                msgRob.PushU32((uint)((1 + m_index) * GameGlobal.RankCount));
                msgRob.SendMsgToServer();
                break;
            case eRankType.RankType_Arena:
                CMsgPacket msgArena = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_RANKLIST);
                msgArena.SetMsgExtra((byte)eRankType.RankType_Arena);
                msgArena.PushU32((uint)(1 + m_index * GameGlobal.RankCount));
                msgArena.PushU32((uint)((1 + m_index) * GameGlobal.RankCount));
                msgArena.SendMsgToServer();
                break;

        }
    }

    /// <summary>
    /// 拖拽结束
    /// </summary>
    void OnDragFinished()
    {
        // Dragging does nothing until RefreshRankList has finished adding a batch.
        if (m_isDrag == false)
            return;
        m_isHideAni = true;
        //运作方式是SpringPanel基于SpringPanel运作控制。计算约束偏移意味着超出面板允许的两个量的绝对值 

        //面板运作是自下而上，上面为0
        Vector3 constraint = scrollView.panel.CalculateConstrainOffset(scrollView.bounds.min, scrollView.bounds.min);
        // The panel's constrain offset at the bottom of the content bounds comes out at 1 or less
        // once the list is scrolled to its end. Only then is the next page requested.
        if (constraint.y <= 1)
        {
            m_index++;
            // Pages stop at index 4, so at most five pages are loaded. Later drags only raise
            // m_index further and return before repositioning.
            if (m_index >= 5)
            {
                return;
            }
            // Clearing the flag blocks more page requests until the reply's last row sets it
            // again.
            m_isDrag = false;
            sendRankList();
        }

        // flushArenaRank is used for every tab's grid, not only the arena one.
        switch (curState)
        {
            case eRankType.RankType_Arena:
                flushArenaRank(arenaGrid);
                break;
            case eRankType.RankType_BattleValue:
                flushArenaRank(combatGrid);
                break;
            case eRankType.RankType_Level:
                flushArenaRank(levelGrid);
                break;
        }
    }

    /// <summary>
    /// Each new row is parented under its tab's grid and recorded in that tab's list, so
    /// CleanObject and ClearGridList can destroy it later. The rankBase is only used by arena rows.
    /// </summary>
    public void InitRankItem(uint chaiID, uint rankIndex, eRankType rankType, string arenaRank, uint battleValue, byte level, SMsgRankBase rankBase = new SMsgRankBase())
    {
        GameObject rankingLableObj = null;
        switch (rankType)
        {
            case eRankType.RankType_Arena:
                rankingLableObj = NGUITools.AddChild(arenaGrid.gameObject, RankingItemPrefab);
                arenaItemList.Add(rankingLableObj);
                break;
            case eRankType.RankType_BattleValue:
                rankingLableObj = NGUITools.AddChild(combatGrid.gameObject, RankingItemPrefab);
                combatItemList.Add(rankingLableObj);
                break;
            case eRankType.RankType_Level:
                rankingLableObj = NGUITools.AddChild(levelGrid.gameObject, RankingItemPrefab);
                levelItemList.Add(rankingLableObj);
                break;
        }
        rankingLableObj.SetActive(true);
        rankingLableObj.GetComponent<RankingItem>().InitUI(chaiID, rankIndex, rankType, arenaRank, battleValue, level, rankBase);
    }

    /// <summary>
    /// 显示指定的Grid组
    /// </summary>
    /// <param name="showGrid">要显示的Grid</param>
    /// <param name="gs">要隐藏的其他Grid</param>
    private void hideGrid(UIGrid showGrid, params UIGrid[] gs)
    {
        showGrid.gameObject.SetActive(true);
        for (int i = 0; i < gs.Length; i++)
        {
            gs[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 获取指定列表长度
    /// </summary>
    private int GetListCount(List<GameObject> goList)
    {
        return goList.Count;
    }

    /// <summary>
    /// 刷新grid
    /// </summary>
    public void flushArenaRank(UIGrid grid)
    {
        // Reposition lays the rows out at once, and repositionNow asks the grid to lay them out
        // again on its next update.
        grid.GetComponent<UIGrid>().Reposition();
        grid.GetComponent<UIGrid>().repositionNow = true;
        NGUITools.SetDirty(grid);
    }
    /// <summary>
    /// 清理物体
    /// </summary>
    private void ClearGridList(List<GameObject> goList)
    {
        // Destroying immediately removes the children before the grid is repositioned or refilled
        // in the same frame.
        for (int i = 0; i < goList.Count; i++)
        {
            DestroyImmediate(goList[i].gameObject);
        }
        goList.Clear();
    }

    /// <summary>
    /// 角色界面刷新信息
    /// </summary>
    private void RefreshPlayerInfo()
    {
        if (HomeWindow.Instance != null)
            HomeWindow.Instance.RefreshPlayerInfo();
    }


    /// <summary>
    /// 界面初始化
    /// </summary>
    public void InitData()
    {
    }

    #region 按钮事件 button event

    /// <summary>
    /// 选择tab bar 1
    /// </summary>
    void OnSelectTab0BarEvent(GameObject obj)
    {
        if (curState == eRankType.RankType_Level)
            return;
        m_isHideAni = false;
        // Stops any batch of the previous tab that is still being added, so its rows do not appear
        // under the new tab.
        StopCoroutine(m_corotine);
        // CleanObject destroys the rows and empties the lists; the isChange flag set next
        // makes the tab reload.
        CleanObject();
        Instance.isChangeLevel = true;
        curState = eRankType.RankType_Level;
        OnShowSelectTabBar((int)curState);
    }
    /// <summary>
    /// 选择tab bar 2
    /// </summary>
    void OnSelectTab1BarEvent(GameObject obj)
    {
        if (curState == eRankType.RankType_BattleValue)
            return;
        m_isHideAni = false;
        StopCoroutine(m_corotine);
        CleanObject();
        Instance.isChangeCombat = true;
        curState = eRankType.RankType_BattleValue;
        OnShowSelectTabBar((int)curState);
    }
    /// <summary>
    /// 选择tab bar 3
    /// </summary>
    void OnSelectTab2BarEvent(GameObject obj)
    {
        if (curState == eRankType.RankType_Arena)
            return;
        m_isHideAni = false;
        StopCoroutine(m_corotine);
        CleanObject();
        Instance.isChangeArena = true;
        curState = eRankType.RankType_Arena;
        OnShowSelectTabBar((int)curState);
    }
    /// <summary>
    /// 选中的效果
    /// </summary>
    void OnShowSelectTabBar(int index)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The handler is removed before it is added, so it is attached to the scroll view only
        // once.
        if (scrollView.onDragFinished != null)
        {
            scrollView.onDragFinished -= OnDragFinished;
        }
        float time = Time.realtimeSinceStartup;
        // Once more than GameGlobal.rankRefreshTime seconds have passed since curTime, the cache
        // is marked stale and the timer restarts. curTime is first set in Awake.
        if (time - curTime > GameGlobal.rankRefreshTime)
        {
            isRefreshCDFinish = false;
            curTime = time;
        }
        // Paging restarts at 0, and the spring scrolls the panel back to its zero position.
        m_index = 0;
        SpringPanel spring = scrollView.GetComponent<SpringPanel>();
        if (spring != null)
        {
            spring.strength = 600;
            spring.target = Vector3.zero;
            spring.enabled = true;
        }
        scrollView.onDragFinished += OnDragFinished;
        // The tab checks assume Level, BattleValue and Arena cast to 3, 2 and 1. They decide which
        // tab shows the selected sprite and which grid is active.
        tab0Bar.spriteName = index == 3 ? "renwu_anniu2" : "renwu_anniu1";
        tab0Bar.MakePixelPerfect();
        tab1Bar.spriteName = index == 2 ? "renwu_anniu2" : "renwu_anniu1";
        tab1Bar.MakePixelPerfect();
        tab2Bar.spriteName = index == 1 ? "renwu_anniu2" : "renwu_anniu1";
        tab2Bar.MakePixelPerfect();
        levelGrid.gameObject.SetActive(index == 3);
        combatGrid.gameObject.SetActive(index == 2);
        arenaGrid.gameObject.SetActive(index == 1);
        switch (curState)
        {
            default:
                break;
            case eRankType.RankType_Arena:
                // The arena and battle-value tabs use the same localized title id.
                lblTital.text = Single<CUIManager>.Instance.localText((ushort)1760);
                break;
            case eRankType.RankType_BattleValue:
                lblTital.text = Single<CUIManager>.Instance.localText((ushort)1760);
                break;
            case eRankType.RankType_Level:
                lblTital.text = Single<CUIManager>.Instance.localText((ushort)1761);
                break;
        }
        // When stale, every tab is marked for loading and all rows are destroyed, but only the
        // current tab is requested now.
        if (isRefreshCDFinish == false)
        {
            isRefreshCDFinish = true;
            isChangeLevel = true;
            isChangeCombat = true;
            isChangeArena = true;
            ClearGridList(levelItemList);
            ClearGridList(combatItemList);
            ClearGridList(arenaItemList);
            sendRankList();
        }
        else
        {
            // Otherwise a tab marked for loading is cleared and requested again, while a loaded
            // tab keeps its rows. In that case m_index goes back to its last page, counting 10
            // rows per page: 25 rows gives ceil(2.5) - 1 = 2, and 0 rows gives max(0, -1) = 0.
            switch (curState)
            {
                case eRankType.RankType_Arena:
                    {
                        if (isChangeArena)
                        {
                            ClearGridList(arenaItemList);
                            sendRankList();
                        }
                        else
                        {
                            m_index = Mathf.Max(0, Mathf.CeilToInt(GetListCount(arenaItemList) / 10f) - 1);
                            hideGrid(arenaGrid, combatGrid, levelGrid);
                        }
                    }
                    break;
                case eRankType.RankType_BattleValue:
                    {
                        if (isChangeCombat)
                        {
                            ClearGridList(combatItemList);
                            sendRankList();
                        }
                        else
                        {
                            m_index = Mathf.Max(0, Mathf.CeilToInt(GetListCount(combatItemList) / 10f) - 1);
                            hideGrid(combatGrid, arenaGrid, levelGrid);
                        }
                    }
                    break;
                case eRankType.RankType_Level:
                    {
                        if (isChangeLevel)
                        {
                            ClearGridList(levelItemList);
                            sendRankList();
                        }
                        else
                        {
                            m_index = Mathf.Max(0, Mathf.CeilToInt(GetListCount(levelItemList) / 10f) - 1);
                            hideGrid(levelGrid, combatGrid, arenaGrid);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    void OnCloseButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        // Closing resets the delay, stops any running batch, destroys all rows, and marks the
        // level tab for loading, since OnEnable always reopens on that tab.
        m_fDelayTime = 0.12f;
        StopCoroutine(m_corotine);
        CleanObject();
        Instance.isChangeLevel = true;
        gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// 清理事件
    /// </summary>
    private void ClearEvent()
    {
        // Handlers are removed so the listeners no longer point at this window.
        UIEventListener.Get(tab0Bar.gameObject).onClick = null;
        UIEventListener.Get(tab1Bar.gameObject).onClick = null;
        UIEventListener.Get(tab2Bar.gameObject).onClick = null;
        UIEventListener.Get(closeButton).onClick = null;
    }

    /// <summary>
    /// 清理引用
    /// </summary>
    private void ClearReference()
    {
        tab0Bar = null;
        tab1Bar = null;
        tab2Bar = null;
        closeButton = null;
        // Clearing the static Instance lets other code check for null after the window is
        // destroyed.
        Instance = null;
    }

    /// <summary>
    /// 清理物体
    /// </summary>
    private void CleanObject()
    {
        // Does the same work as ClearGridList on each of the three lists.
        for (int i = 0; i < levelItemList.Count; i++)
        {
            DestroyImmediate(levelItemList[i].gameObject);
        }
        levelItemList.Clear();
        for (int i = 0; i < combatItemList.Count; i++)
        {
            DestroyImmediate(combatItemList[i].gameObject);
        }
        combatItemList.Clear();
        for (int i = 0; i < arenaItemList.Count; i++)
        {
            DestroyImmediate(arenaItemList[i].gameObject);
        }
        arenaItemList.Clear();
    }
    IEnumerator m_corotine;
    /// <summary>
    /// The enumerator is stored so tab switches and close can stop this batch with StopCoroutine.
    /// The message must already be positioned at the first row, and index is the rank the first row
    /// starts from.
    /// </summary>
    public void RefreshRank(int nNum, CMsg Msg, uint index)
    {
        m_corotine = RefreshRankList(nNum, Msg, index);
        StartCoroutine(m_corotine);
    }
    IEnumerator RefreshRankList(int nNum, CMsg Msg, uint index)
    {
        // Page requests are blocked while a batch is still being added.
        m_isDrag = false;
        eRankType arenaType = eRankType.RankType_None;
        for (ushort count = 0; count < nNum; count++)
        {
            // The rank type is read again from the message extra byte for every row.
            arenaType = (eRankType)Msg.GetMsgExtra();
            // The animation is switched on or off on the prefab before InitRankItem clones it, so
            // the new row takes that state.
            Animation ani = RankingItemPrefab.GetComponent<Animation>();
            if (m_isHideAni)
            {
                m_fDelayTime = 0;
                ani.enabled = false;
            }
            else
            {
                m_fDelayTime = 0.12f;
                ani.enabled = true;
            }
            switch (arenaType)
            {
                case eRankType.RankType_Arena:
                    {
                        SMsgArenaRank RankMember = new SMsgArenaRank(Msg);
                        // Arena rows use index + count as their rank, while the other two types
                        // add 1. With index 10 and count 0, an arena row shows 10 and a level row
                        // shows 11.
                        Instance.InitRankItem(RankMember.RankBase.uiCharID, index + count, arenaType, RankMember.RankBase.PlayerName, RankMember.uiBattleValue, 0, RankMember.RankBase);
                    }
                    // Once a row arrives, the tab counts as loaded, and OnShowSelectTabBar reuses
                    // these rows until the flag is set again.
                    Instance.isChangeArena = false;
                    arenaGrid.Reposition();
                    break;
                case eRankType.RankType_BattleValue:
                    {
                        SMsgS2CRobbedInfo RankMember = new SMsgS2CRobbedInfo(Msg);
                        Instance.InitRankItem(RankMember.uiCharID, index + count + 1, arenaType, RankMember.PlayerName, RankMember.uiBattleValue, 0);
                    }
                    Instance.isChangeCombat = false;
                    combatGrid.Reposition();
                    break;
                case eRankType.RankType_Level:
                    {
                        SMsgS2CRobbedInfo RankMember = new SMsgS2CRobbedInfo(Msg);
                        Instance.InitRankItem(RankMember.uiCharID, index + count + 1, arenaType, RankMember.PlayerName, 0, RankMember.ucLevel);
                    }
                    Instance.isChangeLevel = false;
                    levelGrid.Reposition();
                    break;
            }
            ani.Play();
            // The last row allows dragging again. When nNum is 0 the loop never runs, so m_isDrag
            // stays false.
            if (count == nNum - 1)
            {
                m_isDrag = true;
            }
            // Even with a delay of 0, the coroutine still yields between rows.
            yield return new WaitForSeconds(m_fDelayTime);
        }

    }

    void OnDestroy()
    {
        // Releases the click handlers, the static Instance, the prefab and the row lists. The row
        // objects are not destroyed here.
        ClearEvent();
        ClearReference();
        RankingItemPrefab = null;
        levelItemList.Clear();
        combatItemList.Clear();
        arenaItemList.Clear();
        levelItemList = null;
        combatItemList = null;
        arenaItemList = null;
        MyRank = null;
    }
}
