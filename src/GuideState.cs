/// <summary>
/// 引导管理器的状态; Close 时不触发任何引导, 默认(0)为开启.
/// </summary>
public enum GuideState
{
    Open,
    Close,
}
