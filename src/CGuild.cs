/*
 * Holds guild configuration: founding cost, leave cooldown, auction timing, icon and emblem
 * tables, and per-level data keyed by guild level. IsCreate checks the player's balance against
 * the founding cost. GetNeedExp and GetNeedMembers read the level table.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公会
/// </summary>
public class CGuild
{
    /// <summary>
    /// 创建公会需求
    /// </summary>
    public SCoin m_foundNeed;

    /// <summary>
    /// 离开公会cd
    /// </summary>
    public float m_fLeaveCD;

    /// <summary>
    /// 大厅拍卖行常规活动时间控制
    /// </summary>
    public SLaunchTimer m_auctionLaunch;

    /// <summary>
    /// 公会等级数据
    /// </summary>
    public Dictionary<byte, CGuildData> m_guildDataDic;

    /// <summary>
    /// 公会冶炼列表
    /// </summary>
    public Dictionary<byte, string> m_metallurgyIcon;

    public uint m_WelfarContributionNeed;//福利界面所要的贡献度

    /// <summary>
    /// 解锁公会战要塞职位：军团长、副团长、总监察、征收官
    /// </summary>
    public ushort m_GuildWarUnlock;

    public byte m_btLevelLock;

    public List<string> EmblemList; 

	public bool IsCreate()
	{
        // The coin type's hash code indexes the account's balance array, and creation is allowed
        // when that balance is at least the founding amount.
        return Single<CAccountData>.Instance.m_CoinArray[m_foundNeed.m_eCoinType.GetHashCode()] >= m_foundNeed.m_uiCoinNumber;
	}

	public uint GetNeedExp(byte level)
	{
        CGuildData data;
        if (m_guildDataDic.TryGetValue(level, out data))
		{
			return data.m_uiNeedGuildExp;
		}

        // An unknown level is logged and yields 0, so a caller sees the same result for a missing
        // row as for a zero requirement.
        Debug.LogError("not find level" + level);
		return 0;
	}

	public ushort GetNeedMembers(byte level)
	{
        CGuildData data;
        if (m_guildDataDic.TryGetValue(level, out data))
		{
			return data.m_usNeedMembers;
		}

        Debug.LogError("not find level" + level);
		return 0;
	}
}
