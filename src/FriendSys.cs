/// <summary>
/// 好友之间送心 (体力) 的状态, 即 SFriendInfo.ucSendState 和 ucHeartState 的值.
/// 自己送出的状态为 eFriend 时还可以给这个好友送心.
/// </summary>
public enum FriendSys
{
    eFriend = 0,                // 还没有送心 / 没有收到心
    eHeartState_Recieve = 1,    // 已送出 / 收到心, 可以领取
    eHeartState_Accept = 2,     // 收到的心已领取
}
