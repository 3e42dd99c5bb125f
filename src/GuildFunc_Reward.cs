/*
 * Guild function button data whose red-dot check first requires enough contribution since the last
 * welfare reward, then looks for a welfare entry for which IsGet() and IsFirst() both hold.
 */
using UnityEngine;
using System;

public class GuildFunc_Reward : GuildInfoItemData
{

    public GuildFunc_Reward()
    {
        BtnName = Language.Get("10733");
        LoadPath = "Guild/Item/GuildFuncItem";
        IconName = "icon_ghfl";
        atlas = IConManager.Instance.UIAtlas;
    }

    /// <summary>
    /// 公会福利和首次奖励
    /// </summary>
    /// <returns></returns>
    public override bool IsShowRed()
    {
        base.IsShowRed();

        // Seeds the counter with 0 in the shared account map so the indexer below cannot throw on
        // a missing key, and a missing counter counts as no contribution.
        if (!Single<CAccountData>.Instance.m_GuildCountMap.ContainsKey((byte)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD))
            Single<CAccountData>.Instance.m_GuildCountMap.Add((byte)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD, 0);

        if (Single<CAccountData>.Instance.m_GuildCountMap[(byte)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD]
            < Single<GameConfig>.Instance.m_guildData.m_WelfarContributionNeed)     //贡献值达不到，直接返回FALSE
            return false;

        //首领领取的公会福利
        for (ushort i = 0; i < (byte)eWellfareType.eWT_Max; i++)
        {
            // Welfare type indices from 0 below eWT_Max with no configured entry are skipped, and
            // the first entry meeting both checks lights the dot.
            if (!Single<GameConfig>.Instance.m_WelfareDic.ContainsKey((eWellfareType)i))
                continue;

            Welfare wel = Single<GameConfig>.Instance.m_WelfareDic[(eWellfareType)i];

            if (wel.IsGet() && wel.IsFirst())
                return true;
        }
        
        return false;
    }

}
