using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 延时调用: SetTimeCall 登记的调用在 fTime 秒(真实时间)后执行; 给了 loop 时每次更新先问 loop,
/// loop 返回 false 即提前执行, fTime 只是上限. 派生类每帧调 TimerCallUpdate, 换关卡时 Clear.
/// 继承 UnityEngine.Object, 派生类(CSceneManager)直接用 DestroyImmediate 等.
/// </summary>
public class CTimerCallManager : UnityEngine.Object
{
    private class CTimerCall
    {
        public float m_fTimeup;
        public Action m_Call;
        public Func<bool> m_Loop;
    }

    private List<CTimerCall> m_listTimerCall = new List<CTimerCall>();

    protected void SetTimeCall(float fTime, Action call, Func<bool> loop = null)
    {
        CTimerCall timerCall = new CTimerCall();
        timerCall.m_fTimeup = Time.realtimeSinceStartup + fTime;
        timerCall.m_Call = call;
        timerCall.m_Loop = loop;
        m_listTimerCall.Add(timerCall);
    }

    protected void TimerCallUpdate()
    {
        // 调用中可能登记新的调用, 所以遍历副本; 新登记的下一帧才检查
        List<CTimerCall> list = new List<CTimerCall>(m_listTimerCall);
        for (int i = 0; i < list.Count; i++)
        {
            CTimerCall timerCall = list[i];
            bool bTimeup = Time.realtimeSinceStartup >= timerCall.m_fTimeup;
            if (!bTimeup && (timerCall.m_Loop == null || timerCall.m_Loop()))
            {
                continue;
            }
            m_listTimerCall.Remove(timerCall);
            timerCall.m_Call();
        }
    }

    /// <summary>
    /// 丢掉所有未执行的调用(换关卡时)
    /// </summary>
    protected void Clear()
    {
        m_listTimerCall.Clear();
    }
}
