/// <summary>
/// 公会计数 m_GuildCountMap 的键.
/// </summary>
public enum CountType
{
    /// <summary>
    /// 上次领取福利后的公会贡献; 与 MyGuildWindow_Main 按 95 读取的是同一个计数.
    /// </summary>
    COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD = 95,
}
