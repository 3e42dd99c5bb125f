/// <summary>
/// Behavior-tree node that, on every Execute, sets the fighter's Target to
/// CFighterManager.GetBase() and returns true. Init parses MonsterType as a byte.
/// </summary>
public class SNode_AttackType : SBehaviorTreeBase {
    private byte MonsterType;

	public SNode_AttackType() {
	}

	public override bool Init(System.Security.SecurityElement Obj) {
		MonsterType = byte.Parse(Obj.Attribute("MonsterType"));
		return true;
	}

	public override bool Execute(CFighter Fighter) {
        Fighter.Target = Single<CFighterManager>.Instance.GetBase(); 
        return true;
    }
}
