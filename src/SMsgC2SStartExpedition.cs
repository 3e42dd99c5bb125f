/*
 * Builds and sends the request that starts an expedition. The constructor stores the scene and the
 * friend map, then calls SerializeSend with extra. Serialize writes the scene ID first and the map
 * second.
 */
using System.Collections.Generic;

/// <summary>
/// 开始远征: 场景和邀请的好友 &lt;charID, accountID&gt;, extra 为战役类型, 构造即发送.
/// </summary>
public class SMsgC2SStartExpedition : SMsgC2SBase
{
    public ushort usSceneID;
    public Dictionary<uint, uint> FriendDic;

    public SMsgC2SStartExpedition(ushort sceneID, Dictionary<uint, uint> friendDic, byte extra) : base(eServerPrivate.MSG_CBM_REQ_START_EXPEDITION)
    {
        usSceneID = sceneID;
        FriendDic = friendDic;
        SerializeSend(extra);
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(usSceneID).Serialize(FriendDic);
    }
}
