/*
 * Shows the bless entry that the eACT_Bless counter points at and lets the player buy it with gems
 * or claim its payout. Send asks the server for bless data when BlessDic is empty, and otherwise
 * draws at once through SetUI, which takes its state from ActivityUtility.GetBlessState. The
 * button handler sends a buy or claim request according to the cached state. Update runs the
 * cooldown countdown and switches the view to claimable locally when it ends.
 */
using UnityEngine;

public class Activity_Bless : RewardActivityBase
{
    private UILabel m_lbEndTime;
    private UILabel m_lbCurrentDiamond;
    private UILabel m_lbBenefitRate;
    private UILabel m_lbCD;
    private UILabel m_lbState;
    private UISprite m_spBtnBuy;
    private UILabel m_lbBenefit;

    private CCalculagraph m_CD;
    private eGrowState m_State;
    private CBless m_BlessInfo;

    private void Awake()
    {
        // Widgets are found by child path, so the prefab hierarchy must keep these names.
        m_lbEndTime = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_EndTime");
        m_lbCurrentDiamond = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_CurrentDiamond");
        m_lbBenefitRate = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_BenefitRate");
        m_lbCD = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_CD");
        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/btn_Buy/lb_State");
        m_spBtnBuy = MGUtility.GetCompt<UISprite>(gameObject, "StretchX/btn_Buy");
        m_lbBenefit = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/btn_Buy/lb_Benefit");
        UIEventListener.Get(m_spBtnBuy.gameObject).onClick = OnBtnClick;
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        // With an empty BlessDic, a server request is sent instead of drawing, and the UI waits
        // for a later SetUI call.
        if (Single<RewardActivityAll>.Instance.BlessDic.Count == 0)
        {
            CMsgPacket request = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TIMED_BLESS_INFO);
            request.SendMsgToServer(true, 10f, null);
        }
        else
        {
            SetUI();
        }
    }

    public void SetUI()
    {
        // Returns without changing any widget when the counter's index has no BlessDic entry.
        if (!Single<RewardActivityAll>.Instance.BlessDic.ContainsKey((byte)Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Bless)))
        {
            return;
        }
        m_BlessInfo = Single<RewardActivityAll>.Instance.BlessDic[(byte)Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Bless)];
        m_State = Single<ActivityUtility>.Instance.GetBlessState(m_BlessInfo);
        m_lbEndTime.text = Single<ActivityUtility>.Instance.GetBlessEndTime(m_BlessInfo).ToString("yyyy-MM-dd HH:mm:ss");
        m_lbCurrentDiamond.text = m_BlessInfo.uiCostGem.ToString();
        m_lbBenefitRate.text = string.Format(Language.Get("MAX_RATE"), m_BlessInfo.fParam2);

        switch (m_State)
        {
            case eGrowState.canGet:
                m_lbCD.gameObject.SetActive(false);
                m_spBtnBuy.gameObject.SetActive(true);
                m_spBtnBuy.spriteName = "anniu09";
                m_lbState.text = Language.Get("GET");
                // The payout range is the cost times fParam1 and times fParam2, truncated.
                // Example: cost 100 with 1.2 and 2.0 shows 120~200.
                m_lbBenefit.text = string.Format("{0}~{1}", (int)(m_BlessInfo.fParam1 * (float)m_BlessInfo.uiCostGem), (int)(m_BlessInfo.fParam2 * (float)m_BlessInfo.uiCostGem));
                break;
            case eGrowState.canNotGet:
                m_lbCD.gameObject.SetActive(true);
                m_spBtnBuy.gameObject.SetActive(false);
                // A new timer counts down to the cooldown time; when it ends, Update hides the
                // countdown and shows the claim button.
                m_CD = new CCalculagraph(true);
                m_CD.SetTime((float)(GameGlobal.ConvertDateTime(Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_BlessCDTime)) - GameGlobal.Now).TotalSeconds);
                break;
            // close and CanBuy both show the gem price with the buy sprite. canNotBuy and
            // alreadyGet match no case and leave the widgets as they were.
            case eGrowState.close:
            case eGrowState.CanBuy:
                m_lbCD.gameObject.SetActive(false);
                m_spBtnBuy.gameObject.SetActive(true);
                m_lbState.text = Language.Get("10321");
                m_spBtnBuy.spriteName = "anniu02";
                m_lbBenefit.text = m_BlessInfo.uiCostGem.ToString();
                break;
        }
    }

    private void OnBtnClick(GameObject go)
    {
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Acts on the state cached by SetUI or Update; states without a case do nothing.
        switch (m_State)
        {
            case eGrowState.canGet:
                CMsgPacket request = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TIMED_BLESS_BONUS);
                request.PushU8(m_BlessInfo.ucIndex);
                request.SendMsgToServer(true, 10f, null);
                break;
            case eGrowState.CanBuy:
                CMsgPacket banner = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BUY_TIMED_BLESS);
                banner.PushU8(m_BlessInfo.ucIndex);
                banner.SendMsgToServer(true, 10f, null);
                break;
            case eGrowState.close:
                MGUtility.Message(Language.Get("1941"));
                break;
        }
    }

    private void Update()
    {
        if (m_CD == null)
        {
            return;
        }
        if (m_CD.RUN)
        {
            // The countdown label is rewritten only when m_CD.Update() returns true.
            if (m_CD.Update())
            {
                m_lbCD.text = m_CD.FormatTime();
            }
        }
        else
        {
            // Switches to the claimable view without asking the server, matching the canGet branch
            // of SetUI.
            m_CD = null;
            m_lbCD.gameObject.SetActive(false);
            m_spBtnBuy.gameObject.SetActive(true);
            m_lbState.text = Language.Get("GET");
            m_lbBenefit.text = string.Format("{0}~{1}", (int)(m_BlessInfo.fParam1 * (float)m_BlessInfo.uiCostGem), (int)(m_BlessInfo.fParam2 * (float)m_BlessInfo.uiCostGem));
            m_State = eGrowState.canGet;
        }
    }
}
