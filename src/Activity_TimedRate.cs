/*
 * Panel listing time-limited rate events: Send requests their info when none is stored, and
 * otherwise SetUI joins every entry's type name into one description and shows a start-to-end time
 * range.
 */
using UnityEngine;

public class Activity_TimedRate : RewardActivityBase
{
    private UILabel m_lbEndTime;

    private UILabel m_lbDes;

    private void Awake()
    {
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_Des");
        m_lbEndTime = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_EndTime");
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if(Single<RewardActivityAll>.Instance.TimedRateDic.Count == 0)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TIMEDRATE_INFO);
            msg.SendMsgToServer(true, 10f);
        }
        else
        {
            SetUI();
        }
    }

    public void SetUI()
    {
        string strDes = string.Empty;
        foreach (var item in Single<RewardActivityAll>.Instance.TimedRateDic)
        {
            // Literal backslash-n sequences in the names become real line breaks, and each entry
            // ends with one.
            strDes = strDes + item.Value.strTypeName.Replace("\\n", "\n") + "\n";
            // Rewritten on each pass, so only the last entry's range remains: its open time to
            // open time plus keep time, as hours, minutes and seconds.
            m_lbEndTime.text = string.Format("{0}~{1}", GameGlobal.ConvertDateTime(item.Value.uiOpenTime).ToString("HH:mm:ss"), GameGlobal.ConvertDateTime(item.Value.uiOpenTime + item.Value.uiKeepTime).ToString("HH:mm:ss"));
        }
        m_lbDes.text = strDes;
    }
}
