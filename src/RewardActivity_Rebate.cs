/*
 * Shows the recharge rebate tab: total gems recharged, the rebate that total earns at the
 * configured ratio, and a countdown to the event's end. Send requests rebate info when the cache
 * is empty; otherwise it draws at once. The buy button switches to the pay view.
 */
using UnityEngine;

public class RewardActivity_Rebate : RewardActivityBase
{
    /// <summary>
    /// This is the key in the account's total-count map under which recharged gems are tallied.
    /// </summary>
    private const ushort RechargeGemCounter = 16;

    /// <summary>
    /// 获取单例
    /// </summary>
    public static RewardActivity_Rebate Instance;

    private UILabel m_lbCost;
    private UILabel m_lbRestore;
    private GameObject m_btnBuy;
    private UILabel m_lbRemainTime;

    //倒计时
    private CCalculagraph m_surplusTime;

    void Awake()
    {
        Instance = this;
        m_lbCost = MGUtility.GetCompt<UILabel>(this.gameObject,"lb_Cost");
        m_lbRestore = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_Restore");
        m_btnBuy = MGUtility.GetObj(this.gameObject, "btn_Buy");
        m_lbRemainTime = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_RemainTime");
        UIEventListener.Get(m_btnBuy).onClick = OnbtnBuyClick;
    }

    void OnbtnBuyClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The pay view is opened only when the home window exists.
        if (HomeWindow.Instance !=null)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Pay;
            if (PayWindow.Instance != null)
            {
                PayWindow.Instance.LoadPayView();
            }
        }
    }

    /// <summary>
    /// 发送请求
    /// </summary>
    /// <param name="type"></param>
    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (Single<RewardActivityAll>.Instance.rebateBonusDic.Count == 0)
        {
            CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_PAYBACK_INFO);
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
        //设置累计钻石购买数
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey(RechargeGemCounter))
        {
            // A missing counter is seeded with zero, so the read below finds the key and the label
            // shows 0.
            Single<CAccountData>.Instance.m_TotalCountMap[RechargeGemCounter] = 0;
        }
        uint rechargeGem = Single<CAccountData>.Instance.m_TotalCountMap[RechargeGemCounter];
        m_lbCost.text = rechargeGem.ToString();
        //设置返利比例  计算返利数   倒计时
        foreach (var pair in Single<RewardActivityAll>.Instance.rebateBonusDic)
        {
            //返回钻石数 = 充值钻石数 * 比例
            m_lbRestore.text = ((float)rechargeGem * pair.Value.fRatio).ToString();

            // The countdown is passed by ref, so SetCountdown can replace it; Update then drives
            // the remaining-time label from it.
            MGUtility.SetCountdown(pair.Value.uiStartTime, pair.Value.btLastDay, ref m_surplusTime);//配置的时间，持续天数 默认为0 本地计算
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
                m_lbRemainTime.text = m_surplusTime.FormatTimeDHMS();//配置的时间 + 倒计时的 时间
            }
        }
        else
        {
            m_lbRemainTime.text = string.Empty;
        }
    }
    void OnDestroy()
    {
        // The click handler is removed before the references are dropped.
        UIEventListener.Get(m_btnBuy).onClick = null;
        m_lbRestore = null;
        m_lbCost = null;
        m_btnBuy = null;
        m_lbRemainTime = null;
        m_surplusTime = null;
    }
}
