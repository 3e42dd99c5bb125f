/// <summary>
/// A friend record: send and heart states, account and character IDs, and offline time.
/// </summary>
public struct SFriendInfo
{
    public byte  ucSendState;
	public byte  ucHeartState;
	public uint  uiAccountID;
	public uint  uiCharID;
	public uint  uiOfflineTime;  
}
