/*
 * Behavior-tree condition nodes that test a fighter or its target and return the result to the
 * tree. Most of them compare their test with the configured Result flag, so one class checks a
 * condition and, with Result false, its opposite. They read state written by the action nodes:
 * AIStatus, NodeIndex, AITimerArray, the action locks and the hurt counter. Settings are parsed
 * once in Init, and a missing or malformed attribute makes the Parse call throw.
 */
using System;
using System.Security;
using UnityEngine;

public class SNode_IsDistanceLess : SBehaviorTreeBase
{
	private float Distance;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Distance = float.Parse(Obj.Attribute("Distance"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// The gap subtracts both radii as in SNode_GotoEnimy. With no target the result is false
		// whatever Result is, because && stops before the comparison.
		return Fighter.Target != null && GameGlobal.Distance(Fighter.Position, Fighter.Target.Position) - (Fighter.Radius + Fighter.Target.Radius) < this.Distance == this.Result;
	}
}
public class SNode_IsAIStatusLess : SBehaviorTreeBase
{
	private short Status;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Status = short.Parse(Obj.Attribute("Status"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		return Fighter.AIStatus < this.Status == this.Result;
	}
}
public class SNode_IsAIStatus : SBehaviorTreeBase
{
	private short Status;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Status = short.Parse(Obj.Attribute("Status"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// Read as (AIStatus == Status) == Result.
		return Fighter.AIStatus == this.Status == this.Result;
	}
}
public class SNode_IsAttributeLess : SBehaviorTreeBase
{
	private byte Index;

	private float Value;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Index = byte.Parse(Obj.Attribute("Index"));
		this.Value = float.Parse(Obj.Attribute("Value"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		return Fighter.GetAttribute((eAttribute)this.Index) < this.Value == this.Result;
	}
}
public class SNode_IsXPMax : SBehaviorTreeBase
{
	public override bool Init(SecurityElement Obj)
	{
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// Result is not used; this only tests whether XP has reached its maximum.
		return Fighter.XP.Value == Fighter.XP.Max;
	}
}
public class SNode_IsHPLess : SBehaviorTreeBase
{
	private int Value;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Value = int.Parse(Obj.Attribute("Value"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		return Fighter.HP.Value < this.Value == this.Result;
	}
}
public class SNode_IsHPPercentLess : SBehaviorTreeBase
{
	private float Percent;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Percent = float.Parse(Obj.Attribute("Percent"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// HP is turned into a fraction before the comparison: 30 of 120 is 0.25, which is below a
		// Percent of 0.3.
		return (float)Fighter.HP.Value / (float)Fighter.HP.Max < this.Percent == this.Result;
	}
}
public class SNode_IsEnimyAttributeLess : SBehaviorTreeBase
{
	private byte Index;

	private float Value;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Index = byte.Parse(Obj.Attribute("Index"));
		this.Value = float.Parse(Obj.Attribute("Value"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		return Fighter.Target.GetAttribute((eAttribute)this.Index) < this.Value == this.Result;
	}
}
public class SNode_IsEnimyHPLess : SBehaviorTreeBase
{
	private int Value;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Value = int.Parse(Obj.Attribute("Value"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		return Fighter.Target.HP.Value < this.Value == this.Result;
	}
}
public class SNode_IsEnimyHPPercentLess : SBehaviorTreeBase
{
	private float Percent;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Percent = float.Parse(Obj.Attribute("Percent"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		return (float)Fighter.Target.HP.Value / (float)Fighter.Target.HP.Max < this.Percent == this.Result;
	}
}
public class SNode_IsRandHit : SBehaviorTreeBase
{
	private int Value;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Value = int.Parse(Obj.Attribute("Value"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// The int Range gives 1 to 99, so a Value of 30 passes for 29 of the 99 results.
		return UnityEngine.Random.Range(1, 100) < this.Value == this.Result;
	}
}
public class SNode_IsSkillReady : SBehaviorTreeBase
{
	private ushort Skill;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.Skill = ushort.Parse(Obj.Attribute("Skill"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		return Fighter.IsSkillReady(this.Skill) == this.Result;
	}
}
public class SNode_IsGameTimePass : SBehaviorTreeBase
{
	private float GameTime;

	private bool Result = true;

	public override bool Init(SecurityElement Obj)
	{
		this.GameTime = float.Parse(Obj.Attribute("GameTime"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// Compares GameGlobal.GameTime minus the current Time.time with the configured GameTime.
		return GameGlobal.GameTime - Time.time < this.GameTime == this.Result;
	}
}
public class SNode_IsEffectLocking : SBehaviorTreeBase
{
	private eActionLock LockerType;

	private bool Result;

	public override bool Init(SecurityElement Obj)
	{
		this.LockerType = (eActionLock)int.Parse(Obj.Attribute("Value"));
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		return Fighter.IsActionLock(this.LockerType) == this.Result;
	}
}
public class SNode_IsTimeup : SBehaviorTreeBase
{
	private int iTimerID;

	private bool bClear;

	public override bool Init(SecurityElement Obj)
	{
		this.iTimerID = int.Parse(Obj.Attribute("TimerID"));
		this.bClear = bool.Parse(Obj.Attribute("Clear"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// Only a timer armed by SNode_SetTimer passes: 0 means unset and -1 means already
		// consumed, and both fail the > 0.01 test.
		if (Fighter.AITimerArray[this.iTimerID] > 0.01f && Fighter.AITimerArray[this.iTimerID] < Time.time)
		{
			if (this.bClear)
			{
				// Clearing stores -1 so that the timer fires only once until SNode_SetTimer arms
				// it again.
				Fighter.AITimerArray[this.iTimerID] = -1f;
			}
			return true;
		}
		return false;
	}
}
public class SNode_IsHurtTarget : SBehaviorTreeBase
{
	private ushort usSkillID;

	public override bool Init(SecurityElement Obj)
	{
		this.usSkillID = ushort.Parse(Obj.Attribute("SkillID"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// The hurt counter is read and reset only while the fighter's current skill is the
		// configured one, so each hit is reported once.
		if (this.usSkillID == Fighter.CurrentSkillID)
		{
			bool result = Fighter.iHurt > 0;
			Fighter.iHurt = 0;
			return result;
		}
		return false;
	}
}
public class SNode_IsHaveTarget : SBehaviorTreeBase
{
	private bool Result;

	public override bool Init(SecurityElement Obj)
	{
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// A missing target or a destroyed game object gives false whatever Result is.
		if (Fighter.Target == null)
		{
			return false;
		}
		if (Fighter.Target.gameObject == null)
		{
			return false;
		}
		// The first clause is just Result at this point, so the node returns true only when Result
		// is true and the target's object is active.
		return Fighter.Target != null == this.Result && Fighter.Target.gameObject.activeSelf == this.Result;
	}
}
public class SNode_IsWayBlock : SBehaviorTreeBase
{
	private bool Result;

	public override bool Init(SecurityElement Obj)
	{
		this.Result = bool.Parse(Obj.Attribute("Result"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		return true;
	}
}
public class SNode_IsSwitchIndex : SBehaviorTreeBase
{
	private byte Value;

	private bool Result;

	public override bool Init(SecurityElement Obj)
	{
		this.Result = bool.Parse(Obj.Attribute("Result"));
		this.Value = byte.Parse(Obj.Attribute("Value"));
		return true;
	}

	public override bool Execute(CFighter Fighter)
	{
		// NodeIndex is written by SNode_SetSwitchIndex or SNode_SetSwitchRandomIndex.
		return (int)Fighter.NodeIndex == (int)this.Value == this.Result;
	}
}
