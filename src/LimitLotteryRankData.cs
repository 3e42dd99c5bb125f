using UnityEngine;

/// <summary>
/// 排行榜数据
/// </summary>
public class LimitLotteryRankData
{
    /// <summary>
    /// 玩家ID
    /// </summary>
    public uint playerID;

    /// <summary>
    /// 玩家等级
    /// </summary>
    public uint rankLv;

    /// <summary>
    /// 玩家名字
    /// </summary>
    public string playerName;

    /// <summary>
    /// 玩家分数
    /// </summary>
    public uint reawardScore;
}
