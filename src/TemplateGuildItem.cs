/*
 * Draws one guild list row and sends a join application for it. Refresh stores the CGuildInfo that
 * the apply button later reads, so Refresh must run before the button is pressed.
 */
using UnityEngine;

/// <summary>
/// 公会列表的一行：徽章、名字、等级，申请加入
/// </summary>
public class TemplateGuildItem : MonoBehaviour
{
    public UILabel m_lbName;
    public UILabel m_lbLevel;
    public UISprite m_spIcon;
    public GameObject m_btnApply;

    private CGuildInfo m_Info;

    void Awake()
    {
        UIEventListener.Get(m_btnApply).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_APPLY_GUILD);
            // The application carries only the guild ID from the last Refresh.
            msg.PushU32(m_Info.uiGuildID);
            msg.SendMsgToServer();
        };
    }

    public void Refresh(CGuildInfo info)
    {
        m_Info = info;
        m_lbName.text = info.GuildName;
        m_lbLevel.text = info.ucGuildLevel.ToString();
        m_spIcon.spriteName = info.GetEmblemName();
    }
}
