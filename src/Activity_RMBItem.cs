/*
 * Shows one cash-gift item with its name, icon, original and current price, and a button whose
 * action depends on the state from ActivityUtility. In the close state the button starts a payment
 * through the SDK, and in canGet it sends a claim request with the bonus ID. Once the gift is
 * collected the button is hidden and a collected mark is shown instead.
 */
using UnityEngine;

public class Activity_RMBItem : MonoBehaviour 
{
    UILabel m_lbName;
    UILabel m_lbOriPrice;
    UILabel m_lbCurPrice;
    UISprite m_spBtnBuy;
    UILabel m_lbState;

    GameObject m_goAlreadyBuy;
    AwardIcon m_awardIcon;

    eGrowState m_State;
    SPay m_PayInfo;
    CRMBBonus m_Info;

    void Awake()
    {
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_lbOriPrice = MGUtility.GetCompt<UILabel>(gameObject, "lb_OriPrice");
        m_lbCurPrice = MGUtility.GetCompt<UILabel>(gameObject, "lb_CurPrice");
        m_spBtnBuy = MGUtility.GetCompt<UISprite>(gameObject, "btn_Buy");
        m_goAlreadyBuy = MGUtility.GetObj(gameObject, "sp_AlreadyBuy");
        IConManager.Instance.ChangeSpt("ygm", ref m_goAlreadyBuy);
        m_awardIcon = MGUtility.GetCompt<AwardIcon>(gameObject, "AwardIcon");
        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "btn_Buy/lb_State");

        UIEventListener.Get(m_spBtnBuy.gameObject).onClick = OnBtnClick;
    }


    void OnBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        switch (m_State)
        {
            case eGrowState.alreadyGet:
                break;
            case eGrowState.close:
                // The cast applies before the division, so this is integer division: a MoneyCost
                // of 650 gives 6.
                int cost = (int)m_PayInfo.MoneyCost / 100;
                GameMain.GetSDKManager().doPay(m_PayInfo.ID, cost);
                break;
            case eGrowState.canGet:
                CMsgPacket kMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CASHGIFT_BONUS);
                kMsg.PushU8(m_Info.btBonusID);
                kMsg.SendMsgToServer();
                break;
        }
    }

    public void SetUI(CRMBBonus info)
    {
        m_Info = info;
        CItem kItemInfo = Single<GameConfig>.Instance.GetItemInfo(info.usItemID);
        if (kItemInfo == null)
        {
            // When the item is missing from the config, nothing else is set, so the state and pay
            // info keep their previous values.
            return;
        }
        m_lbName.text = StringX.GetStringX(kItemInfo.sName);
        m_PayInfo = Single<GameConfig>.Instance.GetPayInfo(info.btCommPayLevel);
        // The context text holds the original and the current price separated by '|', for example
        // "60|30".
        string[] sPriceArray = info.strContext.Split('|');
        if (sPriceArray.Length != 2)
        {
            Debug.Log("现金礼包表格描述错误");
        }
        // The [s] tag renders the original price struck through in the label.
        m_lbOriPrice.text = string.Format("[s] {0} ", sPriceArray[0]);
        m_lbCurPrice.text = sPriceArray[1];
        m_State = Single<ActivityUtility>.Instance.GetRMBState(info);
        m_spBtnBuy.gameObject.SetActive(!(m_State == eGrowState.alreadyGet));
        // canGet uses one button sprite with the "GET" text, and the other visible states use the
        // other sprite with "BUY".
        m_spBtnBuy.spriteName = m_State == eGrowState.canGet ? "anniu11" : "anniu05";
        m_goAlreadyBuy.SetActive(m_State == eGrowState.alreadyGet);
        m_awardIcon.InitICon(kItemInfo, false, false);

        m_lbState.text = m_State == eGrowState.canGet ? Language.Get("GET") : Language.Get("BUY");
    }

}
