/*
 * Drives the chat window: tabs whose numeric names double as eChatFrom values pick a channel, and
 * each switch hides every pooled MessageItem, refills them from the chat manager's list and
 * scrolls to the newest one. Tab 2 is private chat: it slides in a recent-contacts panel, selects
 * the newest contact and shows the matching input; tab 6 shows only a title.
 * OnSelectIconSpriteEvent records a target's account ID, character ID and name in shared fields
 * that the private-chat, view-player and add-friend buttons read. Awake builds tabs and input
 * cells, OnEnable resets layout on each open, OnDestroy drops handlers and references.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChatWindow : BaseWindow
{
    public UnityEngine.GameObject ScaleObj;
    public UnityEngine.GameObject chatButton;
    public UITable itemTable;
    public UIPanel clipPanel;
    public UnityEngine.GameObject addFriendMask;
    public UnityEngine.GameObject showPlayerButton;
    private UISprite m_spBtnPrivate;
    public UISprite addFriendButton;
    public UnityEngine.GameObject takeButton;
    public TakeView takeView;
    /// <summary>
    /// Keyed by the number in each tab object's name; the same number is cast to eChatFrom to
    /// choose the chat list and input cell.
    /// </summary>
    public Dictionary<byte, UISprite> m_TabDic = new Dictionary<byte, UISprite>();
    /// <summary>
    /// Pool of message views filled by index in InitData, so a channel's list must not hold more
    /// entries than this pool.
    /// </summary>
    public List<MessageItem> MessageItemList = new List<MessageItem>(30);

    [Header("私聊")]
    public UnityEngine.GameObject PrivateTitleObj;
    public GameObject uiMask;

    [Header("我的好友面板")]
    public UnityEngine.Transform FriendFriendViewTransform;
    public TweenPosition TweenPositionComp;
    public UIGrid FriendItemTable;
    public string selectFriendName;

    public GameObject m_objChatWindow;

    [Header("其他")]
    private Dictionary<eChatFrom, InputItem> m_InputItemDic = new Dictionary<eChatFrom, InputItem>();

    public byte tabSelectIndex = 0;
    /// <summary>
    /// True while the private-chat friend panel is slid in, so leaving tab 2 slides it back out
    /// exactly once.
    /// </summary>
    bool openFlag;
    /// <summary>
    /// Current target of the friend menu and private chat; zero means no target, and the buttons
    /// that act on it return early.
    /// </summary>
    public uint uiCharID = 0;
    public uint uiAccountID = 0;
    /// <summary>
    /// Fixed slots for recent contacts, filled from index 0 with the newest contact first.
    /// </summary>
    public FriendItem[] FriendItemArray = new FriendItem[30];
    private List<HornInChatItem> m_HornItemList = new List<HornInChatItem>();
    public UILabel lblPriChat;

    public UILabel m_lbGuildChatCount;

    private UITable m_tableHorn;
    private UIGrid m_Tab;

    public static ChatWindow Instance { get; private set; }
    /// <summary>
    /// On-screen offset of the friend panel, recomputed on each tab change; the panel rests
    /// off-screen at twice this value, and before the first tab change it is the zero vector.
    /// </summary>
    private Vector3 pos1;
    /// <summary>
    /// 初始化UI
    /// </summary>
    private void Awake()
    {
        Instance = this;
        base.Awake(true);

        foreach (var item in MessageItemList)
        {
            item.awake();
        }

        m_tableHorn = MGUtility.GetCompt<UITable>(gameObject, "UIStretch/Table_Horn");
        GameObject objHorn = Resources.Load("HornInChatItem") as GameObject;
        // GameGlobal.HornInChatNum horn rows are created hidden under the horn table.
        for (int i = 0; i < GameGlobal.HornInChatNum; ++i)
        {
            GameObject go = Instantiate(objHorn) as GameObject;
            MGUtility.Attach(m_tableHorn.gameObject, go);
            go.SetActive(false);
            m_HornItemList.Add(go.GetComponent<HornInChatItem>());
        }

        //隐藏底部图标下的红点个数
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.chatButton);
        }

        m_Tab = MGUtility.GetCompt<UIGrid>(gameObject, "UIStretch/ContainerView/TabControl");
        UISprite[] aUISprite = m_Tab.GetComponentsInChildren<UISprite>();
        foreach (UISprite sp in aUISprite)
        {
            // A tab named Tab3 is stored under key 3; a remainder that is not a number makes
            // byte.Parse throw, and a repeated number makes Add throw.
            m_TabDic.Add(byte.Parse(sp.gameObject.name.Replace("Tab", string.Empty)), sp);
            UIEventListener.Get(sp.gameObject).onClick = OnSelectTabEvent;
        }
        // Every tab starts unselected (Tab02), then tab 0 is marked selected (Tab01) to match
        // tabSelectIndex.
        foreach (KeyValuePair<byte, UISprite> item in m_TabDic)
        {
            item.Value.spriteName = "Tab02";
        }
        m_TabDic[0].spriteName = "Tab01";//恢复index的选中状态
        tabSelectIndex = 0;

        GameObject inputItem = Resources.Load("InputItem") as GameObject;
        // Cells are keyed by source, so each source may be created only once or Dictionary.Add
        // throws.
        CreateInputCell(eChatFrom.eCF_Announce, inputItem);
        CreateInputCell(eChatFrom.eCF_Guild, inputItem);
        CreateInputCell(eChatFrom.eCF_horn, inputItem);
        CreateInputCell(eChatFrom.eCF_World, inputItem);
        CreateInputCell(eChatFrom.eCF_Player, inputItem);

        m_spBtnPrivate = MGUtility.GetCompt<UISprite>(gameObject, "addFriendMask/MaskUI/function/btn_Private");
        m_lbGuildChatCount = MGUtility.GetCompt<UILabel>(gameObject, "UIStretch/ContainerView/TabControl/Tab3/RedPoint(Clone)/Label");

        UIEventListener.Get(m_spBtnPrivate.gameObject).onClick = OnBtnPrivateClick;//私聊
        UIEventListener.Get(addFriendMask).onClick = OnHideFriendMaskEvent;//好友菜单mask按钮
        UIEventListener.Get(showPlayerButton).onClick = OnShowPlayerButtonEvent;//查看他人信息按钮
        UIEventListener.Get(addFriendButton.gameObject).onClick = OnAddFriendButtonEvent;//添加好友按钮
        UIEventListener.Get(chatButton).onClick = OnCloseButtonEvent;//关闭按钮  
        // Clicking the backdrop closes the friend menu without acting on the target.
        UIEventListener.Get(uiMask).onClick = delegate(GameObject go)
        {
            addFriendMask.gameObject.SetActive(false);
        };
        UIEventListener.Get(takeButton).onClick = delegate(GameObject go)
        {
            takeView.gameObject.SetActive(true);
            // Opens TakeView for whichever target IDs are recorded at the moment of the click.
            takeView.SetInfo(uiAccountID, uiCharID);
        };
    }

    private void CreateInputCell(eChatFrom type, GameObject preInput)
    {
        GameObject inputCell = Instantiate(preInput) as GameObject;
        // Cells sit under the sliding chat window and stay hidden until OnChangeTabEvent shows the
        // one for the selected tab.
        MGUtility.Attach(m_objChatWindow, inputCell);
        inputCell.SetActive(false);
        InputItem inputItem = inputCell.GetComponent<InputItem>();
        inputItem.SetUI(type);
        m_InputItemDic.Add(type, inputItem);
    }

    /// <summary>
    /// 每次打开数据更新
    /// </summary>
    void OnEnable()
    {
        // Guild tab appears only when the account's guild ID is non-zero.
        m_TabDic[3].gameObject.SetActive(Single<CAccountData>.Instance.m_uiGuildID != 0);

        // Tab 5 is hidden on every open; Reposition closes the gaps left by hidden tabs.
        m_TabDic[5].gameObject.SetActive(false);
        m_Tab.Reposition();
        
        openFlag = false;
        // The friend panel is parked off-screen at twice its offset, and openFlag is cleared so it
        // is not slid out again.
        TweenPositionComp.transform.localPosition = pos1 * 2;
        // The chat window slides from x -1435 to -569 over 0.25 seconds; OnCloseButtonEvent puts
        // it back at -1435 for the next open.
        TweenPosition.Begin(m_objChatWindow, 0.25f, new Vector3(-569f, 0f, 0f)).from = new Vector3(-1435f, 0f, 0f);

        takeButton.SetActive(false);
        takeView.gameObject.SetActive(false);

        //聊天菜单Tab显示新信息红点
        if (HomeWindow.Instance != null)
        {
            // The private tab's red point shows only while HomeWindow counts unread private
            // messages, and the label shows that count.
            HomeWindow.Instance.ShowRedPoint(HomeWindow.Instance.m_PlayerChatCount > 0,m_TabDic[2].gameObject);
            lblPriChat.text = HomeWindow.Instance.m_PlayerChatCount.ToString();
        }
        addFriendMask.gameObject.SetActive(false);
        RefreshHornNum();
    }

    /// <summary>
    /// 选中Tab
    /// </summary>
    private void OnSelectTabEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false,MusicTag.button);
        // The tab number comes from the object name, so Tab5 gives 5; clicking the already
        // selected tab does nothing.
        byte curIndex = byte.Parse(obj.name.Replace("Tab", string.Empty));
        if (curIndex != tabSelectIndex)
        {
            if (curIndex == 5)//神器副本是否开启
            {
                // Tab 5 opens only when the artifact button exists and its level info is open;
                // with no button it returns silently, otherwise it pops a message carrying the
                // required level.
                if (HomeWindow.Instance.ArtifactButton == null || !HomeWindow.Instance.ArtifactButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
                {
                    if (HomeWindow.Instance.ArtifactButton == null)
                    {
                        return;
                    }
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                    if (MessageWindow.Instance != null)
                    {
                        MessageWindow.Instance.PopupMessage(string.Format(Language.Get("20053"), HomeWindow.Instance.ArtifactButton.GetComponent<BtnItem>().m_levelInfo.Level));
                    }
                    return;
                }
            }
            // Scroll resets before the new list is laid out.
            SpringPanel.Begin(clipPanel.gameObject, Vector3.zero, 50f);
            m_TabDic[tabSelectIndex].spriteName = "Tab02";//index上次选中的状态
            m_TabDic[curIndex].spriteName = "Tab01";//恢复index的选中状态
            tabSelectIndex = curIndex;
            // Clears the red points on the home chat button and on the tab just opened.
            HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.chatButton, m_TabDic[curIndex].gameObject);
            OnChangeTabEvent();
        }
    }

    public void OnChangeTabEvent()
    {
        // Opening tab 2 clears HomeWindow's unread count for that channel.
        if (tabSelectIndex == 2)
        {
            if (HomeWindow.Instance != null)
            {
                HomeWindow.Instance.clearWorldChatCount((eChatFrom)tabSelectIndex);
            }
        }
        //如果私聊面板出现的话，打开之前先恢复到初始位置。
        pos1 = new Vector3(FriendFriendViewTransform.transform.localPosition.x * FriendFriendViewTransform.parent.localScale.x, 0f, 0f);
        // Every message view is hidden first, so rows left from a longer previous list never stay
        // visible.
        clearCache();
        // With friend panel local x 300 under a parent scaled 0.5, pos1.x is 150, so entering tab
        // 2 slides it from 300 to 150 and leaving slides it back only if openFlag is set.
        // InitFriendView runs before the title check below so a selected contact can set
        // uiAccountID.
        if (tabSelectIndex == 2)
        {
            TweenPositionComp.gameObject.SetActive(true);
            ShowFriendViewEffects(pos1 * 2, pos1);
            openFlag = true;
            InitFriendView();
        }
        else
        {
            if (openFlag && tabSelectIndex != 2)
            {
                ShowFriendViewEffects(pos1, pos1 * 2);
                openFlag = false;
            }
        }

        // The title replaces the input on tab 2 when no target account is set, which happens when
        // InitFriendView found no contact, and always on tab 6.
        PrivateTitleObj.SetActive(false);
        if (tabSelectIndex == 2 && uiAccountID == 0)
        {
            PrivateTitleObj.SetActive(true);
            PrivateTitleObj.GetComponent<UILabel>().text = Language.Get("20169");
        }
        else if (tabSelectIndex == 6)
        {
            PrivateTitleObj.SetActive(true);
            PrivateTitleObj.GetComponent<UILabel>().text = Language.Get("20170");
        }

        foreach (KeyValuePair<eChatFrom, InputItem> item in m_InputItemDic)
        {
            // Only the cell whose source value equals the tab is shown; none on tab 6, and none on
            // tab 2 while the no-contact title is up.
            item.Value.gameObject.SetActive((int)item.Key == tabSelectIndex && tabSelectIndex != 6 && (tabSelectIndex != 2 || !PrivateTitleObj.activeInHierarchy));
        }

        //显示聊天记录
        InitData();
    }

    public void InitData()
    {
        List<CChatInfo> DataList = Single<CChatManager>.Instance.GetChatInfo((eChatFrom)tabSelectIndex);
        if (DataList == null)
        {
            // A null list leaves every view hidden, since clearCache already ran during a tab
            // change.
            return;
        }
        for (int index = 0; index < DataList.Count; ++index)
        {
            // Entries fill views oldest first by index, and RefreshLayout then scrolls down to the
            // last one.
            ActiveItem(index, DataList[index], index == DataList.Count - 1);
        }
        RefreshLayout();
    }

    public void RefreshHornNum()
    {
        // Awake creates the horn cell, so this lookup finds it once Awake has run.
        m_InputItemDic[eChatFrom.eCF_horn].SetHornNum();
    }

    /// <summary>
    /// 显示每条聊天
    /// </summary>
    /// <param name="index">第几条显示</param>
    /// <param name="data">聊天数据</param>
    /// <param name="bLastOne">最后一条</param>
    private void ActiveItem(int index, CChatInfo data, bool bLastOne)
    {
        CHeroInfo hi = null;
        // Announcements and notices carry no hero; other messages need a hero config entry for the
        // portrait, and an unknown hero ID logs an error and leaves that view hidden.
        if (data.ChatFrom != eChatFrom.eCF_Announce && data.ChatFrom != eChatFrom.eCF_Notice)
        {
            hi = Single<GameConfig>.Instance.GetHeroInfo(data.usTargetHeroID);
            if (hi == null)
            {
                Debug.LogError("Not find HeroInfo ID : " + data.usTargetHeroID);
                return;
            }
        }
        MessageItemList[index].uiAccountId = data.uiID;
        MessageItemList[index].uiCharID = data.uiTargetCharID;
        // A message counts as the local player's own when its target character ID equals the local
        // character ID.
        bool isFromOther = data.uiTargetCharID != Single<CAccountData>.Instance.m_uiCharID ? true : false;

        // In private chat, own messages show the recipient: ToName, or the selected friend's name
        // when ToName is null. Elsewhere own messages show the nickname built by resetName.
        // Others' names are colored by ucNameColor. Each result is written back into
        // data.FromName.
        if (tabSelectIndex == 2)
        {
            if (isFromOther)
            {
                data.FromName = Single<CAccountData>.Instance.SetNameColor((eNameColor)data.ucNameColor, data.FromName);
            }
            else
            {
                data.ToName = data.ToName == null ? selectFriendName : data.ToName;
                data.FromName = Single<CAccountData>.Instance.SetNameColor((eNameColor)data.ucNameColor, data.ToName);
            }
        }
        else
        {
            if (isFromOther)
            {
                data.FromName = Single<CAccountData>.Instance.SetNameColor((eNameColor)data.ucNameColor, data.FromName);
            }
            else
            {
                data.FromName = Single<CAccountData>.Instance.resetName(Single<CAccountData>.Instance.m_EquipArray, Single<CAccountData>.Instance.m_stNickName, false);
            }
        }
        MessageItemList[index].index = index;
        // Announcements and notices use the horn picture and decoded content; other messages use
        // the hero picture and raw content.
        MessageItemList[index].Init(isFromOther, data.ChatFrom != eChatFrom.eCF_Announce && data.ChatFrom != eChatFrom.eCF_Notice ? hi.PictureName : "horn", data.FromName, data.ChatFrom != eChatFrom.eCF_Announce && data.ChatFrom != eChatFrom.eCF_Notice ? data.Content : StringX.GetStringFormEmail(data.Content), (byte)data.ChatFrom);
        MessageItemList[index].gameObject.SetActive(true);
    }

    /// <summary>
    /// 刷新UITable
    /// </summary>
    void RefreshLayout()
    {
        itemTable.Reposition();
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(itemTable.transform);
        float h = Mathf.Abs(b.max.y) + Mathf.Abs(b.min.y);
        h *= ScaleObj.transform.localScale.x;
        // Keeps a 15-unit margin: for h 600 and a clip region 500 high, the panel springs to y 115
        // so the last message shows; content that fits leaves the scroll alone.
        if (h + 15 > clipPanel.finalClipRegion.w)
        {
            Vector3 restraint = new Vector3(0, h - clipPanel.finalClipRegion.w + 15, 0);
            SpringPanel.Begin(clipPanel.gameObject, restraint, 10f);//Sping会有自动偏移位置
        }
    }

    /// <summary>
    /// 关闭好友菜单mask按钮
    /// </summary>
    void OnHideFriendMaskEvent(GameObject obj)
    {
        addFriendMask.transform.parent.gameObject.SetActive(false);
    }

    void OnBtnPrivateClick(GameObject go)
    {
        // Black marks the button disabled, as set in OnSelectIconSpriteEvent on tabs 2 and 5.
        if (m_spBtnPrivate.color == Color.black)
        {
            return;
        }
        if (uiAccountID == 0 || uiCharID == 0)
        { return; }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        addFriendMask.SetActive(false);
        //加入到聊天玩家的列表。
        Single<CAccountData>.Instance.AddChat(uiCharID, uiAccountID, selectFriendName, 0);
        //私聊状态下弹出聊天面板
        OnSelectTabEvent(m_TabDic[2].gameObject);
    }

    public void PrivateChat(uint characterID, uint accountID, string Name)
    {
        uiCharID = characterID;
        uiAccountID = accountID;
        selectFriendName = Name;
        Single<CAccountData>.Instance.AddChat(uiCharID, uiAccountID, selectFriendName, 0);
        // When tab 2 is already selected, the index is first reset to 0 so OnSelectTabEvent does
        // not treat the click as a reselect and still rebuilds the private view for the new
        // target.
        tabSelectIndex = tabSelectIndex == 2 ? (byte)0 : tabSelectIndex;
        OnSelectTabEvent(m_TabDic[2].gameObject);
    }

    private void ShowFriendViewEffects(Vector3 pos1, Vector3 pos2)
    {
        TweenPositionComp.gameObject.SetActive(true);
        TweenPositionComp.enabled = true;
        TweenPositionComp.from = pos1;
        TweenPositionComp.to = pos2;
        TweenPositionComp.duration = 0.5f;
        // Restarting from factor 0 makes every tab switch replay the full half-second slide.
        TweenPositionComp.tweenFactor = 0f;
        TweenPositionComp.PlayForward();
    }

    /// <summary>
    /// 每次点击私聊面板都会刷新，寻找最近联系人列表并显示
    /// </summary>
    public void InitFriendView()
    {
        // Every slot is hidden first; with no recent contacts the method returns before selecting
        // anything, leaving the target IDs as they were.
        for (int i = 0; i < FriendItemArray.Length; i++)
        {
            FriendItemArray[i].gameObject.SetActive(false);
        }
        if (Single<CAccountData>.Instance.m_RecentlyLinkmanList.Count == 0)
        {
            return;
        }
        int index = 0;
        // Walks the list from its end, so the last-added contact lands in slot 0.
        for (int i = Single<CAccountData>.Instance.m_RecentlyLinkmanList.Count - 1; i >= 0; i--)
        {
            // Each ID in the list must also be a key of m_RecentlyLinkmanDic, or the lookup
            // throws.
            CRecentlyLinkmenInfo info = Single<CAccountData>.Instance.m_RecentlyLinkmanDic[Single<CAccountData>.Instance.m_RecentlyLinkmanList[i]];
            AddFriendItem(index, info.strName, info.uiCharacterID, info.uiAccountID);
            index++;
        }
        FriendItemTable.Reposition();
        // After Reposition the grid's first child becomes the private-chat target.
        FriendItem item = FriendItemTable.GetChild(0).GetComponent<FriendItem>();
        OnSelectFriendItem(item, item.uiCharId, item.usAccountId, item.m_strName);
    }

    /// <summary>
    /// 添加菜单项
    /// </summary>
    public void AddFriendItem(int index, string name, uint uiCharID, uint uiID)
    {
        FriendItemArray[index].gameObject.SetActive(true);
        FriendItemArray[index].initUI(index, name, uiCharID, uiID);
    }

    /// <summary>
    /// 每次打开好友菜单都把Item恢复到初始状态
    /// </summary>
    private void UnSelect()
    {
        for (int i = 0; i < FriendItemArray.Length; i++)
        {
            // Clears the highlight on all slots, hidden ones included.
            FriendItemArray[i].selectItem(false);
        }
    }

    /// <summary>
    /// 选中好友菜单某项
    /// </summary>
    public void OnSelectFriendItem(FriendItem comp, uint uiCharId, uint acccountId, string name)
    {
        // Selecting a contact hides the no-contact title, shows the private input and makes that
        // contact the target.
        PrivateTitleObj.SetActive(false);
        m_InputItemDic[eChatFrom.eCF_Player].gameObject.SetActive(true);
        uiCharID = uiCharId;
        uiAccountID = acccountId;
        UnSelect();
        comp.selectItem(true);
        selectFriendName = name;
    }

    /// <summary>
    /// 查看他人信息按钮
    /// </summary>
    private void OnShowPlayerButtonEvent(GameObject obj)
    {
        if (uiAccountID == 0 || uiCharID == 0)
        { return; }
        //私聊聊天列表不用消息发过来才有accountID。
        if (tabSelectIndex == 2)
        {
            // In private chat the account ID is replaced by the friend list entry for the
            // character ID; a target who is not a friend is logged and nothing is sent.
            if (!Single<CAccountData>.Instance.FriendList.ContainsKey(uiCharID))
            {
                LogMgr.Log("friendList not find " + uiCharID, LogType.Log);
                return;
            }
            uiAccountID = Single<CAccountData>.Instance.FriendList[uiCharID].uiAccountID;
        }

        // Asks the server for the target's member info, account ID first, then character ID.
        CMsgPacket kPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHATMEMBERINFO);
        kPacket.PushU32(uiAccountID);
        kPacket.PushU32(uiCharID);
        kPacket.SendMsgToServer(true, 10);
        addFriendMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// 添加好友按钮
    /// </summary>
    private void OnAddFriendButtonEvent(GameObject obj)
    {
        if (addFriendButton.color == Color.black)
        {
            return;
        }
        if (uiAccountID == 0 || uiCharID == 0)
        { return; }
        // The target's account must be in the city dictionary; otherwise a localized message pops
        // up and no request is sent.
        if (!Single<CCityManager>.Instance.CityDictionary.ContainsKey(uiAccountID))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1141));
            }
            return;
        }
        CMsgPacket kPacket = new CMsgPacket(eServerPrivate.MSG_BM_REQ_APPLY_FRIEND);
        kPacket.PushU32(uiAccountID);
        kPacket.PushU32(uiCharID);
        kPacket.SendMsgToServer(true, 10);
        addFriendMask.SetActive(false);
    }

    /// <summary>
    /// 显示或关闭好友菜单
    /// </summary>
    public void OnSelectIconSpriteEvent(uint selectAccountId, uint uiUserId, string name)
    {
        addFriendMask.gameObject.SetActive(true);
        // Add friend is disabled (black) for an existing friend or on tab 5; private chat is
        // disabled on tabs 2 and 5.
        addFriendButton.color = InFriendList(selectAccountId) || tabSelectIndex == 5 ? Color.black : Color.white;
        m_spBtnPrivate.color = tabSelectIndex == 5 || tabSelectIndex == 2 ? Color.black : Color.white;
        uiAccountID = selectAccountId;
        uiCharID = uiUserId;
        selectFriendName = name;
    }

    /// <summary>
    /// 是否在好友列表里
    /// </summary>
    private bool InFriendList(uint uiID)
    {
        // The character ID is looked up through the city dictionary, so a player absent from it
        // counts as not a friend.
        if (!Single<CCityManager>.Instance.CityDictionary.ContainsKey(uiID))
        {
            return false;
        }
        if (Single<CAccountData>.Instance.FriendList.ContainsKey(
            Single<CCityManager>.Instance.CityDictionary[uiID].uiCharID))
        {
            return true;
        }
        return false;
    }

    public bool isFriendOnline(uint uiAccoundId, uint uiCharId)
    {
        if (Single<CCityManager>.Instance.CityDictionary.ContainsKey(uiAccoundId))
        {
            // Online means the account is in the city dictionary with the same character ID:
            // account 7 listed with character 12 is online for (7, 12) but not for (7, 13).
            return uiCharId == Single<CCityManager>.Instance.CityDictionary[uiAccoundId].uiCharID;
        }
        return false;
    }

    /// <summary>
    /// 清理聊天信息缓存
    /// </summary>
    private void clearCache()
    {
        for(int i = 0; i < MessageItemList.Count; ++i)
        {
            MessageItemList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 关闭按钮点击事件
    /// </summary>
    private void OnCloseButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
        //隐藏聊天面板图标的所有红点
        if (HomeWindow.Instance != null)
        {
            // eCF_Max is passed to clear the unread counts of every channel.
            HomeWindow.Instance.clearWorldChatCount(eChatFrom.eCF_Max);
        }

        foreach (KeyValuePair<byte, UISprite> item in m_TabDic)
        {
            HomeWindow.Instance.ShowRedPoint(false,item.Value.gameObject);
        }
        // Puts the chat window back at its start so the slide-in in OnEnable begins from the same
        // place.
        m_objChatWindow.transform.localPosition = new Vector3(-1435f, 0f, 0f);
        Single<CAccountData>.Instance.RemoveChat();
    }

    private void ClearEvent()
    {
        // Drops the click handlers Awake set on the tabs and the close button.
        foreach (KeyValuePair<byte, UISprite> item in m_TabDic)
        {
            UIEventListener.Get(item.Value.gameObject).onClick = null;
        }
        UIEventListener.Get(chatButton).onClick = null;
    }

    private void ClearReference()
    {
       MessageItemList.Clear();
       MessageItemList = null;
       m_TabDic.Clear();
       m_TabDic = null;
       // Clearing Instance stops other code from reaching this window through the static after it
       // is destroyed.
       Instance = null;
    }

    private void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }
}
