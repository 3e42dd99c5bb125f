/// <summary>
/// 数据定义中的常量.
/// </summary>
public static class CreatDataDefine
{
    /// <summary>
    /// 关卡评价的星数
    /// </summary>
    public const byte EVALUATE_COUNT = 3;
}
