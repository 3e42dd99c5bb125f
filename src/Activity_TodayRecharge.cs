/*
 * Panel for a single daily recharge reward. Send requests the info when RewardActivityAll holds
 * none, and otherwise fills the reward display and caption. The click handler reads the state
 * again from ActivityUtility, then sends a claim when claimable or opens the screen stored in the
 * info's usOpenUI field.
 */
using UnityEngine;

public class Activity_TodayRecharge : RewardActivityBase
{
    private DropInfo m_DropInfo;

    private GameObject m_btnRecharge;

    private UILabel m_lbState;

    private void Awake()
    {
        m_DropInfo = MGUtility.GetCompt<DropInfo>(gameObject, "StretchX/DropInfo");
        m_btnRecharge = MGUtility.GetObj(gameObject, "StretchX/btn_Recharge");
        m_DropInfo.awake();

        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/btn_Recharge/lb_State");
        UIEventListener.Get(m_btnRecharge).onClick = OnBtnRechargeClick;
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (Single<RewardActivityAll>.Instance.TodayRechargeInfo == null)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TODAYRECHARGE_INFO);
            msg.SendMsgToServer(true, 10f);
        }
        else
        {
            SetUI();
        }
    }

    private void SetUI()
    {
        m_DropInfo.SetUI(Single<RewardActivityAll>.Instance.TodayRechargeInfo, 1f, false, false);
        eTaskState state = Single<ActivityUtility>.Instance.GetTodayRechargeState();
        // Only CanGet reads as get; every other state, including already claimed, reads as
        // recharge, and the button is never hidden here.
        m_lbState.text = state == eTaskState.CanGet ? Language.Get("GET") : Language.Get("RECHARGE");
    }

    private void OnBtnRechargeClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // State is read at click time rather than cached, so it follows the latest data even
        // without a fresh SetUI.
        eTaskState state = Single<ActivityUtility>.Instance.GetTodayRechargeState();
        if(state == eTaskState.CanGet)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TODAYRECHARGE_BONUS);
            msg.SendMsgToServer(true, 10f);
        }
        else
        {
            // The info's usOpenUI number is cast to a UI state to pick the screen.
            Single<TaskUtility>.Instance.GoTo(new CTaskBase(eTaskCompleteType.eCT_TaskCompleteMax, (eUIState)Single<RewardActivityAll>.Instance.TodayRechargeInfo.usOpenUI, 0, 0, 0, 0, 0), true);
        }
    }
}
