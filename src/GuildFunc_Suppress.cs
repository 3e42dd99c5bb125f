/*
 * Button data for this guild function: localized label, prefab path, icon and atlas.
 */
using UnityEngine;

public class GuildFunc_Suppress : GuildInfoItemData
{

    public GuildFunc_Suppress()
    {
		BtnName = Language.Get("10550");
		LoadPath = "Guild/Item/GuildFuncItem";
        IconName = "icon_ghtf";
        atlas = IConManager.Instance.UIAtlas;
    }

}
