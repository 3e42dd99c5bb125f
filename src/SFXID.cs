/// <summary>
/// 界面音效序号(MusicTag.button 组), 与 MusicID 同一张表
/// </summary>
public enum SFXID
{
    Click = 0,
    Cancel = 1,
    Dragon_story_sell_card = 19,
}
