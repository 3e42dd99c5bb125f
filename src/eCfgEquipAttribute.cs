using System;

public enum eCfgEquipAttribute
{
	/// <summary>
	/// Column order of the equip attribute table.
	/// </summary>
	ItemID = 0,						//装备ID
	Name,							//装备名
	Attribute,						//属性
}
