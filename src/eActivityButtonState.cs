public enum eActivityButtonState
{
    /// <summary>
    /// Contiguous from 0 in this order, so a new state goes at the end.
    /// </summary>
    get = 0,  //领取
    buy,  //购买
    close, //已关闭
    canGet, //可领取
    Goto, //前去
    need //尚未领取
}
