/// <summary>
/// 目标的类型(与 eMonsterType 同一取值空间的 btType): 被攻击时提示"女神受到攻击"的 NPC.
/// </summary>
public enum eTarget
{
    NPC = 13,
}
