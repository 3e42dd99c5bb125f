/*
 * One slot in the recent-contacts list: initUI stores the contact's name and IDs, renames the
 * object to the character ID and hides the online marker, while selectItem toggles the highlight.
 */
using UnityEngine;

public class FriendItem : MonoBehaviour
{
    public UILabel FriendNameLable;
    public GameObject selectObj;
    public int index;
    public UISprite m_spOnlineState;
    public uint uiCharId;
    public uint usAccountId;
    public string m_strName;

    public void initUI(int index, string name,uint uiCharID,uint uiID)
    {
        m_strName = name;
        gameObject.name = uiCharID.ToString();
        this.index = index;
        FriendNameLable.text = name;
        usAccountId = uiID;
        uiCharId = uiCharID;
        m_spOnlineState.gameObject.SetActive(false);
    }

    /// <summary>
    /// 控制头像框高亮
    /// </summary>
    public void selectItem(bool flag)
    {
        selectObj.SetActive(flag);
    }

    void OnClick()
    {
        // A click hands this slot to ChatWindow, which makes it the private-chat target.
        if (ChatWindow.Instance != null)
        {
            ChatWindow.Instance.OnSelectFriendItem(this, uiCharId, usAccountId,FriendNameLable.text);
        }
    }
}
