/// <summary>
/// Behavior-tree condition node that parses a Count attribute at Init and returns true from every
/// Execute.
/// </summary>
public class SNode_IsSummonCountLess : SBehaviorTreeBase {
    //召唤物数量
    private int Count;

    public SNode_IsSummonCountLess() { }

    public override bool Init(System.Security.SecurityElement Obj) {
        Count = ushort.Parse(Obj.Attribute("Count"));
        return true;
    }

    public override bool Execute(CFighter Fighter) {
        return true;
    }
}
