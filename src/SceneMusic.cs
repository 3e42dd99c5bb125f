/// <summary>
/// 界面音效序号(MusicTag.button 组), 与 MusicID 同一张表
/// </summary>
public enum SceneMusic
{
    CommandButton = 0,
}
