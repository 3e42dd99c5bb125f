using System.Security;

/// <summary>
/// Node that reports a hit by noticing that HP has changed since the last check.
/// </summary>
public class SNode_BeHit : SBehaviorTreeBase {
    private bool btemp;

	public SNode_BeHit() {
	}

	public override bool Init(SecurityElement Obj) {
		return true;
	}

    public override bool Execute(CFighter Fighter) {
        btemp = false;
        if (Fighter.curHP != Fighter.HP.Value)
        {
            btemp = true;
            // Caching the current HP means only a later change counts as a new hit.
            Fighter.curHP = Fighter.HP.Value;
        }

        // btemp is true only on the tick where HP changed.
        return btemp;	
	}
}
