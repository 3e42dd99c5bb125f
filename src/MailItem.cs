/*
 * Represents one mail row in a list: data must be assigned before InitUI reads its title, Read and
 * UnRead swap the icon, and clicks go to the open MailWindow.
 */
using UnityEngine;

public class MailItem : MonoBehaviour
{
    public UISprite mailSprite;
    public UILabel mailTitleLabel;
    public GameObject selectObj;
    public UILabel timeLabel;
    public UIDragScrollView dragScrollView;

    [HideInInspector]
    public int index;
    [HideInInspector]
    public SMsgEmail data;
    public void InitUI(uint sendTime)
    {
        mailSprite.spriteName = "mailIcon0";
        mailTitleLabel.text = StringX.GetStringX(data.strTitle);
        // The send time is converted by GameGlobal and shown with a 24-hour clock.
        timeLabel.text = GameGlobal.ConvertDateTime(sendTime).ToString("yyyy-MM-dd HH:mm:ss");
    }

    public void SelectItem(bool flag)
    {
        selectObj.SetActive(flag);
    }

    public void Read()
    {
        mailSprite.spriteName = "mailIcon1";
    }

    public void UnRead()
    {
        mailSprite.spriteName = "mailIcon0";
    }

    void OnClick()
    {
        // Clicks are ignored when no MailWindow instance exists.
        if (null != MailWindow.Instance)
        {
            MailWindow.Instance.OnSelectMailEvent(gameObject,data);
        }      
    }

    void OnDestroy()
    {
        index = 0;
    }
}
