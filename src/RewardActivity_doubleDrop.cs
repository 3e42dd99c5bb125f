/*
 * Shows the double-drop event tab: its start and end dates, its description, and a live countdown.
 * Send requests the data when the cache in RewardActivityAll is empty; otherwise it calls SetUI at
 * once. Update refreshes the remaining time each frame while the countdown runs.
 */
using UnityEngine;

public class RewardActivity_doubleDrop : RewardActivityBase
{
    /// <summary>
    /// 获取单例
    /// </summary>
    public static RewardActivity_doubleDrop Instance;

    private UILabel m_lbDuringTime;
    private UILabel m_lbRemainTime;
    private UILabel m_lbDes;

    //倒计时
    private CCalculagraph m_surplusTime;

    void Awake()
    {
        Instance = this;
        m_lbDuringTime = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_DuringTime");
        m_lbRemainTime = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_RemainTime");
        m_lbDes = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_Des");
    }
    /// <summary>
    /// 发送请求
    /// </summary>
    /// <param name="type"></param>
    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (Single<RewardActivityAll>.Instance.doubleDropBonusDic.Count == 0)
        {
            CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_DOUBLEDROP_INFO);
            packet.SendMsgToServer(true, 10f, null);
        }
        else
        {
            SetUI();
        }
    }

    /// <summary>
    /// 设置界面信息
    /// </summary>
    public void SetUI()
    {
        foreach (var pair in Single<RewardActivityAll>.Instance.doubleDropBonusDic)
        {
            //设置活动开始时间
            if (pair.Value.uiStartTime != 0)
            {
                uint uiStartTime = pair.Value.uiStartTime;
                byte btLastDay = pair.Value.btLastDay;
                //设置时间
                m_surplusTime = new CCalculagraph(false);//设置为false，第一次进入，时间就会显示为0，再一次调用Update才会把时间补上。
                System.DateTime dt = GameGlobal.ConvertDateTime(uiStartTime);
                // The end is the start plus btLastDay days, and the countdown is that end minus
                // now. For example, a start 1 day ago with btLastDay 3 gives about 172800 seconds.
                float surplusTime = (float)(dt.AddDays(btLastDay) - GameGlobal.Now).TotalSeconds;
                m_surplusTime.SetTime(surplusTime);
                // A localized template is filled with the start and end dates, each formatted with
                // the same localized date pattern.
                m_lbDuringTime.text = string.Format(Language.Get("20054"), dt.ToString(Language.Get("20055")), dt.AddDays(btLastDay).ToString(Language.Get("20055")));
            }
            //设置描述
            m_lbDes.text = pair.Value.strDes;
        }
    }
    void Update()
    {
        if (m_surplusTime == null)
        {
            return;
        }
        if (m_surplusTime.RUN)
        {
            if (m_surplusTime.Update())
            {
                m_lbRemainTime.text = m_surplusTime.FormatTimeDHMS();
            }
        }
        else
        {
            // Once the countdown stops, the remaining-time label is cleared.
            m_lbRemainTime.text = string.Empty;
        }
    }
    void OnDestroy()
    {
        m_lbDuringTime = null;
        m_lbRemainTime = null;
        m_lbDes = null;
        m_surplusTime = null;
    }
}
