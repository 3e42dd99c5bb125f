/// <summary>
/// Numbering starts at 1; 0 has no name here.
/// </summary>
public enum eDoubleDropType
{
	eDDT_BossTower = 1, //BOSS塔
	eDDT_Spiritworld = 2, //精灵界
	eDDT_Fam = 3,  //农场
	eDDT_DarkDoor = 4,//暗之门
	eDDT_FallenNest = 5,//堕天使的巢穴
	eDDT_Armageddon = 6,//天启轮回
	eDDT_ProtectBase = 7,//守卫基地
}
