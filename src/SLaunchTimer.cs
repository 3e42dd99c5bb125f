using UnityEngine;

/// <summary>
/// 启动时间
/// </summary>
public struct SLaunchTimer
{
    /// <summary>
    /// 开始时间
    /// </summary>
    public byte m_btStartTime;

    /// <summary>
    /// 持续时间
    /// </summary>
    public float m_fDuration;

    /// <summary>
    /// Start time fits in a byte, so it tops out at 255.
    /// </summary>
    public SLaunchTimer(byte startTime, float duration)
    {
        m_btStartTime = startTime;
        m_fDuration = duration;
    }
}
