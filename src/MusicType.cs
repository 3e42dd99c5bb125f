/// <summary>
/// 界面音效序号(MusicTag.button 组), 与 MusicID 同一张表
/// </summary>
public static class MusicType
{
    public const int Background = 0;
    public const int Effect = 1;
}
