/// <summary>
/// 等级排行的一行(限时抽奖积分榜的缓存类型, 代码中没有读取它的字段).
/// </summary>
public class SMsgLevelRank
{
}
