/*
 * Runs the chat input bar: Awake finds the child widgets and wires the send button, and SetUI then
 * sets the bar up for one chat type. A send click checks the text and, for horn chat, the horn
 * item count, then parses the text, sends it through CChatManager and starts a cooldown timer.
 * Update counts that timer down on the button label and clears m_bInCD when it stops, so m_bInCD
 * and m_surplusTime are the state the click handler and Update share.
 */
using System;
using UnityEngine;

public class InputItem : MonoBehaviour
{
    private UIInput m_input;

    private GameObject m_btnSend;

    /// <summary>
    /// Cooldown timer started after each send; Update reads its RUN flag to decide when the
    /// cooldown is over.
    /// </summary>
    private CCalculagraph m_surplusTime = new CCalculagraph(true);

    private UILabel m_lbCD;

    private UILabel m_lbHornNum;

    private GameObject m_goHorn;

    private eChatFrom m_type;

    /// <summary>
    /// Set by a send and cleared only by Update; while it is true, clicks do nothing beyond the
    /// button sound.
    /// </summary>
    private bool m_bInCD;

    private static MessageWindow.OnOkButton ob;

    /// <summary>
    /// Widgets are found by path relative to this object, and SetUI and OnBtnClick use them, so
    /// this has to run before either.
    /// </summary>
    private void Awake()
    {
        m_btnSend = MGUtility.GetObj(base.gameObject, "btn_Send");
        m_lbCD = MGUtility.GetCompt<UILabel>(base.gameObject, "btn_Send/lb_CD");
        m_input = MGUtility.GetCompt<UIInput>(base.gameObject, "UIInput");
        m_lbHornNum = MGUtility.GetCompt<UILabel>(base.gameObject, "sp_Horn/lb_HornNum");
        m_goHorn = MGUtility.GetObj(base.gameObject, "sp_Horn");
        UIEventListener.Get(m_btnSend).onClick = new UIEventListener.VoidDelegate(OnBtnClick);
    }

    /// <summary>
    /// Only the announce and horn types change the layout; other types just store the type that
    /// OnBtnClick sends with.
    /// </summary>
    public void SetUI(eChatFrom type)
    {
        m_type = type;
        switch (type)
        {
            case eChatFrom.eCF_Announce:
            {
                // For announce, the input, its collider and the send button are all disabled, so
                // nothing can be typed or sent.
                m_input.enabled = false;
                m_input.label.text = Language.Get("20056");
                ((Collider)m_input.transform.GetComponent<BoxCollider>()).enabled = false;
                m_btnSend.SetActive(false);
                break;
            }
            case eChatFrom.eCF_horn:
            {
                m_input.label.text = Language.Get("20057");
                // Horn layout moves the send button and shows the horn count widget.
                m_btnSend.transform.localPosition = new Vector3(577f, -286f, 0f);
                m_goHorn.SetActive(true);
                SetHornNum();
                break;
            }
        }
    }

    public void SetHornNum()
    {
        // Puts the account's horn item count into a localized template.
        m_lbHornNum.text = string.Format(Language.Get("20058"), Single<CAccountData>.Instance.GetItemCount(GameGlobal.HornItemID));
    }

    private void OnBtnClick(GameObject go)
    {
        string str;
        // The sound plays even when the click is then ignored because of the cooldown.
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (!m_bInCD)
        {
            // Empty text shows a popup and clears the input, with no send and no cooldown.
            if (m_input.value == string.Empty)
            {
                Message(Single<CUIManager>.Instance.localText(0x474));
            }
            else if ((m_type == eChatFrom.eCF_horn) && (Single<CAccountData>.Instance.GetItemCount(GameGlobal.HornItemID) == 0))
            {
                // Horn chat with zero horn items sends nothing; the popup's callback switches the
                // UI to the gold shop and loads its items.
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.useGem(delegate ()
                    {
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_Store;
                        if (StoreWindow.Instance != null)
                        {
                            StoreWindow.Instance.loadItemData(CAccountData.eCoinType.eCT_Gold, eBuyCountType.eBCT_GoldShopRefresh, eShopType.eST_GoldShop);
                        }
                    }, Language.Get("20059"));
                }
            }
            else
            {
                // SBParse writes the text to send into str; the raw input is not sent.
                GameMain.Instance.sb.SBParse(m_input.value, out str);
                string str2 = null;
                // In a city the text gets a color markup prefix.
                if (CityDataManage.Instance.IsCity)
                {
                    str2 = "[780c00]" + str;
                }
                else
                {
                    str2 = str;
                }
                // For eCF_Player the recipient IDs come from ChatWindow; other types pass the own
                // account ID and a char ID of 0.
                Single<CChatManager>.Instance.SendChatInfo(str2, m_type, (m_type == eChatFrom.eCF_Player) ? ChatWindow.Instance.uiAccountID : Single<CAccountData>.Instance.m_uiAccountID, (m_type == eChatFrom.eCF_Player) ? ChatWindow.Instance.uiCharID : 0);
                m_input.value = null;
                // Cooldown length comes from config per chat type, keyed by the enum value as a
                // byte.
                m_surplusTime.SetTime(Single<GameConfig>.Instance.GetChatCD((byte)m_type));
                m_bInCD = true;
            }
        }
    }

    /// <summary>
    /// Shows a popup message and clears the input.
    /// </summary>
    private void Message(string str)
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.PopupMessage(str);
        }
        m_input.value = null;
    }

    /// <summary>
    /// While the timer runs, the label is refreshed whenever Update reports a tick; on every frame
    /// the timer is stopped, the label is reset and m_bInCD is cleared.
    /// </summary>
    private void Update()
    {
        if (m_surplusTime != null)
        {
            if (m_surplusTime.RUN)
            {
                if (m_surplusTime.Update())
                {
                    m_lbCD.text = m_surplusTime.FormatTimeSecond();
                }
            }
            else
            {
                m_lbCD.text = Language.Get("20062");
                m_bInCD = false;
            }
        }
    }
}
