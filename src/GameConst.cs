/// <summary>
/// 游戏常量
/// </summary>
public static class GameConst
{
    /// <summary>
    /// 副本评价(星数)满三星
    /// </summary>
    public const byte DIFFUISE_THREE_STAR = 3;
}
