/// <summary>
/// 背包：Director 通过它取物品数量、背包上限，并整理物品顺序
/// </summary>
public abstract class BackBase
{
    /// <summary>
    /// 背包中物品数量
    /// </summary>
    public abstract int Count { get; }

    /// <summary>
    /// 背包上限
    /// </summary>
    public abstract int MaxCount { get; }

    /// <summary>
    /// 整理背包
    /// </summary>
    public virtual void Sort()
    {
    }
}
