/// <summary>
/// 副本次数表里按类型共用次数的键: 灵界(宠物地图)关卡 11100-11199 共用 11100 的次数
/// </summary>
public static class SceneTypeDef
{
    public const ushort PetMap = 11100;
}
