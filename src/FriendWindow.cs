/*
 * Drives the friend screen, with three tabs for friends, applications and recommendations. Each
 * tab fills its own grid with FriendWindowItem rows, built from account data or, for
 * recommendations, from characters currently in the city. Awake wires the buttons and loads the
 * row prefab. OnEnable resets the tabs and opens the friend tab, and OnChangeTabEvent hides all
 * grids, shows the chosen root and refills it. The shared grid and dic fields name the target of
 * createPrefabAndAddDic, so they must be set together before rows are made; selectFriendItem and
 * m_character hold the picked player for the look, heart, delete and chat buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友系统
/// </summary>
public class FriendWindow : BaseWindow
{
    /// <summary>
    /// Clicking toggles the auto-recruit system through CAccountData, and the bool it returns sets
    /// the tick sprite's visibility.
    /// </summary>
    public GameObject btn_Auto;         //自动招募开关
    public UISprite spt_Auto;           //自动招募符号
    /// <summary>
    /// These three labels are written only by SetFriendLabel.
    /// </summary>
    public UILabel friendCountLabel;    //好友显示
    public UILabel lbl_SendCount;       //送心显示
    public UILabel lbl_RectCount;       //收心显示

    public GameObject CloseButton;      //关闭按钮
    public GameObject FriendPanel;      //界面
    /// <summary>
    /// 选中索引
    /// </summary>
    private int tabSelectIndex = 0;
    /// <summary>
    /// 一键送心按钮
    /// </summary>
    public GameObject btn_allHeart;
    /// <summary>
    /// TabButton
    /// </summary>
    public UISprite[] EquipTabs = new UISprite[3];
    /// <summary> 选择当前的state </summary>
    public GameObject selectFriend;
    /// <summary>
    /// 1：好友显示
    /// </summary>
    public GameObject FirendRoot;
    /// <summary>
    /// 2：好友申请显示
    /// </summary>
    public GameObject applyRoot;
    /// <summary>
    /// 3：推荐好友显示
    /// </summary>
    public GameObject recommendRoot;
    /// <summary>
    /// 是否刷新Cd结束
    /// </summary>
    private bool isRefreshCDFinish = false;
    /// <summary>
    /// 当前秒数
    /// </summary>
    private float curTime = 0f;

    /// <summary>
    /// Values match the tab indices 0 to 2, so OnChangeTabEvent casts the index straight to a
    /// state; eClose has no tab. Rows receive the state's GetHashCode, which for this int enum is
    /// that same number.
    /// </summary>
    public enum FriendState
    {
        eFriend   = 0,
        eApply    = 1,
        eRecommend= 2,
        eClose    = 3,
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static FriendWindow Instance
    {
        get;
        private set;
    }
    /// <summary>
    /// Row prefab loaded from Resources in Awake and cloned by createPrefabAndAddDic.
    /// </summary>
    private GameObject FriendItem;

    /// <summary>
    /// Each dictionary maps a character id (uiCharID) to its row in the matching grid, so rows are
    /// reused by id instead of being created again.
    /// </summary>
    public Dictionary<uint, FriendWindowItem> FriendDic     = new Dictionary<uint, FriendWindowItem>();   
    public Dictionary<uint, FriendWindowItem> ApplyDic      = new Dictionary<uint, FriendWindowItem>();       
    public Dictionary<uint, FriendWindowItem> RecommendDic  = new Dictionary<uint, FriendWindowItem>();
    /// <summary>
    /// Chooses which dictionary RemoveCharacter removes the selected row from.
    /// </summary>
    public FriendState curState = FriendState.eFriend;
    public FriendWindowItem selectFriendItem  = null;
    /// <summary>
    /// Read by the look, heart, delete and chat handlers and by RemoveCharacter, so it must be set
    /// before any of them runs.
    /// </summary>
    public SMsgS2CFriendTip m_character = null;    //当前选择玩家信息

    [Header("人物功能")]
    public UILabel TopTitleNameLabel;
    public GameObject functionRoot;
    public UIButton btnLook;
    public UIButton btnHeard;
    public UIButton btnDelete;
    private GameObject m_btnChat = null;

    public UIGrid gridFriend;
    public UIGrid gridApply;
    public UIGrid gridRecommend;
    public UIScrollView scrollView;

    /// <summary>
    /// Both are set together by updateFriend or CreateRecommend and read by createPrefabAndAddDic,
    /// which parents new rows under grid and records them in dic.
    /// </summary>
    UIGrid grid;    //当前grid
    Dictionary<uint, FriendWindowItem> dic; //当前grid内容
    /// <summary>
    /// Registers the window as Instance and wires every button. The tabs all route to
    /// OnSelectTabEvent, which reads the index from each tab object's name.
    /// </summary>
    void Awake()
    {
        Instance = this;
        base.Awake(false);
        curTime = Time.realtimeSinceStartup;
        // The chat button is found by its path under this object rather than assigned as a field.
        m_btnChat = MGUtility.GetObj(gameObject, "FriendViewPanel/UIStretch/MaskUI/function/btn_Chat");
        UIEventListener.Get(m_btnChat).onClick = OnBtnChatClick;

        for (int i = 0; i < EquipTabs.Length; i++) {
            UIEventListener.Get(EquipTabs[i].gameObject).onClick = OnSelectTabEvent;
        }

        IConManager.Instance.ChangeSpt("return", ref CloseButton);
        UIEventListener.Get(CloseButton).onClick = OnCloseButtonEvent;
        //自动招募开关
        UIEventListener.Get(btn_Auto).onClick = (GameObject go) =>
        {
            spt_Auto.gameObject.SetActive(Single<CAccountData>.Instance.changeSystem(sysType.sysAutoFriend));
        };

        // A click on the open function panel, whose collider showFirendFunction sizes to the
        // panel, closes it and takes the highlight off the row.
        UIEventListener.Get(functionRoot).onClick = (GameObject go) =>{
            go.SetActive(false);
            ResetSelectState();
        };
        //一键送心
        UIEventListener.Get(btn_allHeart).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // Sending to all goes ahead only if at least one friend row still has friendSend at 0;
            // otherwise a message is shown.
            if (isCanSendHeart())
            {
                sendHeart(1);
            }
            else
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.PopupMessage(Language.Get("20189"));
                }
            }
        };
        EventDelegate.Add(btnLook.onClick, () =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            functionRoot.gameObject.SetActive(false);
            //查看
            if(m_character.Info.uiCharID == 0)
            {
                return;
            }
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CHECK_ROLEDATA);
            msg.PushU32(m_character.Info.uiCharID);
            msg.SendMsgToServer(true, 10.0f);
        });

        EventDelegate.Add(btnHeard.onClick, () =>
        {
            sendHeart(0);
        });

        EventDelegate.Add(btnDelete.onClick, () =>
        {
            // This click only sends the delete request; rows are removed by RemoveCharacter.
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_BM_REQ_DELETE_FRIEND);
            msg.PushU32(m_character.Info.uiCharID);
            msg.SendMsgToServer(true, 10.0f);
        });

        FriendItem = Resources.Load("FriendWindowItem") as GameObject;
    }

    /// <summary>
    /// Each time the window opens it resets the tab sprites to the first tab, refreshes the header
    /// through HomeWindow and rebuilds the friend tab. InitRed then marks the application tab if
    /// requests are pending.
    /// </summary>
    void OnEnable()
    {
        if (HomeWindow.Instance != null) {
            HomeWindow.Instance.InitMaskUI(-1);
        }
        // The tick reads the account's isSystem flags, indexed by the enum value's hash code.
        spt_Auto.gameObject.SetActive(Single<CAccountData>.Instance.isSystem[sysType.sysAutoFriend.GetHashCode()]);
        ClearTabState();
        RefreshPlayerInfo();
        OnChangeTabEvent(0);
        InitRed();
    }
    #region 送心
    //送心
    void sendHeart(byte extra)
    {
        // Checks in order: activity cap, daily send limit, already sent to the chosen player (a
        // single heart only). Each failure shows its own message and nothing is sent.
        if (Single<CAccountData>.Instance.m_usActivityValue >= GameGlobal.ActivityMAX)
        {
            // The UI state is switched to the message state first; the popup itself appears only
            // if MessageWindow exists.
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("20074"));
            }
            return;
        }
        if (!isCanSend())
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1280));
            }
            return;
        }
        if (extra == 0 && m_character.Info.ucSendState == 1)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1281));
            }
            return;
        }

        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_BMD_REQ_SEND_HEART);
        // The extra byte is 1 for the send-to-all button and 0 for a single heart, so the server
        // can tell the two apart; the send-to-all names no player.
        msg.SetMsgExtra(extra);
        msg.PushU32(extra == 0 ? m_character.Info.uiAccountID : 0);
        msg.PushU32(extra == 0 ? m_character.Info.uiCharID : 0);
        msg.SendMsgToServer(true, 10.0f);
    }

    void InitRed()
    {
        // Only turns the application tab's red point on. Opening that tab hides it through
        // ChangeTabRedPoint, and the close button clears it too.
        if (HomeWindow.Instance != null && Single<CAccountData>.Instance.ApplyFriendDic.Count > 0)
        {
            HomeWindow.Instance.ShowRedPoint(true, EquipTabs[1].gameObject);
        }
    }

    //是否可以全体送心
    bool isCanSendHeart()
    {
        // Returns true at the first friend row whose friendSend is 0; with no friend rows the
        // answer is false.
        foreach (KeyValuePair<uint, FriendWindowItem> item in FriendDic)
        {
            if (item.Value.friendSend == 0)
            {
                return true;
            }
        }
        return false;
    }
    //添加推荐列表
    public void addRecommendFriendDic()
    {
        // Records the chosen player's character id in the account's recommended set so
        // CreateRecommend skips them later; an id already there is left alone.
        if (!Single<CAccountData>.Instance.RecommendFriendDic.ContainsKey(m_character.Info.uiCharID))
        {
            Single<CAccountData>.Instance.RecommendFriendDic.Add(m_character.Info.uiCharID, 0);
        }
    }

    //判断推荐列表上是否有推荐的
    bool isShowRedRecommend()
    {
        // Answers whether at least one city character qualifies: a player with uiID below
        // NPCIDStart who is not a friend, not an applicant and not named in m_friendApply, with a
        // hero of level 8 or more. Unlike CreateRecommend, it does not skip ids already in
        // RecommendFriendDic, and it returns false as soon as hero info is missing.
        List<uint> cityID = new List<uint>(Single<CCityManager>.Instance.CityDictionary.Keys);
        int count = Single<CCityManager>.Instance.CityDictionary.Count;
        CCityCharacter character;
        // i walks down from the end, and each pass draws a slot below i (the int form of
        // Random.Range excludes the upper bound). A rejected id is swapped into slot i so later
        // draws only pick unchecked ids. Example: for [a,b,c], i=2 may draw slot 0; if a is
        // rejected the list becomes [c,b,a] and the next draw can only be slot 0.
        for (int i = count - 1; i >= 0; i--)
        {
            int randomInt = UnityEngine.Random.Range(0, i);
            if (Single<CCityManager>.Instance.CityDictionary[cityID[randomInt]].uiID >= GameGlobal.NPCIDStart ||
                InFriendList(cityID[randomInt]) || InApplyFriendList(cityID[randomInt]) ||Single<GameConfig>.Instance.m_friendApply.Contains(Single<CCityManager>.Instance.CityDictionary[cityID[randomInt]].PlayerName))
            {
                // XOR swap of cityID[i] and cityID[randomInt] without a temporary.
                cityID[i] = cityID[i] ^ cityID[randomInt];
                cityID[randomInt] = cityID[i] ^ cityID[randomInt];
                cityID[i] = cityID[i] ^ cityID[randomInt];
            }
            else
            {
                character = Single<CCityManager>.Instance.CityDictionary[cityID[randomInt]];
                CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(character.usHeroID);
                if (heroInfo == null)
                {
                    Debug.LogError("heroInfo is none:" + character.usHeroID);
                    return false;
                }
                else if (heroInfo.btLevel < 8)
                {
                    cityID[i] = cityID[i] ^ cityID[randomInt];
                    cityID[randomInt] = cityID[i] ^ cityID[randomInt];
                    cityID[i] = cityID[i] ^ cityID[randomInt];
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

   public void OnClosePlayerViewEvent(GameObject obj)
    {
       LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
       ResetSelectState();
    }

    /// <summary>
    /// 标签显示红点 
    /// </summary>
    void ChangeTabRedPoint(int index)
    {
        // The red point is found as a child named "RedPoint(Clone)", the name Unity gives an
        // instantiated copy. It is only hidden, never destroyed.
        Transform redPoint = EquipTabs[index].transform.FindChild("RedPoint(Clone)");
        if (redPoint != null)
        {
            redPoint.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 重置
    /// </summary>
    public void ResetSelectState()
    {
        // Parking the highlight under gridFriend takes it off any row before that row is
        // destroyed, so DestroyImmediate on the row does not take the highlight with it.
        selectFriend.transform.parent   = gridFriend.transform; 
        selectFriend.SetActive(false);
    }
    /// <summary>
    /// 点击当前的Item改变选择状态
    /// </summary>
    public void clickSelectState()
    {
        // selectFriendItem must already be set; the highlight is moved onto that row and its local
        // transform reset so it sits exactly on top.
        selectFriend.transform.parent   = selectFriendItem.gameObject.transform;
        selectFriend.transform.localPosition = Vector3.zero;
        selectFriend.transform.localRotation = Quaternion.identity;
        selectFriend.transform.localScale    = Vector3.one;
        selectFriend.SetActive(true);
    }

    /// <summary>
    /// 刷新个人信息
    /// </summary>
    public void RefreshPlayerInfo()
    {
        HomeWindow.Instance.RefreshPlayerInfo();
    }
    //显示功能列表
    public void showFirendFunction(FriendSys fsState)
    {
        // The heart button is enabled, in colour and collider, only in the friend state; in other
        // states it is greyed out and cannot be clicked.
        functionRoot.SetActive(true);
        if (fsState == FriendSys.eFriend) {
            ColorEffect.changeGrey(btnHeard.gameObject.GetComponent<UISprite>(), false);
            btnHeard.gameObject.GetComponent<BoxCollider>().enabled = true;
        } else {
            ColorEffect.changeGrey(btnHeard.gameObject.GetComponent<UISprite>(), true);
            btnHeard.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        //设置子碰撞体大小
        BoxCollider collider = functionRoot.GetComponent<UnityEngine.BoxCollider>();
        // The collider is sized to the panel's widget each time it opens, so a click anywhere on
        // the panel reaches the close handler wired in Awake.
        collider.size = new Vector3(functionRoot.GetComponent<UIWidget>().width, functionRoot.GetComponent<UIWidget>().height, 0);
    }

    //是否可以送心
    bool isCanSend()
    {
        // Sending is allowed while fewer than 10 points have been sent. Example: 7 sent gives
        // true, and SetFriendLabel shows 3 remaining.
        return Single<CAccountData>.Instance.m_ucSendFriendshipPoints < 10;
    }
    /// <summary>
    /// 设置好友栏的信息
    /// </summary>
    public void SetFriendLabel()
    {
        // Shows the friend count against a fixed cap of 30, for example "12/30". The heart labels
        // show 10 minus the points sent or received, so 4 sent shows 6.
        friendCountLabel.text = string.Format("{0}/{1}", Single<CAccountData>.Instance.FriendList.Count, 30);
        lbl_SendCount.text = (10 - Single<CAccountData>.Instance.m_ucSendFriendshipPoints).ToString();
        lbl_RectCount.text = (10 - Single<CAccountData>.Instance.m_ucRecvFriendshipPoints).ToString();
    }

    /// <summary>
    /// 删除Character
    /// </summary>
    public void RemoveCharacter()
    {
        // Removes the selected player's row from the list that matches curState, keyed by
        // m_character's character id. In the friend state the account's FriendList entry is also
        // dropped, but only if it is present. Afterwards the selected row object is destroyed if
        // it still exists, and every grid is laid out again.
        if (selectFriendItem != null)
        {
            ResetSelectState();
			if(curState == FriendState.eRecommend)
			{
				deleteDic(RecommendDic);
			}
			if(curState == FriendState.eApply)
			{
				deleteDic(ApplyDic);
			}
            if(curState == FriendState.eFriend)
            {
                ResetSelectState();
                if (Single<CAccountData>.Instance.FriendList.ContainsKey(m_character.Info.uiCharID))
                {
                    deleteDic(FriendDic);
                    Single<CAccountData>.Instance.FriendList.Remove(m_character.Info.uiCharID);
                }
            } 
            // selectFriendItem may be the row deleteDic just destroyed; Unity's overloaded null
            // test is true for destroyed objects, which skips a second destroy.
            if (selectFriendItem != null) {
                DestroyImmediate(selectFriendItem.gameObject);
            }
            gridFriend.repositionNow = true;
            gridRecommend.repositionNow = true;
            gridApply.repositionNow = true;
            selectFriendItem = null;
        }
    }
    //删除item
    void deleteDic(Dictionary<uint, FriendWindowItem> dic)
    {
        // The parameter hides the field of the same name. The row keyed by the chosen player's
        // character id is destroyed and unlinked, and a missing id does nothing.
        if (dic.ContainsKey(m_character.Info.uiCharID))
        {
            DestroyImmediate(dic[m_character.Info.uiCharID].gameObject);
            dic.Remove(m_character.Info.uiCharID);
        }
    }

    /// <summary>
    /// Hides this window and switches the UI state to chat before opening a private chat by
    /// character id, account id and name; m_character must be set.
    /// </summary>
    void OnBtnChatClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        this.gameObject.SetActive(false);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Chat;
        ChatWindow.Instance.PrivateChat(m_character.Info.uiCharID, m_character.Info.uiAccountID, m_character.Tip.PlayerName);
    }

    #region 事件
    void OnSelectTabEvent(GameObject obj)
    {
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Tab objects must be named "Tab" plus their index (Tab2 gives 2), and int.Parse throws on
        // any other name. Clicking the tab that is already open does nothing.
        int index = int.Parse(obj.name.Replace("Tab", string.Empty));
        if (index != tabSelectIndex)
        {
            EquipTabs[tabSelectIndex].spriteName = "Tab02";
            EquipTabs[index].spriteName = "Tab01";
            tabSelectIndex = index;
            OnChangeTabEvent(index);
        }
    }
    /// <summary>
    ///  改变tab
    /// </summary>
    public void OnChangeTabEvent(int index)
    { 
        // Hides the opened tab's red point, closes the function panel, sets curState from the
        // index and shows the matching root. All three grids are hidden, and the one being filled
        // is turned back on by HideList. Index 0 requests the friend list, 1 rebuilds applications
        // from account data and 2 builds recommendations.
        ChangeTabRedPoint(index);
        functionRoot.gameObject.SetActive(false);
        curState = (FriendState)index;
        FriendPanel.SetActive(true);
        FirendRoot.SetActive(index == 0);
        applyRoot.SetActive(index == 1);
        recommendRoot.SetActive(index == 2);
        hideGrid();
        //复位
        SpringPanel panel = scrollView.GetComponent<SpringPanel>();
        if (panel != null) {
            // With strength 8 and a zero target, SpringPanel eases the scroll view back to its
            // origin.
            panel.strength = 8;
            panel.target = Vector3.zero;
            panel.enabled = true;
        }
        //update
        if (index == 2) {
            CreateRecommend(FriendState.eRecommend);
        } else if (index == 1) {
            updateFriend(FriendState.eApply);
        } else if (index == 0) {
            CreateFriendList(index);
        }
    }
    #endregion

    /// <summary>
    /// 创建好友列表
    /// </summary>
    void CreateFriendList(int index)
    {
        // Existing friend rows are hidden rather than destroyed so createPrefabAndAddDic can reuse
        // them by id; then the friend list is requested from the server.
        ResetSelectState();
        HideList(gridFriend);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FRIENDLIST);
        msg.SendMsgToServer(true, 10.0f);
        isRefreshCDFinish = true;
        SetFriendLabel();
    }

    /// <summary>
    /// 刷新动画播放结束
    /// </summary>
    private void OnRefreshEffectFinish(TweenCDTime comp)
    {
        // Removes the finished TweenCDTime component and clears the isRefreshCDFinish flag that
        // CreateFriendList set.
        GameObject.DestroyImmediate(comp);
        isRefreshCDFinish = false;
    }

    /// <summary>
    /// 创建推荐好友
    /// </summary>
    void CreateRecommend(FriendState state)
    {
        // Hides the old recommendation rows and points grid and dic at the recommendation list
        // before any row is created.
        HideList(gridRecommend);

        grid = gridRecommend;
        dic = RecommendDic;
         List<uint> cityID = new List<uint>(Single<CCityManager>.Instance.CityDictionary.Keys);
         int count = Single<CCityManager>.Instance.CityDictionary.Count;
         CCityCharacter character;
         int serNumber = 0;
         // Runs the same random scan as isShowRedRecommend, but also skips ids already in
         // RecommendFriendDic and characters with no game object or on layer 13, and it builds a
         // row for each accepted character. Accepted ids are swapped out of range like rejected
         // ones, so none is drawn twice. The loop stops once serNumber reaches
         // GameGlobal.FriendRecommend, and that check comes before the row is created.
         for (int i = count - 1; i >= 0; i--)
         {
             int randomInt = UnityEngine.Random.Range(0, i);
             // A missing city entry or missing hero info ends the whole build, and rows made so
             // far stay in place.
             if (!Single<CCityManager>.Instance.CityDictionary.ContainsKey(cityID[randomInt]))
             {
                 Debug.LogError("cityDic is no find"+cityID[randomInt]);
                 return;
             }
             if (Single<CAccountData>.Instance.RecommendFriendDic.ContainsKey(Single<CCityManager>.Instance.CityDictionary[cityID[randomInt]].uiCharID) ||
                 Single<CCityManager>.Instance.CityDictionary[cityID[randomInt]].uiID >= GameGlobal.NPCIDStart || 
                 InFriendList(cityID[randomInt]) || InApplyFriendList(cityID[randomInt]) || Single<GameConfig>.Instance.m_friendApply.Contains(Single<CCityManager>.Instance.CityDictionary[cityID[randomInt]].PlayerName))
             {
                 cityID[i] = cityID[i] ^ cityID[randomInt];
                 cityID[randomInt] = cityID[i] ^ cityID[randomInt];
                 cityID[i] = cityID[i] ^ cityID[randomInt];
             }
             else
             {
                character = Single<CCityManager>.Instance.CityDictionary[cityID[randomInt]];
                if (character.gameObject == null || character.gameObject.layer == 13)
                {
                    // continue leaves this id in place without a swap, so it can be drawn again on
                    // a later pass.
                    continue;
                }
                CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(character.usHeroID);
                if (heroInfo == null)
                {
                    Debug.LogError("heroInfo is none:"+character.usHeroID);
                    return;
                }
                else if (heroInfo.btLevel < 8)
                {
                    cityID[i] = cityID[i] ^ cityID[randomInt];
                    cityID[randomInt] = cityID[i] ^ cityID[randomInt];
                    cityID[i] = cityID[i] ^ cityID[randomInt];
                }
                else
                {
                    // Builds a friend-tip struct from the city character so recommended players
                    // use the same row type as friends. The account id comes from uiID and the
                    // level from the hero table.
                    SMsgS2CFriendTip tip;
                    tip = new SMsgS2CFriendTip();
                    tip.Info = default(SFriendInfo);
                    tip.Tip = default(SMsgS2CRobbedInfo);
                    tip.Info.uiAccountID = character.uiID;
                    tip.Info.uiCharID    = character.uiCharID;
                    tip.Tip.usHeroID     = character.usHeroID;                  
                    tip.Tip.ucLevel       = heroInfo.btLevel;
                    tip.Tip.PlayerName    = character.PlayerName;
                    tip.Tip.uiBattleValue = character.uiBattleValue;
                    tip.Info.ucSendState  = character.ucSendState;
                    tip.Info.ucHeartState = character.ucHeartState;
                    tip.Info.uiOfflineTime = character.uiLastLoginTime;
                    cityID[i] = cityID[i] ^ cityID[randomInt];
                    cityID[randomInt] = cityID[i] ^ cityID[randomInt];
                    cityID[i] = cityID[i] ^ cityID[randomInt];
                    serNumber++;
                    if (serNumber >= GameGlobal.FriendRecommend)
                    {
                        break;
                    }
                    createPrefabAndAddDic(tip,state);
                }
            }
        }
    }

    /// <summary>
    /// 检测是否已经加入申请
    /// </summary>
    bool InApplyFriendList(uint uiID)
    {
        // uiID is a CityDictionary key, and the entry's uiCharID is what gets checked against
        // ApplyFriendDic; an unknown key gives false.
        if (!Single<CCityManager>.Instance.CityDictionary.ContainsKey(uiID))
        {
            return false;
        }
        if (Single<CAccountData>.Instance.ApplyFriendDic.ContainsKey(Single<CCityManager>.Instance.CityDictionary[uiID].uiCharID))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检测是否是好友
    /// </summary>
    bool InFriendList(uint uiID)
    {
        // The city key is mapped to the entry's uiCharID before looking it up in FriendList; an
        // unknown key gives false.
        if (!Single<CCityManager>.Instance.CityDictionary.ContainsKey(uiID))
        {
            return false;
        }
        if (Single<CAccountData>.Instance.FriendList.ContainsKey(Single<CCityManager>.Instance.CityDictionary[uiID].uiCharID))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Points grid and dic at the list for the state, then fills rows from account data: friends
    /// from FriendTipList, and applications from ApplyFriendDic after the old application rows are
    /// hidden. eRecommend only retargets grid and dic, and eClose does nothing.
    /// </summary>
    public void updateFriend(FriendState state)
    {
        switch (state)
        {
            case FriendState.eFriend:
                grid = gridFriend;
                dic = FriendDic;
                foreach (KeyValuePair<uint, SMsgS2CFriendTip> item in Single<CAccountData>.Instance.FriendTipList)
                {
                    createPrefabAndAddDic(item.Value,state);
                }
                break;
            case FriendState.eApply:
                grid = gridApply;
                dic = ApplyDic;
                HideList(grid);
                foreach(KeyValuePair<uint, SMsgS2CFriendTip> item in Single<CAccountData>.Instance.ApplyFriendDic)
                {
                    createPrefabAndAddDic(item.Value, state);
                }
                break;
            case FriendState.eRecommend:
                grid = gridRecommend;
                dic = RecommendDic;
                break;
            case FriendState.eClose:
                break;
            default:
                break;
        }
    }

    void createPrefabAndAddDic(SMsgS2CFriendTip character, FriendState state)
    {
        // An existing row for the id is shown again and re-initialised; otherwise a prefab clone
        // is placed under grid at local origin and unit scale and added to dic. So the same id
        // never yields two rows in one list.
        if (dic.ContainsKey(character.Info.uiCharID))
        {
            dic[character.Info.uiCharID].gameObject.SetActive(true);
            dic[character.Info.uiCharID].init(character, state.GetHashCode());
        }
        else
        {
            GameObject o = (GameObject)GameObject.Instantiate(FriendItem);
            o.transform.parent = grid.transform;
            o.transform.localPosition = Vector3.zero;
            o.transform.localScale = Vector3.one;
            o.GetComponent<FriendWindowItem>().init(character, state.GetHashCode());
            dic.Add(character.Info.uiCharID, o.GetComponent<FriendWindowItem>());
        }
        // Asks the UIGrid to lay out its children again on its next update.
        grid.repositionNow = true;
    }

    void hideGrid()
    {
        gridFriend.gameObject.SetActive(false);
        gridApply.gameObject.SetActive(false);
        gridRecommend.gameObject.SetActive(false);
    }

    void HideList(UIGrid grid)
    {
        // The parameter hides the grid field. The grid is turned on and each existing row off,
        // while rows stay in their dictionaries so they can be shown again.
        grid.gameObject.SetActive(true);
        foreach (Transform obj in grid.GetChildList())
        {
            obj.gameObject.SetActive(false);
        }
    }

    void ClearTabState(int index = 0)
    {
        // The given index gets Tab01 and the other tabs get Tab02, but tabSelectIndex is set to 0
        // whatever index is passed; OnEnable uses the default.
        for (int i = 0; i < EquipTabs.Length; i++)
        {
            if (index == i)
            {
                EquipTabs[i].spriteName = "Tab01";
            }
            else
            {
                EquipTabs[i].spriteName = "Tab02";
            } 
        }
        tabSelectIndex = 0;
    }

    #region 关闭界面
    /// <summary>
    /// 界面关闭
    /// </summary>
    public void OnCloseButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        // Only when the friend button's level info is open does closing clear the red points on
        // that button and all three tabs. The window is then hidden, not destroyed.
        if (HomeWindow.Instance != null && HomeWindow.Instance.friendButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
             HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.friendButton, EquipTabs[0].gameObject, EquipTabs[1].gameObject, EquipTabs[2].gameObject);
        }
        this.gameObject.SetActive(false);
    }

    void clearDic(params Dictionary<uint, FriendWindowItem>[] dic)
    {
        // Destroys every row object in each dictionary passed in, then empties it; OnDestroy
        // passes all three lists.
        for (int i = 0, count = dic.Length; i < count; ++i)
        {
            foreach (KeyValuePair<uint, FriendWindowItem> item in dic[i])
            {
                GameObject.DestroyImmediate(item.Value.gameObject);
            }
            dic[i].Clear();
        }
    }

    void OnDestroy()
    {
        // The tab handlers are removed before EquipTabs is cleared, because this loop needs the
        // array.
        for (int i = 0; i < EquipTabs.Length; i++)
        {
            UIEventListener.Get(EquipTabs[i].gameObject).onClick = null;
        }
        //自动招募开关
        UIEventListener.Get(btn_Auto).onClick = null;
        Array.Clear(EquipTabs, 0, EquipTabs.Length);
        EquipTabs = null;
        clearDic(FriendDic, ApplyDic, RecommendDic);
        // Emptying the account's RecommendFriendDic lets players added by addRecommendFriendDic be
        // recommended again.
        Single<CAccountData>.Instance.RecommendFriendDic.Clear();
        UIEventListener.Get(CloseButton).onClick = null;
        CloseButton = null;

        UIEventListener.Get(functionRoot).onClick = null;
        functionRoot = null;
        btnLook.onClick = null;
        btnHeard.onClick = null;
        btnDelete.onClick = null;
        btnLook = null;
        btnHeard = null;
        btnDelete = null;
        FriendItem = null;
        Instance = null;
    }
    #endregion

    /// <summary>
    /// Runs the base refresh, then rewrites the friend count and heart counters.
    /// </summary>
    public override void RefreshCount()
    {
        base.RefreshCount();
        SetFriendLabel();
    }
}
