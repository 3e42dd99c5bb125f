/*
 * Shows one horn message as the sender name in square brackets followed by its text.
 */
using UnityEngine;
public class HornInChatItem : MonoBehaviour
{
    private UILabel m_lbText;

    void Awake()
    {
        m_lbText = MGUtility.GetCompt<UILabel>(gameObject, "lb_Text");
    }

    public void SetUI(CChatInfo info)
    {
        m_lbText.text = string.Format("[{0}]{1}", info.FromName, info.Content);
    }
}
