/// <summary>
/// 活动持续的天数, 用作 MGUtility.SetCountdown 的 lastDay.
/// </summary>
public enum eActiveLevelInfo
{
    /// <summary>
    /// 限时抽奖每天一次免费, 与 LimitLottery_Middle 相同按 1 天计算.
    /// </summary>
    eALI_Lottery = 1,
}
