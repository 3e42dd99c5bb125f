/*
 * Binds one row of the friend window to a SMsgS2CFriendTip and turns its button clicks into server
 * requests. init fills in the icon, name, level, attack and online text, then uses index to pick
 * which controls show: 0 shows the online label, 1 the accept/refuse buttons and 2 the add button.
 * It also sets up the heart and hooks every click handler. Accept and add check local limits
 * first, then pass a half-second click gate that Update reopens through timeLocker. Tapping a row
 * hands this item and its data to FriendWindow.
 */
using System;
using UnityEngine;

/// <summary>
/// BlackList takes the value 1, following FriendList = 0.
/// </summary>
public enum FriendWindowState
{
    FriendList = 0,
    BlackList
}
public class FriendWindowItem : MonoBehaviour
{
    #region 成员变量
    public UISprite playerIcon;
    public UILabel playerName;
    public UILabel playerLevelLabel;            // 好友等级
    public UILabel plyaerAttackLabel;           // 好友攻击力
    public UILabel playerState;                 // 好友在线状态，0在线
  
    public UIButton addFirend;                  // 加为好友按钮（今日可加好友列表）
    public UISprite Spt_Heart;                  // 心亮着则表示已经送出，否则表示没有送出
    public UIButton btn_Heart;                  // 送心按钮
    public GameObject applyRoot;                // 按钮根节点（好友申请列表）
    public UIButton applyOK;
    public UIButton applyCancel;
	public SMsgS2CFriendTip m_character;
    /// <summary>
    /// Cast straight from Info.ucSendState in init; it is passed to FriendWindow.showFirendFunction
    /// when the row is tapped.
    /// </summary>
    public FriendSys friendSend;             // 此时当前角色的状态
    /// <summary>
    /// Cast from Info.ucHeartState; ChangeHeartState reads only this field to decide the heart's
    /// look.
    /// </summary>
    public FriendSys friendRecv;             // 好友的状态
    /// <summary>
    /// Click gate for accept and add: set false on a click and back to true by Update once
    /// timeLocker runs out.
    /// </summary>
    private bool bClickOnce;
    public CTimeLocker timeLocker;///死锁时间
    #endregion

    /// <summary>
    /// </summary>
    /// <param name="character"></param>
    /// <param name="index"></param>
    public void init( SMsgS2CFriendTip character ,int index )
    {
        // A fresh locker on every init, so a reused row does not carry an old lock; Update reads
        // this field, so init must run first.
        timeLocker = new CTimeLocker();
        bClickOnce = true;
        m_character = character;
        friendSend = (FriendSys)character.Info.ucSendState;
        friendRecv = (FriendSys)character.Info.ucHeartState;
        playerIcon.atlas = IConManager.Instance.UIAtlas;

        CHeroInfo heroInfo = Single <GameConfig>.Instance.GetHeroInfo(character.Tip.usHeroID);
		
        playerIcon.spriteName = heroInfo.PictureName ;
		playerName.text = character.Tip.PlayerName;
        plyaerAttackLabel.text = character.Tip.uiBattleValue.ToString();
        playerLevelLabel.text = "Lv." + character.Tip.ucLevel.ToString();
        // The online label exists only on the friend list (index 0); the text below is still set
        // for other rows.
        playerState.gameObject.SetActive(index == 0);
        // An offline time of zero selects the text under key 20258; any other value selects local
        // text 1300.
        if( character.Info.uiOfflineTime ==0)
            playerState.text = Language.Get("20258");
        else
            playerState.text = Single<CUIManager>.Instance.localText(1300);

        applyRoot.SetActive(index == 1);
        addFirend.gameObject.SetActive(index == 2);
        ChangeHeartState();

        UIEventListener.Get(addFirend.gameObject).onClick = onClickAddFriend;
        UIEventListener.Get(applyOK.gameObject).onClick = onClickApplyOk;
        UIEventListener.Get(applyCancel.gameObject).onClick = onClickApplyCancel;
        UIEventListener.Get(btn_Heart.gameObject).onClick = onClickHeart;
        UIEventListener.Get(this.gameObject).onClick = onClickEvent;
    }

    //处理送心状态
    void ChangeHeartState()
    {
        // Accept shows a grey heart with no collider, Recieve a coloured clickable one, and any
        // other state hides it.
        if (friendRecv == FriendSys.eHeartState_Accept)
        {
            Spt_Heart.gameObject.SetActive(true);
            ColorEffect.changeGrey(Spt_Heart, true);
            btn_Heart.GetComponent<BoxCollider>().enabled = false;
        }
        else if (friendRecv == FriendSys.eHeartState_Recieve)
        {
            Spt_Heart.gameObject.SetActive(true);
            ColorEffect.changeGrey(Spt_Heart,false);
            btn_Heart.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            Spt_Heart.gameObject.SetActive(false);
            btn_Heart.GetComponent<BoxCollider>().enabled = false;
        }
    }
    /// <summary>
    /// Checks run in order: the activity cap first, then the daily receive count; only if both pass
    /// is the accept-heart request sent.
    /// </summary>
    private void onClickHeart(GameObject go)
    {
        if (Single<CAccountData>.Instance.m_usActivityValue >= GameGlobal.ActivityMAX)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("20074"));
            }
            return;
        }
        if (isCanRecv() == false)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1302));
            }
            return;
        }
        {
            // Only the character ID is sent, and friendRecv and the heart are not changed here.
            CMsgPacket SendPacket = new CMsgPacket(eServerPrivate.MSG_BM_REQ_ACCEPT_HEART);
            SendPacket.PushU32(m_character.Info.uiCharID);
            SendPacket.SendMsgToServer(true, 10.0f, null);
        }
    }
    //判断当天是否可以领取心
    bool isCanRecv()
    {
        // True while fewer than 10 points were received: 9 allows another, 10 refuses.
        return Single<CAccountData>.Instance.m_ucRecvFriendshipPoints < 10;
    }
    private bool isFriendListFull()
    {
        // Returns true while the list holds fewer than 30 entries, so callers refuse when it
        // returns false; with 30 friends it is false.
        return Single<CAccountData>.Instance.FriendList.Count < 30;
    }
    //同意
    private void onClickApplyOk(GameObject go)
    {
        // The capacity check comes before the click gate, so a refusal does not use up the gate.
        if (!isFriendListFull())
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Single <CUIManager>.Instance.localText(1303));
            }
            return;
        }

        if (!bClickOnce)
        {
            return;
        }
        // Locks further accept and add clicks for 0.5 seconds; Update sets bClickOnce back once
        // the time is up.
        timeLocker.LockTime = 0.5f;
        bClickOnce = false;

        if (FriendWindow.Instance != null)
        {
            // Records this row and its data on FriendWindow before the request goes out, when the
            // window exists.
            FriendWindow.Instance.selectFriendItem = this;
            FriendWindow.Instance.m_character = m_character;
        }
        Single<CAccountData>.Instance.m_isInFriendList = false;
        Single<CAccountData>.Instance.bShowApplyMessage = false;
        {
            CMsgPacket SendPacket = new CMsgPacket(eServerPrivate.MSG_BM_REQ_ADD_FRIEND);
            // The account ID is pushed before the character ID; the refuse and add requests use
            // the same order.
            SendPacket.PushU32(m_character.Info.uiAccountID);
            SendPacket.PushU32(m_character.Info.uiCharID);
            SendPacket.SendMsgToServer(true, 10.0f, null);
        }
    }
    //拒绝
    private void onClickApplyCancel(GameObject go)
    {
        // Refusing has no capacity check and no click gate, so repeated taps send repeated
        // requests.
        if (FriendWindow.Instance != null)
        {
            FriendWindow.Instance.selectFriendItem = this;
            FriendWindow.Instance.m_character = m_character;
        }

        CMsgPacket SendPacket = new CMsgPacket(eServerPrivate.MSG_BM_REQ_CANCEL_FRIENDAPPLY);
        SendPacket.PushU32(m_character.Info.uiAccountID);
        SendPacket.PushU32(m_character.Info.uiCharID);
        SendPacket.SendMsgToServer(true, 10.0f, null);
    }
    //加为好友(今日可加列表)
    private void onClickAddFriend(GameObject go)
    {
        if (!isFriendListFull())
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1303));
            }
            return;
        }

        if (!bClickOnce)
        {
            return;
        }
        timeLocker.LockTime = 0.5f;
        bClickOnce = false;

        if (FriendWindow.Instance != null)
        {
            FriendWindow.Instance.selectFriendItem = this;
            FriendWindow.Instance.m_character = m_character;
        }
        {
            CMsgPacket SendPacket = new CMsgPacket(eServerPrivate.MSG_BM_REQ_APPLY_FRIEND);
            SendPacket.PushU32(m_character.Info.uiAccountID);
            SendPacket.PushU32(m_character.Info.uiCharID);
            SendPacket.SendMsgToServer(true, 10.0f, null);
        }
		
		// The name is taken from the label set in init, after the request has been sent.
		Single <GameConfig>.Instance.m_friendApply.Add(playerName.text);
    }
    private void onClickEvent(GameObject go)
    {
        // Tapping a row acts only on the friend list; FriendWindow.Instance must exist here, as it
        // is not null-checked.
        if (FriendWindow.Instance.curState ==  FriendWindow.FriendState.eFriend)
        {
            FriendWindow.Instance.selectFriendItem = this;
            FriendWindow.Instance.m_character = m_character;
            FriendWindow.Instance.showFirendFunction(friendSend);
            FriendWindow.Instance.clickSelectState();
        }
    }
    void OnDestroy()
    {
        // Clears the serialized widget references when the row is destroyed.
        Spt_Heart = null;
        btn_Heart = null;
        addFirend = null;
        applyOK = null;
        applyCancel = null;
    }
    void Update()
    {
        // Polled every frame; once the lock has run out, clicks are allowed again.
        if (timeLocker.IsTimeup == true)
        {
            bClickOnce = true;
        }
    }
}
