/// <summary>
/// 界面音效序号(MusicTag.button 组), 与 MusicID 同一张表; 2 为升级成功
/// </summary>
public enum eMusic
{
    eMusic_Button = 0,
    eMusic_Cancel = 1,
    eMusic_SkillUpButton = 2,
}
