/// <summary>
/// 物品/宠物品质 btQuality: 1 白 2 绿 3 蓝 4 紫 5 金.
/// </summary>
public enum eItemQuality
{
    IQ_PURPLE = 4,
    Suqare = 5,
}
