/*
 * One row of the limited-purchase shop: item icon, original and current price in gems, discount,
 * remaining purchases and a buy button. SetUI stores the offer and fills the labels.
 * SetBtnAndCount reads how many the account has bought from m_OperateEventDic and disables the
 * button once the limit is reached. A buy click checks the gem balance, then either shows a
 * message or sends the purchase request.
 */
using UnityEngine;

public class LimitPurchaseItem : MonoBehaviour
{
    private UILabel m_lbOriginalCost;
    private UILabel m_lbCurrentCost;
    private UILabel m_lbLimitCount;
    private UILabel m_lbDiscount;
    private UILabel m_lbState;

    private UISprite m_spBuy;
    private UISprite m_spOriginalCoinType;
    private UISprite m_spCurrentCoinType;

    private AwardIcon m_AwardIcon;

    private CLimitPurchaseBonus m_ItemInfo;

    private void Awake()
    {
        m_lbOriginalCost = MGUtility.GetCompt<UILabel>(gameObject, "lb_OriginalCost");
        m_lbCurrentCost = MGUtility.GetCompt<UILabel>(gameObject, "lb_CurrentCost");
        m_lbLimitCount = MGUtility.GetCompt<UILabel>(gameObject, "lb_LimitCount");
        m_lbDiscount = MGUtility.GetCompt<UILabel>(gameObject, "lb_Discount");
        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "btn_Buy/lb_State");

        m_spBuy = MGUtility.GetCompt<UISprite>(gameObject, "btn_Buy");
        m_spOriginalCoinType = MGUtility.GetCompt<UISprite>(gameObject, "lb_OriginalCost/sp_OriginalCoinType");
        m_spCurrentCoinType = MGUtility.GetCompt<UISprite>(gameObject, "lb_CurrentCost/sp_CurrentCoinType");
        m_AwardIcon = MGUtility.GetCompt<AwardIcon>(gameObject, "AwardIcon");
        UIEventListener.Get(m_spBuy.gameObject).onClick = OnBtnBuyClick;
    }

    private void OnBtnBuyClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(SoundTable.iButton, false, MusicTag.button);

        // Compares the gem slot of m_CoinArray with the current price; with too few gems, message
        // 20163 is shown and nothing is sent.
        if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < m_ItemInfo.uiCurrentCost)
        {
            Message(Language.Get("20163"));
            return;
        }
        SendMsg();
    }

    public void SetUI(CLimitPurchaseBonus item)
    {
        m_ItemInfo = item;

        // The original price is appended to a localized prefix, while the discount is substituted
        // into a localized format string.
        m_lbOriginalCost.text = Language.Get("20279") + item.usOriginalCost;
        m_lbCurrentCost.text = item.uiCurrentCost.ToString();
        m_lbDiscount.text = string.Format(Language.Get("20280"), item.fDiscount);

        m_spOriginalCoinType.spriteName = "gem";
        m_spCurrentCoinType.spriteName = "gem";

        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(item.usItemID);
        // With no item config the method returns before SetBtnAndCount, so the count label and
        // button keep their previous contents.
        if (itemInfo == null)
        {
            return;
        }
        m_AwardIcon.InitICon(itemInfo, false, false, item.usItemCount);
        
        SetBtnAndCount();
    }

    public void SetBtnAndCount()
    {
        // The bought count for this offer is stored at m_OperateEventDic[limit-purchase
        // type][usIndex]; no entry means nothing has been bought yet.
        bool isAlreadyBuy = Single<CAccountData>.Instance.m_OperateEventDic.ContainsKey((ushort)eRewardActivityType.eRAT_LimitPurchase) && Single<CAccountData>.Instance.m_OperateEventDic[(ushort)eRewardActivityType.eRAT_LimitPurchase].ContainsKey(m_ItemInfo.usIndex);
        // The offer is finished once the bought count has reached or passed usLimitCount.
        bool isFinish = isAlreadyBuy && !(Single<CAccountData>.Instance.m_OperateEventDic[(ushort)eRewardActivityType.eRAT_LimitPurchase][m_ItemInfo.usIndex] < m_ItemInfo.usLimitCount);

        // Shows remaining/limit with colour tags. Limit 5 with 2 bought gives [9DFF00]3[9DFF00]/5,
        // 5 bought puts [ef0000]0 in front, and no record gives [9DFF00]5[9DFF00]/5.
        m_lbLimitCount.text = string.Format("{0}[9DFF00]/{1}", 
            isAlreadyBuy ? (isFinish ? "[ef0000]" : "[9DFF00]") + (m_ItemInfo.usLimitCount - Single<CAccountData>.Instance.m_OperateEventDic[(ushort)eRewardActivityType.eRAT_LimitPurchase][m_ItemInfo.usIndex]) : "[9DFF00]" + m_ItemInfo.usLimitCount,
            m_ItemInfo.usLimitCount);

        if (isFinish)
        {
            m_lbState.text = Language.Get("20281");
            m_spBuy.spriteName = "anniu8";
            // Clearing the handler makes any further clicks do nothing.
            UIEventListener.Get(m_spBuy.gameObject).onClick = null;
        }
        else
        {
            m_lbState.text = Language.Get("BUY");
            m_spBuy.spriteName = "anniu02";
        }
    }

    private void Message(string msg)
    {
        // The UI state is switched to the message state before the popup, which is shown only if
        // the window exists.
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.PopupMessage(msg);
        }
    }

    private void SendMsg()
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TIMED_SHOP_BONUS);
        msg.PushU16(m_ItemInfo.usIndex);
        msg.SendMsgToServer();
    }

    private void OnDestroy()
    {
        UIEventListener.Get(m_spBuy.gameObject).onClick = null;

        m_lbOriginalCost = null;
        m_lbCurrentCost = null;
        m_lbLimitCount = null;
        m_lbDiscount = null;
        m_lbState = null;

        m_spBuy = null;
        m_spOriginalCoinType = null;
        m_spCurrentCoinType = null;

        m_ItemInfo = null;
    }
}
