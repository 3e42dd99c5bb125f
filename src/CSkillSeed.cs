/*
 * Runs one cast of a skill as a timed sequence of steps. Init binds a skill item and resets the
 * per-cast state, then Update is called each frame and returns false when the cast ends. Update
 * walks SkillItem.SkillCfg.TickList, moving to the next step config once m_fNextTimeUp has passed,
 * and hands each step to DoSkill. DoSkill sets AOE geometry, locks, animation, buffs, camera,
 * particles and sound, and may deal damage through DoDamage. Steps with an Offset move the
 * fighter, and positive-speed rushes are driven each frame by RushUpdate. The AOE fields and
 * TargetPos that DoSkill writes are read later by DoDamage and RushUpdate, so DoSkill must run for
 * a step before they are used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class CSkillSeed
{
	/// <summary>
	/// Returns true while the cast continues and false when it has finished or was cancelled. Each
	/// call first handles offset movement, then the cancel checks, then waits out the current step,
	/// and only then advances to the next TickList entry.
	/// </summary>
	public bool Update(CFighter rChar)
	{
		if(CurrentCfg != null && CurrentCfg.Offset != null)
		{
			// When the fighter is not already moving, the step's offset seeds its speed and
			// heading. The speed is made absolute because a negative fSpeed only marks a step that
			// pulls toward the target.
			if(rChar.MoveSpeed == 0f)
			{
				rChar.MoveSpeed = Mathf.Abs(CurrentCfg.Offset.fSpeed);
				rChar.MoveDirection = Quaternion.AngleAxis (CurrentCfg.Offset.fAngle, Vector3.up);
			}
			// Skill ID 65535 is steered by the joystick angle every frame and moves forward by
			// fSpeed times deltaTime. For example, fSpeed 6 at a 0.02 s frame moves 0.12 units.
			// TargetPoint then follows the controller, flattened to y 0.
			if(SkillItem.SkillCfg.usSkillID == 65535)
			{
				rChar.Controller.transform.rotation = Quaternion.Euler(GameGlobal.VectorY(JoystickHandler.Instance.angle));
				rChar.Controller.Move(rChar.Controller.transform.rotation * (Vector3.forward * Time.deltaTime * CurrentCfg.Offset.fSpeed));
				rChar.TargetPoint = rChar.Controller.transform.position;
				rChar.TargetPoint.y = 0f;
			}else if(CurrentCfg.Offset.fSpeed > 0f)
			{
				// When the rush window fMoveTimeup is over, the cast ends unless the step chains
				// into another. Chaining loads TickList[m_iCounts] without advancing m_iCounts, so
				// the next regular advance loads that same entry again.
				if(Time.time > fMoveTimeup && !CurrentCfg.Offset.bHaveNextSkill){
					return false;
				}else if(Time.time > fMoveTimeup)
				{
					CurrentCfg = SkillItem.SkillCfg.TickList[m_iCounts];
					m_fNextTimeUp = Time.time + CurrentCfg.fDeltaTime;
					return true;
				}
				return RushUpdate(rChar, CurrentCfg.Offset.fSpeed, fRange);
			}
		}else if(CurrentCfg != null)
		{
			// A step without an offset stops the fighter. Its speed is left untouched while an
			// eAL_BeAttack lock is held.
			if(!rChar.IsActionLock(eActionLock.eAL_BeAttack))
				rChar.MoveSpeed = 0f;
			rChar.MoveDirection = Quaternion.identity;
		}

		// For skills with a nonzero m_iCutFlag, the cast is cancelled and its pushed particles are
		// timed out in two cases: a move lock held outside an attack lock, or any eAL_BeAttack,
		// eAL_Ice or eAL_Fossil lock. In the first case the eAL_Move lock is also cleared.
		if(SkillItem.SkillCfg.m_iCutFlag != 0)
		{
			if(rChar.IsActionLock(eActionLock.eAL_Move) && !rChar.IsActionLock(eActionLock.eAL_Attack))
			{
				ClearParticle();
				rChar.ClearLock(eActionLock.eAL_Move);
				return false;
			}
			if(rChar.IsActionLock(eActionLock.eAL_BeAttack) || rChar.IsActionLock(eActionLock.eAL_Ice)
			   || rChar.IsActionLock(eActionLock.eAL_Fossil))
			{
				ClearParticle();
				return false;
			}
		}

		// Until the current step's time is up, the only work is periodic damage. While eAL_Through
		// is held (DoSkill sets it for steps with an fFrequency), a hit lands each time dmgPeriod
		// expires. For example, fFrequency 0.2 over a 1 s step gives about five hits.
		if(Time.time < m_fNextTimeUp)
		{
			if(rChar.IsActionLock(eActionLock.eAL_Through) && dmgPeriod.IsTimeup)
			{
				dmgPeriod.LockTime = CurrentCfg.fFrequency;
				DoDamage(rChar, CurrentCfg);
			}
			return true;
		}

		// Every step has been played, so the cast ends here. An empty TickList ends on the first
		// call that gets past the timer.
		if(m_iCounts == SkillItem.SkillCfg.TickList.Count)
		{
			return false;
		}

		// Advancing sets the step end to now plus fDeltaTime, so fDeltaTime 0.5 holds this step
		// for half a second.
		CurrentCfg = SkillItem.SkillCfg.TickList[m_iCounts];
		m_fNextTimeUp = Time.time + CurrentCfg.fDeltaTime;
		m_iCounts++;
		
		// A movement step opens a new move window only when no earlier window is still running,
		// and it locks AI input for the step. Pull steps (negative speed) and chaining steps call
		// DoSkill at once. Plain rushes only face TargetPos and leave contact hits to RushUpdate.
		if(CurrentCfg.Offset != null && fMoveTimeup < Time.time)
		{
			fStartTime = Time.time;
			fMoveTimeup = Time.time + CurrentCfg.fDeltaTime;
			rChar.ActionLock(eActionLock.eAL_AI_Input, CurrentCfg.fDeltaTime);
			if(CurrentCfg.Offset.fSpeed < 0f || CurrentCfg.Offset.bHaveNextSkill)
				DoSkill(rChar, CurrentCfg);
			else
			{
				Vector3 LookAtPos = TargetPos;
				LookAtPos.y = 0f;
				rChar.Controller.transform.LookAt(LookAtPos);
			}
		}else
			DoSkill(rChar, CurrentCfg);
		return true;
	}
	
	/// <summary>
	/// Resets iHurt, then applies the AOE that DoSkill saved. A main role tests each live, active
	/// monster with a nonzero btType that is not itself a main role. It plays the hit sound at most
	/// once, then retargets the nearest monster. Any other fighter tests its NPC-type target, the
	/// player and each alliance member, with a sound for every formula hit.
	/// </summary>
	private void DoDamage(CFighter Charc, CSkillConfig skCfg)
	{
		Charc.iHurt = 0;

		bool HitOnce = false;
		if(Charc.bIsMainRole)
		{
			for(LinkedListNode<CFighter> n = Single<CFighterManager>.Instance.MonsterList.First; n != null; n = n.Next)
			{
				if(null == n.Value.gameObject)
				{
					continue;
				}
				if(n.Value.HP.Value  == 0 || n.Value.gameObject.activeSelf == false || n.Value.btType == 0)
				{
					continue;
				}
                else if (n.Value.bIsMainRole == true)
                {
                    continue;
                }

				n.Value.ClearLock(eActionLock.eAL_Move);
				if(skCfg.IsInRange(Charc, n.Value, TargetPos, fRange, fAngle, bRectangle, fDistance))
				{
					if(n.Value.btType == 0)
						continue;
					skCfg.DoDotEffect(Charc, n.Value);
					if(skCfg.DoFormula(Charc, n.Value, TargetPos) && !HitOnce)
						HitOnce = true;
				}
			}
			if(HitOnce)
				skCfg.PlayHitSound();
			
			Charc.Target = Single<CFighterManager>.Instance.GetNearestTarget(Charc);
		}else
		{
			// The skill ID is recorded for every non-main-role damage pass, before any range test.
			Single<CSceneManager>.Instance.InsertSkillHit(skCfg.usSkillID);
			if(null != Charc.Target && Charc.Target.btType == (byte)eTarget.NPC)
			{
                if(skCfg.IsInRange(Charc, Charc.Target, TargetPos, fRange, fAngle, bRectangle, fDistance))
				{
                    if (GameWindow.Instance != null)
                        GameWindow.Instance.showGodnessBeAttack();
					skCfg.DoDotEffect(Charc, Charc.Target);
					if(skCfg.DoFormula(Charc, Charc.Target, TargetPos))
						skCfg.PlayHitSound();
				}			
			}
			if(skCfg.IsInRange(Charc, Single<CFighterManager>.Instance.Player, TargetPos, fRange, fAngle, bRectangle, fDistance))
			{
				skCfg.DoDotEffect(Charc, Single<CFighterManager>.Instance.Player);
				if(skCfg.DoFormula(Charc, Single<CFighterManager>.Instance.Player, TargetPos))
					skCfg.PlayHitSound();
			}
						
			for(int n = 0; n < Single<CFighterManager>.Instance.AllianceList.Count; n++)
			{
				if(skCfg.IsInRange(Charc, Single<CFighterManager>.Instance.AllianceList[n], TargetPos, fRange, fAngle, bRectangle, fDistance))
				{
					skCfg.DoDotEffect(Charc, Single<CFighterManager>.Instance.AllianceList[n]);
					if(skCfg.DoFormula(Charc, Single<CFighterManager>.Instance.AllianceList[n], TargetPos))
						skCfg.PlayHitSound();
				}
			}

		}
	}
	
	/// <summary>
	/// Applies one step config. AOE geometry and TargetPos are set first, because the offset
	/// handling, the particles and the DoDamage call at the end all read them.
	/// </summary>
	public void DoSkill (CFighter Charc, CSkillConfig skCfg)
	{		
		// The cooldown is set on the skill item. For example, fCoolDown 8 at time 100 makes the
		// skill ready at 108.
		if(skCfg.fCoolDown > 0f)
		{
			SkillItem.fCDTimeup = Time.time + skCfg.fCoolDown;
		}
		if(skCfg.AOE != null)
		{
			// These AOE values stay on the seed across later steps until another step with an AOE
			// replaces them. Init resets fRange, fAngle and bRectangle, but not fDistance.
			fAngle = skCfg.AOE.fAngel;
			fRange = skCfg.AOE.fAOERange;
			bRectangle = skCfg.AOE.bRectAngle;
			fDistance = skCfg.AOE.fDistance;
			if(Charc.bIsMainRole)
			{
				//攻击范围里自动选就近的怪物, 方向朝向怪物位置

				if(skCfg.AOE.bRotate)
				{
					CFighter target = Single<CFighterManager>.Instance.GetNearestTarget(Charc);
					if(target != null)
					{
						Vector3 targetPosition = target.Position;
						targetPosition.y = 0f;
						Charc.SetDirect(targetPosition);
						Charc.SetLookAt(targetPosition);
						Charc.Target = target;

						TargetPos = Charc.Position + (Charc.TargetDirect * Vector3.forward) * (skCfg.AOE.fDistance);
						TargetPos.y = 0f;

                        JoystickHandler.Instance.angle = Charc.TargetDirect.eulerAngles.y;
                    }
				}else
				{
					TargetPos = Charc.Position + Charc.Controller.transform.rotation * Vector3.forward * (skCfg.AOE.fDistance);
					TargetPos.y = 0f;
				}
			}else
			{
				if(Charc.Target != null)
				{
					// A non-main fighter aims at its target when the target is closer than
					// fDistance; otherwise it aims fDistance ahead. For example, with fDistance 5,
					// a target 3 units away is aimed at directly, while one 8 units away gives a
					// point 5 units ahead.
					TargetPos = skCfg.AOE.fDistance > Vector3.Distance(Charc.Position, Charc.Target.Position) ? Charc.Target.Position : Charc.Position + (Charc.GetTransform.rotation * Vector3.forward) * (skCfg.AOE.fDistance);
					TargetPos.y = 0f;
					if(GameGlobal.IsRealFighter)
						Charc.SetLookAt(TargetPos);
				}
			}
		}
		
		if(skCfg.Offset != null)
		{
			Charc.MoveDirection = Quaternion.AngleAxis (skCfg.Offset.fAngle, Vector3.up);
			Charc.ActionLock(eActionLock.eAL_Move, skCfg.fDeltaTime);
			// A negative fSpeed pulls toward the target, applying the speed's magnitude. Any other
			// offset sends the fighter to the TargetPos from the AOE.
			if(skCfg.Offset.fSpeed < 0f && Charc.Target != null)
			{
				if(Charc.Target.Controller != null)
				{
					TargetPos = Charc.Target.Position;
					TargetPos.y = 0f;
				}
				
				Charc.MoveSpeed = Mathf.Abs(skCfg.Offset.fSpeed);
			}else
			{
				Charc.TargetPoint = TargetPos;
			}
			
			// A positive fFrequency turns the step into a pass-through that Update damages
			// periodically through dmgPeriod.
			if(skCfg.fFrequency > 0f)
			{
				Charc.ActionLock(eActionLock.eAL_Through, skCfg.fDeltaTime);
				dmgPeriod.LockTime = skCfg.fFrequency;
			}
		}else
		{
			if(!Charc.IsActionLock(eActionLock.eAL_BeAttack))
				Charc.MoveSpeed = 0;
			Charc.MoveDirection = Quaternion.identity;
		}
		
		if(Charc.bIsMainRole && skCfg.MagicArrayEffect != null)
		{
			Charc.ActionLock(eActionLock.eAL_Magic, skCfg.MagicArrayEffect.fTime);
		}
		if(skCfg.SkillAction != null)
		{
			float fActionTime;
			// Transform skills also lock AI input for the length of the action.
			if(skCfg.TransHero != null)
			{
				fActionTime = Charc.PlayAction(skCfg.SkillAction.ActionName, skCfg.SkillAction.fActionSpeed, skCfg.SkillAction.fFixedTime, false);
				Charc.ActionLock(eActionLock.eAL_AI_Input, fActionTime);
			}
			else
				fActionTime = Charc.PlayAction(skCfg.SkillAction.ActionName, skCfg.SkillAction.fActionSpeed, skCfg.SkillAction.fFixedTime, false);
			
			if(!skCfg.bIsSpecialType)
			{
				Charc.ActionLock(eActionLock.eAL_Attack, fActionTime);      
			}
			else
			{
				Charc.ActionLock(eActionLock.eAL_SpecialSkill, fActionTime);
			}
			
			if(skCfg.SkillAction.bHaveTail)
			{
				Charc.SetWeaponTrain(fActionTime);
			}
			// The common cooldown restarts only after the previous one has expired, so steps
			// played inside it do not extend it.
			if(Charc.SkillCommCD.IsTimeup)
			{
				Charc.SkillCommCD.LockTime = skCfg.fCommCD;
				if(!skCfg.bIsSpecialType)
				{
					Charc.ActionLock(eActionLock.eAL_AI_Input, skCfg.fCommCD);
				}
			}
			if(!skCfg.SkillAction.MoveEnable && !skCfg.bIsSpecialType)
			{
				Charc.ActionLock(eActionLock.eAL_Move, skCfg.fDeltaTime);
			}
		}
		
		if(skCfg.alpha != null)
		{
			Charc.fAlpha = skCfg.alpha.AlphaValue;
			Charc.bIsHide = skCfg.alpha.bIsHide;
			Charc.ActionLock(eActionLock.eAL_ChangeAlpha, skCfg.alpha.lifeTime);
		}
		if(skCfg.color != null)
		{
			Charc.matColor = skCfg.color.setColor;
			Charc.ActionLock(eActionLock.eAL_ChangeColor, skCfg.color.lifeTime);
		}
		
		if(skCfg.Disappear != null && skCfg.Disappear.bIsDisappear)
		{
			Charc.ActionLock(eActionLock.eAL_HidingState, skCfg.Disappear.fLifeTime);
		}
		
		if(skCfg.fSuperStateTime != 0f)
		{
			Charc.ActionLock(eActionLock.eAL_ATField, skCfg.fSuperStateTime);
		}
		
		DoTransformSkill(skCfg, Charc);
		
		// Percent entries scale an attribute and flat entries add to it. With button index 5, each
		// change is also recorded in TransExtraAttributeDic. A flat eAT_ReplaceStiff entry is
		// skipped when the current eAT_StiffValue is already higher; for example, stiff 50 against
		// a value of 30 is skipped.
		if(null != skCfg.AttributeChangeDic)
		{
            float time = 0;
			foreach(KeyValuePair<byte, CSkillConfig.CAttributeChange> AttributeChange in skCfg.AttributeChangeDic)
			{
				if(AttributeChange.Value.bPercent)
				{
					if(skCfg.byButtonIndex == 5)
					{
	                    Charc.TransExtraAttributeDic[(eAttribute)AttributeChange.Key] = Charc.GetAttribute((eAttribute)AttributeChange.Key) * AttributeChange.Value.fValue;
					}
					Charc.SetAttributePercent((eAttribute)AttributeChange.Key, AttributeChange.Value.fValue, AttributeChange.Value.fLifeTime);
				}
				else
				{
					if(AttributeChange.Key == (byte)eAttribute.eAT_ReplaceStiff && Charc.GetAttribute(eAttribute.eAT_StiffValue) > AttributeChange.Value.fValue)
						continue;
					if(skCfg.byButtonIndex == 5)
					{
						Charc.TransExtraAttributeDic[(eAttribute)AttributeChange.Key] = AttributeChange.Value.fValue;
						time = AttributeChange.Value.fLifeTime;
					}
					Charc.SetAttributeExtra((eAttribute)AttributeChange.Key, AttributeChange.Value.fValue, AttributeChange.Value.fLifeTime);
				}
			}
		}

        if (null != skCfg.PetBuffDic)
        {
            foreach (KeyValuePair<byte, CSkillConfig.CPetBuff> PetBuff in skCfg.PetBuffDic)
            {
                //宠物要存在才能有加成
                bool havePet = false;
                // Zero pet IDs never count as a match.
                for (int i = 0; i < Single<CAccountData>.Instance.currentPetID.Count; i++)
                {
                    if (Single<CAccountData>.Instance.currentPetID[i] != 0 && Single<CAccountData>.Instance.currentPetID[i] == PetBuff.Value.usPetID)
                    {
                        havePet = true;
                    }
                }
                // A buff whose pet is not in battle is skipped.
                if (!havePet)
                {
                    continue;
                }
                if (PetBuff.Value.bPercent)
                {
                    Charc.SetAttributePercent((eAttribute)PetBuff.Key, PetBuff.Value.fValue, PetBuff.Value.fLifeTime);
                }
                else
                {
                    if (PetBuff.Key == (byte)eAttribute.eAT_ReplaceStiff && Charc.GetAttribute(eAttribute.eAT_StiffValue) > PetBuff.Value.fValue)
                        continue;
                    Charc.SetAttributeExtra((eAttribute)PetBuff.Key, PetBuff.Value.fValue, PetBuff.Value.fLifeTime);
                }
            }
        }

		// Button index 5 also applies the card attributes for the fighter's card ID and level,
		// each lasting for the current transform time.
		if(skCfg.byButtonIndex == 5)
		{
			Dictionary<byte, ushort> cardAttributeDic = ChangeCardDataManage.Instance.GetCardAttribute(Charc.usCardID, Charc.ucCardLv);
			foreach(KeyValuePair<byte, ushort> value in cardAttributeDic)
			{
				if(value.Key == (byte)eAttribute.eAT_ReplaceStiff && Charc.GetAttribute(eAttribute.eAT_StiffValue) > value.Value)
					continue;
				Charc.TransExtraAttributeDic[(eAttribute)value.Key] = value.Value;
				Charc.SetAttributeExtra((eAttribute)value.Key, value.Value, Single<ChangeCardDataManage>.Instance.GetCurrentTransTime());
			}
		}
		
		// The camera is changed only for a main-role player. In the victory camera state, the
		// return leaves DoSkill here, so the particles, sounds and damage below are skipped for
		// this step.
		if(Charc.bIsMainRole && Charc.m_eType == eFighterType.eFT_Player && skCfg.CameraSetting != null)
		{
			if(GameMain.Instance.cameraState == eCameraState.eCS_Victory)
				return;
			// A reset restores the given distance and picks the normal or target-lock camera.
			// Otherwise the current camera is saved and the skill camera is posed relative to the
			// fighter's yaw.
			if(skCfg.CameraSetting.bIsResetCamera)
			{
				GameMain.Instance.distance = GameMain.Instance.DISTANCE_DEAFULT = skCfg.CameraSetting.fDistance;
				if(GameMain.Instance.CameraLockTarget == null)
					GameMain.Instance.cameraState = eCameraState.eCS_Normal;
				else
					GameMain.Instance.cameraState = eCameraState.eCS_HaveTarget;
			}
			else{
				GameMain.Instance.EULERANGLE_DEFAULT = Camera.main.transform.rotation.eulerAngles;
				GameMain.Instance.ErlaAngle.x = skCfg.CameraSetting.fXAngle;
				
				GameMain.Instance.ErlaAngle.y = Charc.GetTransform.rotation.eulerAngles.y + skCfg.CameraSetting.fRotateAngle;
				GameMain.Instance.DISTANCE_DEAFULT = skCfg.CameraSetting.fDistance;
				Single<CameraHelper>.Instance.SaveCameraPos();
				GameMain.Instance.cameraState = eCameraState.eCS_ActingSkill;
			}
		}
		
		// haveParticle becomes true when any role particle type is below eBT_IsBullets, even if
		// that particle failed to load. The DoDamage call at the end then does not run. Without a
		// particle list, a totem is set at the fighter's position instead.
		bool haveParticle = false;
		if((null != skCfg.RoleParticleList))
		{
			for(int i = 0; i < skCfg.RoleParticleList.Count; i++)
			{
				CSkillConfig.CSkillParticle RoleParticleItem = skCfg.RoleParticleList[i];
				ParticleScript PtScpt = Single<CSceneManager>.Instance.GetParticle(RoleParticleItem.usID);
				if(null != PtScpt)
				{
					PtScpt.SetParticle(RoleParticleItem, skCfg, ref Charc, TargetPos);
					// Particles of cancellable skills are kept in ParticleLife, so that
					// ClearParticle can end them when the cast is cut.
					if(skCfg.m_iCutFlag != 0)
					{
						PushParticle(PtScpt);
					}
					if(skCfg.byButtonIndex == 5)
					{
						Charc.PushInTransParticleList(PtScpt);
					}
				}else
				{
					UnityEngine.Debug.Log("PtScpt == null   Particle.usID:" + RoleParticleItem.usID);
				}
				if(!haveParticle)
					haveParticle = RoleParticleItem.ParticleType < eParticleType.eBT_IsBullets;
			}
		}else
		{
			skCfg.SetTotem(Charc, false, Charc.Position);
		}
		if(null != skCfg.SoundList)
		{
			for(int i = 0; i < skCfg.SoundList.Count; i++)
			{
				Single<CSceneManager>.Instance.PlaySound(skCfg.SoundList[i]);
			}
		}
		
		if(!haveParticle && skCfg.HitEffect != null)
		{
			DoDamage(Charc, skCfg);
		}
	}

	/// <summary>
	/// Runs only when the step has a TransHero and the fighter is not already transformed. The
	/// eAL_HeroTransform lock, and with it that guard, is set only when GameWindow.Instance exists.
	/// </summary>
	private void DoTransformSkill (CSkillConfig skCfg, CFighter Charc)
	{
		if(skCfg.TransHero == null)
			return;
		if(Charc.IsActionLock(eActionLock.eAL_HeroTransform))
			return;

		if(skCfg.TransHero.usHeroID != 0)
		{
			Charc.HeroTransform(skCfg.TransHero.usHeroID);
		}
		if(GameWindow.Instance != null)
		{
            float fLifeTime = skCfg.TransHero.fLifeTime;
			Charc.ActionLock(eActionLock.eAL_HeroTransform, fLifeTime);
			GameWindow.Instance.ActiveCriticalStateBar(true, fLifeTime);
		}
		if(skCfg.TransHero.usAutoSkillID != 0)
		{
			// The auto skill is triggered on the fighter, then its action is played at speed 1
			// with a fixed time of -1, and AI input stays locked for that action's length.
			Charc.DoSkill(skCfg.TransHero.usAutoSkillID);
			CSkillConfig NewCfg = Single<CSkillManager>.Instance.GetConfig(skCfg.TransHero.usAutoSkillID);
			if(NewCfg == null || NewCfg.SkillAction == null)
				return;
			// If the auto skill's config has no SkillAction, no action is played.
			float fPlayAction = Charc.PlayAction(NewCfg.SkillAction.ActionName, 1, -1, false);
			Charc.ActionLock(eActionLock.eAL_AI_Input, fPlayAction);
		}
	}

	/// <summary>
	/// Must be called before Update for each cast. It resets the step counter, the timers, the aim
	/// and the lists; fAngle 180 is the default sector.
	/// </summary>
	public void Init(CSkillItem skillitem)
	{
		m_fNextTimeUp = 0;
		m_iCounts = 0;
		iLastHP = 0;
		
		SkillItem = skillitem;
		CurrentCfg = null;
		fRange = 0;
		fAngle = 180f;
		bRectangle = false;
		fMoveTimeup = 0;
		fStartTime = 0;
		TargetPos = Vector3.zero;
		ParticleLife.Clear();
		TargetList.Clear();
	}
	
	public void ClearParticle()
	{
		// Each particle is timed out first, and then the list is emptied.
		for(int i = 0; i < ParticleLife.Count; i++)
		{
			ParticleLife[i].SetTimeup();
		}
		ParticleLife.Clear();
	}
	
	public void PushParticle(ParticleScript obj)
	{
		ParticleLife.Add(obj);
	}
	
	/// <summary>
	/// For the main role, keeps moving along the offset angle. At the first monster in range, it
	/// applies dot effects and the formula, then ends the cast unless the step chains into another.
	/// Other fighters move straight ahead until their distance drops to both radii plus fRange,
	/// then hit the target and stop. For example, radii 0.5 and 1 with fRange 2 stop the fighter at
	/// 3.5 units.
	/// </summary>
	public bool RushUpdate(CFighter rChar, float fSpeed, float fRange)
	{
		if(rChar.bIsMainRole)
		{
			rChar.MoveDirection = Quaternion.AngleAxis (CurrentCfg.Offset.fAngle, Vector3.up);
			rChar.MoveSpeed = fSpeed;
			rChar.ActionLock(eActionLock.eAL_Move, CurrentCfg.fDeltaTime);
			
			for(LinkedListNode<CFighter> n = Single<CFighterManager>.Instance.MonsterList.First; n != null; n = n.Next)
			{
				if(null == n.Value.gameObject)
				{
					continue;
				}
				if(n.Value.HP.Value == 0 || n.Value.gameObject.activeSelf == false || n.Value.btType == 0)
				{
					continue;
				}

				if(CurrentCfg.IsInRange(rChar, n.Value, rChar.TargetPoint, fRange, fAngle, bRectangle, fDistance) 
					&& n.Value.btType != 0)
				{
					CurrentCfg.DoDotEffect(rChar, n.Value);

					if(CurrentCfg.HitEffect != null && CurrentCfg.DoFormula(rChar, n.Value, rChar.TargetPoint))
						CurrentCfg.PlayHitSound();
					
					// A chaining rush loads the next TickList entry on contact and keeps the cast
					// running.
					if(CurrentCfg.Offset != null && CurrentCfg.Offset.fSpeed > 0.0f && CurrentCfg.Offset.bHaveNextSkill)
					{
						CurrentCfg = SkillItem.SkillCfg.TickList[m_iCounts];
						m_fNextTimeUp = Time.time + CurrentCfg.fDeltaTime;
						
						if(Time.time > m_fNextTimeUp)
						{
							m_iCounts++;
							CurrentCfg = SkillItem.SkillCfg.TickList[m_iCounts];
							m_fNextTimeUp = Time.time + CurrentCfg.fDeltaTime;						
						}else
							return true;
					}
					return false;
				}
			}
			return true;
		}else
		{
			if(Vector3.Distance(rChar.Position, rChar.Target.Position) > rChar.Radius + rChar.Target.Radius + fRange)
			{
				rChar.Controller.Move(rChar.Controller.transform.rotation * (Vector3.forward * Time.deltaTime * fSpeed));
				rChar.TargetPoint = rChar.Controller.transform.position;
				rChar.TargetPoint.y = 0f;
			}else{
				CurrentCfg.DoDotEffect(rChar, rChar.Target);
				if(CurrentCfg.DoFormula(rChar, rChar.Target, rChar.Position))
					CurrentCfg.PlayHitSound();
				
				return false;
			}	
		}
		
		return true;
	}
	
	/// <summary>
	/// The step being played; it is null until Update first advances.
	/// </summary>
	public CSkillConfig CurrentCfg;
	
	/// <summary>
	/// The time when the current step ends and the next entry is loaded.
	/// </summary>
	public float m_fNextTimeUp;
	/// <summary>
	/// Index of the next TickList entry; it equals the list count once every step has been loaded.
	/// </summary>
	public int m_iCounts;
	
	public CSkillItem SkillItem;
	
	/// <summary>
	/// The ground point (y 0) that the current step aims at, set by DoSkill.
	/// </summary>
	public Vector3 TargetPos;
	public float fRange;
	public bool bRectangle;
	public float fDistance;
	/// <summary>
	/// End of the current movement window; no new window opens before it.
	/// </summary>
	public float fMoveTimeup;
	public float fStartTime;

	public float fAngle = 180f;

	/// <summary>
	/// Spaces out pass-through damage to one hit per fFrequency.
	/// </summary>
	public CTimeLocker dmgPeriod = new CTimeLocker();
	public int iLastHP;
	
	/// <summary>
	/// Particles of cancellable skills, timed out by ClearParticle.
	/// </summary>
	public List<ParticleScript> ParticleLife = new List<ParticleScript>();
	
	public List<CFighter> TargetList = new List<CFighter>();
}
