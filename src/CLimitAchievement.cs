/// <summary>
/// 限时成就类活动的一项 (战斗激情, 战力加成, 通关榜, 心意大放送, 月卡转盘, 恶魔试炼, 连充享好礼).
/// 消息中的顺序: 索引(u16), 排序(u8), 完成类型(u16), 参数1(u32), 参数2(u32), 前往界面(u16),
/// 名称(utf8), 活动说明(utf8), 开始时间(u32), 持续天数(u8), 然后是奖励 (见 CBonus).
/// </summary>
public class CLimitAchievement : CBonus
{
    public ushort usIndex;
    public byte btOrder;
    public ushort usCompleteType;
    public uint uiParam1;
    public uint uiParam2;
    public ushort usOpenUI;
    public string strContext;
    public string strActivityInfo;
    public uint uiStartTime;
    public byte btLastDay;

    public CLimitAchievement(CMsg Msg)
    {
        Msg.Deserialize(ref usIndex)
            .Deserialize(ref btOrder)
            .Deserialize(ref usCompleteType)
            .Deserialize(ref uiParam1)
            .Deserialize(ref uiParam2)
            .Deserialize(ref usOpenUI)
            .Deserialize(ref strContext)
            .Deserialize(ref strActivityInfo)
            .Deserialize(ref uiStartTime)
            .Deserialize(ref btLastDay);
        DeserializeBonus(Msg);
    }
}
