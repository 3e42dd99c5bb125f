using UnityEngine;

/// <summary>
/// Cost and cooldown that apply while the use count lies between m_usLower and m_usUpper.
/// </summary>
public class CChallengeData
{
    /// <summary>
    /// 使用次数上限
    /// </summary>
    public ushort m_usUpper;

    /// <summary>
    /// 使用次数下限
    /// </summary>
    public ushort m_usLower;

    /// <summary>
    /// 冷却时间
    /// </summary>
    public float m_fCountdown;

    /// <summary>
    /// 货币消耗
    /// </summary>
    public SCoin m_coin;
}
