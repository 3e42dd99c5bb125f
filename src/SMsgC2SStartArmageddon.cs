/*
 * Writes the scene ID and then the whole friend dictionary. Nothing is sent on construction, and
 * FriendDic starts empty for the caller to fill.
 */
using System.Collections.Generic;

/// <summary>
/// 开始末日决战; extra 为战役类型, 带上邀请的好友 &lt;charID, accountID&gt;.
/// </summary>
public class SMsgC2SStartArmageddon : SMsgC2SBase
{
    public ushort usSceneID;
    public Dictionary<uint, uint> FriendDic = new Dictionary<uint, uint>();

    public SMsgC2SStartArmageddon() : base(eServerPrivate.MSG_CBM_REQ_START_BIGBOSS)
    {
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(usSceneID).Serialize(FriendDic);
    }
}
