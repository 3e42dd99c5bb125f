/// <summary>
/// 世界BOSS活动的状态; 默认(0)为关闭.
/// </summary>
public enum DemonType
{
    DemonClose,     //未开启
    DemonReady,     //即将开始
    DemonStart,     //进行中
}
