/*
 * Panel with a share reward and an invite reward. Send requests the share info from the server
 * when RewardActivityAll holds none, and otherwise calls SetUI. SetUI walks the stored entries:
 * the first entry fills the share half and every later entry fills the invite half, each with its
 * item icon, state and button caption. Each button either claims the reward for its entry or,
 * while the target is unmet, reports the action to the server and then calls the SDK's share or
 * invite.
 */
using UnityEngine;

public class Activity_Share : RewardActivityBase
{
    /// <summary>
    /// Public background sprites whose images Awake swaps through IConManager.
    /// </summary>
    public UISprite bg0;
    public UISprite bg1;
    public UISprite bg2;
    public UISprite bg3;
	private AwardIcon m_iconShare;

    private UISprite m_spBtnShare;

    private UILabel m_lbShareState;

    private GameObject m_goAlreadyShare;

    private AwardIcon m_iconInvite;

    private UISprite m_spBtnInvite;

    private UILabel m_lbInviteState;

    private GameObject m_goAlreadyInvite;

    private CShareInfo m_ShareInfo;

    private CShareInfo m_InviteInfo;

    private eTaskState m_ShareState;

    private eTaskState m_InviteState;

    void Awake()
    {
        m_iconShare = MGUtility.GetCompt<AwardIcon>(gameObject, "StretchX/icon_Share");
        m_spBtnShare = MGUtility.GetCompt<UISprite>(gameObject, "StretchX/btn_Share");
        m_lbShareState = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/btn_Share/lb_State");
        m_goAlreadyShare = MGUtility.GetObj(gameObject, "StretchX/sp_AlreadyShare");
        IConManager.Instance.ChangeSpt("ChesButton", ref m_goAlreadyShare);
        UIEventListener.Get(m_spBtnShare.gameObject).onClick = OnBtnShareClick;
              

        m_iconInvite = MGUtility.GetCompt<AwardIcon>(gameObject, "StretchX/icon_Invite");
        m_spBtnInvite = MGUtility.GetCompt<UISprite>(gameObject, "StretchX/btn_Invite");
        m_lbInviteState = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/btn_Invite/lb_State");
        m_goAlreadyInvite = MGUtility.GetObj(gameObject, "StretchX/sp_AlreadyInvite");
        IConManager.Instance.ChangeSpt("ChesButton", ref m_goAlreadyInvite);
        UIEventListener.Get(m_spBtnInvite.gameObject).onClick = OnBtnInviteClick;



        IConManager.Instance.ChangeSpt("yq_fx_2", ref bg0);
        IConManager.Instance.ChangeSpt("yq_fx_1", ref bg1);
        IConManager.Instance.ChangeSpt("yq_fx_3", ref bg2);
        IConManager.Instance.ChangeSpt("yq_fx_1", ref bg3);
    
    }
    
    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (Single<RewardActivityAll>.Instance.ShareInfoDic.Count == 0)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FACEBOOK_INFO);
            msg.SendMsgToServer(true, 10f);
        }
        else
        {
            SetUI();
        }

    }

    private void SetUI()
    {
        // Counts entries, not items: 1 means the share entry, and any higher value means the
        // invite entry.
        int state = 0;
        foreach (var item1 in Single<RewardActivityAll>.Instance.ShareInfoDic)
        {
            state++;
            // Each valid item of an entry rewrites that half, so with several items the last one
            // decides the icon.
            foreach (var item2 in item1.Value.GetItemMap)
            {
                CItem info = Single<GameConfig>.Instance.GetItemInfo(item2.Key);
                // Items missing from the config are skipped; an entry with no valid item leaves
                // its half and its stored info and state unchanged.
                if (info == null)
                    continue;
                eTaskState currState = Single<ActivityUtility>.Instance.GetShareState(item1.Value);
                if (state == 1)
                {
                    m_ShareInfo = item1.Value;
                    m_ShareState = currState;

                    m_iconShare.InitICon(info, false, false, item2.Value);
                    m_goAlreadyShare.SetActive(currState == eTaskState.AlreadyGet);
                    m_spBtnShare.gameObject.SetActive(!(currState == eTaskState.AlreadyGet));
                    // The caption reads share only while unmet; every other state reads as get.
                    m_lbShareState.text = currState == eTaskState.CanNotGet ? Language.Get("SHARE") : Language.Get("GET");
                }
                else
                {
                    m_InviteInfo = item1.Value;
                    m_InviteState = currState;

                    m_iconInvite.InitICon(info, false, false, item2.Value);
                    m_goAlreadyInvite.SetActive(currState == eTaskState.AlreadyGet);
                    m_spBtnInvite.gameObject.SetActive(!(currState == eTaskState.AlreadyGet));
                    m_lbInviteState.text = currState == eTaskState.CanNotGet ? Language.Get("INVITE") : Language.Get("GET");
                }
            }
        }
    }

    private void OnBtnShareClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // AlreadyGet and any other state do nothing; m_ShareInfo is only assigned in SetUI.
        switch (m_ShareState)
        {
            case eTaskState.CanGet:
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FACEBOOK_BONUS);
                msg.PushU8(m_ShareInfo.btIndex);
                msg.SendMsgToServer(true, 10f);
                break;
            case eTaskState.CanNotGet:
                // The update request goes out before the SDK share call.
                CMsgPacket msg2 = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_UPDATE_FACEBOOK);
                msg2.PushU8(m_ShareInfo.btIndex);
                msg2.SendMsgToServer(true, 10f);
                
                //分享
                GameMain.GetSDKManager().doShare();
                break;
        }
    }

    private void OnBtnInviteClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        switch (m_InviteState)
        {
            case eTaskState.CanGet:
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FACEBOOK_BONUS);
                msg.PushU8(m_InviteInfo.btIndex);
                msg.SendMsgToServer(true, 10f);
                break;
            case eTaskState.CanNotGet:
                CMsgPacket msg2 = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_UPDATE_FACEBOOK);
                msg2.PushU8(m_InviteInfo.btIndex);
                msg2.SendMsgToServer(true, 10f);
                // Same order as sharing: server notice first, then the SDK invite.
                GameMain.GetSDKManager().doInvite();
                break;
        }
    }
}
