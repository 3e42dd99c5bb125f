/*
 * Builds and immediately sends a request for equipment ulKey to devour the listed items. Serialize
 * writes the key with SerializeX, then DevourList.
 */
using System.Collections.Generic;

/// <summary>
/// 装备 ulKey 吞噬所选的装备, 构造即发送.
/// </summary>
public class CMsg_EquipDevour : SMsgC2SBase
{
    public ulong ulKey;
    public List<ulong> DevourList;

    public CMsg_EquipDevour(ulong key, List<ulong> devourList) : base(eServerPrivate.MSG_CBM_REQ_EQUIP_DEVOUR)
    {
        ulKey = key;
        DevourList = devourList;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.SerializeX(ulKey).Serialize(DevourList);
    }
}
