/*
 * Compose popup. InitUI looks up the first compose result of an item and shows it. It also shows
 * up to m_IconMaterialArray.Length of that result's materials, each with its owned and needed
 * counts, and then opens the panel. The compose button sends a compose request for that result and
 * closes the panel. If the result item is not found, the panel is not activated.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具合成面板：合成结果、所需材料（拥有/需要），确定发送合成请求
/// </summary>
public class CompoundSubWindow : MonoBehaviour
{
    public AwardIcon m_IconResult;
    public UILabel m_lbResultName;
    public AwardIcon[] m_IconMaterialArray;
    public GameObject m_btnCompound;
    public GameObject m_btnClose;

    private CItem m_ResultItem;

    void Awake()
    {
        UIEventListener.Get(m_btnCompound).onClick = OnBtnCompoundClick;
        UIEventListener.Get(m_btnClose).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            gameObject.SetActive(false);
        };
    }

    /// <summary>
    /// item 的第一个合成结果作为合成目标，SelectEquipWindow 已检查材料足够
    /// </summary>
    public void InitUI(CItem item)
    {
        // Assumes sComposeResult has at least one entry; only index 0 is used.
        m_ResultItem = Single<GameConfig>.Instance.GetItemInfo(item.sComposeResult[0]);
        if (m_ResultItem == null)
        {
            return;
        }
        gameObject.SetActive(true);
        m_IconResult.InitICon(m_ResultItem, false);
        m_lbResultName.text = StringX.GetStringX(m_ResultItem.sName);
        // All slots are hidden first, so materials left over from a previous item do not linger.
        for (int i = 0; i < m_IconMaterialArray.Length; i++)
        {
            m_IconMaterialArray[i].gameObject.SetActive(false);
        }
        int index = 0;
        foreach (KeyValuePair<ushort, ushort> pair in m_ResultItem.ComposeMaterialMap)
        {
            CItem mat = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
            // Unknown material IDs, and materials beyond the slot count, are skipped without
            // advancing index; with 4 slots, a fifth material is simply not shown.
            if (mat == null || index >= m_IconMaterialArray.Length)
            {
                continue;
            }
            m_IconMaterialArray[index].gameObject.SetActive(true);
            m_IconMaterialArray[index].InitICon(mat, false, false, 0, string.Format("{0}/{1}", Single<CAccountData>.Instance.GetItemCount(pair.Key), pair.Value));
            index++;
        }
    }

    private void OnBtnCompoundClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_COMPOSE);
        // Sends the ID of the result item, not of the item InitUI was given.
        msg.PushU16(m_ResultItem.uiID);
        msg.SendMsgToServer();
        gameObject.SetActive(false);
    }
}
