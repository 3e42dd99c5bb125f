/// <summary>
/// 常用界面文字的文本ID(CUIManager.localText).
/// </summary>
public enum ECommonUIText
{
    /// <summary>
    /// Here {0} is the unlock level; below, {0}/{1} are the remaining and total counts.
    /// </summary>
    ECTYPE_LEVEL_UNLOCK = 1423,     //{0}级解锁
    ECTYPE_N_COUNT = 10009,         //剩余次数 {0}/{1}
}
