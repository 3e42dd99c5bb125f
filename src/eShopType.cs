/*
 * Shop and box-purchase kinds, valued implicitly from 0 in declaration order.
 */
using UnityEngine;


public enum eShopType
{
	eST_SmallBoxSingle,
	eST_BigBoxSingle,
    eST_FirstSmallBox,
    eST_FirstBigBox,
	eST_SmallBoxTen,
	eST_BigBoxTen,
	eST_FashionWing, //时装翅膀皮肤商店
    eST_ArenaPointShop,//竞技点商店
    eST_GoldShop,
    eST_GemShop,
    eST_GuildShop,//军团商店
    eST_CourageShop,//荣誉商店
    eST_PetChips, //宠物兑换界面
    eST_ExpeditionShop, //远征盔甲兑换界面
    eST_PetChipsTen,
    eST_VIPShop,
    eST_CrystalShop,
    eST_Feather,
	/// <summary>
	/// Equals 18, one past eST_Feather, so it counts the members above only while new kinds are
	/// added before it.
	/// </summary>
	eST_MAX,
};
