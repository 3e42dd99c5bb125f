/*
 * Guild function button data whose red-dot check looks for a donation entry for which both
 * IsHasCount() and IsLimit() return true.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuildFunc_Metallurgy : GuildInfoItemData
{

    public GuildFunc_Metallurgy()
    {
		BtnName = Language.Get("10734");
		LoadPath = "Guild/Item/GuildFuncItem";
        IconName = "icon_ghlj";
        atlas = IConManager.Instance.UIAtlas;
    }

    public override bool IsShowRed()
    {
        base.IsShowRed();
        Dictionary<eDonateType, CGuildDonate> dic = Single<GameConfig>.Instance.GetGuildDonateDic();

        // Probes enum values 1 through dic.Count and skips absent keys; for example, three entries
        // check types 1, 2 and 3 and return true on the first match.
        for (ushort i = 0; i < dic.Count; i++)
        {
            eDonateType type = (eDonateType)(i + 1);

            if (!dic.ContainsKey(type))
                continue;

            if (dic[type].IsHasCount() && dic[type].IsLimit())
                return true;
        }

        return false;
    }
}
