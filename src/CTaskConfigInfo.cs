/// <summary>
/// 任务分类配置 (TaskConfig.txt 一行, 列见 eTaskConfig): 由 GameConfig.LoadTaskConfigInfo 读入, 按任务类型取.
/// </summary>
public class CTaskConfigInfo
{
    public byte btType;
    public string strName;
    public uint uiGold;
    public uint uiGem;
    /// <summary>
    /// 全部完成的奖励物品
    /// </summary>
    public ushort usItemID;
    public ushort usItemCount;
    /// <summary>
    /// 该类任务的总数
    /// </summary>
    public byte btTotalCount;
    public byte btSort;
}
