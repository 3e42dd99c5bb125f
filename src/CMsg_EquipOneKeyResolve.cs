/*
 * Builds and immediately sends a one-key break request. The only payload is the list of chosen
 * quality values, written by Serialize.
 */
using System.Collections.Generic;

/// <summary>
/// 一键分解所选品质的装备, 构造即发送.
/// </summary>
public class CMsg_EquipOneKeyResolve : SMsgC2SBase
{
    public List<byte> QualityList;

    public CMsg_EquipOneKeyResolve(List<byte> qualityList) : base(eServerPrivate.MSG_CBM_REQ_EQUIP_ONEKEY_BREAK)
    {
        QualityList = qualityList;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(QualityList);
    }
}
