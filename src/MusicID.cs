/// <summary>
/// 界面音效序号(MusicTag.button 组): 0 点击, 1 关闭, 19 交易, 24 招募/开箱
/// </summary>
public enum MusicID
{
    button = 0,
    general_button = 0,
    close = 1,
    button_return = 1,
    buy = 19,
    recruit_button = 24,
}
