/// <summary>
/// 登录快照里的一个好友.
/// </summary>
public class SMsgFriendInfo
{
    public SFriendInfo FriendInfo;

    public SMsgFriendInfo(CMsg Msg)
    {
        // Reads the send and heart states, then the account ID, character ID and offline time, in
        // that order.
        Msg.Deserialize(ref FriendInfo.ucSendState).Deserialize(ref FriendInfo.ucHeartState).Deserialize(ref FriendInfo.uiAccountID)
            .Deserialize(ref FriendInfo.uiCharID).Deserialize(ref FriendInfo.uiOfflineTime);
    }
}
