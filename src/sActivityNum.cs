/// <summary>
/// 活动中的固定数量
/// </summary>
public enum sActivityNum
{
    /// <summary>
    /// 每天的体力大餐时段数（ActivityUtility 的三段时间）
    /// </summary>
    MAX_ACTIVITY_DROP_COUNT = 3,
}
