/*
 * Shows the current tier of the Mammon blessing activity, where the player can buy it, wait out
 * its cooldown and claim its bonus. Send asks the server for the tier table when the shared
 * dictionary is empty, and otherwise fills the UI at once. SetUI picks the tier keyed by the
 * player's Mammon action count, derives its state and sets the widgets for that state. OnBtnClick
 * acts on the same stored state. While the state is waiting, Update ticks a countdown and, once it
 * stops, switches the panel to the claimable layout without asking the server again.
 */
using UnityEngine;

public class Activity_Mammon : RewardActivityBase 
{
    UILabel m_lbEndTime;
    UILabel m_lbCurrentDiamond;
    UILabel m_lbBenefitRate;
    UILabel m_lbCD;
    
    UILabel m_lbState;
    UISprite m_spBtnBuy;
    UILabel m_lbBenefit;

    CCalculagraph m_CD;
    eGrowState m_State;
    CMammon m_MammonInfo;

    void Awake()
    {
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
        if (Single<RewardActivityAll>.Instance.mammonBonusDic.Count == 0)
        {
            CMsgPacket kMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BLESS_INFO);
            kMsg.SendMsgToServer();
        }
        else
        {
            SetUI();
        }
    }

    public void SetUI()
    {
        // The tier key is the Mammon action count cast to byte. When no tier exists for that key
        // the method returns, and every widget keeps its previous content.
        if (!Single<RewardActivityAll>.Instance.mammonBonusDic.ContainsKey((byte)Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Mammon)))
        {
            return;
        }
        m_MammonInfo = Single<RewardActivityAll>.Instance.mammonBonusDic[(byte)Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Mammon)];
        m_State = Single<ActivityUtility>.Instance.GetMammonState(m_MammonInfo);

        m_lbEndTime.text = Single<ActivityUtility>.Instance.GetMammonEndTime(m_MammonInfo).ToString("yyyy-MM-dd HH:mm:ss");
        m_lbCurrentDiamond.text = m_MammonInfo.uiCostGem.ToString();
        m_lbBenefitRate.text = string.Format(Language.Get("MAX_RATE"), m_MammonInfo.fParam2);

        switch(m_State)
        {
            case eGrowState.canGet:
                m_lbCD.gameObject.SetActive(false);
                m_spBtnBuy.gameObject.SetActive(true);
                m_spBtnBuy.spriteName = "anniu09";
                m_lbState.text = Language.Get("GET");
                // The range shown is each factor times the gem cost, truncated to int: a cost of
                // 100 with factors 1.2 and 2.0 gives "120~200".
                m_lbBenefit.text = string.Format("{0}~{1}", (int)(m_MammonInfo.fParam1 * m_MammonInfo.uiCostGem), (int)(m_MammonInfo.fParam2 * m_MammonInfo.uiCostGem));
                break;
            case eGrowState.canNotGet:
                m_lbCD.gameObject.SetActive(true);
                m_spBtnBuy.gameObject.SetActive(false);
                m_CD = new CCalculagraph(true);
                // The countdown length is the cooldown end stored in the action-count map,
                // converted to a DateTime, minus the current time, in seconds.
                m_CD.SetTime((float)(GameGlobal.ConvertDateTime(Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_MammonCDTime)) - GameGlobal.Now).TotalSeconds);
                break;
            // close and CanBuy share the buy layout with the gem cost on the button, and only the
            // click handler tells them apart. Any state not listed here leaves the widgets
            // unchanged.
            case eGrowState.close:
            case eGrowState.CanBuy:
                m_lbCD.gameObject.SetActive(false);
                m_spBtnBuy.gameObject.SetActive(true);
                m_lbState.text = Language.Get("10321");
                m_spBtnBuy.spriteName = "anniu02";
                m_lbBenefit.text = m_MammonInfo.uiCostGem.ToString();
                break;
        }
    }

    void OnBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        switch (m_State)
        {
            case eGrowState.canGet:
                CMsgPacket kMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BLESS_BONUS);
                kMsg.PushU8(m_MammonInfo.ucIndex);
                kMsg.SendMsgToServer();
                break;
            case eGrowState.CanBuy:
                CMsgPacket kMsg1 = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BUY_BLESS);
                kMsg1.PushU8(m_MammonInfo.ucIndex);
                kMsg1.SendMsgToServer();
                break;
            // In the close state the button shows a message and sends no request.
            case eGrowState.close:
                MGUtility.Message(Language.Get("1941"));
                break;
        }
    }

    void Update()
    {
        if (m_CD == null)
        {
            return;
        }
        if (m_CD.RUN)
        {
            // The label is rewritten only on frames where the countdown's Update returns true.
            if (m_CD.Update())
            {
                m_lbCD.text = m_CD.FormatTime();
            }
        }
        else
        {
            // Clearing m_CD stops this branch from running on later frames. Setting the state to
            // canGet makes the next click send the claim request.
            m_CD = null;

            m_lbCD.gameObject.SetActive(false);
            m_spBtnBuy.gameObject.SetActive(true);
            m_lbState.text = Language.Get("GET");
            m_lbBenefit.text = string.Format("{0}~{1}", (int)(m_MammonInfo.fParam1 * m_MammonInfo.uiCostGem), (int)(m_MammonInfo.fParam2 * m_MammonInfo.uiCostGem));

            m_State = eGrowState.canGet;
        }
    }

}
