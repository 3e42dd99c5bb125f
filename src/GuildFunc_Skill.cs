/*
 * Guild skill button data: localized label, shared prefab path, icon and UI atlas.
 */
using UnityEngine;

public class GuildFunc_Skill : GuildInfoItemData
{
    public GuildFunc_Skill()
    {
        BtnName = Language.Get("20315");
		LoadPath = "Guild/Item/GuildFuncItem";
        IconName = "icon_ghjn";
        atlas = IConManager.Instance.UIAtlas;
    }
}
