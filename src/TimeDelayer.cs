/*
 * TimeDelayer calls a callback after a delay, optionally a set number of times, measuring either
 * real time since startup or scaled game time. CTimeDelayerManager keeps the timers in a linked
 * list, calls their Update from its own Update, and unlinks a timer once its Update returns false.
 * Stop, or the last repetition, sets m_fTimeup below zero, which Update reports as finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeDelayer
{
    public delegate void TimeDelayerCallBack( params object[] par);
    private bool m_bRealtime = true;

    TimeDelayerCallBack m_FuncCB;
    object[] m_Par;

    int m_Count;

    /// <summary>
    /// Any negative value marks the timer as stopped, so it starts out stopped until Init sets a
    /// deadline.
    /// </summary>
    float m_fTimeup = -1f;
    float m_DelayTime;

    private float fNow
    {
        // Real time keeps advancing while Time.timeScale is 0, but Time.time does not.
        get { return m_bRealtime ? Time.realtimeSinceStartup : Time.time; }
    }

    public void Init(float time, TimeDelayerCallBack cb, int count = 1, bool immediately = false, bool Realtime = true, params object[] par)
    {
        m_DelayTime = time;
        m_bRealtime = Realtime;
        m_FuncCB = cb;
        m_Par = par;
        m_Count = count;

        SetTimeUp(m_DelayTime);

        // The immediate call uses up one repetition, so with count 1 the timer is already stopped
        // when Init returns.
        if (immediately)
        {
            DoCallBack();
        }
    }

    public bool Update()
    {
        if (m_fTimeup < 0f)
        {
            return false;
        }

        if (IsTimeUp())
        {
            return DoCallBack();
        }

        return true;
    }

    bool DoCallBack()
    {
        // Example: count 3 fires three times. A count of 0 or less never reaches 0 after
        // decrementing, so the timer repeats until stopped.
        m_Count--;

        if (m_FuncCB != null)
        {
            m_FuncCB(m_Par);
        }
        // Checking m_fTimeup after the callback lets a callback that calls Stop end its own timer.
        if (m_Count == 0 || m_fTimeup < 0f)
        {
            m_fTimeup = -1f;
            return false;
        }
        // The next deadline counts from now rather than from the old deadline, so a late tick
        // pushes later ticks back.
        SetTimeUp(m_DelayTime);
        return true;
    }

    public void SetTimeUp(float delayTime)
    {
        m_fTimeup = fNow + delayTime;
    }

    bool IsTimeUp()
    {
        // The comparison is strict, so the callback fires on the first check after the deadline
        // has passed.
        return fNow > m_fTimeup;
    }

    public void Stop()
    {
        m_fTimeup = -1f;
    }


}




public class CTimeDelayerManager
{
    public static CTimeDelayerManager Instance { get { return Single<CTimeDelayerManager>.Instance; } }
    private LinkedList<TimeDelayer> TimerList = new LinkedList<TimeDelayer>();

    public TimeDelayer SetTimeDelayer(float time, TimeDelayer.TimeDelayerCallBack cb, int count = 1,
        bool immediately = false, bool Realtime = true, params object[] par)
    {
        TimeDelayer td = new TimeDelayer();
        td.Init(time, cb, count, immediately, Realtime, par);
        TimerList.AddLast(td);
        return td;
    }



    public void Update()
    {
        if (TimerList.Count == 0)
        {
            return;
        }

        //当协同动作或者子弹被移除时时间管理器中会留下空的节点，遍历玩Timer后，要清理数据
        for (LinkedListNode<TimeDelayer> it = TimerList.First; it != null; it = it.Next)
        {
            // A timer whose Update returns false is unlinked here, and its node value is cleared.
            if (!it.Value.Update())
            {
                TimerList.Remove(it);
                it.Value = null;
            }
        }

    }

    public void Remove(TimeDelayer timedelayer)
    {
        // Removes the first node holding this timer; a timer not in the list is ignored.
        TimerList.Remove(timedelayer);
    }
    public void Clear()
    {
        TimerList.Clear();
    }
}
