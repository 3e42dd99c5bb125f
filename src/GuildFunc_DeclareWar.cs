/*
 * Guild function button data: localized label, shared item prefab path, icon name and UI atlas.
 */
using UnityEngine;

public class GuildFunc_DeclareWar : GuildInfoItemData
{
    public GuildFunc_DeclareWar()
    {
        BtnName = Language.Get("10732");
        LoadPath = "Guild/Item/GuildFuncItem";
        IconName = "icon_ghxz";
        atlas = IConManager.Instance.UIAtlas;
    }
}
