public enum eCArtifactForge
{
    /// <summary>
    /// Column order of the artifact forge table.
    /// </summary>
    ID = 0,
    Level,              //神器等级
    Att,                //属性(类型=值，逗号分割)
    NeedItem,           //所需材料(ItemID=num，逗号分割)
    Luck,               //幸运加成
    MaxLuck,            //幸运上限
    /// <summary>
    /// DisRate and CalRate are stored multiplied by 10000, so 2500 means 25%.
    /// </summary>
    DisRate,            //铸造机会消耗的概率 *10000
    CalRate,            //计算成功概率 *10000
    ResetCost,          //铸造重置消耗的钻石
    ResetId,            //重置解锁的ID
    ResetLv,            //重置解锁的等级
    ReturnRate,         //失败返回的幸运值概率
    NextId,				//成功解锁的下一个神器ID
    NextLv,				//成功解锁的神器等级
    Preview
}
