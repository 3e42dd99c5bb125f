/// <summary>
/// 常用提示的文本ID（CUIManager.localText）
/// </summary>
public static class sLocalStrID
{
    /// <summary>
    /// 副本今日次数已用完（与 ChapterWindow 扫荡时的同一提示）
    /// </summary>
    public const ushort eLS_ectypeInfoPlayedOut = 1420;
}
