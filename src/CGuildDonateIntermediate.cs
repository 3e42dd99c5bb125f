/*
 * Builds the intermediate donation tier: the constructor stores the arguments in the base fields
 * with type Intermediate. GetCurrentCount returns the Intermediate entry of the account's guild
 * count map, which base-class checks such as IsHasCount rely on.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公会中级捐献
/// </summary>
public class CGuildDonateIntermediate : CGuildDonate
{
    public CGuildDonateIntermediate(string donateName, uint legionReward, SCoin personReward, uint metallurgyReward, SCoin consume, byte count, string icon, Dictionary<byte, ushort> dic)
    {
        m_DonateType = eDonateType.Intermediate;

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
        if (!Single<CAccountData>.Instance.m_GuildCountMap.ContainsKey((ushort)eDonateType.Intermediate))
        {
            // Adding 0 when no entry exists guarantees the lookup below finds a key; the entry
            // stays in the shared map.
            Single<CAccountData>.Instance.m_GuildCountMap.Add((ushort)eDonateType.Intermediate, 0);
        }

        return Single<CAccountData>.Instance.m_GuildCountMap[(ushort)eDonateType.Intermediate];
    }
}
