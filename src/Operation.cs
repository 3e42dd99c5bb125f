/*
 * A pop-up of actions the player can take on one selected guild member: delete, demise, remove,
 * allot and look, plus a mask that destroys the pop-up. Set must run first: it stores the selected
 * member, reads the caller's own job title and the manager limit for the guild's level, then
 * OnShowOperationUI enables or greys the buttons by rank. Each action handler records
 * m_curOperationType and sends an edit request carrying that type. RefreshOperationSuccess later
 * applies the matching change to the shared CAccountData lists and counters and hides the pop-up.
 * The static Instance points to the most recently awakened pop-up.
 */
using UnityEngine;
using System.Collections.Generic;

public class Operation : MonoBehaviour
{
    public static Operation Instance;

    #region 数据
    /// <summary>
    /// Remembers which request was last sent, so RefreshOperationSuccess knows which local change
    /// to apply.
    /// </summary>
    OperationType m_curOperationType;
    SMsgS2CGuildMemberData m_memberData;//选中的公会成员
    CGuildInfo.eJobTitle eSelfJobTitle;//自己在公会的职位
    int ManagerMax;//最大长老人数
    #endregion
    #region 对象
    GameObject m_obj;
    GameObject m_btn_delete;
    GameObject m_btn_demise;
    GameObject m_btn_remove;
    GameObject m_btn_allot;
    GameObject m_btn_look;
    GameObject m_btn_mask;
    #endregion
    #region Unity回调

    void Awake()
    {
        Instance = this;
        Init(); 
    }

    void Start()
    {
    }

    void OnEnable()
    {

    }

    void OnDestroy()
    {
        Clear();
    }

    //刷新自己职位
    public void RefreshOperationSuccess()
    {
        // Runs after a request succeeds and keeps ucManageNum, the manager count checked in
        // onClickbtn_allot, in step with the job changes.
        switch (m_curOperationType)
        {
            case OperationType.Allot:
                Single<CAccountData>.Instance.m_selfGuildInfo.ucManageNum++;
                RefrshMemberJob(CGuildInfo.eJobTitle.eJT_Manager); 
                break;
            case OperationType.Remove:
                RefrshMemberJob(CGuildInfo.eJobTitle.eJT_Member);
                Single<CAccountData>.Instance.m_selfGuildInfo.ucManageNum -= 1;
                break;
            case OperationType.Demise:

                // This is read before RefrshMemberJob rewrites job titles in the member list, so
                // the manager count drops only when the new founder had been a manager.
                if (m_memberData.info.btJobTitle == (byte)(CGuildInfo.eJobTitle.eJT_Manager))
                {
                    Single<CAccountData>.Instance.m_selfGuildInfo.ucManageNum -= 1;
                }
                // Founder here means a handover: the caller takes the target's former title and
                // the target becomes founder.
                RefrshMemberJob(CGuildInfo.eJobTitle.eJT_Founder);
                break;
            case OperationType.Delete:
                if (m_memberData.info.btJobTitle == (byte)(CGuildInfo.eJobTitle.eJT_Manager))
                {
                    Single<CAccountData>.Instance.m_selfGuildInfo.ucManageNum -= 1;
                }
                RefreshDeleteMemeber();
                break;
            default:
                break;
        }
        // The pop-up hides after every outcome, including the default case.
        gameObject.SetActive(false);
    }
    //显示操作界面
    public void OnShowOperationUI()
    {
        gameObject.SetActive(true);
        // Members can only look; managers may also delete, but only targets whose title value is
        // below their own; founders may do everything except allot a manager or remove a plain
        // member.
        switch (eSelfJobTitle)
        {
            case CGuildInfo.eJobTitle.eJT_Member:
                SetButtonGray(m_btn_look, false);
                SetButtonGray(m_btn_allot);
                SetButtonGray(m_btn_remove); 
                SetButtonGray(m_btn_demise);
                SetButtonGray(m_btn_delete);
                break;
            case CGuildInfo.eJobTitle.eJT_Manager:
                SetButtonGray(m_btn_look, false);
                SetButtonGray(m_btn_allot);
                SetButtonGray(m_btn_remove);
                SetButtonGray(m_btn_demise);
                SetButtonGray(m_btn_delete, eSelfJobTitle <= (CGuildInfo.eJobTitle)m_memberData.info.btJobTitle);
                break;
            case CGuildInfo.eJobTitle.eJT_Founder:
                SetButtonGray(m_btn_look, false);
                SetButtonGray(m_btn_allot, m_memberData.info.btJobTitle == (byte)CGuildInfo.eJobTitle.eJT_Manager);
                SetButtonGray(m_btn_remove, m_memberData.info.btJobTitle == (byte)CGuildInfo.eJobTitle.eJT_Member);
                SetButtonGray(m_btn_demise,false);
                SetButtonGray(m_btn_delete, false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// With isHide true the collider is turned off, so clicks are ignored, and the sprite is
    /// greyed; with false both are restored.
    /// </summary>
    void SetButtonGray(GameObject obj,bool isHide=true)
    {
        BoxCollider bc = obj.GetComponent<BoxCollider>();
        UISprite sp = obj.GetComponent<UISprite>();
        bc.enabled = !isHide;
        ColorEffect.changeGrey(sp, isHide);//变灰
    }

    //刷新删除成员
    void RefreshDeleteMemeber()
    {
        // Removes the first entry with the target's character ID from both the tips list and
        // MemberList, then refreshes both guild views; if no entry matches, only the refresh
        // happens.
        for (int i = 0; i < Single<CAccountData>.Instance.m_GuildMemberTipsList.Count; i++)
        {
            if (m_memberData.info.uiCharID == Single<CAccountData>.Instance.m_GuildMemberTipsList[i].info.uiCharID)
            {
                Single<CAccountData>.Instance.m_GuildMemberTipsList.RemoveAt(i);
                Single<CAccountData>.Instance.m_selfGuildInfo.MemberList.Remove(m_memberData.info.uiCharID);
                break;
            }
        }
        UI_GuildWindow.Instance.UpdateGuild();
        UI_GuildWindow.Instance.UpdateMyGuild();
    }
    //刷新成员职位UI
    void RefrshMemberJob(CGuildInfo.eJobTitle eJobTitle)
    {
        // Example: a founder hands over to a manager; the caller's own data and list entry become
        // manager, then the loop below sets the target to founder.
        if (eJobTitle == CGuildInfo.eJobTitle.eJT_Founder)
        {
            Single<CAccountData>.Instance.m_selfMemberData.info.btJobTitle = m_memberData.info.btJobTitle;
            //更新公会基本信息
            UI_GuildWindow.Instance.UpdateGuild();

            for (int i = 0; i < Single<CAccountData>.Instance.m_GuildMemberTipsList.Count; i++)
            {
                if (Single<CAccountData>.Instance.m_selfMemberData.info.uiCharID == Single<CAccountData>.Instance.m_GuildMemberTipsList[i].info.uiCharID)
                {
                    Single<CAccountData>.Instance.m_GuildMemberTipsList[i].info.btJobTitle = m_memberData.info.btJobTitle;
                    break;
                }
            }
        }

        // Updates only the first list entry matching the target's character ID; nothing changes if
        // the target is not in the list.
        for (int i = 0; i < Single<CAccountData>.Instance.m_GuildMemberTipsList.Count; i++)
        {
            if (m_memberData.info.uiCharID == Single<CAccountData>.Instance.m_GuildMemberTipsList[i].info.uiCharID)
            {
                Single<CAccountData>.Instance.m_GuildMemberTipsList[i].info.btJobTitle = (byte)eJobTitle;
                break;
            }
        }
        UI_GuildWindow.Instance.UpdateMyGuild();
    }
    #endregion
    #region 事件回调
    //删除
    void onClickbtn_delete(GameObject go)
    {
        // Deleting is refused while the guild has declared an attack or a defense; the message is
        // shown and no request goes out.
        if (Single<CAccountData>.Instance.m_selfGuildInfo.IsDeclareAtk() || Single<CAccountData>.Instance.m_selfGuildInfo.IsDeclareDef())
        {
            MGUtility.Message(Language.Get(10885));
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        m_curOperationType = OperationType.Delete;
        SMsgC2SEditGuildMember sMsgC2SEditGuildMember = new SMsgC2SEditGuildMember();
        sMsgC2SEditGuildMember.uiMemberCharID = m_memberData.info.uiCharID;
        sMsgC2SEditGuildMember.SerializeSend((int)OperationType.Delete);
    }
    //禅让
    void onClickbtn_demise(GameObject go)
    {
        // A handover is sent only when the target's offline time is zero; otherwise a message is
        // shown instead.
        if (m_memberData.info.uiOfflineTime!=0)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("10825"));
            }
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        m_curOperationType = OperationType.Demise;
        SMsgC2SEditGuildMember sMsgC2SEditGuildMember = new SMsgC2SEditGuildMember();
        sMsgC2SEditGuildMember.uiMemberCharID = m_memberData.info.uiCharID;
        sMsgC2SEditGuildMember.SerializeSend((int)OperationType.Demise);
    }
    //罢免
    void onClickbtn_remove(GameObject go)
    {
        // The type is recorded even when the check below stops the request.
        m_curOperationType = OperationType.Remove;
        // Targets at member rank or lower have no post to lose.
        if (m_memberData.info.btJobTitle <= (byte)CGuildInfo.eJobTitle.eJT_Member)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText((ushort)2181));
            }
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        SMsgC2SEditGuildMember sMsgC2SEditGuildMember = new SMsgC2SEditGuildMember();
        sMsgC2SEditGuildMember.uiMemberCharID = m_memberData.info.uiCharID;
        sMsgC2SEditGuildMember.SerializeSend((int)OperationType.Remove);
    }
    //授职
    void onClickbtn_allot(GameObject go)
    {
        m_curOperationType = OperationType.Allot;
        // Allot to an existing manager is refused; for member-rank targets the manager count must
        // be below ManagerMax. For example, with ManagerMax 3 and ucManageNum 3, the limit
        // message, formatted with 3, is shown.
        if (m_memberData.info.btJobTitle == (byte)CGuildInfo.eJobTitle.eJT_Manager)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText((ushort)2182));
            }
            return;
        }
        if (m_memberData.info.btJobTitle <= (byte)CGuildInfo.eJobTitle.eJT_Member)
        {
            if (Single<CAccountData>.Instance.m_selfGuildInfo.ucManageNum >= ManagerMax)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.PopupMessage(string.Format(Single<CUIManager>.Instance.localText((ushort)2180),ManagerMax));
                }
                return;
            }
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        SMsgC2SEditGuildMember sMsgC2SEditGuildMember = new SMsgC2SEditGuildMember();
        sMsgC2SEditGuildMember.uiMemberCharID = m_memberData.info.uiCharID;
        sMsgC2SEditGuildMember.SerializeSend((int)OperationType.Allot);

    }
    void onClickbtn_look(GameObject go)
    {
        // Hides the pop-up before asking the server for the member's role data, sending the
        // character ID as a 32-bit value.
        m_curOperationType = OperationType.Look;
        gameObject.SetActive(false);
        CMsgPacket cMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CHECK_ROLEDATA);
        cMsgPacket.PushU32(m_memberData.info.uiCharID);
        cMsgPacket.SendMsgToServer(true, 10f, null);
    }
        void onClickbtn_Mask(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        // The mask destroys the pop-up rather than hiding it, so OnDestroy unhooks all button
        // listeners.
        Destroy(gameObject);
    }
    #endregion
    #region 公共方法
    //设置成员数据
    internal void Set(SMsgS2CGuildMemberData memberData)
    {
        // Any missing input or missing guild-level config entry logs an error and returns before
        // any state changes, leaving the pop-up as it was.
        if(memberData==null)
        {
            Debug.LogError("memberData is none");
            return;
        }

        if (Single<CAccountData>.Instance.m_selfMemberData==null)
        {
            Debug.LogError("selfMemberData is none");
            return;
        }

        if (Single<CAccountData>.Instance.m_selfGuildInfo == null)
        {
            Debug.LogError("selfGuildInfo is none");
            return;
        }
        if (!Single<GameConfig>.Instance.m_guildData.m_guildDataDic.ContainsKey(Single<CAccountData>.Instance.m_selfGuildInfo.ucGuildLevel))
        {
            Debug.LogError("selfGuildInfo is none");
            return;
        }
        // The manager limit comes from the config entry for the guild's current level.
        ManagerMax = Single<GameConfig>.Instance.m_guildData.m_guildDataDic[Single<CAccountData>.Instance.m_selfGuildInfo.ucGuildLevel].m_usOfficerNum;
        m_memberData = memberData;
        eSelfJobTitle = (CGuildInfo.eJobTitle)Single<CAccountData>.Instance.m_selfMemberData.info.btJobTitle;
        OnShowOperationUI();
    }
    #endregion
    #region init_Clear
    /// <summary>
    /// Looks up each button under the Stretch hierarchy and routes its click to the matching
    /// handler; this runs in Awake, before Set supplies a member.
    /// </summary>
    void Init()
    {
        m_obj = gameObject;
        m_btn_delete = MGUtility.GetObj(m_obj, "Stretch/function/btn_delete");
        m_btn_demise = MGUtility.GetObj(m_obj, "Stretch/function/btn_demise");
        m_btn_remove = MGUtility.GetObj(m_obj, "Stretch/function/btn_remove");
        m_btn_allot = MGUtility.GetObj(m_obj, "Stretch/function/btn_allot");
        m_btn_look = MGUtility.GetObj(m_obj, "Stretch/function/btn_look");
        m_btn_mask = MGUtility.GetObj(m_obj, "Stretch/_Mask");
        UIEventListener.Get(m_btn_delete).onClick = onClickbtn_delete;
        UIEventListener.Get(m_btn_demise).onClick = onClickbtn_demise;
        UIEventListener.Get(m_btn_remove).onClick = onClickbtn_remove;
        UIEventListener.Get(m_btn_allot).onClick = onClickbtn_allot;
        UIEventListener.Get(m_btn_look).onClick = onClickbtn_look;
        UIEventListener.Get(m_btn_mask).onClick = onClickbtn_Mask;
    }

    /// <summary>
    /// Removes the listeners and drops the button references; it is called only from OnDestroy.
    /// </summary>
    void Clear()
    {
        UIEventListener.Remove(m_btn_delete);
        m_btn_delete = null;
        UIEventListener.Remove(m_btn_demise);
        m_btn_demise = null;
        UIEventListener.Remove(m_btn_remove);
        m_btn_remove = null;
        UIEventListener.Remove(m_btn_allot);
        m_btn_allot = null;
        UIEventListener.Remove(m_btn_look);
        m_btn_look = null;
        UIEventListener.Remove(m_btn_mask);
        m_btn_mask = null;
    }
    #endregion
}
