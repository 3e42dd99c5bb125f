/// <summary>
/// 怪物类型(怪物表的 btType). 0 不可被攻击; 1 普通与 6 士兵会掉落; 2 精英与 3 BOSS 显示血条;
/// 5、6 两种士兵正面只受一成伤害.
/// </summary>
public enum eMonsterType
{
    eMT_None = 0,
    eMT_Normal = 1,
    eMT_Elite = 2,
    eMT_Boss = 3,
    eMT_SceneObject = 4,        //场景物件(门等)
    eMT_StaticSoilder = 5,      //固定士兵
    eMT_Soilder = 6,            //士兵
    eMT_Commander = 7,          //指挥官
    eMT_Battle = 8,
    eMT_TargetFollowCamera = 9, //镜头跟随的目标
    eMT_Tower = 10,             //箭塔
    eMT_Mum_Boss = 11,
    eMT_Mum_Soldier = 12,
}
