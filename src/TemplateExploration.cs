/*
 * Lists the guild exploration dungeons open to the current guild level and starts the one picked.
 * OnEnable rebuilds the rows from the configured list each time the panel is shown.
 * ExplorationItem calls Select through Instance, which sends the start request unless today's
 * plays are used up.
 */
using UnityEngine;

/// <summary>
/// 公会探险：列出公会等级已开放的探险副本，选中一个后开始探险
/// </summary>
public class TemplateExploration : MonoBehaviour
{
    public static TemplateExploration Instance
    {
        get;
        private set;
    }

    public UIGrid m_grid;
    public GameObject m_preItem;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Old rows are destroyed from the last index down before the list is rebuilt.
        for (int i = m_grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(m_grid.transform.GetChild(i).gameObject);
        }
        // With no exploration data configured, the grid stays empty.
        if (Single<GameConfig>.Instance.m_guildExploration.m_explorationDataList == null)
        {
            return;
        }
        // A player without a guild counts as guild level 0, so only entries that need level 0 are
        // shown.
        byte guildLevel = Single<CAccountData>.Instance.m_selfGuildInfo == null ? (byte)0 : Single<CAccountData>.Instance.m_selfGuildInfo.ucGuildLevel;
        foreach (CExplorationData data in Single<GameConfig>.Instance.m_guildExploration.m_explorationDataList)
        {
            // An entry is shown when its required guild level is at most the current one. For
            // example, level 3 shows entries needing 0 to 3.
            if (data.btGuildLevel > guildLevel)
            {
                continue;
            }
            GameObject go = Instantiate(m_preItem) as GameObject;
            MGUtility.Attach(m_grid.gameObject, go);
            go.GetComponent<ExplorationItem>().InitData(data);
        }
        m_grid.Reposition();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// 次数用完的副本不能再进
    /// </summary>
    public void Select(ExplorationItem item)
    {
        // Selection is ignored without a message once the scene's play count reaches btCount.
        if (Single<CAccountData>.Instance.m_EctypeCountMap[item.m_data.usSceneID] >= item.m_data.btCount)
        {
            return;
        }
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_START_EXPLORE);
        // The request carries only the scene ID.
        msg.PushU16(item.m_data.usSceneID);
        msg.SendMsgToServer();
    }
}
