/*
 * Displays one purchasable card from an SPay record and starts its payment when the background is
 * tapped. The caller must call awake with the record. It finds the child widgets by name, attaches
 * OnClick to the background and fills the widgets through SetUI, which also stores the record that
 * OnClick later reads. The record's remaining-time value picks one of three sets of background
 * sprite, title sprite and title text. OnClick refuses the card whose remaining time is
 * uint.MaxValue once the account's event flag is finished; otherwise it derives an index from the
 * pay list and passes the purchase to the SDK manager.
 */
using System.Collections.Generic;

using UnityEngine;

public class PayCard : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// 背景图----周
    /// </summary>
    const string WEEK_BG = "cz_yk_bj1";
    /// <summary>
    /// 背景图----月
    /// </summary>
    const string MONTH_BG = "cz_yk_bj2";
    /// <summary>
    /// 背景图----永久
    /// </summary>
    const string FOREVER_BG = "cz_yk_bj3";

    /// <summary>
    /// 背景图----周
    /// </summary>
    const string WEEK_TITLE_BG = "cz_yk_bg1";
    /// <summary>
    /// 背景图----月
    /// </summary>
    const string MONTH_TITLE_BG = "cz_yk_bg2";
    /// <summary>
    /// 背景图----永久
    /// </summary>
    const string FOREVER_TITLE_BG = "cz_yk_bg3";
    /// <summary>
    /// 信息
    /// </summary>
    SPay m_ItemInfo;
    /// <summary>
    /// 背景图(按钮)
    /// </summary>
    UISprite m_spBG;
    /// <summary>
    /// 标题
    /// </summary>
    UILabel m_lbTitle;
    /// <summary>
    /// 标题背景
    /// </summary>
    UISprite m_spTitle;
    UISprite m_spIcon;
    UILabel m_lbGetDiamond;
    UILabel m_lbEveryDay;
    UILabel m_lbRemainTime;
    UILabel m_lbPrice;
    #endregion
    #region 函数
    /// <summary>
    /// Unity does not call this itself: the lower-case name and the parameter mean it is not the
    /// Awake message. Until the caller runs it, every widget field is null and no click handler is
    /// attached.
    /// </summary>
    public void awake(SPay Item)
    {
        m_spBG = MGUtility.GetCompt<UISprite>(gameObject, "sp_BG");
        m_lbTitle = MGUtility.GetCompt<UILabel>(gameObject, "lb_Title");
        m_spTitle = MGUtility.GetCompt<UISprite>(gameObject, "sp_Title");
        m_spIcon = MGUtility.GetCompt<UISprite>(gameObject, "sp_Icon");
        IConManager.Instance.ChangeSpt(" ",ref m_spIcon);
        m_lbGetDiamond = MGUtility.GetCompt<UILabel>(gameObject, "lb_GetDiamond");
        m_lbEveryDay = MGUtility.GetCompt<UILabel>(gameObject, "lb_EveryDay");
        m_lbRemainTime = MGUtility.GetCompt<UILabel>(gameObject, "lb_RemainTime");
        m_lbPrice = MGUtility.GetCompt<UILabel>(gameObject, "lb_Price");
        // The click is attached before SetUI runs, but OnClick reads m_ItemInfo, so a tap only
        // works after SetUI below has stored the record.
        UIEventListener.Get(m_spBG.gameObject).onClick = OnClick;
        SetUI(Item);
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data"></param>
    private void SetUI(SPay data)
    {
        m_ItemInfo = data;
        m_spIcon.spriteName = data.pictureID;
        m_lbGetDiamond.text = data.DiamondGet.ToString();
        m_lbPrice.text = data.title;
        // Replace turns each literal backslash-n pair in the configured text into a real line
        // break.
        m_lbEveryDay.text = StringX.GetStringX(data.text).Replace("\\n", "\n");
        // Exactly 604800 selects the WEEK_ sprites and text 20321, and exactly 2592000 selects the
        // MONTH_ set. Every other value, uint.MaxValue included, falls through to the FOREVER_
        // set.
        if (data.uiRemainTime == 604800)
        {
            m_spBG.spriteName = WEEK_BG;
            m_lbTitle.text = Language.Get("20321");
            m_spTitle.spriteName = WEEK_TITLE_BG;
        }
        else if (data.uiRemainTime == 2592000)
        {
            m_spBG.spriteName = MONTH_BG;
            m_lbTitle.text = Language.Get("20322");
            m_spTitle.spriteName = MONTH_TITLE_BG;
        }
        else
        {
            m_spBG.spriteName = FOREVER_BG;
            m_lbTitle.text = Language.Get("20323");
            m_spTitle.spriteName = FOREVER_TITLE_BG;
        }
    }
    /// <summary>
    /// 点击购买
    /// </summary>
    /// <param name="go"></param>
    private void OnClick(GameObject go)
    {
        // Only the card whose uiRemainTime equals uint.MaxValue is checked against the finished
        // event flag. Other cards always go on to payment.
        if (m_ItemInfo.uiRemainTime == uint.MaxValue && Single<CAccountData>.Instance.IsEventFinished(EventFlag.eEF_ForeverCard))
        {
            Message(Language.Get("20011"), Language.Get("20324"));
            return;
        }
        // index stays 0 when no pay-list entry shares this card's btPayLevel. Otherwise it is the
        // first matching entry's DiamondGet under integer division by 10, so 65 gives 6.
        int index = 0;
        List<SPay> PayLis = Single<GameConfig>.Instance.m_payList;
        for (int i = 0; i < PayLis.Count; i++)
        {
            if (PayLis[i].btPayLevel == m_ItemInfo.btPayLevel)
            {
                index = PayLis[i].DiamondGet / 10;
                break;
            }
        }
        GameMain.GetSDKManager().doPay(m_ItemInfo.ID, index, true);
    }
    /// <summary>
    /// 弹出消息框
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="text">文本</param>
    private void Message(string title, string text)
    {
        // The UI state is switched first. If MessageWindow.Instance is still null after that,
        // nothing is shown and no confirm handler is set.
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.Show(title, text, eMessageButtonType.eConfirmButton);
            MessageWindow.Instance.OnConfirmEvent = GameMain.Instance.OnMessageCancelEvent;
        }
    }
    #endregion
}
