/// <summary>
/// 最近联系人的消息类型(AddChat 的最后一个参数), 普通私聊为 0.
/// </summary>
public enum eMailType
{
    eMailType_Normal = 0,
}
