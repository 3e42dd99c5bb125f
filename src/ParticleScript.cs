/*
 * Drives one skill particle from spawn to stop. SetParticle copies timing and speed from the
 * particle entry and ranges from the skill config, then places the particle by type: aimed from an
 * offset, parented to a bone, or set at the caster. Each LateUpdate then moves it and, on the
 * timers of its type, applies skill effects to targets. If the caster is the main role, targets
 * come from the monster list; otherwise they are the caster's target, or the player and allies.
 * Once fTimeup passes, Stop detaches and deactivates the object and reports a changed player HP to
 * the server.
 */
using System;
using UnityEngine;

public class ParticleScript : MonoBehaviour
{
    private ushort usID;
    private float fSpeed;
    private float fRange;
    private float fDmgRange;
    private float fRunDistance;
    /// <summary>
    /// Damage tick timer. Most types zero it on spawn so the first tick is not held back; after
    /// each tick it is reloaded with the period.
    /// </summary>
    private CTimeLocker rtlDmgPeriod = new CTimeLocker();
    private float fDmgPeriod;
    private byte btDmgNum;
    private CFighter Master;
    private CSkillConfig SkillConfig;
    private eParticleType ePtType;
    /// <summary>
    /// Absolute Time.time at which LateUpdate calls Stop. float.MaxValue means the particle is idle
    /// or stopped.
    /// </summary>
    private float fTimeup = float.MaxValue;
    private bool IsTurnback = false;
    /// <summary>
    /// For eBT_Convolute, this sets when the particle reverses. It is loaded with half the
    /// lifetime.
    /// </summary>
    CTimeLocker tlTurnback = new CTimeLocker();
    /// <summary>
    /// Player HP seen at spawn. A value of -1 means no HP report is made on Stop.
    /// </summary>
    int iLastHP = -1;

    public void SetParticle(CSkillConfig.CSkillParticle particle, CSkillConfig Cfg, ref CFighter Character, Vector3 EndPos)
    {
        this.usID = particle.usID;
        this.ePtType = particle.ParticleType;
        // Example: spawned at Time.time 10 with a lifetime of 4 gives fTimeup 14, and Convolute
        // reverses after 2 seconds.
        this.fTimeup = Time.time + particle.fLifeTime;
        this.tlTurnback.LockTime = particle.fLifeTime/2;
        this.IsTurnback = false;
        this.Master = Character;
        this.fSpeed = particle.fMoveSpeed;
        this.fDmgPeriod = particle.fDamagePeriod;

        // With a null config, SkillConfig and both ranges keep whatever this object held before.
        if (Cfg != null)
        {
            this.SkillConfig = Cfg;
            // Falls back to 1.5 for movement and hit range and 0.5 for eBT_Hit area range when the
            // config blocks are absent.
            this.fRange = Cfg.AOE != null ? Cfg.AOE.fAOERange : 1.5f;
            this.fDmgRange = Cfg.ParticalEffect != null ? Cfg.ParticalEffect.fDmgRange : 0.5f;
        }

        // The zero check avoids dividing by a zero period. With a lifetime of 3 and a period of
        // 0.5, this gives 6.
        if (particle.fDamagePeriod != 0)
        {
            this.btDmgNum = (byte)(particle.fLifeTime / particle.fDamagePeriod);
        }

        this.iLastHP = -1;
        // The HP snapshot is taken only in real fights where the caster is not the main role, so
        // Stop can tell if this particle's effect changed the player's HP.
        if (GameGlobal.IsRealFighter)
        {
            if (Character.bIsMainRole)
            {
                this.iLastHP = -1;

            }
            else
            {
                this.iLastHP = Single<CFighterManager>.Instance.Player.HP.Value;
            }
        }

        switch (particle.ParticleType)
        {
            case eParticleType.eBT_Ray:
                // Default aim point: fRange ahead of the caster along its target direction.
                EndPos = Character.Position + Character.TargetDirect * Vector3.forward * fRange;
                Vector3 v3B_Ray = Character.GetTransform.TransformPoint(particle.OffsetPos);
                this.transform.position = v3B_Ray;

                // Aims at the target's chest when there is one. Otherwise the aim point is
                // levelled to the spawn height so the ray flies flat.
                if (Character.Target != null && Character.Target.Chest != null)
                {
                    EndPos = Character.Target.Chest.position;
                }
                else
                {
                    EndPos.y = v3B_Ray.y;
                }
                this.transform.LookAt(EndPos);
                // After facing the aim point, the particle is yawed by the configured angle.
                // Convolute below turns by the negative angle, while Ray and Penetration turn by
                // the positive angle.
                this.transform.Rotate(Vector3.up, particle.angle);

                rtlDmgPeriod.LockTime = 0;
                // Starting the run counter at fRange makes the first LateUpdate check for hits
                // straight away.
                fRunDistance = fRange;
                break;

            case eParticleType.eBT_Convolute:
                EndPos = Character.Position + Character.TargetDirect * Vector3.forward * fRange;
                Vector3 v3B_Conv = Character.GetTransform.TransformPoint(particle.OffsetPos);
                this.transform.position = v3B_Conv;

                EndPos.y = v3B_Conv.y;
                this.transform.LookAt(EndPos);
                this.transform.Rotate(Vector3.up, -particle.angle);

                this.rtlDmgPeriod.LockTime = 0;
                break;

            case eParticleType.eBT_Penetration:
                EndPos = Character.Position + Character.TargetDirect * Vector3.forward * fRange;
                Vector3 v3B_Pene = Character.GetTransform.TransformPoint(particle.OffsetPos);
                this.transform.position = v3B_Pene;

                EndPos.y = v3B_Pene.y;
                this.transform.LookAt(EndPos);
                this.transform.Rotate(Vector3.up, particle.angle);

                this.rtlDmgPeriod.LockTime = 0;
                break;

            case eParticleType.eBT_Position:
                // The caster's facing is turned by the angle around up, and the offset is rotated
                // by that result, so the offset is relative to the turned facing.
                this.transform.rotation = Character.GetTransform.rotation * Quaternion.AngleAxis(particle.angle, Vector3.up);
                this.transform.position = Character.Position + this.transform.rotation * particle.OffsetPos;
                
                this.rtlDmgPeriod.LockTime = 0;
                break;

            case eParticleType.eBT_Chest:
            case eParticleType.eBT_Hit:
                // This only logs. The parent is then set to null, so the offset below is applied
                // in world space.
                if (Character.Chest == null)
                {
                    Debug.Log("Character.Chest is none" + Character.gameObject);
                }
                this.transform.parent = Character.Chest;
                this.transform.localPosition = particle.OffsetPos;

                this.rtlDmgPeriod.LockTime = 0;
                break;

            case eParticleType.eBT_Keep:
                this.transform.rotation = Character.GetTransform.rotation;
                this.transform.position = Character.Position;

                this.rtlDmgPeriod.LockTime = 0;
                break;

            // Hand types leave the damage timer untouched and have no LateUpdate case; they only
            // follow the bone until timeup.
            case eParticleType.eBT_LeftHand:
                this.transform.parent = Character.LeftHand;
                this.transform.localPosition = particle.OffsetPos;
                break;

            case eParticleType.eBT_RightHand:
                this.transform.parent = Character.RightHand;
                this.transform.localPosition = particle.OffsetPos;
                break;

            case eParticleType.eBT_FootPos:
                this.transform.rotation = Character.GetTransform.rotation;

                this.transform.parent = Character.GetTransform;
                this.transform.localPosition = particle.OffsetPos;

                this.rtlDmgPeriod.LockTime = 0;
                break;
            default:
                break;
        }

        this.gameObject.SetActive(true);
    }

    public void SetTimeup()
    {
        // Makes the next LateUpdate see Time.time past fTimeup and call Stop.
        this.fTimeup = 0;
    }

    public void Stop()
    {
        // Resetting to float.MaxValue keeps LateUpdate from stopping an already stopped object
        // again.
        this.fTimeup = float.MaxValue;
        this.transform.parent = null;
        this.transform.rotation = Quaternion.identity;
        this.IsTurnback = false;
        this.gameObject.SetActive(false);
        this.Master = null;
        this.SkillConfig = null;
        
        if (iLastHP >= 0)
        {
            // The report is sent only when HP differs from the snapshot. Storing the new value
            // first means a repeated Stop with unchanged HP sends nothing. Example: snapshot 500
            // and current 430 sends 430.
            if (iLastHP != Single<CFighterManager>.Instance.Player.HP.Value)
            {
                iLastHP = Single<CFighterManager>.Instance.Player.HP.Value;
                CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_GBC_ACK_BATTLE_HP_1V1);
                packet.Serialize(GameGlobal.BattleRoomID);
                packet.Serialize(iLastHP);
                packet.Serialize(0);

                packet.SendMsgToServer(false, 1000, null);
            }

        }
    }
    void LateUpdate()
    {
        switch (this.ePtType)
        {
            case eParticleType.eBT_Ray:
                // Moves forward each frame and checks for hits only each time the distance run
                // reaches fRange, then restarts the count at 0.
                this.transform.Translate(Vector3.forward * Time.deltaTime * fSpeed);
                fRunDistance += Time.deltaTime * fSpeed;
                if (fRunDistance >= fRange)
                {
                    // The main role's ray ends on the first living, active, non-scene monster
                    // within fRange, so at most one monster is hit per ray.
                    if (this.Master.bIsMainRole)
                    {
                        for (var node = Single<CFighterManager>.Instance.MonsterList.First; node != null; node = node.Next)
                        {
                            if (null == node.Value.gameObject)
                            {
                                continue;
                            }
                            if (node.Value.HP.Value == 0 || !node.Value.gameObject.activeSelf || node.Value.btType == (byte)eMonsterType.eMT_SceneObject)
                            {
                                continue;
                            }
                            if (GameGlobal.Distance(node.Value.Position, this.transform.position) < fRange && node.Value.HP.Value != 0)
                            {
                                SkillConfig.DoDotEffect(Master, node.Value);
                                if (SkillConfig.HitEffect != null && SkillConfig.DoFormula(Master, node.Value, this.transform.position))
                                {
                                    SkillConfig.PlayHitSound();
                                }

                                SkillConfig.SetTotem(Master, true, GameGlobal.VectorXZ(this.transform.position.x, this.transform.position.z));
                                // Stop runs before return, so skipping the timeup check at the end
                                // of the method does no harm.
                                Stop();
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Other casters can only hit their own current target.
                        if (Master.Target != null && GameGlobal.Distance(Master.Target.Position, this.transform.position) < fRange && Master.Target.HP.Value != 0)
                        {
                            SkillConfig.DoDotEffect(Master, Master.Target);
                            if (SkillConfig.HitEffect != null && SkillConfig.DoFormula(Master, Master.Target, this.transform.position))
                            {
                                SkillConfig.PlayHitSound();
                            }

                            SkillConfig.SetTotem(Master, true, GameGlobal.VectorXZ(this.transform.position.x, this.transform.position.z));
                            Stop();
                            return;
                        }
                    }
                    fRunDistance = 0;
                }
                break;

            case eParticleType.eBT_Convolute:
                // The speed flips sign once the turn-back timer is up, so the particle flies back
                // along its path.
                float fCurSpeed = tlTurnback.IsTimeup? -this.fSpeed : this.fSpeed;
                this.transform.Translate(Vector3.forward * Time.deltaTime * fCurSpeed);

                // IsTurnback makes the totem placement at the turning point happen only once.
                if (tlTurnback.IsTimeup && !IsTurnback)
                {
                    SkillConfig.SetTotem(Master, true, GameGlobal.VectorXZ(this.transform.position.x, this.transform.position.z));
                    IsTurnback = true;
                }

                if (rtlDmgPeriod.IsTimeup)
                {
                    rtlDmgPeriod.LockTime = fDmgPeriod;
                    if (this.Master.bIsMainRole)
                    {
                        bool bFirst = false;
                        for (var node = Single<CFighterManager>.Instance.MonsterList.First; node != null; node = node.Next)
                        {
                            if (null == node.Value.gameObject)
                            {
                                continue;
                            }
                            if (node.Value.HP.Value == 0 || !node.Value.gameObject.activeSelf || node.Value.btType == (byte)eMonsterType.eMT_SceneObject)
                            {
                                continue;
                            }
                            // Monsters count as hit within their own radius plus fRange. The
                            // player and allies below are tested against fRange alone.
                            if (GameGlobal.Distance(node.Value.Position, this.transform.position) < (node.Value.Radius + this.fRange) && node.Value.HP.Value != 0)
                            {
                                SkillConfig.DoDotEffect(Master, node.Value);
                                if (SkillConfig.HitEffect != null && SkillConfig.DoFormula(Master, node.Value, this.transform.position) && !bFirst)
                                {
                                    // bFirst gathers hits so the sound plays once per tick however
                                    // many monsters are struck. The non-main branch plays it once
                                    // for each target struck.
                                    bFirst = true;
                                }
                            }
                        }

                        if (bFirst)
                        {
                            SkillConfig.PlayHitSound();
                        }
                    }
                    else
                    {
                        if (GameGlobal.Distance(Single<CFighterManager>.Instance.Player.Position, this.transform.position) < fRange && Single<CFighterManager>.Instance.Player.HP.Value != 0)
                        {
                            SkillConfig.DoDotEffect(Master, Single<CFighterManager>.Instance.Player);
                            if (SkillConfig.HitEffect != null && SkillConfig.DoFormula(Master, Single<CFighterManager>.Instance.Player, this.transform.position))
                            {
                                SkillConfig.PlayHitSound();
                            }
                        }

                        for (int i = 0; i < Single<CFighterManager>.Instance.AllianceList.Count; ++i)
                        {
                            if (GameGlobal.Distance(Single<CFighterManager>.Instance.AllianceList[i].Position, this.transform.position) < fRange && Single<CFighterManager>.Instance.AllianceList[i].HP.Value != 0)
                            {
                                SkillConfig.DoDotEffect(Master, Single<CFighterManager>.Instance.AllianceList[i]);
                                if (SkillConfig.HitEffect != null && SkillConfig.DoFormula(Master, Single<CFighterManager>.Instance.AllianceList[i], this.transform.position))
                                {
                                    SkillConfig.PlayHitSound();
                                }
                            }
                        }
                    }
                }
                break;

            case eParticleType.eBT_Penetration:
                this.transform.Translate(Vector3.forward * Time.deltaTime * fSpeed);
                fRunDistance += Time.deltaTime * fSpeed;
                // A tick fires when either the distance run reaches fRange or the period timer is
                // up; both counters restart together.
                if (fRunDistance >= fRange || rtlDmgPeriod.IsTimeup)
                {
                    fRunDistance = 0;
                    rtlDmgPeriod.LockTime = fDmgPeriod;
                    if (this.Master.bIsMainRole)
                    {
                        bool bFirst = false;
                        for (var node = Single<CFighterManager>.Instance.MonsterList.First; node != null; node = node.Next)
                        {
                            if (null == node.Value.gameObject)
                            {
                                continue;
                            }
                            if (node.Value.HP.Value == 0 || !node.Value.gameObject.activeSelf || node.Value.btType == (byte)eMonsterType.eMT_SceneObject)
                            {
                                continue;
                            }
                            if (GameGlobal.Distance(node.Value.Position, this.transform.position) < fRange && node.Value.HP.Value != 0)
                            {
                                SkillConfig.DoDotEffect(Master, node.Value);
                                if (SkillConfig.HitEffect != null && SkillConfig.DoFormula(Master, node.Value, this.transform.position) && !bFirst)
                                {
                                    bFirst = true;
                                }
                            }
                        }

                        if (bFirst)
                        {
                            SkillConfig.PlayHitSound();
                        }
                    }
                    else
                    {
                        float distance = GameGlobal.Distance(Single<CFighterManager>.Instance.Player.Position, this.transform.position);
                        if (distance < fRange && Single<CFighterManager>.Instance.Player.HP.Value != 0)
                        {
                            SkillConfig.DoDotEffect(Master, Single<CFighterManager>.Instance.Player);
                            if (SkillConfig.HitEffect != null && SkillConfig.DoFormula(Master, Single<CFighterManager>.Instance.Player, this.transform.position))
                            {
                                SkillConfig.PlayHitSound();
                            }
                        }
                        for (int i = 0; i < Single<CFighterManager>.Instance.AllianceList.Count; ++i)
                        {
                            distance = GameGlobal.Distance(Single<CFighterManager>.Instance.AllianceList[i].Position, this.transform.position);
                            if (distance < fRange && Single<CFighterManager>.Instance.AllianceList[i].HP.Value != 0)
                            {
                                SkillConfig.DoDotEffect(Master, Single<CFighterManager>.Instance.AllianceList[i]);
                                if (SkillConfig.HitEffect != null && SkillConfig.DoFormula(Master, Single<CFighterManager>.Instance.AllianceList[i], this.transform.position))
                                {
                                    SkillConfig.PlayHitSound();
                                }
                            }
                        }
                    }
                }

                // Timeup is checked again at the end of LateUpdate, so the totem is placed in the
                // same frame the particle stops. Stop resets fTimeup, so the totem is placed only
                // once.
                if (Time.time > fTimeup)
                {
                    SkillConfig.SetTotem(Master, true, GameGlobal.VectorXZ(this.transform.position.x, this.transform.position.z));
                }
                break;

            case eParticleType.eBT_Position:
                if (rtlDmgPeriod.IsTimeup)
                {
                    rtlDmgPeriod.LockTime = fDmgPeriod;
                    if (this.Master.bIsMainRole)
                    {
                        bool bFirst = false;
                        for (var node = Single<CFighterManager>.Instance.MonsterList.First; node != null; node = node.Next)
                        {
                            if (null == node.Value.gameObject)
                            {
                                continue;
                            }
                            if (node.Value.HP.Value == 0 || !node.Value.gameObject.activeSelf || node.Value.btType == (byte)eMonsterType.eMT_SceneObject)
                            {
                                continue;
                            }
                            if (GameGlobal.Distance(node.Value.Position, this.transform.position) < fRange && node.Value.HP.Value != 0)
                            {
                                SkillConfig.DoDotEffect(Master, node.Value);
                                // Unlike the moving types, the formula gets the target's own
                                // position instead of the particle's.
                                if (SkillConfig.HitEffect != null && SkillConfig.DoFormula(Master, node.Value, node.Value.Position) && !bFirst)
                                {
                                    bFirst = true;
                                }
                            }
                        }

                        if (bFirst)
                        {
                            SkillConfig.PlayHitSound();
                        }
                    }
                    else
                    {
                        if (GameGlobal.Distance(Single<CFighterManager>.Instance.Player.Position, this.transform.position) < fRange && Single<CFighterManager>.Instance.Player.HP.Value != 0)
                        {
                            SkillConfig.DoDotEffect(Master, Single<CFighterManager>.Instance.Player);
                            if (SkillConfig.HitEffect != null && SkillConfig.DoFormula(Master, Single<CFighterManager>.Instance.Player, Single<CFighterManager>.Instance.Player.Position))
                            {
                                SkillConfig.PlayHitSound();
                            }
                        }

                        for (int i = 0; i < Single<CFighterManager>.Instance.AllianceList.Count; ++i)
                        {
                            if (GameGlobal.Distance(Single<CFighterManager>.Instance.AllianceList[i].Position, transform.position) < fRange && Single<CFighterManager>.Instance.AllianceList[i].HP.Value != 0)
                            {
                                SkillConfig.DoDotEffect(Master, Single<CFighterManager>.Instance.AllianceList[i]);
                                if (SkillConfig.HitEffect != null && SkillConfig.DoFormula(Master, Single<CFighterManager>.Instance.AllianceList[i], Single<CFighterManager>.Instance.AllianceList[i].Position))
                                {
                                    SkillConfig.PlayHitSound();
                                }
                            }
                        }
                    }
                }
                break;

            // Keep particles do nothing per frame and last until timeup.
            case eParticleType.eBT_Keep:
                break;

            case eParticleType.eBT_Hit:
                if (rtlDmgPeriod.IsTimeup)
                {
                    // Without a ParticalEffect block there is no area damage to deal.
                    if (this.SkillConfig.ParticalEffect == null)
                    {
                        // A break here leaves the switch, not the method, so the timeup check
                        // below still runs.
                        break;
                    }
                    // The tick period comes from the config's ParticalEffect instead of the
                    // particle entry, and hits use fDmgRange with DoAreaDamage instead of
                    // DoFormula.
                    rtlDmgPeriod.LockTime = this.SkillConfig.ParticalEffect.fDmgPeriod;
                    // The roles are reversed here. A caster that is not the main role scans the
                    // monster list and passes the player as the effect source, while the main role
                    // only hits its own target.
                    if (!this.Master.bIsMainRole)
                    {
                        for (var node = Single<CFighterManager>.Instance.MonsterList.First; node != null; node = node.Next)
                        {
                            if (null == node.Value.gameObject)
                            {
                                continue;
                            }
                            if (node.Value.HP.Value == 0 || !node.Value.gameObject.activeSelf || node.Value.btType == (byte)eMonsterType.eMT_SceneObject)
                            {
                                continue;
                            }
                            if (GameGlobal.Distance(node.Value.Position, this.transform.position) < fDmgRange && node.Value.HP.Value != 0)
                            {
                                SkillConfig.DoDotEffect(Single<CFighterManager>.Instance.Player, node.Value);
                                SkillConfig.DoAreaDamage(node.Value, this.transform.position);
                            }
                        }
                    }
                    else
                    {
                        if (Master.Target == null)
                        {
                            break;
                        }
                        if (GameGlobal.Distance(Master.Target.Position, this.transform.position) < fDmgRange && Master.Target.HP.Value != 0)
                        {
                            SkillConfig.DoDotEffect(Master, Master.Target);
                            SkillConfig.DoAreaDamage(Master.Target, this.transform.position);
                        }
                    }
                }
                break;
            default:
                break;
        }

        // This runs for every type except a Ray that has already stopped and returned.
        if (Time.time > fTimeup)
        {
            this.Stop();
        }
    }
}
