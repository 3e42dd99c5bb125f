/*
 * Timing helpers driven by Unity's clock. CCalculagraph counts down to an absolute deadline,
 * reports whole-second changes, can pause and formats what is left. CCCalcSeed ticks at a fixed
 * interval for a set count, and CCCalcManager updates its seeds on each call, dropping those that
 * finish. CDotHurt is a seed whose ticks damage a fighter and run its death handling when HP
 * reaches 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CCalculagraph
{
    int m_iSeconds;
    /// <summary>
    /// Absolute deadline on the NOW clock; 0 means SetTime was never called, which Pause checks
    /// for.
    /// </summary>
    float m_fTimeup;
    float m_fPauseTime;
    bool m_bRealTime;
    bool m_bPause;
    public CCalculagraph(bool bRealTime = false)
    {
        m_bRealTime = bRealTime;
    }

    /// <summary>
    /// Real time keeps running when Time.timeScale is 0 or reduced; Time.time does not.
    /// </summary>
    float NOW { get { return m_bRealTime ? Time.realtimeSinceStartup : Time.time; } }

    public bool RUN
    {
        get { return m_fTimeup>NOW; }
    }

    public void SetTime(float seconds)
    {
        m_fTimeup = NOW + seconds;
    }

    public void Pause(bool bPause)
    {
        if (0 == m_fTimeup)
            return;
        if (bPause && !m_bPause) {
            m_bPause = true;
            m_fPauseTime = NOW;
        }
        else if (!bPause && m_bPause) {
            m_bPause = false;
            // Resuming pushes the deadline out by the paused span: deadline 100, paused at 90 and
            // resumed at 130 gives 130 + 10 = 140.
            SetTime(m_fTimeup - m_fPauseTime);
        }
    }

    public bool Update()
    {
        if (m_bPause)
            return true;

        // The cast truncates toward zero, so temp stays 0 until a full second past the deadline,
        // and only then is expiry reported.
        int  temp = (int)(m_fTimeup - NOW);
        if (temp < 0)
        {
            m_iSeconds = 0;
            return false;
        }

        // True only when the whole-second count changes: remaining 5.9 and then 5.1 both give 5,
        // so the second call returns false.
        if (m_iSeconds != temp)
        {
            m_iSeconds = temp;
            return true;
        }
        return false;
    }
    public string FormatTimeS()
    {
        return (m_iSeconds % 3600 % 60).ToString();
    }
    public string FormatTimeMS()
    {
        // Hours are dropped, so 3725 seconds gives "02:05".
        int iMinute = (m_iSeconds % 3600) / 60;
        int iSecond = (m_iSeconds % 3600) % 60;
        return iMinute.ToString("00") + ':' + iSecond.ToString("00");
    }
    public string FormatTime()
    {
        int iHour = (int)(m_iSeconds / 3600);
        int iMinute = (m_iSeconds % 3600) / 60;
        int iSecond = (m_iSeconds % 3600) % 60;
        // Each part is padded to two digits, so 3725 gives "01:02:05"; hours from 100 up print in
        // full.
        return ((iHour < 10) ? ('0' + iHour.ToString()) : iHour.ToString()) + ':'
            + ((iMinute < 10) ? ('0' + iMinute.ToString()) : iMinute.ToString()) + ':'
            + ((iSecond < 10) ? ('0' + iSecond.ToString()) : iSecond.ToString());
    }
    public string FormatTimeDHMS()
    {
        // 90061 seconds split into 1 day, 1 hour, 1 minute and 1 second, passed to the localized
        // format string as arguments 0 to 3.
        int iDay = m_iSeconds / (3600 * 24);
        int iHour = (int)((m_iSeconds % (3600*24)) / 3600);
        int iMinute = (m_iSeconds % 3600) / 60;
        int iSecond = (m_iSeconds % 3600) % 60;

        return String.Format(Language.Get("20344"), iDay, iHour, iMinute, iSecond);
    }

    public string FormatTimeSecond()
    {
        return String.Format("{0}s", m_iSeconds);
    }
    
    /// <summary>
    /// Raw float remaining: negative after the deadline and, unlike m_iSeconds, still falling
    /// during a pause.
    /// </summary>
    public float Second { get { return m_fTimeup-NOW; } }
}

public class CCCalcSeed
{
    public ushort usCounts;
    public float fDeltaTime;
    private float fTimeup;
    public CCCalcSeed()
    { 
    }
    
    public void Set(float DtTm, ushort cnt, bool bIm)
    {
        fDeltaTime = DtTm;
        usCounts = cnt;
        // With bIm the deadline is 0, so the first Update fires at once instead of one interval
        // later.
        fTimeup = bIm ? 0 : Time.time + fDeltaTime;
    }

    public bool Update(CFighter Fighter)
    {
        // Fires at most once per call, and the next deadline counts from the current time, so
        // missed intervals are not caught up.
        if (Time.time > fTimeup)
        {
            fTimeup = Time.time + fDeltaTime;
            // The last count runs Finish instead of Tick, so cnt 3 gives two Ticks and then
            // Finish; cnt 0 wraps the ushort to 65535 under default unchecked arithmetic.
            if( (--usCounts) == 0 )
            {
                Finish(Fighter);
                return false;
            }
            Tick(Fighter);
            return true;
        }
        return true;
    }

    public virtual void Tick(CFighter Fighter)
    {
    }

    public virtual void Finish(CFighter Fighter)
    {

    }
}

public class CCCalcManager
{
    public LinkedList<CCCalcSeed> m_CalcList;

    public CCCalcManager()
    {
    }

    public void PushCalc(CCCalcSeed seed)
    {
        if (null == m_CalcList)
        {
            m_CalcList = new LinkedList<CCCalcSeed>();
        }
        m_CalcList.AddLast(seed);
    }

    public void CalcUpdate(CFighter Fighter)
    {
        if (null == m_CalcList)
            return;
        LinkedListNode<CCCalcSeed> tZ = m_CalcList.First;
        while(tZ != null)
        {
            // Next is read before Update, because a removed node is detached and its Next becomes
            // null.
            LinkedListNode<CCCalcSeed> tNext = tZ.Next;
            if (!tZ.Value.Update(Fighter))
            {
                m_CalcList.Remove(tZ);
            }
            tZ = tNext;
        }

        if (m_CalcList.Count == 0)
        {
            // With the list null, the next CalcUpdate returns at once and PushCalc creates a fresh
            // list.
            m_CalcList = null;
        }
    }
}

public class CDotHurt : CCCalcSeed
{
    public int iHurt;

    public CDotHurt()
    {
    }

    /// <summary>
    /// Damage is dealt only here and Finish is left empty, so a seed set with cnt 3 hits twice.
    /// Ticks on inactive objects or on fighters already at 0 HP deal nothing.
    /// </summary>
    public override void Tick(CFighter Enemy)
    {
        if (iHurt == 0)
            return;

        if (Enemy.btType == 0) //如果是假人
        {
            return;
        }

        if (!Enemy.gameObject.activeSelf)  {
            return;
        }

        if (Enemy.HP.Value == 0)
        {
            return;
        }

        // Sets bit 0 of AIEvent and keeps its other bits.
        Enemy.AIEvent |= 1;

        //防止逻辑伤害表现春出异常，将伤害值设为0
        if (GameGlobal.IsRealFighter && !Enemy.bIsMainRole)
        {
            // This clears the seed's own damage, so every later Tick of this seed returns at the
            // first check.
            iHurt = 0;
        }

        Enemy.HP.Modify(-1 * iHurt);

        // HP has already changed when this check fails, so the damage stays but the death handling
        // below is skipped.
        if(null == GameWindow.Instance)
        {
            Debug.LogError("GameWindows 没有实例化");
            return;
        }
        if (Enemy.HP.Value == 0)      //死亡表演
        {
            if (!Enemy.bIsMainRole)
            {
                if(Enemy.btType != 0)
                {
                    if(null != Enemy.MonsterInfo)
                    {
                        if (Enemy.btType == 1)  //大怪死亡表演
                        {
                            // Dead time is the Dead animation length from PlayAction plus 99 here
                            // and plus 0.5 for other types; without bDeadAnimaFlag it is 0.
                            Enemy.SetDeadTime(Enemy.MonsterInfo.bDeadAnimaFlag ? (Enemy.PlayAction("Dead", 1, -1) + 99) : 0);
                        }
                        else
                        {
                            Enemy.SetDeadTime(Enemy.MonsterInfo.bDeadAnimaFlag ? (Enemy.PlayAction("Dead", 1, -1) + 0.5f) : 0);
                        }

                        if (Enemy.MonsterInfo.usDeadParticle != 0)  //死亡表演特效
                        {
                            ParticleScript artScript = Single<CSceneManager>.Instance.GetParticle(Enemy.MonsterInfo.usDeadParticle);
                            if (null != artScript)
                            {
                                CSkillConfig.CSkillParticle InstanceInfo = new CSkillConfig.CSkillParticle();
                                InstanceInfo.ParticleType = eParticleType.eBT_Keep;
                                InstanceInfo.usID = Enemy.MonsterInfo.usDeadParticle;
                                InstanceInfo.fLifeTime = Enemy.MonsterInfo.fDeadParticleLifeTime;
                                InstanceInfo.fMoveSpeed = 0;
                                InstanceInfo.OffsetPos = Vector3.zero;
                                InstanceInfo.angle = 0;
                                InstanceInfo.fDamagePeriod = 999999;

                                artScript.SetParticle(InstanceInfo, null, ref Enemy, Enemy.Position);
                            }
                        }
                    }
                    Enemy.Controller.collider.enabled = false;
                    Enemy.StopAll();
                    if (Enemy.DeathSoundID != 0)
                    {
                        Single<CSceneManager>.Instance.PlaySound(Enemy.DeathSoundID);
                    }
                    switch (Enemy.btType)
                    {
                        case 1:
                            Single<CameraHelper>.Instance.SetBoss(null);
                            break;
                        case 2:
                        case 3:
                            break;
                    }

                    // Totems fire no scene trigger on death.
                    if (Enemy.m_eType != eFighterType.eFT_Totem)
                    {
                        Single<CSceneManager>.Instance.AddTrigger(Enemy.usTrigger);
                    }
						
                    Enemy.SetAI(null);
                }
            }
            else        //角色死亡
            {
                if(eFighterType.eFT_Player == Enemy.m_eType)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskLose;
                    Single<CFighterManager>.Instance.Player.StopAll();
                }

                if (Enemy.DeathSoundID != 0)
                {
                    Single<CSceneManager>.Instance.PlaySound(Enemy.DeathSoundID);
                }
                Enemy.Controller.collider.enabled = false;

                float deadTime = (Enemy.PlayAction("Dead", 1, -1) + 0.5f);
                Enemy.SetDeadTime(deadTime);
                Enemy.StopAll();
                // AI and input stay locked for the same span as the dead time.
                Enemy.ActionLock(eActionLock.eAL_AI_Input, deadTime);
            }
        }
    }
}
