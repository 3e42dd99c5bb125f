using System.Collections.Generic;
using System.Security;

/// <summary>
/// 行为树节点基类. Init 读节点在 AI.xml 中的属性, Execute 对一个战斗者执行一次, 返回成败.
/// 组合节点(SNode_Sequence, SNode_Selector)把子节点放在 Children 里.
/// </summary>
public abstract class SBehaviorTreeBase
{
    public List<SBehaviorTreeBase> Children = new List<SBehaviorTreeBase>();

    public abstract bool Init(SecurityElement Obj);

    public abstract bool Execute(CFighter Fighter);
}
