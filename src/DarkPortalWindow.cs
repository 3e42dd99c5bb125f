/*
 * Drives an NGUI window that shows the dark portals listed in GameConfig, lets the player pick a
 * portal and one of its difficulties, and requests the chosen scene from the server. Awake wires
 * the click handlers and calls InitUI, which tints each portal by whether today's login weekday is
 * one of its open days. A portal click, or OpenDarkPortal called from outside, sets
 * selectDarkIndex, and OpenPortalInfo rebuilds the difficulty items, auto-selects the first one
 * and then shows the info panel after timed delays. Selecting a difficulty fills
 * selectDiffuseIndex, selectSceneId, the cost labels and the reward icons, which the start button
 * reads later. The start button checks level, remaining plays and activity value before
 * OnStartGameButtonEvent and Enter send the request.
 */
#region Using Directives
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
#endregion

public class DarkPortalWindow : BaseWindow
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is only non-null while this window exists.
    /// </summary>
    public static DarkPortalWindow Instance { get; private set; }

    public GameObject CloseButton;

    [Header("黑暗门")]
    public GameObject selectObj;
    [Header("地图信息")]
    public GameObject PortalInfoGameObject;
    public UILabel PortalInfoTitle;
    /// <summary>
    /// Prefab loaded once in Awake; OpenPortalInfo instantiates one copy per difficulty of the
    /// selected portal.
    /// </summary>
    GameObject difficultyItem;
    public UIGrid gird;
    /// <summary>
    /// Items from the latest OpenPortalInfo call, in the same order as the portal's
    /// DarkPortalDiffuseList.
    /// </summary>
    GameObject[] difficultyArray;
    public UIGrid m_gridAwardIcon;
    public UILabel SceneCombatValLabel;
    public UILabel SceneEnergyValLabel;
    public UILabel ScenePayerCountLabel;
    public GameObject btnAddCount;
    public GameObject m_preAwardIcon;
    public GameObject SceneViewCloseButton;
    public GameObject StartGameButton;
    /// <summary>
    /// Fixed at three slots; InitUI indexes these arrays by position in m_DarkPortalList, so a
    /// longer list would throw IndexOutOfRangeException there.
    /// </summary>
    public GameObject[] DarkPortalArray = new GameObject[3];
    public UILabel[] DarkPortalTitleLabel = new UILabel[3];
    public UILabel[] DarkPortalTextLabel = new UILabel[3];
    public UISprite[] DarkPortalSprite = new UISprite[3];
    public Animator[] DarkPortalTitleArray = new Animator[3];
    [Header("高亮对象")]
    public GameObject selectObjectEffect;
    /// <summary>
    /// Index into GameConfig.Instance.m_DarkPortalList; starts at 0, so refreshCount in OnEnable
    /// reads the first portal until one is chosen.
    /// </summary>
    private int selectDarkIndex;
    private int selectDiffuseIndex;
    /// <summary>
    /// Zero means no usable selection; the start and add-count handlers return early on it.
    /// </summary>
    private ushort selectSceneId;
    private ushort selectScenePlayCount;
    /// <summary>
    /// Key for the play-count lookups, derived from the portal's btSceneType; a type other than 5,
    /// 6 or 7 leaves the previous value in place.
    /// </summary>
    private ushort selectScennTmpId;
    GameObject m_svDifficulty;
    /// <summary>
    /// Pool of reward icons that only grows; LoadDarkPortalAward hides the surplus instead of
    /// destroying it.
    /// </summary>
    private List<AwardIcon> AwardIconPrefabArray = new List<AwardIcon>();
    /// <summary>
    /// True while the info panel's scale tween runs, so a second open does not restart it mid-way.
    /// </summary>
    private bool isFinish;
    void Awake()
    {
        Instance = this;
        base.Awake(false);
        // The add-count button starts hidden, although its click handler is still wired below.
        btnAddCount.gameObject.SetActive(false);
        difficultyItem = Resources.Load<GameObject>("DifficultyItem");
        m_svDifficulty = MGUtility.GetObj(gameObject, "PortalInfoWindow/MapViewRoot/ViewPanel");

        // Each portal object's name must parse as an integer, because OnSelectDarkPortalEvent uses
        // int.Parse(obj.name) as the portal index.
        for (int i = 0; i < DarkPortalArray.Length; i++)
        {
            UIEventListener.Get(DarkPortalArray[i]).onClick = OnSelectDarkPortalEvent;
        }
        InitUI();
        UIEventListener.Get(btnAddCount).onClick = OnAddPlayerCount;
        // The checks run in order: selection, player level, remaining plays, activity value; the
        // first that fails shows its message or top-up window and stops.
        UIEventListener.Get(StartGameButton).onClick = delegate(GameObject go)
        {
            if (selectSceneId == 0)
            {
                return;
            }

            if (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].DarkPortalDiffuseList[selectDiffuseIndex].diffuseLevel > CAccountData.Instance.m_ucLevel)
            {
                CUIManager.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                    MessageWindow.Instance.PopupMessage(CUIManager.Instance.localText((ushort)1426));
                return;
            }

            // With a limit of 3 and 3 plays already used, 3 >= 3 blocks entry.
            if (selectScenePlayCount >= GameConfig.Instance.m_DarkPortalList[selectDarkIndex].ScenePayerCount)
            {
                CUIManager.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                    MessageWindow.Instance.PopupMessage(CUIManager.Instance.localText((ushort)1660));
                return;
            }

            // The cost is read back from the label text set by OnSelectDarkPortalDifficultyEvent;
            // a zero cost shows "0" (label hidden), so the check passes.
            if (CAccountData.Instance.m_usActivityValue < int.Parse(SceneEnergyValLabel.text))
            {
                CUIManager.Instance.UIState = eUIState.eUI_Topup;
                if (TopupWindow.Instance != null)
                    TopupWindow.Instance.show(eBuyCountType.eBCT_Activity, 0);
                return;
            }

            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            OnStartGameButtonEvent(null);
        };
        UIEventListener.Get(SceneViewCloseButton).onClick = OnCloseSceneViewButtonEvent;

        // 加载关闭按钮图标
        IConManager.Instance.ChangeSpt("return", ref CloseButton);
        UIEventListener.Get(CloseButton).onClick = OnCloseButtonEvent;
    }

    /// <summary>
    /// Re-reads the play count every time the window is shown, using whatever portal is currently
    /// selected.
    /// </summary>
    void OnEnable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }
        refreshCount();
    }

    #region UI显示初始化
    /// <summary>
    /// UI
    /// </summary>
    private void InitUI()
    {
        // DayOfWeek cast to byte runs from 0 for Sunday to 6 for Saturday; a Wednesday login gives
        // 3, so a portal whose OpenDaysList holds 3 is drawn white and others black.
        for (int i = 0; i < GameConfig.Instance.m_DarkPortalList.Count; i++)
        {
            DarkPortalTitleLabel[i].text = StringX.GetStringX(GameConfig.Instance.m_DarkPortalList[i].title);
            DarkPortalTextLabel[i].text = StringX.GetStringX(GameConfig.Instance.m_DarkPortalList[i].text);
            if (GameConfig.Instance.m_DarkPortalList[i].OpenDaysList.Contains((byte)CAccountData.Instance.LoginDateTime.DayOfWeek))
            {
                ChangeDarkPortalColor(DarkPortalArray[i], Color.white);
            }
            else
            {
                ChangeDarkPortalColor(DarkPortalArray[i], Color.black);
            }
        }
    }
    #endregion

    #region 黑暗门
    /// <summary>
    /// 从PVE副本那里触发跳转
    /// </summary>
    public void OpenDarkPortal(int index)
    {
        selectDarkIndex = index;
        OpenPortalInfo();
    }

    /// <summary>
    /// 选择黑暗门
    /// </summary>
    /// <param name="obj"></param>
    private void OnSelectDarkPortalEvent(GameObject obj)
    {
        // Relies on the portal object's name being its index, as set up in the scene.
        selectDarkIndex = int.Parse(obj.name);
        OpenPortalInfo();
    }

    /// <summary>
    /// Scales the info panel from 0.3 to full size over 0.25 seconds; NGUI calls
    /// OpenPortalViewEffectFinish by name on this object when it ends, which clears isFinish.
    /// </summary>
    void OnOpenPortalViewEffect()
    {
        if (isFinish)
            return;
        TweenScale tween = PortalInfoGameObject.GetComponent<TweenScale>();
        tween.from = new Vector3(0.3f, 0.3f, 0.3f);
        tween.tweenFactor = 0f;
        tween.enabled = true;
        tween.to = Vector3.one;
        tween.duration = 0.25f;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "OpenPortalViewEffectFinish";
        isFinish = true;
    }

    void OpenPortalViewEffectFinish(TweenScale comp)
    {
        isFinish = false;
    }

    /// <summary>
    /// 打开进入副本难度界面
    /// </summary>
    private void OpenPortalInfo()
    {
        // Only an empty portal list or a missing difficulty list is caught; the error is logged
        // and the panel is left as it was.
        if (GameConfig.Instance.m_DarkPortalList.Count == 0 ||
            GameConfig.Instance.m_DarkPortalList[selectDarkIndex].DarkPortalDiffuseList == null)
        {
            CUtils.LogRedFormat(" DarkPortal Config Error, Dark Portal Diffuse Not Find ");
            return;
        }

        // Maps the portal's scene type to the key used for play counts.
        if (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].btSceneType == 5)
        {
            selectScennTmpId = 11200;
        }
        else if (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].btSceneType == 6)
        {
            selectScennTmpId = 11210;
        }
        else if (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].btSceneType == 7)
        {
            selectScennTmpId = 11220;
        }

        // On a day the portal is closed, selection is cleared and the panel is not opened, so the
        // start and add-count buttons do nothing.
        if (!GameConfig.Instance.m_DarkPortalList[selectDarkIndex].OpenDaysList.Contains((byte)CAccountData.Instance.LoginDateTime.DayOfWeek))
        {
            selectSceneId = 0;
            return;
        }
        selectScenePlayCount = CAccountData.Instance.GetEctypePlayCount(selectScennTmpId);

        PortalInfoTitle.text = StringX.GetStringX(GameConfig.Instance.m_DarkPortalList[selectDarkIndex].title);

        // Items are rebuilt on every open; the ones from the previous open are destroyed first.
        if (difficultyArray != null)
        {
            // The selection marker may be a child of an old item, so it is moved back under the
            // window before the items are destroyed with it.
            selectObj.transform.parent = transform;
            selectObj.gameObject.SetActive(false);
            for (int i = 0; i < difficultyArray.Length; i++)
            {
                if (difficultyArray[i] != null)
                    DestroyImmediate(difficultyArray[i]);
            }
        }
        difficultyArray = new GameObject[GameConfig.Instance.m_DarkPortalList[selectDarkIndex].DarkPortalDiffuseList.Count];

        int k = 0;
        foreach (sDiffuse temp in GameConfig.Instance.m_DarkPortalList[selectDarkIndex].DarkPortalDiffuseList)
        {
            GameObject Item = Instantiate(difficultyItem) as GameObject;
            // The index becomes the item name, which OnSelectDarkPortalDifficultyEvent parses back
            // to find the difficulty.
            Item.name = k.ToString();
            Item.transform.parent = gird.transform;
            Item.transform.localPosition = Vector3.zero;
            Item.transform.localScale = Vector3.one;
            Item.GetComponent<DifficultyItem>().initDifficulty(temp.diffuseText, temp.diffuseLevel, temp.iconName);
            UIEventListener.Get(Item).onClick = OnSelectDarkPortalDifficultyEvent;
            difficultyArray[k] = Item;
            k++;
        }
        // Lets the grid lay out the new items on its next update.
        gird.repositionNow = true;

        DarkPortalTitleArray[selectDarkIndex].enabled = true;
        selectObjectEffect.transform.parent = DarkPortalArray[selectDarkIndex].transform;
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Auto-selects the first difficulty; if its level is above the player's, the handler
        // returns and the earlier selection values stay.
        OnSelectDarkPortalDifficultyEvent(difficultyArray[0]);

        // After 0.3 seconds RefreshAni shows the panel and starts the scale tween, then 0.1
        // seconds later ShowScrollView runs.
        CTimeDelayerManager.Instance.SetTimeDelayer(0.3f, (TimeDelayer.TimeDelayerCallBack)this.RefreshAni, 1, false);
    }

    private void RefreshAni(params object[] obj)
    {
        PortalInfoGameObject.SetActive(true);
        OnOpenPortalViewEffect();
        CTimeDelayerManager.Instance.SetTimeDelayer(0.1f, (TimeDelayer.TimeDelayerCallBack)this.ShowScrollView, 1, false);

    }

    private void ShowScrollView(params object[] obj)
    {
        // Turning the scroll view off and on again makes its components go through OnDisable and
        // OnEnable after the panel became active.
        m_svDifficulty.SetActive(false);
        m_svDifficulty.SetActive(true);


    }
    /// <summary>
    /// 刷新次数
    /// </summary>
    public void refreshCount()
    {
        if (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].btSceneType == 5)
        {
            selectScennTmpId = 11200;
        }
        else if (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].btSceneType == 6)
        {
            selectScennTmpId = 11210;
        }
        else if (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].btSceneType == 7)
        {
            selectScennTmpId = 11220;
        }
        selectScenePlayCount = CAccountData.Instance.GetEctypePlayCount(selectScennTmpId);
        // Remaining plays are limit minus used, in red ef0000 when used equals the limit and green
        // otherwise; a limit of 5 with 2 used gives "[9DFF00]3[9DFF00]/5".
        ScenePayerCountLabel.text = "[" + (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].ScenePayerCount == selectScenePlayCount ? "ef0000" : "9DFF00") +
            "]" + (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].ScenePayerCount - selectScenePlayCount) + "[9DFF00]/" + GameConfig.Instance.m_DarkPortalList[selectDarkIndex].ScenePayerCount;
    }
    #endregion

    #region 奖励
    /// <summary>
    /// 生成奖励
    /// </summary>
    /// <param name="Rewards"></param>
    private void LoadDarkPortalAward(List<ushort> Rewards)
    {
        // i survives the first loop so the second loop hides every pooled icon past the reward
        // count; an unknown item id is logged and skipped.
        int i = 0;
        for (; i < Rewards.Count; i++)
        {
            CItem tItemInfo = GameConfig.Instance.GetItemInfo(Rewards[i]);
            if (tItemInfo == null)
            {
                Debug.LogError(" Item not Find ID: " + Rewards[i]);
                continue;
            }
            // A new icon is created only when the pool is shorter than the current index.
            if (AwardIconPrefabArray.Count <= i)
            {
                GameObject addAwardIcon = Instantiate(m_preAwardIcon) as GameObject;
                MGUtility.Attach(m_gridAwardIcon.gameObject, addAwardIcon);
                AwardIconPrefabArray.Add(addAwardIcon.GetComponent<AwardIcon>());
            }
            AwardIconPrefabArray[i].gameObject.SetActive(true);
            AwardIconPrefabArray[i].InitICon(tItemInfo);
        }
        for (; i < AwardIconPrefabArray.Count; i++)
        {
            AwardIconPrefabArray[i].gameObject.SetActive(false);
        }
        m_gridAwardIcon.Reposition();
    }
    #endregion

    #region 副本
    /// <summary>
    /// 选择副本难度
    /// </summary>
    private void OnSelectDarkPortalDifficultyEvent(GameObject obj)
    {
        // A difficulty above the player's level is ignored silently; no message is shown here.
        if (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].DarkPortalDiffuseList[int.Parse(obj.name)].diffuseLevel > CAccountData.Instance.m_ucLevel)
        {
            return;
        }
        selectDiffuseIndex = int.Parse(obj.name);
        // The play count uses selectScennTmpId, so it is shared by all difficulties of the same
        // scene type.
        selectScenePlayCount = CAccountData.Instance.GetEctypePlayCount(selectScennTmpId);
        selectSceneId = GameConfig.Instance.m_DarkPortalList[selectDarkIndex].DarkPortalDiffuseList[selectDiffuseIndex].usSceneId;
        SceneCombatValLabel.text = (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].DarkPortalDiffuseList[selectDiffuseIndex].SceneCombatVal.ToString());
        SceneEnergyValLabel.text = (GameConfig.Instance.m_DarkPortalList[selectDarkIndex].DarkPortalDiffuseList[selectDiffuseIndex].SceneEnergyVal.ToString());
        // The energy label is hidden when the cost is zero but keeps its text for the start-button
        // check.
        SceneEnergyValLabel.gameObject.SetActive(GameConfig.Instance.m_DarkPortalList[selectDarkIndex].DarkPortalDiffuseList[selectDiffuseIndex].SceneEnergyVal != 0);
        refreshCount();
        LoadDarkPortalAward(GameConfig.Instance.m_DarkPortalList[selectDarkIndex].DarkPortalDiffuseList[selectDiffuseIndex].Rewards);
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The marker is parented to the chosen item and placed 20 units above its origin.
        selectObj.transform.parent = obj.transform;
        selectObj.transform.localPosition = new Vector3(0, 20, 0);
        selectObj.gameObject.SetActive(true);
    }

    /// <summary>
    /// Tints every widget under obj except the selectObj one; widgets named Label or diffuseLevel
    /// keep their colour and only lose their gradient when the colour is black.
    /// </summary>
    private void ChangeColor(GameObject obj, Color color)
    {
        UIWidget[] Widget = obj.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < Widget.Length; i++)
        {
            if (Widget[i].gameObject.name == "selectObj")
            {
                continue;
            }
            if (Widget[i].gameObject.name != "Label" && Widget[i].gameObject.name != "diffuseLevel")
            {
                Widget[i].color = color;
            }
            else
            {
                UILabel label = Widget[i].gameObject.GetComponent<UILabel>();
                label.applyGradient = color == Color.black ? false : true;
            }
        }
    }

    /// <summary>
    /// 图标颜色
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="color"></param>
    private void ChangeDarkPortalColor(GameObject obj, Color color)
    {
        // Same rule for portal tiles: DarkPortalSprite is untouched, title and text labels drop
        // their gradient for black, all other widgets take the colour.
        UIWidget[] Widget = obj.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < Widget.Length; i++)
        {
            if (Widget[i].gameObject.name == "DarkPortalSprite")
            {
                continue;
            }
            if (Widget[i].gameObject.name != "DarkPortalTitleLabel" && Widget[i].gameObject.name != "DarkPortalTextLabel")
            {
                Widget[i].color = color;
            }
            else
            {
                UILabel label = Widget[i].gameObject.GetComponent<UILabel>();
                label.applyGradient = color == Color.black ? false : true;
            }
        }
    }

    /// <summary>
    /// 触发添加玩家次数
    /// </summary>
    private void OnAddPlayerCount(GameObject obj)
    {
        // Requires a valid difficulty selection before the purchase window opens.
        if (selectSceneId == 0)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        AddCount();
    }

    /// <summary>
    /// 增加次数
    /// </summary>
    private void AddCount()
    {
        // Passes the selected scene id so the top-up window buys plays for this dark-door scene.
        CUIManager.Instance.UIState = eUIState.eUI_Topup;
        if (TopupWindow.Instance != null)
            TopupWindow.Instance.show(eBuyCountType.eBCT_DarkDoor, selectSceneId);
    }
    #endregion

    #region 开始游戏事件
    public override void OnStartGameButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Enter is handed to ComparisonForce as a callback together with the required combat
        // value; whether and when it runs is decided there.
        GameConfig.Instance.ComparisonForce(selectSceneId, GameConfig.Instance.m_DarkPortalList[selectDarkIndex].DarkPortalDiffuseList[selectDiffuseIndex].SceneCombatVal, Enter);
    }
    private void Enter()
    {
        // The request carries btSceneType as the message extra and the scene id as a 16-bit value;
        // the window closes right after sending.
        CMsgPacket msgPacket = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_START_CAMPAIGN);
        msgPacket.SetMsgExtra(GameConfig.Instance.m_DarkPortalList[selectDarkIndex].btSceneType);
        msgPacket.PushU16(selectSceneId);
        msgPacket.SendMsgToServer();
        OnCloseButtonEvent(null);
    }
    #endregion

    #region Close
    /// <summary>
    /// 关闭关卡详细场景界面
    /// </summary>
    private void OnCloseSceneViewButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        // The marker is moved out from under the items before they are destroyed so it survives
        // for the next open.
        selectObj.transform.parent = obj.transform.parent;
        selectObj.gameObject.SetActive(false);
        if (difficultyArray != null)
        {
            for (int i = 0; i < difficultyArray.Length; i++)
            {
                // The array keeps references to the destroyed items; Unity reports destroyed
                // objects as null, so the next OpenPortalInfo skips them.
                DestroyImmediate(difficultyArray[i]);
            }
        }
        PortalInfoGameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void OnCloseButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        // Hides the info panel and the whole window, then lets the home window restore its locked
        // actions.
        PortalInfoGameObject.SetActive(false);
        gameObject.SetActive(false);
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OpenActionLockRoot();
        }
    }
    #endregion

    #region 服务器消息
    /// <summary>
    /// 增加玩家剩余次数
    /// </summary>
    public void AddScenePlayerCount()
    {
        // Adjusts the stored play count for the current scene type, then re-reads it and redraws
        // the remaining-plays label.
        CAccountData.Instance.SubEctypePlayCount(selectScennTmpId);
        selectScenePlayCount = CAccountData.Instance.GetEctypePlayCount(selectScennTmpId);
        refreshCount();
    }
    #endregion

    #region 释放相关
    private void ClearEvent()
    {
        // Unhooks the click handlers set in Awake so the listeners do not keep calling into a
        // destroyed window.
        for (int i = 0; i < DarkPortalArray.Length; i++)
        {
            UIEventListener.Get(DarkPortalArray[i]).onClick = null;
        }
        UIEventListener.Get(StartGameButton).onClick = null;
        UIEventListener.Get(SceneViewCloseButton).onClick = null;

        UIEventListener.Get(CloseButton).onClick = null;
        UIEventListener.Get(CloseButton).onClick = null;
    }

    private void ClearReference()
    {
        Instance = null;
    }

    void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }
    #endregion

    /// <summary>
    /// Re-runs the open-day tinting, closes the info panel and redraws the remaining-plays label
    /// for the current portal.
    /// </summary>
    public override void RefreshCount()
    {
        base.RefreshCount();
        InitUI();
        PortalInfoGameObject.SetActive(false);
        refreshCount();
    }
}
