/// <summary>
/// 装备锻造界面的功能: 强化、进阶、精炼.
/// </summary>
public enum EquipForgeType
{
    ForgeLevelUp,       //强化
    ForgeLevelStage,    //进阶
    ForgeRefine,        //精炼
}
