using UnityEngine;

/// <summary>
/// 奖励活动面板的基类：活动窗口选中或刷新时调用 Send；面板第一次显示时按 isOnce 请求数据
/// </summary>
public class RewardActivityBase : MonoBehaviour
{
    /// <summary>
    /// 还没有请求过数据
    /// </summary>
    protected bool isOnce = true;

    /// <summary>
    /// 当前显示的活动类型
    /// </summary>
    protected eRewardActivityType rewardType;

    public virtual void Send(eRewardActivityType type)
    {
        rewardType = type;
    }
}
