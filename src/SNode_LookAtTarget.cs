/*
 * Behavior-tree action that turns a fighter toward its Target a bit each frame. It returns true
 * even when there is no target.
 */
using UnityEngine;

public class SNode_LookAtTarget : SBehaviorTreeBase {
    //角速度
    private float   AngleSpeed;

	public SNode_LookAtTarget() {		
	}

	public override bool Init(System.Security.SecurityElement Obj) {
		AngleSpeed = float.Parse(Obj.Attribute("AngleSpeed"));
		return true;
	}

	public override bool Execute(CFighter Fighter) {
        if (Fighter.Target != null && Fighter.Target.gameObject != null)
        {
            Quaternion t_Rot = Quaternion.LookRotation((Fighter.Target.Position - Fighter.Position));
            // Slerp covers deltaTime × AngleSpeed of the remaining turn, clamped to 1. At 60 fps,
            // AngleSpeed 6 closes a tenth of the gap per frame.
            Fighter.gameObject.transform.rotation = Quaternion.Slerp(Fighter.gameObject.transform.rotation, t_Rot, Time.deltaTime * AngleSpeed);
        }
        return true;
	}
}
