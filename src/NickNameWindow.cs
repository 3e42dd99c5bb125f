/*
 * Title screen. Each time it is enabled, it rebuilds one entry per configured title, sorted with
 * owned titles first and by rarity within each group. It then selects the first entry and clones
 * the main role into a preview model. Selecting an entry fills the attribute grids, the obtain
 * text, a progress label for unowned titles and the use/remove button. That button sends a
 * change-title request carrying the worn id and the new id, with 0 meaning remove. curSelectId
 * links these steps. Disabling destroys the entries and the preview clone, and closing also
 * restores the previous UI mask.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  称号系统
/// </summary>
public class NickNameWindow : BaseWindow
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static NickNameWindow Instance { get; private set; }

    /// <summary>
    /// The selection marker is parented under whichever entry is selected and parked under the
    /// scroll view otherwise.
    /// </summary>
    public GameObject spt_Select; //选中标识
    public UITexture spt_SelectShow; //真实显示
    public GameObject ReturnButton;

    public UIGrid allGrid;
    public UIScrollView allScroll;
    [Header("获取称号")]
    public UILabel infoLabel;
    public UILabel ProgressLabel;
    [Header("称号图鉴")]

    public GameObject useButton;

    public UILabel lb_titleName;                //称号名称
    private GameObject prefab;                  //称号预设
    /// <summary>
    /// Holds byte.MaxValue after OnEnable, so the early return in OnSelectNickNameItemEvent never
    /// skips the first pick. OnUseButtonEvent treats 0 as nothing chosen and shows a message
    /// instead of sending.
    /// </summary>
    private byte curSelectId;                   //称号ID
    //称号属性
    private GameObject m_goAttribute;
    private UIGrid m_gridAllAtt;                //所有属性
    private UIGrid m_gridCurAtt;                //当前属性
    private UILabel m_lbCount;                  //称号数量
    private UILabel m_lbFightAbility;           //称号战力

    /// <summary>
    /// These cells are created once in Awake, one per attribute. SetUI only rewrites their values
    /// with the summed title attributes.
    /// </summary>
    private Dictionary<eAttribute, PetAttributeInfo> m_AllAttDic =
        new Dictionary<eAttribute, PetAttributeInfo>();
    /// <summary>
    /// Passed by ref so CreateAndSetAttributeCell can reuse or grow the cells for the selected
    /// title's own attributes.
    /// </summary>
    private List<PetAttributeInfo> m_CurAttList = new List<PetAttributeInfo>();
    /// <summary>
    /// Entries in sorted order, used to clear their highlight backgrounds. OnDisable empties it
    /// after the grid is destroyed.
    /// </summary>
    private List<GameObject> NickList = new List<GameObject>();
    private static UIEventListener.VoidDelegate va;
    private static UIEventListener.VoidDelegate vb;
    private CCalculagraph surplusTime = new CCalculagraph(true);
    /// <summary>
    /// False only while LoadModel runs. OnCloseButtonEvent ignores clicks while it is false.
    /// </summary>
    public bool m_bLoadFinish = true;
    void Awake()
    {
        Instance = this;
        base.Awake(false);

        UIEventListener.Get(ReturnButton).onClick = OnCloseButtonEvent;

        IConManager.Instance.ChangeSpt("return", ref ReturnButton);
        //加载实例
        prefab = Resources.Load("nickItem") as GameObject;

        //创建所有属性表格列
        m_gridAllAtt = MGUtility.GetCompt<UIGrid>(gameObject, "AllAttribute/UIStretch/ItemGrid");
        m_gridCurAtt = MGUtility.GetCompt<UIGrid>(gameObject, "Attribute/UIStretch/ItemGrid");
        m_goAttribute = MGUtility.GetObj(gameObject ,"UIStretch/Sprite/BackgroundSprite/ClipView/lblCurrentAttribute");

        m_lbFightAbility = MGUtility.GetCompt<UILabel>(gameObject, "UIStretch/Sprite/lblNickFighting/lblNickFighting");
        m_lbCount = MGUtility.GetCompt<UILabel>(gameObject, "UIStretch/Sprite/lblNickCount/lblNickCount");
        // The all-attribute cells are built here, before any SetUI call refreshes them.
        AttributeUtility.CreateAttributeCell(m_gridAllAtt, false, ref m_AllAttDic);
    }

    private void SetUI(CTitleinfo info)
    {
        // Fight ability is computed from the combined attributes of the titles. The count is the
        // number of owned titles in m_NickMap.
        m_lbFightAbility.text = MGUtility.GetFightAbility(Single<CAccountData>.Instance.GetTiTleAtt()).ToString();
        m_lbCount.text = Single<CAccountData>.Instance.m_NickMap.Count.ToString();
        AttributeUtility.CreateAndSetAttributeCell(m_gridCurAtt, info.AttributeDic, ref m_CurAttList);
        AttributeUtility.SetAttributeUI(m_AllAttDic, Single<CAccountData>.Instance.GetTiTleAtt(), false);
        // Lays the grid out again after the values change.
        m_gridAllAtt.Reposition();
    }

    void OnEnable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }

        // Resets the selection to byte.MaxValue; see curSelectId.
        curSelectId = byte.MaxValue;
        // Must run before the rebuild. The marker may still be parented under an old entry, and
        // clearGrid destroys entries together with their children.
        resetSelect();
        //显示自己已有显示，没有的按条件对应进行显示
        //调用显示
        RefreshPlayerInfo();
        showLock();

        // Added here and removed in OnDisable, so repeated enables do not stack the handler.
        allScroll.onDragFinished += OnDragFinished;

        LoadModel();
    }

    private void LoadModel()
    {
        // Skips a reentrant load while one is already running.
        if (!m_bLoadFinish)
            return;
        m_bLoadFinish = false;
       
        // Destroys any previous preview clone so only one exists.
        if (Single<CUIManager>.Instance.cachePlayerObj != null)
        {
            Single<BundleManager>.Instance.DestoryObject(Single<CUIManager>.Instance.cachePlayerObj);
            Single<CUIManager>.Instance.cachePlayerObj = null;
        }

        Single<CUIManager>.Instance.cachePlayerObj = Instantiate(Single<CCityManager>.Instance.MainRole.gameObject) as GameObject;
        // Copies the source name, so the clone does not keep the "(Clone)" suffix that Instantiate
        // adds.
        Single<CUIManager>.Instance.cachePlayerObj.name = Single<CCityManager>.Instance.MainRole.gameObject.name;
        // The clone's NavMeshAgent is switched off, so it is not steered as a second role. The
        // clone is then placed at the origin, turned 180 degrees on Y and moved to the UIPlayer
        // layer.
        var agent = Single<CUIManager>.Instance.cachePlayerObj.GetComponent<NavMeshAgent>();
        if (agent != null)
        {
            agent.enabled = false;
        }

        Single<CUIManager>.Instance.cachePlayerObj.transform.localEulerAngles = new Vector3(0, 180, 0);
        Single<CUIManager>.Instance.cachePlayerObj.transform.position = Vector3.zero;
        Single<CUIManager>.Instance.cachePlayerObj.transform.localScale = Vector3.one;
        GameMain.Instance.OnChangeModelLayer(Single<CUIManager>.Instance.cachePlayerObj, "UIPlayer");
        m_bLoadFinish = true;
    }

    /// <summary>
    ///  重置选中
    /// </summary>
    private void resetSelect()
    {
        // Hides the marker and parks it outside every entry, so destroying entries leaves it
        // intact.
        spt_Select.gameObject.SetActive(false);
        spt_Select.transform.parent = allScroll.transform;
    }

    /// <summary>
    /// 设置选中
    /// </summary>
    /// <param name="ts"></param>
    private void setSelect(Transform ts)
    {
        // Zero local offset and unit scale lay the marker exactly over the chosen entry.
        spt_Select.transform.parent = ts;
        spt_Select.transform.localPosition = Vector3.zero;
        spt_Select.transform.localScale = Vector3.one;
        spt_Select.gameObject.SetActive(true);
        spt_SelectShow.gameObject.SetActive(true);
        // The title image is drawn from curSelectId. Callers therefore run SetAllTitleInfo, which
        // sets that id, before setSelect.
        HomeWindow.Instance.ChangeCharacterTitle(spt_SelectShow, curSelectId, 2, false);

        if (Single<GameConfig>.Instance.m_TitleinfoList.ContainsKey(curSelectId))
        {
            lb_titleName.text = Single<GameConfig>.Instance.m_TitleinfoList[curSelectId].titleName.GetStringX();
            lb_titleName.transform.localPosition = Single<GameConfig>.Instance.m_TitleinfoList[curSelectId].Pos;
        }
        spt_SelectShow.MakePixelPerfect();

        // The button has three states. An owned title that is worn shows remove, which sends the
        // worn id and 0. An owned title that is not worn shows use. An unowned title gets the
        // anniu8 sprite and no click handler.
        if (Single<CAccountData>.Instance.m_NickMap.ContainsKey(curSelectId))
        {
            // Compares the selected entry's id with the title the account wears now.
            if (ts.GetComponent<NickItem>().m_TitleInfo.ucID == Single<CAccountData>.Instance.m_usCurTitleID)
            {
                useButton.GetComponent<UISprite>().spriteName = "anniu07";
                useButton.GetComponentInChildren<UILabel>().text = Language.Get("REMOVE_TITLE");
                UIEventListener.Get(useButton).onClick = go =>
                {
                    LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
                    CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHANGE_TITLE);
                    msg.PushU8(Single<CAccountData>.Instance.m_usCurTitleID);
                    msg.PushU8(0);
                    msg.SendMsgToServer(true, 10f, null);
                };
            }
            else
            {
                useButton.GetComponent<UISprite>().spriteName = "anniu09";
                useButton.GetComponentInChildren<UILabel>().text = Language.Get("USE_TITLE");
                UIEventListener.Get(useButton).onClick = OnUseButtonEvent;
            }
        }
        else
        {
            useButton.GetComponent<UISprite>().spriteName = "anniu8";
            useButton.GetComponentInChildren<UILabel>().text = Language.Get("USE_TITLE");
            UIEventListener.Get(useButton).onClick = null;
        }
    }

    public void RefreshState()
    {
        // The state depends only on whether any title is worn, where 0 means none, not on the
        // current selection.
        if (Single<CAccountData>.Instance.m_usCurTitleID == 0)
        {
            useButton.GetComponent<UISprite>().spriteName = "anniu09";
            useButton.GetComponentInChildren<UILabel>().text = Language.Get("USE_TITLE");
            UIEventListener.Get(useButton).onClick = OnUseButtonEvent;
        }
        else
        {
            useButton.GetComponent<UISprite>().spriteName = "anniu07";
            useButton.GetComponentInChildren<UILabel>().text = Language.Get("REMOVE_TITLE");
            UIEventListener.Get(useButton).onClick = go =>
            {
                LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHANGE_TITLE);
                msg.PushU8(Single<CAccountData>.Instance.m_usCurTitleID);
                msg.PushU8(0);
                msg.SendMsgToServer(true, 10f, null);
            };
        }
    }

    /// <summary>
    /// 进入界面初始化称号图鉴
    /// </summary>
    private void initNickAll()
    {
        // Springs the list back to its start position before the entries are rebuilt.
        SpringPanel panel = allScroll.GetComponent<SpringPanel>();
        if (panel != null)
        {
            panel.strength = 600;
            panel.target = Vector3.zero;
            panel.enabled = true;
        }
        //清除图鉴列表
        clearGrid(allGrid);

        // Writes the sort key onto the shared config objects. For example, owned rarity 3 becomes
        // 10003 and unowned rarity 5 stays 5, so in descending order every owned title comes
        // before any unowned one.
        foreach (var kv in Single<GameConfig>.Instance.m_TitleinfoList)
        {
            if(Single<CAccountData>.Instance.m_NickMap.ContainsKey(kv.Key))
            {
                kv.Value.btSort = (ushort)(10000 + kv.Value.rarity);
            }
            else
            {
                kv.Value.btSort = kv.Value.rarity;
            }
        }

        //取得所有称号
        var equips = new List<CTitleinfo>(Single<GameConfig>.Instance.m_TitleinfoList.Values);
        // Comparison sorts by btSort from highest to lowest.
        equips.Sort(Comparison);

        for (int i = 0; i < equips.Count; i++)
        {
            GameObject tempIcon = (GameObject)GameObject.Instantiate(prefab);
            tempIcon.transform.parent = allGrid.transform;
            tempIcon.transform.localPosition = Vector3.zero;
            tempIcon.transform.localScale = Vector3.one;
            // Each entry is named after its title id.
            tempIcon.name = equips[i].ucID.ToString();
            tempIcon.GetComponent<NickItem>().InitUI(equips[i], i, false, true);
            NickList.Add(tempIcon);
        }
        // Shows every entry and selects the first one.
        OnSelectTab0BarEvent(null);
    }

    public void RefreshTitle()
    {
        var nickList = allGrid.GetChildList();
        foreach (var nick in nickList)
        {
            // Each entry refreshes its own display state without rebuilding the list.
            nick.GetComponent<NickItem>().SetState();
        }
    }

    /// <summary>
    /// 测试未取得称号
    /// </summary>
    private void showLock()
    {
        initNickAll();
    }

    /// <summary>
    /// 设置称号显示
    /// </summary>
    public void OnSelectAllItem()
    {
        if (allGrid.transform.childCount > 0)
        {
            // Takes the first active NickItem found under the grid, which is normally the top of
            // the sorted list.
            var current = allGrid.GetComponentInChildren<NickItem>();
            if(current!=null)
            {
                SetAllTitleInfo(current.m_TitleInfo);
                setSelect(current.gameObject.transform);
                SetValidityTerm(current.m_TitleInfo);
                spt_SelectShow.gameObject.SetActive(true);
                infoLabel.gameObject.SetActive(true);
                ProgressLabel.gameObject.SetActive(false);
            }
            else
            {
                spt_SelectShow.gameObject.SetActive(false);
                infoLabel.gameObject.SetActive(false);
                ProgressLabel.gameObject.SetActive(false);
            }
        }
        // Asks the grid to lay its children out again.
        allGrid.repositionNow = true;
    }

    public void SetAllTitleInfo(CTitleinfo m_TitleInfo)
    {
        SetUI(m_TitleInfo);
        infoLabel.text = m_TitleInfo.obtainDescription.GetStringX();
        curSelectId = m_TitleInfo.ucID;
        // Progress is shown only for titles the account does not own yet.
        if (!Single<CAccountData>.Instance.m_NickMap.ContainsKey(m_TitleInfo.ucID))
        {
            ProgressLabel.gameObject.SetActive(true);
            setNotActivityProgress(m_TitleInfo);
        }
        else
        {
            ProgressLabel.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 设置进度显示
    /// </summary>
    /// <param name="m_titleInfo"></param>
    public void setNotActivityProgress(CTitleinfo m_titleInfo)
    {
        // Each case writes an NGUI colour-tagged "current/target" string. Some types hide the
        // label instead, and cases with no body leave its text unchanged.
        switch (m_titleInfo.titleType)
        {
            case eTitleType.eTT_Chapter://副本进度
                byte main, sub;
                Single<CAccountData>.Instance.GetLastPlayChapterPoint(out main, out sub);
                CChapterInfo info = Single<GameConfig>.Instance.GetChapterInfo(main);
                if (info == null)
                {
                    Debug.LogError("ChapterInfo is wrong,ID:"+main);
                    return;
                }
                // Per the existing note, sub equal to StarTotal/3 means every stage is cleared.
                // For example, StarTotal 30 gives 10 stages. At sub 10 the count moves to the next
                // chapter if it exists, and stays on this one otherwise.
                if (sub == info.StarTotal / 3)//打完所有小关卡
                {
                    info = Single<GameConfig>.Instance.GetChapterInfo(++main);
                    if (info != null)
                    {
                        sub = 0;
                    }
                    else
                    {
                        main--;
                    }
                }
                // Shows the chapter number against Param1.
                ProgressLabel.text = string.Format("[84FF00]{0}/{1}", main, m_titleInfo.Param1);
                break;
            case eTitleType.eTT_CommunicationMaster://好友数量
                ProgressLabel.text = string.Format("[84FF00]{0}/{1}", Single<CAccountData>.Instance.FriendList.Count, m_titleInfo.Param1);
                break;
            case eTitleType.eTT_Summoner://人偶数量
                ProgressLabel.text = string.Format("[84FF00]{0}/{1}", Single<CAccountData>.Instance.m_PetDataDic.Count, m_titleInfo.Param1);
                break;
            case eTitleType.eTT_Mercenary://任务完成次数
                uint FinishTaskCount = 0;
                eActionCountType actionCount = eActionCountType.eACT_FinishTask;
                // Param1 names the task type that picks the counter, and anything else keeps
                // eACT_FinishTask. Param2 is the target.
                switch ((eTaskType)m_titleInfo.Param1)
                {
                    case eTaskType.eTT_ChainTask:
                    case eTaskType.eTT_ActivityTask:
                    case eTaskType.eTT_DailyTask:
                        actionCount = eActionCountType.eACT_FinishDailyTask;
                        break;
                    case eTaskType.eTT_WeeklyTask:
                        actionCount = eActionCountType.eACT_FinishWeeklyTask;
                        break;
                    case eTaskType.eTT_MonthlyTask:
                        actionCount = eActionCountType.eACT_FinishMonthlyTask;
                        break;
                }
                // A missing counter is added to the account map with value 0 before it is read.
                if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)actionCount))
                {
                    Single<CAccountData>.Instance.m_TotalCountMap.Add((ushort)actionCount, 0);
                }
                FinishTaskCount = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)actionCount];
                ProgressLabel.text = string.Format("[84FF00]{0}/{1}", FinishTaskCount, m_titleInfo.Param2);
                break;
            case eTitleType.eTT_FashionMaster://时装数量
                //商品交换表中ID1为时装的，都是发型，为方便统计数量计算后为其自身的2倍，最后需要除2
                ProgressLabel.text = string.Format("[84FF00]{0}/{1}", (Single<CAccountData>.Instance.m_FashionDataMap.Count / 2 - 1), (m_titleInfo.Param1 / 2) - 1);
                break;
            case eTitleType.eTT_BossKiller://击杀BOSS次数
                break;
            case eTitleType.eTT_ArenaMaster://竞技大师
                ProgressLabel.gameObject.SetActive(false);
                break;
            case eTitleType.eTT_BattleMaster://对战大师
                ProgressLabel.gameObject.SetActive(false);
                break;
            case eTitleType.eTT_LevelMaster://冠位
                ProgressLabel.gameObject.SetActive(false);
                break;
            case eTitleType.eTT_SkillMaster://技能
                break;
            case eTitleType.eTT_CombatValue://战力
                break;
            case eTitleType.eTT_Level://等级达到
                break;
            case eTitleType.eTT_EquipMaster://装备数量
                // Counts equipment whose quality is at least Param2 and whose type is below 6.
                // Items with no config entry are skipped.
                byte num = 0;
                foreach (CEquipData data in Single<CAccountData>.Instance.m_EquipArray)
                {
                    CItem item = Single<GameConfig>.Instance.GetItemInfo(data.usEquipID);
                    if (item == null)
                    {
                        continue;
                    }
                    if (item.btQuality >= m_titleInfo.Param2 && item.btType < 6)
                    {
                        num++;
                    }
                }
                ProgressLabel.text = string.Format("[84FF00]{0}/{1}", num, m_titleInfo.Param1);
                break;
            case eTitleType.eTT_CompleteMax://探索进度
                break;
            case eTitleType.eTT_ThreeCards://三卡达成
                // A monthly or weekly card counts while its expiry is after now. The permanent
                // card counts once its event flag is finished.
                int cardNum = 0;
                if (Single<CAccountData>.Instance.m_MonthlyTime > GameGlobal.Now)
                {
                    cardNum++;
                }
                if (Single<CAccountData>.Instance.m_WeekTime > GameGlobal.Now)
                {
                    cardNum++;
                }
                if (Single<CAccountData>.Instance.IsEventFinished(EventFlag.eEF_ForeverCard))
                {
                    cardNum++;
                }
                ProgressLabel.text = string.Format("[84FF00]{0}/3", cardNum);
                break;
            case eTitleType.eTT_ActiveTitle://活动专属称号
                // Shows the account level against Param1.
                ProgressLabel.text = string.Format("[84FF00]{0}/{1}", Single<CAccountData>.Instance.m_ucLevel, m_titleInfo.Param1);
                break;
            case eTitleType.eTT_City://城市称号个数
                ProgressLabel.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 在0显示有期限属性 1显示永久属性
    /// </summary>
    public void SetValidityTerm(CTitleinfo m_TitleInfo)
    {
        // Limited titles hide both the current-attribute grid and its header. Otherwise only the
        // grid is turned back on.
        if (m_TitleInfo.timeType == CTitleinfo.TimeType.limit)
        {
            m_gridCurAtt.gameObject.SetActive(false);
            m_goAttribute.gameObject.SetActive(false);
        }
        else
        {
            m_gridCurAtt.gameObject.SetActive(true);
        }
    }

    public void RefreshPlayerInfo()
    {
        HomeWindow.Instance.RefreshPlayerInfo();
    }

    /// <summary>
    /// 显示全部
    /// </summary>
    /// <param name="obj"></param>
    private void OnSelectTab0BarEvent(GameObject obj)
    {
        // OnLoadView does not read timeType. Both tabs reactivate every entry and reselect the
        // first.
        OnLoadView(CTitleinfo.TimeType.never);
    }

    /// <summary>
    /// 显示时效
    /// </summary>
    /// <param name="obj"></param>
    private void OnSelectTab1BarEvent(GameObject obj)
    {
        OnLoadView(CTitleinfo.TimeType.limit);
    }

    /// <summary>
    /// 根据类型显示/隐藏称号
    /// </summary>
    /// <param name="timeType"></param>
    private void OnLoadView(CTitleinfo.TimeType timeType)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        for (int i = 0; i < allGrid.transform.childCount; i++)
        {
            allGrid.transform.GetChild(i).gameObject.SetActive(true);
        }
        OnSelectAllItem();
    }

    /// <summary>
    /// 选择称号
    /// </summary>
    public void OnSelectNickNameItemEvent(NickItem comp)
    {
        // Clicking the title that is already selected does nothing.
        if (curSelectId == comp.m_TitleInfo.ucID)
            return;
        // Clears every highlight before lighting the chosen entry.
        for (int i = 0; i < NickList.Count; i++)
        {
            NickList[i].GetComponent<NickItem>()._bgObj.SetActive(false);
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        comp._bgObj.SetActive(true);
        SetAllTitleInfo(comp.m_TitleInfo);
        setSelect(comp.gameObject.transform);
        SetValidityTerm(comp.m_TitleInfo);
    }

    /// <summary>
    /// 列表清空
    /// </summary>
    /// <param name="grid"></param>
    private void clearGrid(UIGrid grid)
    {
        // Walks backwards because DestroyImmediate removes each child at once and shifts the
        // indices of later ones.
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(grid.transform.GetChild(i).gameObject);
        }
    }


    private static int Comparison(CTitleinfo a, CTitleinfo b)
    {
        // b compared with a gives descending order.
        return b.btSort.CompareTo(a.btSort);
    }

    /// <summary>
    /// 使用/取消按扭
    /// </summary>
    /// <param name="obj"></param>
    private void OnUseButtonEvent(GameObject obj)
    {
        if (curSelectId == 0)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("20153"));
            }
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHANGE_TITLE);
        // One byte for the worn id, then one byte for the new id. Removal uses the same layout
        // with 0 as the new id.
        msg.PushU8(Single<CAccountData>.Instance.m_usCurTitleID);
        msg.PushU8(curSelectId);
        msg.SendMsgToServer(true, 10f, null);
    }

    /// <summary>
    /// 关闭大窗口按钮
    /// </summary>
    /// <param name="obj"></param>
    private void OnCloseButtonEvent(GameObject obj)
    {
        // Closing is blocked while the preview model is being built.
        if (!m_bLoadFinish) return;
        Single<CUIManager>.Instance.ShowLastUIMask();
        if (PlayerInfoWindow.Instance != null)
        {
            PlayerInfoWindow.Instance.OpenPlayerInofRoot();
        }
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        // Deactivating runs OnDisable at once, which destroys the entries and the preview clone.
        gameObject.SetActive(false);
        if (Single<CUIManager>.Instance.cachePlayerObj != null)
        {
            Single<BundleManager>.Instance.DestoryObject(Single<CUIManager>.Instance.cachePlayerObj);
            Single<CUIManager>.Instance.cachePlayerObj = null;
        }
    }

    /// <summary>
    /// 清空%grid中的所有子节点
    /// </summary>
    /// <param name="grid"></param>
    public void DeleteGrid(UIGrid grid)
    {
        resetSelect();
        // true includes inactive entries, so every entry is destroyed.
        NickItem[] items = grid.GetComponentsInChildren<NickItem>(true);

        for (int i = 0; i < items.Length; i++)
            DestroyImmediate(items[i].gameObject);

        items = null;
    }

    void OnDisable()
    {
        // Undoes what OnEnable built: entries, preview clone, entry list and drag handler.
        DeleteGrid(allGrid);
        if (Single<CUIManager>.Instance.cachePlayerObj != null)
        {
            DestroyImmediate(Single<CUIManager>.Instance.cachePlayerObj.gameObject);
            Single<CUIManager>.Instance.cachePlayerObj = null;
        }
        NickList.Clear();
        allScroll.onDragFinished -= OnDragFinished;
    }

    private void ClearEvent()
    {
        UIEventListener.Get(ReturnButton).onClick = null;
    }

    private void ClearReference()
    {
        Instance = null;
        prefab = null;
    }

    void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }

    private void OnDragFinished()
    {
        // After a drag ends, every highlight background is hidden, while the selection marker
        // stays in place.
        for (int i = 0; i < NickList.Count; i++)
        {
            NickList[i].GetComponent<NickItem>()._bgObj.SetActive(false);
        }
    }

}
