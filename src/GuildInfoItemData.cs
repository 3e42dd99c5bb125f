/*
 * Describes buttons for the guild screens as plain data objects. The abstract base holds a prefab
 * load path, a localized caption, an optional icon name and atlas, a size and a red-dot check that
 * returns false. Each subclass only fills fields in its constructor, taking the caption from
 * CUIManager.localText by a numeric id or from Language.Get by a key. The defense and war buttons
 * set only the caption and leave LoadPath null. CreateGuildWindow passes the Join and Create
 * instances to GuildInfoItem.InitData.
 */
using UnityEngine;



public abstract class GuildInfoItemData
{
	public string LoadPath;
	public string BtnName ;
	public string IconName;
	public UIAtlas atlas;
	/// <summary>
	/// Zero by default; no subclass here sets it.
	/// </summary>
	public Vector2 size = Vector2.zero;
	/// <summary>
	/// Callers ask this to decide whether to show a red dot; none of the subclasses here overrides
	/// it, so each returns false.
	/// </summary>
	public virtual bool IsShowRed ()
	{
		return false;
	}
}

/**defense button begin***/
public class GuildDef_Atk:GuildInfoItemData
{
    public GuildDef_Atk()
    {
        this.BtnName = Single<CUIManager>.Instance.localText((ushort)10864);
    }
}
public class GuildDef_Grab:GuildInfoItemData
{
    public GuildDef_Grab()
    {
        this.BtnName = Single<CUIManager>.Instance.localText((ushort)10873);
    }

}
public class GuildDef_Change:GuildInfoItemData
{
    public GuildDef_Change()
    {
        this.BtnName = Single<CUIManager>.Instance.localText((ushort)10872);
    }
}
public class GuildDef_Set:GuildInfoItemData
{
    public GuildDef_Set()
    {
        this.BtnName = Single<CUIManager>.Instance.localText((ushort)10871);
    }
}
/**defense button end ***/
/**war button begin ***/
public class GuildWar_Search:GuildInfoItemData
{
    public GuildWar_Search()
    {
        this.BtnName = Single<CUIManager>.Instance.localText((ushort)10866);
    }
}
public class GuildWar_Log:GuildInfoItemData{
    public GuildWar_Log()
    {
        this.BtnName = Single<CUIManager>.Instance.localText((ushort)10863);
    }
}
public class GuildWar_Explain:GuildInfoItemData{
    public GuildWar_Explain()
    {
        this.BtnName = Single<CUIManager>.Instance.localText((ushort)10870);
    }

}
public class GuildWar_Start:GuildInfoItemData{
    public GuildWar_Start()
    {
        this.BtnName = Single<CUIManager>.Instance.localText((ushort)10867);
    }
}
/**war button end ***/
/***基本公会 Btn begin ***/
public class GuildInfoItemData_Join : GuildInfoItemData
{
    public GuildInfoItemData_Join()
    {
        this.BtnName = Single<CUIManager>.Instance.localText((ushort)10761);
        // Join and Create share one prefab path and differ only in caption.
        this.LoadPath = "Guild/Item/GuildInfoItem";
    }
}

public class GuildInfoItemData_Create : GuildInfoItemData
{
    public GuildInfoItemData_Create()
    {
        this.BtnName = Language.Get("CREATE_GUILD");
        this.LoadPath = "Guild/Item/GuildInfoItem";
    }
}
/***基本公会 Btn end ***/

/**my guild left begin**/
public class MyGuildItem_Set : GuildInfoItemData
{
    public MyGuildItem_Set()
    {
        // The string key "10751" goes through Language.Get, a different lookup from the numeric
        // ids passed to localText above.
        this.BtnName = Language.Get("10751");
        this.LoadPath = "Guild/Item/MyGuildItem";
    }
}
public class MyGuildItem_Log : GuildInfoItemData
{
    public MyGuildItem_Log()
    {
        this.BtnName = Language.Get("10752");
        this.LoadPath = "Guild/Item/MyGuildItem";
    }
}
public class MyGuildItem_Leave : GuildInfoItemData
{
    public MyGuildItem_Leave()
    {
        this.BtnName = Language.Get("10208");
        this.LoadPath = "Guild/Item/MyGuildItem";
    }
}

public class MyGuildItem_break : GuildInfoItemData
{
    public MyGuildItem_break()
    {
        this.BtnName = Language.Get("10753");
        this.LoadPath = "Guild/Item/MyGuildItem";
    }
}
/**my guild left end **/
/***guild function begin**/
public class GuildFunc_Exploration : GuildInfoItemData
{
    public GuildFunc_Exploration()
    {
        this.BtnName = Language.Get("10547");
        this.LoadPath = "Guild/Item/MyGuildItem";
        // The only subclass here that sets an icon and atlas; the atlas is read during
        // construction, so IConManager.Instance must exist by then.
        this.IconName = "icon_ghtx";
        this.atlas = IConManager.Instance.UIAtlas;
    }
}

/***guild function end***/
