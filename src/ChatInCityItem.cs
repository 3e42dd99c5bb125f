/*
 * Renders one city chat line: a localized channel label picked from the message source, plus text
 * that is decoded through GetStringFormEmail for announcements and notices, or shown after a
 * colored sender name for every other source.
 */
using UnityEngine;

public class ChatInCityItem : MonoBehaviour
{
    UISprite m_spType;
    UILabel m_lbType;
    UILabel m_lbText;

    void Awake()
    {
        m_spType = MGUtility.GetCompt<UISprite>(gameObject, "sp_Type");

        m_lbType = MGUtility.GetCompt<UILabel>(gameObject, "lb_Type");

        m_lbText = MGUtility.GetCompt<UILabel>(gameObject, "lb_Text");
    }

    public void SetUI(CChatInfo info)
    {
        m_lbType.text = ChatFromToString(info.ChatFrom);
        switch (info.ChatFrom)
        {
            case eChatFrom.eCF_Announce:
            case eChatFrom.eCF_Notice:
                m_lbText.text = StringX.GetStringFormEmail(info.Content);
                break;
            default:
                // Drops the first eight characters of FromName before display, so FromName must be
                // at least eight characters long or Substring throws.
                m_lbText.text = string.Format("[49FFE5]<{0}>[-]{1}", info.FromName.Substring(8, info.FromName.Length - 8), info.Content);
                break;
        }
    }

    string ChatFromToString(eChatFrom e)
    {
        switch (e)
        {
            case eChatFrom.eCF_Announce:
            case eChatFrom.eCF_Notice:
                return Language.Get("20188");
            case eChatFrom.eCF_World:
                return Language.Get("20249");
            case eChatFrom.eCF_Guild:
                return Language.Get("20250");
            case eChatFrom.eCF_horn:
                return Language.Get("20251");
            case eChatFrom.eCF_Player:
                return Language.Get("20252");
            // Sources not listed get an empty channel label.
            default:
                return string.Empty;
        }
    }
}
