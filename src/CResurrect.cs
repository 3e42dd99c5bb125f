using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Revival rules for one campaign type; the data list splits the allowed revivals into count
/// ranges.
/// </summary>
public class CResurrect
{
    /// <summary>
    /// 战役类型
    /// </summary>
    public eCampaignType m_campaignType;

    /// <summary>
    /// 铜雀台类型
    /// </summary>
    public eResurrectType m_resurrectType;

    /// <summary>
    /// 最大复活次数
    /// </summary>
    public ushort m_usMaxCount;

    /// <summary>
    /// 复活数据链表
    /// </summary>
    public List<CResurrectData> m_resurrectDataList;
}
