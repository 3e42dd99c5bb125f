/*
 * Edits the guild join conditions in a popup: the minimum level through plus and minus buttons,
 * and the auto-accept toggle. SetGuildInfo loads the current values. OK writes them into the local
 * self guild info and closes; Close discards them. Both buttons destroy the popup.
 */
using UnityEngine;

/// <summary>
/// 公会加入条件：最低等级（加减按钮）和是否自动通过申请
/// </summary>
public class TemplateChangeGuildCondition : MonoBehaviour
{
    public UILabel m_lbLevel;
    public GameObject m_btnAdd;
    public GameObject m_btnSub;
    public UIToggle m_tgAutoJoin;
    public GameObject m_btnOk;
    public GameObject m_btnClose;

    /// <summary>
    /// Stays 0 until SetGuildInfo runs.
    /// </summary>
    private byte m_JoinLevelMin;

    void Awake()
    {
        UIEventListener.Get(m_btnAdd).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // The plus button stops at GameGlobal.LEVELMAX. The label is redrawn even when the
            // value does not change.
            if (m_JoinLevelMin < GameGlobal.LEVELMAX)
            {
                m_JoinLevelMin++;
            }
            m_lbLevel.text = m_JoinLevelMin.ToString();
        };
        UIEventListener.Get(m_btnSub).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // The minus button never goes below 1. A value loaded as 0 also stays at 0.
            if (m_JoinLevelMin > 1)
            {
                m_JoinLevelMin--;
            }
            m_lbLevel.text = m_JoinLevelMin.ToString();
        };
        UIEventListener.Get(m_btnOk).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // 协议里没有修改加入条件的请求，只改本地公会信息
            Single<CAccountData>.Instance.m_selfGuildInfo.ucJoinLevelMin = m_JoinLevelMin;
            // The toggle is stored as 1 or 0.
            Single<CAccountData>.Instance.m_selfGuildInfo.ucAotuJoin = (byte)(m_tgAutoJoin.value ? 1 : 0);
            Destroy(gameObject);
        };
        UIEventListener.Get(m_btnClose).onClick = (go) =>
        {
            // Closing plays button sound 1 instead of 0 and writes nothing.
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            Destroy(gameObject);
        };
    }

    public void SetGuildInfo(byte joinLevelMin, byte autoJoin)
    {
        m_JoinLevelMin = joinLevelMin;
        m_lbLevel.text = m_JoinLevelMin.ToString();
        // Any non-zero autoJoin turns the toggle on.
        m_tgAutoJoin.value = autoJoin != 0;
    }
}
