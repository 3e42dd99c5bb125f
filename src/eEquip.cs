/// <summary>
/// Implicit values run 0 to 30, ending at eItem_Task.
/// </summary>
public enum eEquip
{
	eEquip_Armet,
	eEquip_Plastron,
	eEquip_Cuish,
	eEquip_Shoe,
	eEquip_Necklace,
	eEquip_Ring,
	eEquip_Glove,
	eEquip_Weapon,
	eEquip_EnchantBead,
	eEquip_Consume,
	eEquip_Item,
	eEquip_Debris,
	eEquip_Pet,
	eEquip_WeaponFashion,
	eEquip_ClothingFashion,
	eEquip_WingFashion,
	eEquip_PetExpItem1,
	eEquip_FashionStoun,
	eEquip_StaminaPotion,
	eEquip_Chips,
	eEquip_Rune,
	eEquip_RandomBox,
	eEquip_XPPotion,
	eEquip_FashionCard,
	eEquip_Rubbish,
	eItem_EXPPills,
	eItem_ExpCard,
	eItem_Artifact,
	eItem_ArtifactChips,
	eItem_Contrect,
	eItem_Task,
	/// <summary>
	/// Explicit values leave 43 to 98 unnamed; 34 is declared after 35 but keeps its own
	/// value.
	/// </summary>
	eItem_Feather = 33,
	ePet_PassiveSkillBook = 35,
    eItem_PetLvCL = 34,
	eEquip_Diamond = 31,	//宝石
	eGift = 32,	//礼包
	eAvatar = 36,
	eVipGift = 37,	//VIP礼包
	eMonthCard = 38,	//月卡
	eItem_Type_Material = 39,	//材料
	eItem_Type_SpRelic = 40,
	eItem_Type_ArtifactMaterial = 41,	//神器材料
	eItem_Type_LegendMaterial = 42,	//传说材料
	/// <summary>
	/// eEquip_Gold is 99 and eEquipMax is 100, one past every member.
	/// </summary>
	eEquip_Gold = 99,

	eEquipMax = 100,
}
