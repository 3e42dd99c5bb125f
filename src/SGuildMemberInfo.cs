/// <summary>
/// A guild member: job title, account, character and guild IDs, contribution and offline time.
/// </summary>
public struct SGuildMemberInfo
{
    public byte  btJobTitle;
	public uint  uiAccountID;
	public uint  uiCharID;
	public uint  uiGuildID;
	public uint  Contribution;
	public uint  uiOfflineTime;
}
