/// <summary>
/// 变身卡界面当前显示的面板；默认是契约面板
/// </summary>
public enum ChanageCardUI
{
    /// <summary>
    /// Set to 0 explicitly; the later members follow as 1, 2 and 3.
    /// </summary>
    ContractUI = 0,     //契约
    StrongUI,           //强化
    CardInfo,           //卡牌信息
    SellCardUI,         //卖卡
}
