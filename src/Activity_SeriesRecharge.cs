/*
 * Panel for a consecutive-day recharge activity. Send requests the series info from the server
 * when RewardActivityAll holds none, and otherwise builds the panel at once with SetUI. SetUI
 * walks the series entries in dictionary order, picks one entry as the current one and keeps the
 * last entry as the final reward. The button claims the current entry, and also the final one when
 * the set-bit count of the series flag already equals the entry count less one; otherwise it jumps
 * to the UI that the entry names.
 */
using UnityEngine;

public class Activity_SeriesRecharge : RewardActivityBase
{
    private UILabel m_lbEndTime;

    private UILabel m_lbDes;

    private DropInfo m_diDaily;

    private DropInfo m_diFinally;

    private UISprite m_spBtnRecharge;

    private UILabel m_lbState;

    private UILabel m_lbCount;

    private GameObject m_goAlreadyGet;

    private CLimitAchievement m_Info;

    private eTaskState m_State;

    private CLimitAchievement m_LastInfo;

    /// <summary>
    /// Background sprites whose images Awake swaps through IConManager.
    /// </summary>
    UISprite bg;
    UISprite bg1;

    private void Awake()
    {
        bg = MGUtility.GetCompt<UISprite>(gameObject, "StretchX/Texture/Sprite");
        bg1 = MGUtility.GetCompt<UISprite>(gameObject, "StretchX/Texture/Sprite/Sprite");
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_Des");
        m_lbEndTime = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_EndTime");
        m_diDaily = MGUtility.GetCompt<DropInfo>(gameObject, "StretchX/DropInfo_Daily");
        m_diFinally = MGUtility.GetCompt<DropInfo>(gameObject, "StretchX/DropInfo_Finally");
        m_spBtnRecharge = MGUtility.GetCompt<UISprite>(gameObject, "StretchX/btn_Recharge");
        m_lbCount = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_Count");
        m_goAlreadyGet = MGUtility.GetObj(gameObject, "StretchX/sp_AlreadyGet");
        IConManager.Instance.ChangeSpt("ChesButton", ref m_goAlreadyGet);

        m_diDaily.awake();
        m_diFinally.awake();
        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/btn_Recharge/lb_State");
        UIEventListener.Get(m_spBtnRecharge.gameObject).onClick = OnBtnRechargeClick;

        IConManager.Instance.ChangeSpt("mecz_gg", ref bg);
        IConManager.Instance.ChangeSpt("mecz_gg2", ref bg1);
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (Single<RewardActivityAll>.Instance.SeriesRechargeDic.Count == 0)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SERIES_RECHARGE_INFO);
            msg.SendMsgToServer(true, 10f);
        }
        else
        {
            SetUI();
        }
    }

    public void SetUI()
    {
        // Both selections are cleared so each call starts fresh; if no entry qualifies, m_Info
        // stays null and the method returns without touching the widgets.
        m_Info = null;
        uint current = 0, need = 0;
        eTaskState state = eTaskState.Close;
        m_LastInfo = null;
        // 1-based position of the entry in the dictionary walk.
        int rank = 0;
        foreach (var item in Single<RewardActivityAll>.Instance.SeriesRechargeDic)
        {
            rank++;
            // Day number of the activity, counted from midnight of the entry's start day: an entry
            // started today gives 1, and one started yesterday at any hour gives 2.
            int date = (int)((GameGlobal.Now - MGUtility.ZeroOclock(GameGlobal.ConvertDateTime(item.Value.uiStartTime))).TotalDays + 1);

            state = Single<ActivityUtility>.Instance.GetSeriesRechargeState(item.Value, ref current, ref need);
            // The first entry that qualifies wins, because every branch needs m_Info still null.
            // It qualifies if it is claimable, if its position equals today's day number and it is
            // not the last entry, or, as a fallback, if it is the second-to-last entry. With four
            // entries on day 2, the second entry is picked unless the first is claimable.
            if (state == eTaskState.CanGet && m_Info == null || (m_Info == null && rank == date && rank < Single<RewardActivityAll>.Instance.SeriesRechargeDic.Count) ||
                (rank == (Single<RewardActivityAll>.Instance.SeriesRechargeDic.Count - 1) && m_Info == null))
            {
                m_Info = item.Value;
                m_State = state;
            }
            // After the walk this holds the last entry, shown as the final reward.
            m_LastInfo = item.Value;
        }
        if (m_Info == null)
            return;
        m_diDaily.SetUI(m_Info, 1f, false, false);
        m_lbState.text = m_State == eTaskState.CanGet ? Language.Get("GET") : Language.Get("RECHARGE");
        m_lbDes.text = m_Info.strActivityInfo.Replace("\\n", "\n");
        // Progress is the number of set bits in the series flag over the entry count less one;
        // three set flags with five entries show 3/4.
        m_lbCount.text = string.Format("{0}/{1}", GameGlobal.BitOnCount(Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_SeriesRechageFlag)), Single<RewardActivityAll>.Instance.SeriesRechargeDic.Count - 1);
        m_lbEndTime.text = Single<ActivityUtility>.Instance.GetEndTime(false, m_Info.uiStartTime, m_Info.btLastDay).ToString("yyyy-MM-dd HH:mm:ss");
        m_diFinally.SetUI(m_LastInfo, 1f, false, false);
        m_spBtnRecharge.spriteName = m_State == eTaskState.CanGet ? "anniu09" : "anniu02";
        m_goAlreadyGet.SetActive(m_State == eTaskState.AlreadyGet);
        m_spBtnRecharge.gameObject.SetActive(!(m_State == eTaskState.AlreadyGet));
    }

    private void OnBtnRechargeClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (m_State == eTaskState.CanGet)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SERIES_RECHARGE_BONUS);
            msg.PushU16(m_Info.usIndex);
            msg.SendMsgToServer(true, 10f);

            // If the flag's set-bit count already equals the entry count less one, a second
            // request also claims the last entry.
            if ((ulong)GameGlobal.BitOnCount(Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_SeriesRechageFlag)) == (ulong)(Single<RewardActivityAll>.Instance.SeriesRechargeDic.Count - 1))
            {
                msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SERIES_RECHARGE_BONUS);
                msg.PushU16(m_LastInfo.usIndex);
                msg.SendMsgToServer(true, 10f);
            }
        }
        else
        {
            // Otherwise the entry's usOpenUI number is cast to a UI state and that screen is
            // opened.
            Single<TaskUtility>.Instance.GoTo(new CTaskBase(eTaskCompleteType.eCT_TaskCompleteMax, (eUIState)m_Info.usOpenUI, 0, 0, 0, 0, 0), true);
        }
    }
}
