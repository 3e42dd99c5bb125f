/// <summary>
/// 秘境门的动画状态: 开/关为播放动画, Continue_ 为直接停在开着/关着
/// </summary>
public enum DoorAniState
{
    Open,
    Close,
    Continue_Open,
    Continue_Close,
}
