/// <summary>
/// Behavior-tree condition that succeeds while MonsterNumber is at least
/// GetMonsterType(MonsterType). For example, a limit of 3 passes at 3 and fails at 4.
/// </summary>
public class SNode_MonsterNumber : SBehaviorTreeBase {
    private byte        MonsterType;
    private ushort      MonsterNum;

	public SNode_MonsterNumber() {
	}

	public override bool Init(System.Security.SecurityElement Obj) {
		MonsterType = byte.Parse(Obj.Attribute("MonsterType"));
        MonsterNum = ushort.Parse(Obj.Attribute("MonsterNumber"));
		return true;
	}

	public override bool Execute(CFighter Fighter) {        
        return MonsterNum >= Single<CFighterManager>.Instance.GetMonsterType(MonsterType);
    }
}
