/*
 * Guild shop button data: localized label, shared item prefab path, icon name and UI atlas.
 */
using UnityEngine;

public class GuildFunc_Shop : GuildInfoItemData
{

    public GuildFunc_Shop()
    {
        BtnName = Language.Get("GUILD_SHOP");
        LoadPath = "Guild/Item/GuildFuncItem";
        IconName = "icon_ghsd";
        atlas = IConManager.Instance.UIAtlas;
    }

}
