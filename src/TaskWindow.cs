/*
 * Shows the task window. Awake finds widgets by path, builds one tab per configured task type
 * except branch tasks and one activity item per daily task, and records the highest daily Param1
 * as the liveness target. OnEnable resets the selection and picks the first tab. OnSelece sets the
 * title and calls SetUI, which redraws the reward area for the chosen type and lays out pooled
 * TaskItem rows from the account's complete, in-hand and finished lists. Update resets the scroll
 * view for two frames after each layout and keeps the home mask panel above this window.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskWindow : BaseWindow
{
    #region readOnly
    /// <summary>
    /// The big height is used for chain tasks and the small one for every other type; both are
    /// applied in SetTotalRewardUI.
    /// </summary>
    private readonly int m_DefaultBigHeight = 445;
    private readonly int m_DefaultSmallHeight = 342;
    #endregion
    public static TaskWindow Instance;

    #region component
    GameObject m_btnClose;
    UIWidget m_wdSVMask;
    UIGrid m_gridTab;
    UIScrollView m_ScrollView;
    UIGrid m_gridTaskItem;
    GameObject m_preTaskItem;
    UILabel m_lbTitle;
    GameObject m_goTitle;

    GameObject m_rootDaily;
    UISprite m_spDailyProcess;
    UIGrid m_gridActivity;

    GameObject m_rootWeekly;
    UISprite m_spWeeklyProcess;
    UILabel m_lbWeeklyProcess;
    AwardIcon m_AwardIcon;
    UISprite m_spBtnGet;
    GameObject m_goAlreadyGet;

    #endregion

    /// <summary>
    /// Daily tasks in the order their ActivityItem children were created in Awake; SetTotalRewardUI
    /// matches them to those children by that order.
    /// </summary>
    Dictionary<ushort, CTaskInfo> m_ActivityTaskDic = new Dictionary<ushort, CTaskInfo>();

    /// <summary>
    /// Largest Param1 among the daily tasks, used as the divisor of the daily progress bar.
    /// </summary>
    uint m_iMaxActicityNum = 0;

    eTaskType m_SelectType;

    Dictionary<eTaskType, TabItem> m_TabItemDic = new Dictionary<eTaskType, TabItem>();

    /// <summary>
    /// Pool of task rows shared by all tabs: rows are added as needed, never destroyed, and the
    /// unused ones are hidden.
    /// </summary>
    List<TaskItem> m_TaskItemList = new List<TaskItem>();

    void Awake()
    {
        base.Awake(false);
        Instance = this;

        #region Component
        m_btnClose = MGUtility.GetObj(this.gameObject, "btn_Close");
        IConManager.Instance.ChangeSpt("return", ref m_btnClose);
        m_wdSVMask = MGUtility.GetCompt<UIWidget>(this.gameObject, "UIStretchX/SVMask");
        m_gridTab = MGUtility.GetCompt<UIGrid>(this.gameObject, "UIStretchX/grid_Tab");
        m_gridTaskItem = MGUtility.GetCompt<UIGrid>(this.gameObject, "Scroll View/UIStretchX/Grid");
        m_ScrollView = MGUtility.GetCompt<UIScrollView>(this.gameObject, "Scroll View");

        m_rootDaily = MGUtility.GetObj(this.gameObject, "UIStretchX/Root_Daily");
        m_spDailyProcess = MGUtility.GetCompt<UISprite>(this.gameObject, "UIStretchX/Root_Daily/sp_Progress");
        m_gridActivity = MGUtility.GetCompt<UIGrid>(this.gameObject, "UIStretchX/Root_Daily/Grid_Reward");

        m_rootWeekly = MGUtility.GetObj(this.gameObject, "UIStretchX/Root_Weekly");
        m_spWeeklyProcess = MGUtility.GetCompt<UISprite>(this.gameObject, "UIStretchX/Root_Weekly/sp_Process");
        m_lbWeeklyProcess = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/Root_Weekly/sp_Process/lb_Process");
        m_AwardIcon = MGUtility.GetCompt<AwardIcon>(this.gameObject, "UIStretchX/Root_Weekly/AwardIcon");
        m_spBtnGet = MGUtility.GetCompt<UISprite>(this.gameObject, "UIStretchX/Root_Weekly/btn_Get");
        m_goAlreadyGet = MGUtility.GetObj(this.gameObject, "UIStretchX/Root_Weekly/sp_AlreadyGet");
        IConManager.Instance.ChangeSpt("ChesButton", ref m_goAlreadyGet);

        m_preTaskItem = Resources.Load("TaskItem") as GameObject;
        m_lbTitle = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/TopTitleBar/TopTitle/TopTitleNameLabel");
        m_goTitle = MGUtility.GetObj(gameObject, "UIStretchX/TopTitleBar/TopTitle");
        #endregion

        #region Event
        UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;
        UIEventListener.Get(m_spBtnGet.gameObject).onClick = OnBtnGetClick;
        #endregion

        #region Add TabItem
        // Both grids order their children with SortByGameObjName when repositioned.
        m_gridTab.onCustomSort = new System.Comparison<Transform>(new SortByGameObjName().Compare);
        m_gridTaskItem.onCustomSort = new System.Comparison<Transform>(new SortByGameObjName().Compare);

        GameObject tabItemPre = Resources.Load("TabItem") as GameObject;

        // Each config key gives one tab, stored by type so OnSelece and ShowRed can reach it.
        foreach (KeyValuePair<byte, CTaskConfigInfo> item in Single<GameConfig>.Instance.m_TaskConfigDic)
        {
            if (item.Key == (byte)eTaskType.eTT_BranchTask)
                continue;

            GameObject go = Instantiate(tabItemPre) as GameObject;
            MGUtility.Attach(m_gridTab.gameObject, go);
            m_TabItemDic.Add((eTaskType)item.Key, go.GetComponent<TabItem>());
            go.GetComponent<TabItem>().awake((eTaskType)item.Key);
        }
        #endregion

        #region add Activity,and find MaxActivityNum
        GameObject ActivityPre = Resources.Load("ActivityItem") as GameObject;

        foreach (KeyValuePair<ushort, CTaskInfo> item in Single<GameConfig>.Instance.m_CTaskDic)
        {
            if (item.Value.btTaskType == (byte)eTaskType.eTT_DailyTask)
            {
                m_ActivityTaskDic.Add(item.Key, item.Value);

                GameObject go = Instantiate(ActivityPre) as GameObject;
                MGUtility.Attach(m_gridActivity.gameObject, go);

                // For example, Param1 values of 20, 60 and 100 leave the maximum at 100, so a
                // liveness of 45 fills the daily bar to 0.45.
                if (m_iMaxActicityNum < item.Value.Param1)
                    m_iMaxActicityNum = item.Value.Param1;
            }
        }
        #endregion
    }
    void OnEnable()
    {
        HomeWindow.Instance.InitMaskUI();
        // The old tab is unhighlighted before the selection is reset to e_Normal. OnSelece's
        // equality guard then lets the first tab through whenever its type differs from e_Normal.
        if (m_TabItemDic.ContainsKey(m_SelectType))
            m_TabItemDic[m_SelectType].RefreshSelect(false);
        m_SelectType = eTaskType.e_Normal;


        ShowRed();
        if (m_gridTab.GetChild(0) != null)
            OnSelece(m_gridTab.GetChild(0).GetComponent<TabItem>().m_Type);

    }
    #region UI function
    /// <summary>
    /// 选择点击页签改变
    /// </summary>
    public void OnSelece(eTaskType type)
    {
        if (m_SelectType == type)
            return;

        if (m_TabItemDic.ContainsKey(m_SelectType))
            m_TabItemDic[m_SelectType].RefreshSelect(false);
        m_SelectType = type;
        if (m_TabItemDic.ContainsKey(m_SelectType))
            m_TabItemDic[m_SelectType].RefreshSelect(true);

        Single<AnimatorManager>.Instance.AnimatorPlay(m_goTitle);
        #region Config
        CTaskConfigInfo taskConfig = Single<GameConfig>.Instance.GetTaskConfig(m_SelectType);
        // With no config, the tab is highlighted but the title and lists keep their previous
        // content.
        if (taskConfig == null)
            return;
        #endregion

        m_lbTitle.text = StringX.GetStringX(taskConfig.strName);

        SetUI();
    }
    /// <summary>
    /// 红点显示
    /// </summary>
    public void ShowRed()
    {
        foreach (KeyValuePair<eTaskType, TabItem> item in m_TabItemDic)
        {
            item.Value.ShowRed();
        }
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    public void SetUI()
    {
        SetTotalRewardUI();
        SetTaskItemUI();
    }
    /// <summary>
    /// Shows the task IDs listed for the selected type, starting at row i. Because i is passed by
    /// ref, consecutive calls append rows rather than overwrite them. A new TaskItem is created
    /// only when i reaches the pool size.
    /// </summary>
    void SetCellUI(Dictionary<byte, List<ushort>> dic, ref int i)
    {
        if (dic.ContainsKey((byte)m_SelectType))
        {
            foreach (ushort item in dic[(byte)m_SelectType])
            {
                if (i >= m_TaskItemList.Count)
                {
                    GameObject go = Instantiate(m_preTaskItem) as GameObject;
                    MGUtility.Attach(m_gridTaskItem.gameObject, go);
                    m_TaskItemList.Add(go.GetComponent<TaskItem>());
                }
                m_TaskItemList[i].gameObject.SetActive(true);

                m_TaskItemList[i].SetUI(item);
                i++;
            }
        }
    }
    void SetTaskItemUI()
    {
        int i = 0;
        // Rows are laid out complete first, then in hand, then finished. Example: 2 complete, 3 in
        // hand and none finished with a pool of 7 shows rows 0 to 4 and hides rows 5 and 6.
        SetCellUI(Single<CAccountData>.Instance.m_TaskComplete, ref i);
        SetCellUI(Single<CAccountData>.Instance.m_TaskInHand, ref i);
        SetCellUI(Single<CAccountData>.Instance.m_TaskFinished, ref i);

        for (; i < m_TaskItemList.Count; i++)
        {
            m_TaskItemList[i].gameObject.SetActive(false);
        }

        m_gridTaskItem.Reposition();
        // ResetPosition then runs on each of the next two Update calls rather than once here.
        m_iUpdateScrollView = 2;
    }
    int m_iUpdateScrollView = 0;
    void Update()
    {
        if (m_iUpdateScrollView > 0)
        {
            m_ScrollView.ResetPosition();
            m_iUpdateScrollView--;
        }

        // While another UI state is active, and the last UI object is either this window or an
        // inactive other object, the home mask panel goes one depth above this window's panel. The
        // condition groups as (not this and inactive) or this.
        if (Single<CUIManager>.Instance.UIState != eUIState.eUI_Task)
        {
            GameObject obj = Single<CUIManager>.Instance.GetLastObj();
            if (obj != null)
            {
                if (obj != this.gameObject && !obj.activeInHierarchy || obj == this.gameObject)
                {
                    if (HomeWindow.Instance != null)
                        HomeWindow.Instance.maskPanel.depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
                }

            }
        }
    }
    void SetTotalRewardUI()
    {
        m_rootDaily.SetActive(m_SelectType == eTaskType.eTT_DailyTask);
        m_rootWeekly.SetActive(m_SelectType == eTaskType.eTT_WeeklyTask || m_SelectType == eTaskType.eTT_MonthlyTask);
		m_wdSVMask.height = m_SelectType == eTaskType.eTT_ChainTask? m_DefaultBigHeight : m_DefaultSmallHeight;
        switch (m_SelectType)
        {
            case eTaskType.eTT_WeeklyTask:
            case eTaskType.eTT_MonthlyTask:
                {
                    CTaskConfigInfo taskConfig = Single<GameConfig>.Instance.GetTaskConfig(m_SelectType);
                    if (taskConfig == null) return;
                    uint currentWelfare = 0;
                    uint totalWelfare = 0;
                    eTaskState weeklyState = Single<TaskUtility>.Instance.GetTotalTaskState(m_SelectType, ref currentWelfare, ref totalWelfare);
                    // Example: 30 of 120 welfare gives a fill of 0.25 and the label "30/120".
                    m_spWeeklyProcess.fillAmount = (float)currentWelfare / totalWelfare;
                    m_lbWeeklyProcess.text = string.Format("{0}/{1}", currentWelfare, totalWelfare);
                    // CanGet and CanNotGet both show the button, each with its own sprite.
                    // AlreadyGet shows the collected mark instead, and any other state shows
                    // neither.
                    m_spBtnGet.spriteName = (weeklyState == eTaskState.CanGet) ? "anniu05" : "anniu10";
                    m_spBtnGet.gameObject.SetActive((weeklyState == eTaskState.CanGet || weeklyState == eTaskState.CanNotGet));
                    m_goAlreadyGet.SetActive(weeklyState == eTaskState.AlreadyGet);

                    if (taskConfig == null)
                        return;

                    // Only one reward is shown: gold if set, otherwise gems if set, otherwise the
                    // configured item and count.
                    if (taskConfig.uiGold != 0)
                    {
                        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(GameGlobal.goldItemID);
                        if (itemInfo != null)
                            m_AwardIcon.InitICon(itemInfo, false, false, taskConfig.uiGold);
                    }
                    else if (taskConfig.uiGem != 0)
                    {
                        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(GameGlobal.gemItemID);
                        if (itemInfo != null)
                            m_AwardIcon.InitICon(itemInfo, false, false, taskConfig.uiGem);
                    }
                    else
                    {
                        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(taskConfig.usItemID);
                        if (itemInfo != null)
                            m_AwardIcon.InitICon(itemInfo, false, false, (uint)taskConfig.usItemCount);
                    }
                }
                break;
            case eTaskType.eTT_DailyTask:
                {
                    m_spDailyProcess.fillAmount = Single<CAccountData>.Instance.m_usLiveness / (float)m_iMaxActicityNum;
                    // i counts from 1: the n-th daily task updates grid child n-1 and receives n
                    // as its index.
                    byte i = 0;
                    foreach (KeyValuePair<ushort, CTaskInfo> item in m_ActivityTaskDic)
                    {
                        i++;
                        m_gridActivity.GetChild(i - 1).GetComponent<ActivityItem>().SetUI(item.Value, i);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// point to exploit reward
    /// </summary>
    void OnBtnGetClick(GameObject go)
    {
    	LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        uint curWelfare = 0, totalWelfare = 0;
        //Get task state
        eTaskState weeklyState = Single<TaskUtility>.Instance.GetTotalTaskState(m_SelectType, ref curWelfare , ref totalWelfare);
        // The state is read again at click time, so the request goes out only when the total can
        // be collected; the packet carries just the selected task type as one byte.
        if (weeklyState == eTaskState.CanGet)
        {
            // Send collect reward message to server
            CMsgPacket sendMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_RANDTASK_BONUS);
            sendMsg.PushU8((byte)m_SelectType);
            sendMsg.SendMsgToServer();
        }
    }
    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    void OnBtnCloseClick(GameObject go)
    {
		LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        // Closing also hides the home window's ActionLockRoot.
        gameObject.SetActive(false);
        HomeWindow.Instance.ActionLockRoot.SetActive(false);
    }
    #endregion
}
