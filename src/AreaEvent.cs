using System.Collections.Generic;

/// <summary>
/// 区域事件: 触发计数到达 usTriggerPoint 时依次执行其触发器
/// </summary>
public class AreaEvent
{
    public ushort usEventID;
    public ushort usTriggerPoint;
    public List<EventTrigger> EventTriggerList = new List<EventTrigger>();
}
