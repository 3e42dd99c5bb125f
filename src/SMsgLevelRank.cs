/// <summary>
/// 等级排行的一行(限时抽奖积分榜的缓存类型, 当前没有读取的字段).
/// </summary>
public class SMsgLevelRank
{
}
