/// <summary>
/// 账号事件标记 CAccountData.m_uiEventFlag 的位序号 (IsEventFinished 检查该位).
/// eEF_FinishStory 是 6: 完成剧情时置 1 << 6 (CSceneManager.Events.cs). 其余位由服务器定义, 活动表的 btEventFlag 也是位序号.
/// </summary>
public enum EventFlag
{
    eEF_First_BigBox = 1,   //已开过首次大宝箱
    eEF_ForeverCard = 2,    //已购买永久卡
    eEF_FinishStory = 6,    //已完成剧情
}
