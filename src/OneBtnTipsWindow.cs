/*
 * Confirmation window: SetInfo fills the title and text and stores the two callbacks, and each
 * button hides the window and then runs its callback.
 */
using System;
using UnityEngine;

/// <summary>
/// 一键操作的确认提示：标题、说明，确定和取消各回调一次后关闭
/// </summary>
public class OneBtnTipsWindow : BaseWindow
{
    public static OneBtnTipsWindow Instance
    {
        get;
        private set;
    }

    public UILabel m_lbTitle;
    public UILabel m_lbContent;
    public GameObject m_btnOk;
    public GameObject m_btnCancel;

    private Action m_OnOk;
    private Action m_OnCancel;

    void Awake()
    {
        Instance = this;
        base.Awake(false);
        UIEventListener.Get(m_btnOk).onClick = OnBtnOkClick;
        UIEventListener.Get(m_btnCancel).onClick = OnBtnCancelClick;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void SetInfo(string title, string content, Action onOk, Action onCancel)
    {
        m_lbTitle.text = title;
        m_lbContent.text = content;
        // Each call replaces both callbacks; null means nothing runs for that button.
        m_OnOk = onOk;
        m_OnCancel = onCancel;
    }

    private void OnBtnOkClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Hidden before the callback runs, so a callback that shows the window again is not
        // undone.
        gameObject.SetActive(false);
        if (m_OnOk != null)
        {
            m_OnOk();
        }
    }

    private void OnBtnCancelClick(GameObject go)
    {
        // Cancel plays button sound 1, while OK plays sound 0.
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
        if (m_OnCancel != null)
        {
            m_OnCancel();
        }
    }
}
