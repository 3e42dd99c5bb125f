/*
 * Provides two composite behaviour-tree nodes that run their Children in list order against one
 * fighter. Both short-circuit: Sequence stops at the first false and Selector at the first true,
 * so later children are not executed. With no children, Sequence returns true and Selector returns
 * false.
 */
using System.Security;

/// <summary>
/// 顺序节点: 依次执行子节点, 遇到失败即失败, 全部成功才成功
/// </summary>
public class SNode_Sequence : SBehaviorTreeBase
{
    public override bool Init(SecurityElement Obj)
    {
        // Neither composite reads attributes from its element, so Init always succeeds.
        return true;
    }

    public override bool Execute(CFighter Fighter)
    {
        for (int i = 0; i < Children.Count; i++)
        {
            if (!Children[i].Execute(Fighter))
            {
                return false;
            }
        }
        return true;
    }
}

/// <summary>
/// 选择节点: 依次执行子节点, 遇到成功即成功, 全部失败才失败
/// </summary>
public class SNode_Selector : SBehaviorTreeBase
{
    public override bool Init(SecurityElement Obj)
    {
        return true;
    }

    public override bool Execute(CFighter Fighter)
    {
        for (int i = 0; i < Children.Count; i++)
        {
            if (Children[i].Execute(Fighter))
            {
                return true;
            }
        }
        return false;
    }
}
