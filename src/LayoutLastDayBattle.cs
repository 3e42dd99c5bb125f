/*
 * Drives the last-day boss challenge window. It shows the boss name, score and introduction,
 * counts remaining challenges against the VIP allowance, and manages four team slots: the first
 * holds the player and the rest take invited friends. Invites arrive through SetAddFriendInfo and
 * removals through RemoveFriendDic, and both keep m_dicInviteFriends matched to the slots. Awake
 * resolves the widgets and loads the boss data before OnEnable builds the slots, and the close
 * button tears the slots down again. Starting the challenge sends the scene id and the invite
 * dictionary in one request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LayoutLastDayBattle : BaseWindow {
    #region Property
    /// <summary>
    /// Set in Awake; the slot and invite templates use it to reach this window.
    /// </summary>
    public static LayoutLastDayBattle Instance;

    /// <summary>
    /// Total team slots, including the player's own fixed slot.
    /// </summary>
    private const int CHALLENGE_NUM = 4;

    private GameObject m_objCloseBtn;
    private GameObject m_objResertBtn;
    private GameObject m_objChallengeBtn;
    private GameObject m_objShop;
    private GameObject m_objAlreadyKill;
    private UIGrid m_gridFriendList;

    private UILabel m_labScoreNum;
    private UILabel m_labTitleName;
    private UILabel m_labIntrodution;
    private UILabel m_labChallegeCount;

    public LastDayBossData m_curBossData;
    int m_nCompleteCount;

    List<GameObject> m_listFriendObj = new List<GameObject>();     //列表存储对应的好友控件;
    /// <summary>
    /// Keys are friend character ids and values are their account ids, as filled in
    /// SetAddFriendInfo; the pairs are copied as-is into the start request.
    /// </summary>
    public Dictionary<uint, uint> m_dicInviteFriends = new Dictionary<uint, uint>();       //存储邀请好友的的ID uint 账号ID  uint 玩家角色ID;
    public AddFriendData _addData = new AddFriendData();  //好友的基本数据

    GameObject m_obj;
    const string ADD_FRIEND_ITEM_PATH = "UI/Template/TemplateAddFriend";
    #endregion Property

    #region Mono
    void Awake() {
        m_obj = gameObject;
        base.Awake(false);
        Instance = this;
        m_objCloseBtn = MGUtility.GetObj(m_obj, "MainWidget/BackBtn");
        m_objResertBtn = MGUtility.GetObj(m_obj, "MainWidget/ResetBtn");
        IConManager.Instance.ChangeSpt("return", ref m_objCloseBtn);
        m_objChallengeBtn = MGUtility.GetObj(m_obj, "MainWidget/FriendWidget/ChallengeBtn");
        m_objShop = MGUtility.GetObj(m_obj, "MainWidget/Shop");
        m_objAlreadyKill = MGUtility.GetObj(m_obj, "MainWidget/AlreadyKill");
        m_labScoreNum = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/FriendWidget/ScoreBg/ScoreNum");
        m_labTitleName = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/Title/TitleBg/TitleBg/Label");
        m_labIntrodution = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/FriendWidget/IntrodutionLab");

        m_gridFriendList = MGUtility.GetCompt<UIGrid>(m_obj, "FriendScrollView/Widget/Grid");
        m_labChallegeCount = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/FriendWidget/VipCount");
        GameObject elementRoot = MGUtility.GetObj(m_obj, "MainWidget/elementRoot");

        UIEventListener.Get(m_objResertBtn).onClick = OnClickResertCount;
        UIEventListener.Get(m_objChallengeBtn).onClick = obj => {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            OnStartGameButtonEvent(null);
        };
        // Closing destroys the slot objects and clears the invites, so the next OnEnable builds
        // four fresh slots and no stale friend is sent.
        UIEventListener.Get(m_objCloseBtn).onClick = (GameObject obj) => {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            gameObject.SetActive(false);
            if (HomeWindow.Instance != null) {
                HomeWindow.Instance.RecoverMaskUI(true);
            }

            for (int i = 0; i < m_listFriendObj.Count; ++ i) {
                GameObject.Destroy(m_listFriendObj[i]);
            }
            m_listFriendObj.Clear();
            m_dicInviteFriends.Clear();
        };

        // Switches the UI state to the store and loads the courage shop when the store window
        // exists.
        UIEventListener.Get(m_objShop).onClick = (GameObject obj) => {
            LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Store;
            if(StoreWindow.Instance != null) 
            	StoreWindow.Instance.loadItemData(CAccountData.eCoinType.eCT_CourageShop, eBuyCountType.eBCT_CourageShopRefresh, eShopType.eST_CourageShop);
        };

        Init();
    }

    void Init() {
        m_labTitleName.text = Single<GameConfig>.Instance.m_lastDayBattleData.strName;
        // Boss data is read from a fixed key in the config dictionary, and the dictionary indexer
        // throws if that key is absent.
        LastDayBossData bossData = Single<GameConfig>.Instance.m_lastDayBattleData.dicLastDayBossData[12801];
        m_curBossData = bossData;
        m_labScoreNum.text = bossData.uiScore.ToString();
        m_labIntrodution.text = bossData.strIntrodution;
        showCount();
        UISprite sprite = m_objChallengeBtn.GetComponent<UISprite>();
        BoxCollider collider = m_objChallengeBtn.GetComponent<BoxCollider>();
        // The button is greyed and its collider disabled once completed runs reach the allowance
        // for the player's VIP level. The VIP level must be a key of m_dicVipCount.
        ColorEffect.changeGrey(sprite, m_nCompleteCount >= m_curBossData.m_dicVipCount[Single<CAccountData>.Instance.m_ucVIPLevel]);
        collider.enabled = m_nCompleteCount >= m_curBossData.m_dicVipCount[Single<CAccountData>.Instance.m_ucVIPLevel] ? false : true;
    }

    /// <summary>
    /// Completed runs come from the per-scene counter, or 0 if the scene has none. The label shows
    /// remaining over allowed, so an allowance of 5 with 2 completed gives 3/5. The bracketed
    /// prefix is an NGUI color tag.
    /// </summary>
    void showCount() {
        if (Single<CAccountData>.Instance.m_EctypeCountMap.ContainsKey(m_curBossData.uiSceneId)) {
            m_nCompleteCount = Single<CAccountData>.Instance.m_EctypeCountMap[m_curBossData.uiSceneId];
        }
        else {
            m_nCompleteCount = 0;
        }
        int value = m_curBossData.m_dicVipCount[Single<CAccountData>.Instance.m_ucVIPLevel] - m_nCompleteCount;
        m_labChallegeCount.text = string.Format("[83F400]{0}/{1}", value, m_curBossData.m_dicVipCount[Single<CAccountData>.Instance.m_ucVIPLevel]);
    }
    void OnEnable() {
        // Runs after Awake on first activation and again on every re-activation, adding
        // CHALLENGE_NUM slots each time.
        OnRefreshFriend();
    } 

    void OnClickResertCount(GameObject obj) {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The reset button opens the top-up window to buy more runs of this boss's scene.
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;

        if(TopupWindow.Instance != null) {
            TopupWindow.Instance.show(eBuyCountType.eBCT_Armageddon, m_curBossData.uiSceneId);
        }
    }
    public override void OnStartGameButtonEvent(GameObject obj) {
        // Stores the boss monster id on the UI manager before sending. The start request then
        // carries the scene id and every invited friend's character-to-account pair.
        Single<CUIManager>.Instance.m_uiBossMonsterId = m_curBossData.uiMosterId;
        SMsgC2SStartArmageddon send = new SMsgC2SStartArmageddon();
        send.usSceneID = m_curBossData.uiSceneId;

        //填充需要的好友信息
        foreach (KeyValuePair<uint, uint> pair in m_dicInviteFriends) 
        {
            send.FriendDic.Add(pair.Key, pair.Value);
        }
        send.SerializeSend(12);
    }
    #endregion Mono

    #region Private
    void OnRefreshFriend() {
        // Slot 0 gets the player's own name, combat value, level and role. SetSelfInfo hides its
        // close button so it cannot be removed, and its non-null m_addData keeps SetAddFriendInfo
        // from reusing it.
        for (int i = 0; i < CHALLENGE_NUM; ++ i) 
        {
            GameObject addFriendObj = GameObject.Instantiate(Resources.Load(ADD_FRIEND_ITEM_PATH)) as GameObject;
            MGUtility.Attach(m_gridFriendList.gameObject, addFriendObj);
            TemplateAddFriend addFriend = addFriendObj.GetComponent<TemplateAddFriend>();
            m_listFriendObj.Add(addFriendObj);
            if(i == 0)    //第一个添加的是我自己的信息  固定格子
            {
                //添加自己的ICON至第一个格子;
                AddFriendData data = new AddFriendData();
                data.strName = Single<CAccountData>.Instance.resetName(Single<CAccountData>.Instance.m_EquipArray, Single<CAccountData>.Instance.m_stNickName, false);
                data.uiBattleNum = Single<CAccountData>.Instance.GetCombatValue();
                data.uiLv = Single<CAccountData>.Instance.m_ucLevel;
                data.usHeroID = Single<CAccountData>.Instance.m_usRoleID;
                addFriend.SetSelfInfo(data);
            }
        }

        // The grid lays out the new slots on its next update.
        m_gridFriendList.repositionNow = true;
    }

    public void SetAddFriendInfo(SMsgS2CFriendTip friendInfo) {
        // A friend already invited is ignored. Otherwise the slots are walked in order: a slot
        // already holding this character stops the search, and the first empty slot (m_addData
        // null) takes the friend. If all slots are filled, nothing is added.
        if (m_dicInviteFriends.ContainsKey(friendInfo.Tip.uiCharID))
            return;
        for(int i = 0; i < m_listFriendObj.Count; ++i) 
        {
            TemplateAddFriend template = m_listFriendObj[i].GetComponent<TemplateAddFriend>();
            if (template.m_addData != null) 
            {
                if (template.m_addData.m_uiCharID == friendInfo.Tip.uiCharID)
                    break;
            }
            else 
            {
                AddFriendData data = new AddFriendData();
                data.usHeroID = friendInfo.Tip.usHeroID;
                data.uiLv = friendInfo.Tip.ucLevel;
                data.uiBattleNum = friendInfo.Tip.uiBattleValue;
                data.strName = friendInfo.Tip.PlayerName;
                data.m_uiCharID = friendInfo.Tip.uiCharID;
                data.m_uiAccountID = friendInfo.Info.uiAccountID;
                template.SetAddFriendInfo(data);
                _addData = data;
                // The dictionary entry is added only together with a filled slot, so the two stay
                // matched. The ContainsKey check at the top keeps Add from throwing on a duplicate
                // key.
                m_dicInviteFriends.Add(data.m_uiCharID, data.m_uiAccountID);
                break;
            }
        }
    }

    /// <summary>
    /// Called when a slot's close button clears it. Null data, as from an already-empty slot, is
    /// ignored.
    /// </summary>
    public void RemoveFriendDic(AddFriendData addData) {
        if (addData == null)
            return;

        m_dicInviteFriends.Remove(addData.m_uiCharID);
    }

    /// <summary>
    /// Re-reads completed runs after extra runs are bought, then hides the already-killed marker
    /// and the reset button. The challenge button is enabled only while completed runs are below
    /// the allowance: with an allowance of 3, 3 completed keeps it disabled and 2 enables it.
    /// </summary>
    public void UpdataBuyLastDayCount() {
        if (Single<CAccountData>.Instance.m_EctypeCountMap.ContainsKey(m_curBossData.uiSceneId)) {
            m_nCompleteCount = Single<CAccountData>.Instance.m_EctypeCountMap[m_curBossData.uiSceneId];
        }
        else {
            m_nCompleteCount =  0;
        }
        m_objAlreadyKill.SetActive(false);
        m_objResertBtn.SetActive(false);
        int allowed = m_curBossData.m_dicVipCount[Single<CAccountData>.Instance.m_ucVIPLevel];
        ColorEffect.changeGrey(m_objChallengeBtn.GetComponent<UISprite>(), m_nCompleteCount >= allowed);
        m_objChallengeBtn.GetComponent<BoxCollider>().enabled = m_nCompleteCount < allowed;
    }
    /// <summary>
    /// Refreshes the remaining-runs label after the base count refresh.
    /// </summary>
    public override void RefreshCount() {
        base.RefreshCount();
        showCount();
    }
    #endregion Private
}
