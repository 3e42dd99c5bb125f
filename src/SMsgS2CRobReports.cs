/// <summary>
/// 掠夺战报: 报告ID、结果(0 被抢 1 防守成功 2 胜 3 负)、对方信息、战力与获得钻石.
/// </summary>
public class SMsgS2CRobReports
{
    public uint uiReportID;
    public byte ucResult;
    public SMsgS2CRobbedInfo RoleTip;
    public uint uiPower;
    public uint uiGetGem;
}
