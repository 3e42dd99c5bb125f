/*
 * Shows one chat line in the chat list. awake resolves child objects and hooks the icon click, and
 * Init, which uses those objects, fills in the name, icon and message. Init mirrors the layout
 * left or right according to isSendDataState. Types 6 and 7 skip SBParse, show no name and show
 * the announce marker instead of the normal border. Clicking the icon passes uiAccountId, uiCharID
 * and m_strName to ChatWindow; Init does not set the two IDs.
 */
using System;
using UnityEngine;

public class MessageItem : MonoBehaviour
{
    public UISprite iconSprite;

    public UILabel nameLabel;

    public UILabel messageLabel;

    private UISprite m_spBG;

    public bool isSendDataState;

    /// <summary>
    /// Largest message width; wider text is fixed to this width and grows in height instead.
    /// </summary>
    private int contentWidth = 400;

    private float cacheIconLeftPos = 45f;

    private float cacheIconRightPos = 550f;

    /// <summary>
    /// Content x offset; the layout without isSendDataState uses it negated, so 73 becomes -73.
    /// </summary>
    private float cacheContentPos = 73f;

    public int index;

    public string m_strName;

    public uint uiAccountId;

    public uint uiCharID;

    private GameObject m_goAnnounce;

    private GameObject m_goNormal;

    private int m_sendType;

    /// <summary>
    /// Init uses m_spBG, m_goAnnounce and m_goNormal from here, so this must run before Init.
    /// </summary>
    public void awake()
    {
        m_spBG = MGUtility.GetCompt<UISprite>(base.gameObject, "iconSprite/messageLabel/chatButtonbg");
        m_goAnnounce = MGUtility.GetObj(base.gameObject, "iconSprite/sp_Announce");
        m_goNormal = MGUtility.GetObj(base.gameObject, "iconSprite/iconBorderSprite");
        UIEventListener.Get(iconSprite.gameObject).onClick = new UIEventListener.VoidDelegate(OnSelectIconSpriteEvent);
    }

    public void Init(bool isSendDataStateVal, string iconSpriteName, string name, string message, int sendType)
    {
        m_strName = name;
        m_sendType = sendType;
        // Types other than 6 and 7 have message replaced by SBParse's output.
        if ((sendType != 6) && (sendType != 7))
        {
            GameMain.Instance.sb.SBParse(message, out message);
        }
        isSendDataState = isSendDataStateVal;
        // Type 2 puts the name into one of two localized templates, picked by isSendDataStateVal.
        if (sendType == 2)
        {
            if (!isSendDataStateVal)
            {
                nameLabel.text = string.Format(Single<CUIManager>.Instance.localText(0x5a0), name);
            }
            else
            {
                nameLabel.text = string.Format(Single<CUIManager>.Instance.localText(0x5a1), name);
            }
        }
        else if ((sendType == 6) || (sendType == 7))
        {
            nameLabel.text = string.Empty;
        }
        else
        {
            nameLabel.text = name;
        }
        // Exactly one of the normal border and the announce marker is active.
        m_goNormal.SetActive((sendType != 6) && (sendType != 7));
        m_goAnnounce.SetActive((sendType == 6) || (sendType == 7));
        iconSprite.atlas = IConManager.Instance.UIAtlas;
        iconSprite.spriteName = iconSpriteName;
        messageLabel.text = message;
        // Text with a natural width of 520 becomes 400 wide and ResizeHeight makes it taller.
        if (messageLabel.width > contentWidth)
        {
            messageLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            messageLabel.width = contentWidth;
        }
        // Without isSendDataState the icon sits at x 550 with the text right-aligned at -73 and
        // the background flipped; otherwise everything is mirrored to the left at 45 and 73.
        if (!isSendDataState)
        {
            iconSprite.transform.localPosition = new Vector3(cacheIconRightPos, iconSprite.transform.localPosition.y, iconSprite.transform.localPosition.z);
            messageLabel.pivot = UIWidget.Pivot.Right;
            nameLabel.pivot = UIWidget.Pivot.Right;
            messageLabel.transform.localPosition = new Vector3(-cacheContentPos, messageLabel.transform.localPosition.y, messageLabel.transform.localPosition.z);
            nameLabel.transform.localPosition = new Vector3(-cacheContentPos, nameLabel.transform.localPosition.y, nameLabel.transform.localPosition.z);
            messageLabel.pivot = UIWidget.Pivot.TopLeft;
            m_spBG.flip = UIBasicSprite.Flip.Horizontally;
        }
        else
        {
            iconSprite.transform.localPosition = new Vector3(cacheIconLeftPos, iconSprite.transform.localPosition.y, iconSprite.transform.localPosition.z);
            messageLabel.pivot = UIWidget.Pivot.Left;
            nameLabel.pivot = UIWidget.Pivot.Left;
            messageLabel.transform.localPosition = new Vector3(cacheContentPos, messageLabel.transform.localPosition.y, messageLabel.transform.localPosition.z);
            nameLabel.transform.localPosition = new Vector3(cacheContentPos, nameLabel.transform.localPosition.y, nameLabel.transform.localPosition.z);
            messageLabel.pivot = UIWidget.Pivot.TopLeft;
            m_spBG.flip = UIBasicSprite.Flip.Nothing;
        }
    }

    private void OnSelectIconSpriteEvent(GameObject obj)
    {
        // Clicks go to ChatWindow only when isSendDataState is true and the type is not 6.
        if ((m_sendType != 6) && isSendDataState)
        {
            if (ChatWindow.Instance != null)
            {
                ChatWindow.Instance.OnSelectIconSpriteEvent(uiAccountId, uiCharID, m_strName);
            }
        }
    }
}
