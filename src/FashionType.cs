/// <summary>
/// 时装部件, 也是模型上 mesh/skinMesh 数组的下标; Max 为部件数.
/// </summary>
public enum FashionType
{
    Armor,      //衣服
    LWeapon,    //左手武器
    RWeapon,    //右手武器
    Wings,      //翅膀
    Max,
}
