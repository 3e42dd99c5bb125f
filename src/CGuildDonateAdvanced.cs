/*
 * Builds the advanced donation tier. The constructor fills the base fields and fixes the type to
 * Advanced. GetCurrentCount reads this tier's count from the account's guild count map, which the
 * base class's IsHasCount compares with m_btCount.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公会高级捐献
/// </summary>
public class CGuildDonateAdvanced : CGuildDonate
{
    public CGuildDonateAdvanced(string donateName, uint legionReward, SCoin personReward, uint metallurgyReward, SCoin consume, byte count, string icon, Dictionary<byte, ushort> dic)
    {
        m_DonateType = eDonateType.Advanced;

        m_DonateName = donateName;

        m_uiLegionReward = legionReward;

        m_personReward = new SCoin(personReward);

        m_uiMetallurgyReward = metallurgyReward;

        m_consume = new SCoin(consume);

        m_btCount = count;

        m_sIcon = icon;

        m_LimitDic = dic;
    }

    public override uint GetCurrentCount()
    {
        //尚未进行过捐献
        if (!Single<CAccountData>.Instance.m_GuildCountMap.ContainsKey((ushort)eDonateType.Advanced))
        {
            // The first query seeds a zero entry, so the indexer below cannot throw on a missing
            // key, and the map keeps that entry afterwards.
            Single<CAccountData>.Instance.m_GuildCountMap.Add((ushort)eDonateType.Advanced, 0);
        }

        return Single<CAccountData>.Instance.m_GuildCountMap[(ushort)eDonateType.Advanced];
    }
}
