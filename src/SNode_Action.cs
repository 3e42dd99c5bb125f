/*
 * Behavior-tree action nodes that change a CFighter's state, movement, animation or skills. Each
 * node reads its settings once from an XML element's attributes in Init, where a missing or
 * malformed attribute makes the Parse call throw, and then applies them to whichever fighter is
 * passed to Execute. The bool result tells the tree whether the step succeeded. Nodes pass state
 * to each other through fighter fields: AITimerArray, NodeIndex, AISwitcher, AIStatus and the
 * action locks, which later nodes check before moving or attacking. Pet fighters in real-fighter
 * battles also report their moves and skills to the server.
 */
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

/// <summary>
/// Arms slot iTimerID of the fighter's timer array with an absolute deadline; SNode_IsTimeup later
/// compares that slot against Time.time.
/// </summary>
public class SNode_SetTimer : SBehaviorTreeBase
{
	private int iTimerID;

	private float fTime;

	public override bool Init(SecurityElement Obj)
	{
		this.iTimerID = int.Parse(Obj.Attribute("TimerID"));
		this.fTime = float.Parse(Obj.Attribute("Time"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// A positive time stores Time.time + fTime (for example 10 + 3 = 13), and anything else
		// stores 0, which SNode_IsTimeup never reports as expired because it needs a value above
		// 0.01.
		Fighter.AITimerArray[this.iTimerID] = ((this.fTime > 0f) ? (Time.time + this.fTime) : 0f);
		return true;
	}
}
public class SNode_SetSwitchIndex : SBehaviorTreeBase
{
	private byte Index;

	public override bool Init(SecurityElement Obj)
	{
		this.Index = byte.Parse(Obj.Attribute("Index"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		Fighter.NodeIndex = this.Index;
		return true;
	}
}
/// <summary>
/// Picks a random NodeIndex between MIN and MAX, both ends included, for SNode_IsSwitchIndex to
/// test.
/// </summary>
public class SNode_SetSwitchRandomIndex : SBehaviorTreeBase
{
	private byte Min;

	private byte MAX;

	public override bool Init(SecurityElement Obj)
	{
		this.Min = byte.Parse(Obj.Attribute("MIN"));
		this.MAX = byte.Parse(Obj.Attribute("MAX"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		int min = (int)this.Min;
		// The int overload of Random.Range leaves out its upper bound, so MAX is raised by one:
		// MIN 2 and MAX 4 give 2, 3 or 4.
		int max = (int)this.MAX + 1;
		Fighter.NodeIndex = (byte)UnityEngine.Random.Range(min, max);
		return true;
	}
}
public class SNode_PlayAction : SBehaviorTreeBase
{
	private string ActionName;

	private float fLockTime;

	private float fAngleSpeed;

	public override bool Init(SecurityElement Obj)
	{
		this.ActionName = Obj.Attribute("ActionName");
		this.fLockTime = float.Parse(Obj.Attribute("LockTime"));
		this.fAngleSpeed = float.Parse(Obj.Attribute("AngleSpeed"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// The turn speed is set before SetDirect, so the turn below already uses this node's
		// speed.
		Fighter.AngleSpeed = this.fAngleSpeed;
		if (Fighter.Target != null && Fighter.Target.Controller != null)
		{
			// Only targets that have a Controller are faced; otherwise the fighter keeps its
			// current heading.
			Fighter.SetDirect(Fighter.Target.Position);
		}
		// The literal text "null" in ActionName means play no animation and only hold the AI-input
		// lock for LockTime.
		if (this.ActionName != "null")
		{
			float duration = Fighter.PlayAction(this.ActionName, 1f, this.fLockTime, false);
			// When an animation plays, the AI-input lock lasts for the time PlayAction returns,
			// and fLockTime is only passed on to PlayAction.
			Fighter.ActionLock(eActionLock.eAL_AI_Input, duration);
		}
		else
		{
			Fighter.ActionLock(eActionLock.eAL_AI_Input, this.fLockTime);
		}
		return true;
	}
}
public class SNode_AttackEnimy : SBehaviorTreeBase
{
	private ushort SkillID;

	private float FixdTime;

	public override bool Init(SecurityElement Obj)
	{
		this.SkillID = ushort.Parse(Obj.Attribute("SkillID"));
		this.FixdTime = float.Parse(Obj.Attribute("FixdTime"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// The being-attacked lock is cleared first so that it does not hold back the skill being
		// started.
		Fighter.ClearLock(eActionLock.eAL_BeAttack);
		CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(this.SkillID);
		if (skillInfo == null)
		{
			return false;
		}
		// Skills at level 0 count as not learned, so the node fails without trying them.
		if ((int)skillInfo.btLevel == 0)
		{
			return false;
		}
		if (Fighter.DoSkill(this.SkillID))
		{
			Fighter.Stop();
			if (Fighter.Target != null && Fighter.Target.gameObject != null)
			{
				Fighter.SetDirect(Fighter.Target.Position);
			}
			// After a successful cast the fighter is stopped, turned toward the target and held in
			// the attack lock for FixdTime seconds, which SNode_FollowPlayer and
			// SNode_GotoDirection respect.
			Fighter.ActionLock(eActionLock.eAL_Attack, this.FixdTime);
			return true;
		}
		return false;
	}
}
/// <summary>
/// Casts whichever of the fighter's learned skills sits in UI slot SkillIndex, after checks on
/// auto-play, the target, the slot range, the critical skill and the on-screen cooldown.
/// </summary>
public class SNode_AttackSkillIndex : SBehaviorTreeBase
{
	private byte SkillIndex;

	private float FixdTime;

	private ushort[] SkillArray = new ushort[8];

	public override bool Init(SecurityElement Obj)
	{
		this.SkillIndex = byte.Parse(Obj.Attribute("SkillIndex"));
		this.FixdTime = float.Parse(Obj.Attribute("FixdTime"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// While auto-play is on and the special-skill lock is active, slot skills are not started.
		if (null != GameWindow.Instance && Single<CAccountData>.Instance.autoState != eAuto.None && Fighter.IsActionLock(eActionLock.eAL_SpecialSkill))
		{
			LogMgr.Log("Skill Index:" + this.SkillIndex, LogType.Log);
			return false;
		}
		if (Fighter.Target == null)
		{
			return false;
		}
		// The upper bound is the integer value of eST_GUILDSKILL, which is also the highest slot
		// accepted for each skill's btIndex below.
		if ((int)this.SkillIndex < 0 || (int)this.SkillIndex > eSkillType.eST_GUILDSKILL.GetHashCode())
		{
			UnityEngine.Debug.LogError("SkillIndex is out of range,Index:" + this.SkillIndex);
			return false;
		}
		ushort num = 0;
		// The field is set to the fighter's own array object, so it holds no separate list of
		// skills.
		this.SkillArray = Fighter.SkillArray;
		// Scans every non-zero skill ID. The ID kept is the last learned skill whose btIndex
		// equals SkillIndex, and a single ID with no skill info ends the node with false.
		for (int i = 0; i < Fighter.SkillArray.Length; i++)
		{
			if (Fighter.SkillArray[i] != 0)
			{
				CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(Fighter.SkillArray[i]);
				if (skillInfo == null)
				{
					return false;
				}
				if ((int)skillInfo.btLevel != 0)
				{
					if ((int)skillInfo.btIndex >= 0 && (int)skillInfo.btIndex <= eSkillType.eST_GUILDSKILL.GetHashCode())
					{
						if ((int)this.SkillIndex == (int)skillInfo.btIndex)
						{
							num = Fighter.SkillArray[i];
						}
					}
				}
			}
		}
		if (num == 0)
		{
			return false;
		}
		CSkillInfo skillInfo2 = Single<CSkillManager>.Instance.GetSkillInfo(num);
		if (skillInfo2 == null)
		{
			return false;
		}
		if ((int)skillInfo2.btLevel == 0)
		{
			return false;
		}
		if ((int)skillInfo2.btIndex < 0 || (int)skillInfo2.btIndex > eSkillType.eST_GUILDSKILL.GetHashCode())
		{
			UnityEngine.Debug.LogError("SkillIndex is out of range,Index:" + this.SkillIndex);
			return false;
		}
		// Slot 5 is only usable when the game window reports that a critical skill is available.
		if (this.SkillIndex == 5)
		{
			if (null == GameWindow.Instance)
			{
				return false;
			}
			if (!GameWindow.Instance.hasCriticalSkill)
			{
				return false;
			}
		}
		// For the player, a cooldown sprite that is not fully drained (fillAmount other than 0)
		// means the slot is still cooling down.
		if (Fighter.m_eType == eFighterType.eFT_Player && GameWindow.Instance.UISkillCDSpriteArray[(int)this.SkillIndex] != null && GameWindow.Instance.UISkillCDSpriteArray[(int)this.SkillIndex].fillAmount != 0f)
		{
			return false;
		}
		if (Fighter.DoSkill(num))
		{
			CSkillConfig config = Single<CSkillManager>.Instance.GetConfig(num);
			if (config == null)
			{
				return false;
			}
			Fighter.Stop();
			if (Fighter.Target != null)
			{
				Fighter.SetDirect(Fighter.Target.Position);
			}
			// Non-common skills lock AI input for fCommCD and common skills for fCoolDown.
			float duration = (!config.IsCommonSkill) ? config.fCommCD : config.fCoolDown;
			Fighter.ActionLock(eActionLock.eAL_AI_Input, duration);
			if (this.SkillIndex == 5 && Fighter.m_eType == eFighterType.eFT_Player && Fighter.m_TestPet.Count != 0)
			{
				for (int j = 0; j < Fighter.m_TestPet.Count; j++)
				{
					// The player's pets in m_TestPet get the eAL_ATField lock, using the other one
					// of the two cooldown values.
					Fighter.m_TestPet[j].ActionLock(eActionLock.eAL_ATField, config.IsCommonSkill ? config.fCoolDown : config.fCommCD);
				}
			}
			// In real-fighter battles a pet's cast is sent to the server with the room ID, the
			// skill ID and the player controller's yaw.
			if (Fighter.m_eType == eFighterType.eFT_Pet && GameGlobal.IsRealFighter)
			{
				CMsgPacket cMsgPacket = new CMsgPacket(eServerPrivate.MSG_GBC_ACK_BATTLE_PET_SKILL_1V1);
				cMsgPacket.Serialize(GameGlobal.BattleRoomID);
				cMsgPacket.Serialize(num);
				cMsgPacket.Serialize(Single<CFighterManager>.Instance.Player.Controller.transform.eulerAngles.y);
				cMsgPacket.SendMsgToServer(false, 1000f, null);
			}
			return true;
		}
		return false;
	}
}
/// <summary>
/// Casts one skill chosen at random from a list and locks AI input for the matching fixed time.
/// </summary>
public class SNode_AttackRanderSkill : SBehaviorTreeBase
{
	private List<ushort> SkillList = new List<ushort>();

	private List<float> SkillFixdTime = new List<float>();

	/// <summary>
	/// Both attributes are comma-separated lists matched by position, so FixdTime needs at least as
	/// many entries as SkillList.
	/// </summary>
	public override bool Init(SecurityElement Obj)
	{
		string text = Obj.Attribute("SkillList");
		string[] array = text.Split(new char[]
		{
			','
		});
		for (int i = 0; i < array.Length; i++)
		{
			string value = array[i];
			this.SkillList.Add(ushort.Parse(value));
		}
		text = Obj.Attribute("FixdTime");
		string[] array3 = text.Split(new char[]
		{
			','
		});
		for (int j = 0; j < array3.Length; j++)
		{
			string value2 = array3[j];
			this.SkillFixdTime.Add(float.Parse(value2));
		}
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		if (Fighter.Target == null)
		{
			return false;
		}
		// The int Range leaves out Count, so every index from 0 to Count - 1 can be chosen.
		int index = UnityEngine.Random.Range(0, this.SkillList.Count);
		if (Fighter.DoSkill(this.SkillList[index]))
		{
			Fighter.Stop();
			Fighter.SetDirect(Fighter.Target.Position);
			Fighter.ActionLock(eActionLock.eAL_AI_Input, this.SkillFixdTime[index]);
			UnityEngine.Debug.Log("SkillFixdTime[idx]" + this.SkillFixdTime[index]);
			return true;
		}
		return false;
	}
}
public class SNode_Stop : SBehaviorTreeBase
{
	private bool bPlayerIdle;

	public override bool Init(SecurityElement Obj)
	{
		// The attribute is named PlayIdle and, when true, also starts a looping Idle after
		// stopping.
		this.bPlayerIdle = bool.Parse(Obj.Attribute("PlayIdle"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		Fighter.Stop();
		if (this.bPlayerIdle)
		{
			Fighter.PlayAction("Idle", 1f, -1f, true);
		}
		return true;
	}
}
public class SNode_FollowPlayer : SBehaviorTreeBase
{
	private float Speed;

	private float fDistance;

	public override bool Init(SecurityElement Obj)
	{
		this.Speed = float.Parse(Obj.Attribute("Speed"));
		this.fDistance = float.Parse(Obj.Attribute("Distance"));
		return true;
	}

	/// <summary>
	/// Keeps the fighter within fDistance of the player: it idles when close enough and otherwise
	/// runs toward the player.
	/// </summary>
	public override bool Execute(CFighter Fighter)
	{
		if (Single<CFighterManager>.Instance.Player == null)
		{
			return false;
		}
		// While an attack lock is active the fighter does not follow.
		if (Fighter.IsActionLock(eActionLock.eAL_Attack))
		{
			return false;
		}
		float num = GameGlobal.Distance(Fighter.Position, Single<CFighterManager>.Instance.Player.Position);
		if (num <= this.fDistance)
		{
			// Clearing the move lock when the fighter arrives lets movement stop right away
			// instead of waiting out the 300-second lock set below.
			Fighter.ClearLock(eActionLock.eAL_Move);
			Fighter.PlayAction("Idle", 1f, -1f, true);
			return true;
		}
		Fighter.MoveSpeed = this.Speed;
		Fighter.SetDirect(Single<CFighterManager>.Instance.Player.Position);
		Fighter.PlayAction("Run", 1f, -1f, true);
		// The target point lies the full distance to the player along the new facing.
		Fighter.TargetPoint = Fighter.Position + Fighter.TargetDirect * Vector3.forward * num;
		if (GameGlobal.Distance(Fighter.TargetPoint, Fighter.Position) > 0f)
		{
			// Rotation is blended toward TargetDirect at 20 × deltaTime per call. The long move
			// lock stays until the arrival branch clears it, and the height is flattened to 0.
			Fighter.Controller.transform.rotation = Quaternion.Lerp(Fighter.Controller.transform.rotation, Fighter.TargetDirect, Time.deltaTime * 20f);
			Fighter.ActionLock(eActionLock.eAL_Move, 300f);
			Fighter.Position = new Vector3(Fighter.Position.x, 0f, Fighter.Position.z);
		}
		// Pet moves go to the server at most once every 0.5 real-time seconds, with MoveSendLocker
		// holding the next time a send is allowed.
		if (Fighter.m_eType == eFighterType.eFT_Pet && GameGlobal.IsRealFighter && Time.realtimeSinceStartup > Fighter.MoveSendLocker)
		{
			CMsgPacket cMsgPacket = new CMsgPacket(eServerPrivate.MSG_GBC_ACK_BATTLE_PET_MOVE_1V1);
			cMsgPacket.Serialize(GameGlobal.BattleRoomID);
			cMsgPacket.Serialize(Fighter.TargetPoint.x);
			cMsgPacket.Serialize(Fighter.TargetPoint.z);
			cMsgPacket.SendMsgToServer(false, 1000f, null);
			Fighter.MoveSendLocker = Time.realtimeSinceStartup + 0.5f;
		}
		return true;
	}
}
public class SNode_GotoEnimy : SBehaviorTreeBase
{
	private float Speed;

	public override bool Init(SecurityElement Obj)
	{
		this.Speed = float.Parse(Obj.Attribute("Speed"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		if (Fighter.Target == null)
		{
			return false;
		}
		// The gap is the distance between centres minus both radii: 5 apart with radii 1 and 1.5
		// gives 2.5, and a gap of zero or less counts as already in contact.
		float num = GameGlobal.Distance(Fighter.Position, Fighter.Target.Position);
		num -= Fighter.Radius + Fighter.Target.Radius;
		if (num <= 0f)
		{
			return true;
		}
		Fighter.MoveSpeed = this.Speed;
		Fighter.SetDirect(Fighter.Target.Position);
		if (!Fighter.IsActionLock(eActionLock.eAL_SpecialSkill))
		{
			Fighter.PlayAction("Run", 1f, -1f, true);
		}
		Fighter.TargetPoint = Fighter.Position + Fighter.TargetDirect * Vector3.forward * num;
		if (GameGlobal.Distance(Fighter.TargetPoint, Fighter.Position) > 0f)
		{
			Fighter.Controller.transform.rotation = Quaternion.Lerp(Fighter.Controller.transform.rotation, Fighter.TargetDirect, Time.deltaTime * 20f);
			// The controller moves Speed × deltaTime toward the target point on each call, so this
			// node has to run every frame to cover the gap.
			Fighter.Controller.Move(Quaternion.LookRotation(Fighter.TargetPoint - Fighter.Position) * Vector3.forward * Time.deltaTime * this.Speed);
			Fighter.Position = new Vector3(Fighter.Position.x, 0f, Fighter.Position.z);
		}
		if (Fighter.m_eType == eFighterType.eFT_Pet && GameGlobal.IsRealFighter && Time.realtimeSinceStartup > Fighter.MoveSendLocker)
		{
			CMsgPacket cMsgPacket = new CMsgPacket(eServerPrivate.MSG_GBC_ACK_BATTLE_PET_MOVE_1V1);
			cMsgPacket.Serialize(GameGlobal.BattleRoomID);
			cMsgPacket.Serialize(Fighter.TargetPoint.x);
			cMsgPacket.Serialize(Fighter.TargetPoint.z);
			cMsgPacket.SendMsgToServer(false, 1000f, null);
			Fighter.MoveSendLocker = Time.realtimeSinceStartup + 0.5f;
		}
		return true;
	}
}
/// <summary>
/// Returns true even when no target is found, so later nodes have to check Target themselves.
/// </summary>
public class SNode_FindEnimy : SBehaviorTreeBase
{
	public override bool Init(SecurityElement Obj)
	{
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		Fighter.Target = Single<CFighterManager>.Instance.GetNearestTarget(Fighter);
		return true;
	}
}
public class SNode_FindAlliance : SBehaviorTreeBase
{
	public override bool Init(SecurityElement Obj)
	{
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		Fighter.Target = Single<CFighterManager>.Instance.GetNearestAlliance(Fighter);
		return true;
	}
}
public class SNode_GotoDirection : SBehaviorTreeBase
{
	private float Speed;

	private float fTime;

	private string ActionName = "Run";

	public override bool Init(SecurityElement Obj)
	{
		this.ActionName = Obj.Attribute("ActionName");
		this.Speed = float.Parse(Obj.Attribute("Speed"));
		this.fTime = float.Parse(Obj.Attribute("Time"));
		return true;
	}

	/// <summary>
	/// Walks toward the scene's navigation point and idles once the fighter is within 0.2 of it.
	/// </summary>
	public override bool Execute(CFighter Fighter)
	{
		if (Fighter.IsActionLock(eActionLock.eAL_Attack))
		{
			return false;
		}
		Vector3 naviPoint = Single<CSceneManager>.Instance.GetNaviPoint();
		float num = GameGlobal.Distance(Fighter.Position, naviPoint);
		if (num <= 0.2f)
		{
			Fighter.Stop();
			Fighter.Controller.animation.PlayQueued("Idle");
			return true;
		}
		// New movement starts only when neither the move lock nor the special-skill lock is
		// active, so the direction and animation are renewed once every fTime seconds.
		if (!Fighter.IsActionLock(eActionLock.eAL_Move) && !Fighter.IsActionLock(eActionLock.eAL_SpecialSkill))
		{
			Fighter.MoveSpeed = this.Speed;
			// A navigation point at the origin is treated as missing.
			if (Single<CSceneManager>.Instance.GetNaviPoint() == Vector3.zero)
			{
				UnityEngine.Debug.LogError("Lack of NaviPoint");
				return false;
			}
			Fighter.SetDirect(naviPoint);
			Fighter.SetLookAt(naviPoint);
			Fighter.PlayAction(this.ActionName, 1f, -1f, false);
			Fighter.ActionLock(eActionLock.eAL_Move, this.fTime);
		}
		return true;
	}
}
public class SNode_GotoPosition : SBehaviorTreeBase
{
	private float Speed;

	private float Angle;

	private float fTime;

	private string ActionName = "Run";

	public override bool Init(SecurityElement Obj)
	{
		this.ActionName = Obj.Attribute("ActionName");
		this.Speed = float.Parse(Obj.Attribute("Speed"));
		this.Angle = float.Parse(Obj.Attribute("Angle"));
		this.fTime = float.Parse(Obj.Attribute("Time"));
		return true;
	}

	/// <summary>
	/// Sets the heading to the player's current rotation turned Angle degrees around the vertical
	/// axis, then runs that way for fTime seconds.
	/// </summary>
	public override bool Execute(CFighter Fighter)
	{
		if (!Fighter.IsActionLock(eActionLock.eAL_Move))
		{
			Fighter.MoveSpeed = this.Speed;
			Quaternion quaternion = Quaternion.AngleAxis(this.Angle, Vector3.up);
			// The heading comes from the player's transform, not this fighter's, so for example
			// Angle 90 sends the fighter out to the player's side.
			Fighter.TargetDirect = quaternion * Single<CFighterManager>.Instance.Player.GetTransform.rotation;
			Fighter.SetDirect(Fighter.TargetDirect);
			Fighter.PlayAction(this.ActionName, 1f, -1f, false);
			Fighter.ActionLock(eActionLock.eAL_Move, this.fTime);
		}
		return true;
	}
}
public class SNode_AILocker : SBehaviorTreeBase
{
	private float AILockTime;

	public override bool Init(SecurityElement Obj)
	{
		this.AILockTime = float.Parse(Obj.Attribute("AILockTime"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		Fighter.ActionLock(eActionLock.eAL_AI_Input, this.AILockTime);
		return true;
	}
}
public class SNode_SetSwitcher : SBehaviorTreeBase
{
	private byte Index;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Index = byte.Parse(Obj.Attribute("Index"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		if (this.Result)
		{
			// Index is masked with 31 so that the shift stays within the 32 bits of AISwitcher:
			// Index 35 acts on bit 3.
			Fighter.AISwitcher |= 1u << (int)(this.Index & 31);
		}
		else
		{
			Fighter.AISwitcher &= ~(1u << (int)(this.Index & 31));
		}
		return true;
	}
}
public class SNode_SetAllSwitcher : SBehaviorTreeBase
{
	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// The maximum uint value sets all 32 switch bits.
		Fighter.AISwitcher = (this.Result ? 4294967295u : 0u);
		return true;
	}
}
public class SNode_SetAIStatus : SBehaviorTreeBase
{
	private short Status;

	public override bool Init(SecurityElement Obj)
	{
		this.Status = short.Parse(Obj.Attribute("Status"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		Fighter.AIStatus = this.Status;
		return true;
	}
}
public class SNode_ModifyAIStatus : SBehaviorTreeBase
{
	private short Status;

	public override bool Init(SecurityElement Obj)
	{
		this.Status = short.Parse(Obj.Attribute("Status"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// Adds Status to the current AIStatus, so a negative Status lowers it.
		Fighter.AIStatus += this.Status;
		return true;
	}
}
public class SNode_SetEffectLocking : SBehaviorTreeBase
{
	private eActionLock LockType;

	private float LockTime;

	public override bool Init(SecurityElement Obj)
	{
		// The Index attribute is read as the integer value of an eActionLock.
		this.LockType = (eActionLock)int.Parse(Obj.Attribute("Index"));
		this.LockTime = float.Parse(Obj.Attribute("Time"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		Fighter.ActionLock(this.LockType, this.LockTime);
		return true;
	}
}
public class SNode_SummonMonster : SBehaviorTreeBase
{
	private Vector3 BornPos;

	private bool WorldSet;

	private ushort usModleID;

	public override bool Init(SecurityElement Obj)
	{
		this.usModleID = ushort.Parse(Obj.Attribute("ModleID"));
		this.WorldSet = bool.Parse(Obj.Attribute("WorldSet"));
		// BornPos must have exactly three comma-separated numbers (x, y, z), or Init returns
		// false.
		string[] array = Obj.Attribute("BornPos").Split(new char[]
		{
			','
		});
		if (array.Length != 3)
		{
			return false;
		}
		this.BornPos.x = float.Parse(array[0]);
		this.BornPos.y = float.Parse(array[1]);
		this.BornPos.z = float.Parse(array[2]);
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		return true;
	}
}
