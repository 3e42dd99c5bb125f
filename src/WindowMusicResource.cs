/// <summary>
/// 界面音效序号(MusicTag.button 组), 与 MusicID 同一张表
/// </summary>
public enum WindowMusicResource
{
    audio_button_button = 0,
}
