using UnityEngine;

/// <summary>
/// 计时锁: 设 LockTime 秒后 IsTimeup 为真(游戏时间); ShutDown 后不再到时, 直到再设 LockTime
/// </summary>
public class CTimeLocker
{
    private float m_fTimeup;
    private bool m_bShutDown;

    /// <summary>
    /// 从现在起锁定的秒数
    /// </summary>
    public float LockTime
    {
        set
        {
            m_fTimeup = Time.time + value;
            m_bShutDown = false;
        }
    }

    /// <summary>
    /// 锁定时间已过(新建的锁即为已到时)
    /// </summary>
    public bool IsTimeup
    {
        get { return !m_bShutDown && Time.time >= m_fTimeup; }
    }

    public void ShutDown()
    {
        m_bShutDown = true;
    }
}
