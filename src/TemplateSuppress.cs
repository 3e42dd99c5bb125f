/*
 * Guild suppression panel. On enable it fills the name and description from the suppress config
 * and sends the enter request to the server. Refresh, run when that reply arrives, rebuilds one
 * SuppressItem per fight open at the guild's level. Select sends the start request with the chosen
 * item's scene ID, unless that item's count is used up.
 */
using UnityEngine;

/// <summary>
/// 公会降魔：进入时向服务器要各副本今日次数，列出公会等级已开放的降魔副本，选中一个后开始降魔
/// </summary>
public class TemplateSuppress : MonoBehaviour
{
    public static TemplateSuppress Instance
    {
        get;
        private set;
    }

    public UIGrid m_grid;
    public GameObject m_preItem;
    public UILabel m_LabelName;
    public UILabel m_LabelDesc;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        CGuildSuppress suppress = Single<GameConfig>.Instance.GetGuildSuppress();
        m_LabelName.text = suppress.m_sName;
        m_LabelDesc.text = suppress.m_sDescribe;
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ENTER_SUPPRESS);
        msg.SendMsgToServer();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// 进入的回复到了：按公会等级列出副本
    /// </summary>
    public void Refresh()
    {
        // Old items are cleared first, so repeated replies do not stack duplicate entries in the
        // grid.
        for (int i = m_grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(m_grid.transform.GetChild(i).gameObject);
        }
        // A player without guild info is passed to GetCurrentFight as guild level 0.
        byte guildLevel = Single<CAccountData>.Instance.m_selfGuildInfo == null ? (byte)0 : Single<CAccountData>.Instance.m_selfGuildInfo.ucGuildLevel;
        foreach (CGuildSuppressData data in Single<GameConfig>.Instance.GetCurrentFight(guildLevel))
        {
            GameObject go = Instantiate(m_preItem) as GameObject;
            MGUtility.Attach(m_grid.gameObject, go);
            go.GetComponent<SuppressItem>().InitData(data);
        }
        m_grid.Reposition();
    }

    /// <summary>
    /// 次数用完的副本不能再进
    /// </summary>
    public void Select(SuppressItem item)
    {
        // The used count at or above the limit blocks entry. With m_btCount 3, a count of 3 shows
        // message 1660 and sends nothing.
        if (Single<CAccountData>.Instance.m_EctypeCountMap[item.m_data.m_usSceneID] >= item.m_data.m_btCount)
        {
            MGUtility.Message(Language.Get("1660"));
            return;
        }
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_START_SUPPRESS);
        msg.PushU16(item.m_data.m_usSceneID);
        msg.SendMsgToServer();
    }
}
