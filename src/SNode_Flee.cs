/*
 * Behavior-tree action that sends a fighter running on a heading offset from the player's facing.
 * Init reads the action name, speed, angle and time from XML attributes, and Execute applies them
 * unless the attack lock is active.
 */
using UnityEngine;

public class SNode_Flee : SBehaviorTreeBase {
    //动作名字
    private string      ActionName = "Run";
	//速度
	private float		Speed;
    //角度
    private float       Angle;
    //持续时间
    private float       fTime;

	public SNode_Flee() {
	}

	public override bool Init(System.Security.SecurityElement Obj) {
		ActionName = Obj.Attribute("ActionName");
		Speed = float.Parse(Obj.Attribute("Speed"));
        Angle = float.Parse(Obj.Attribute("Angle"));
        fTime = float.Parse(Obj.Attribute("Time"));
		return true;
	}

	public override bool Execute(CFighter Fighter) {
        // While the attack lock holds, the node returns false and changes nothing.
        if (Fighter.IsActionLock(eActionLock.eAL_Attack))
        {
            return false;
        }

		Fighter.MoveSpeed = Speed;
        // The heading is the player's rotation turned Angle degrees about world up; Angle 180
        // faces opposite the player.
        Quaternion t_Rot = Quaternion.AngleAxis(Angle, Vector3.up);
        Fighter.SetDirect(t_Rot * Single<CFighterManager>.Instance.Player.GetTransform.rotation);
		Fighter.PlayAction(ActionName,1,-1,false);
        // The move lock lasts fTime, taken from the Time attribute.
        Fighter.ActionLock(eActionLock.eAL_Move, fTime);
		
		return true;
	}
}
