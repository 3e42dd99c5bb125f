/*
 * Builds the primary donation tier. The constructor copies its arguments into the base fields and
 * sets the type to Primary. GetCurrentCount looks up the Primary key in the account's guild count
 * map, which is shared with the other tiers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公会初级捐献
/// </summary>
public class CGuildDonatePrimary : CGuildDonate
{
    public CGuildDonatePrimary(string donateName, uint legionReward, SCoin personReward, uint metallurgyReward, SCoin consume, byte count, string icon, Dictionary<byte, ushort> dic)
    {
        m_DonateType = eDonateType.Primary;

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
        if (!Single<CAccountData>.Instance.m_GuildCountMap.ContainsKey((ushort)eDonateType.Primary))
        {
            // With no donation recorded yet, a zero entry is inserted so the indexer on the next
            // line always finds the key.
            Single<CAccountData>.Instance.m_GuildCountMap.Add((ushort)eDonateType.Primary, 0);
        }

        return Single<CAccountData>.Instance.m_GuildCountMap[(ushort)eDonateType.Primary];
    }
}
