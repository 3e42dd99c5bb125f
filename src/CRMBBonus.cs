using UnityEngine;

/// <summary>
/// RMB礼包的一项: 按充值档位购买的物品.
/// 消息中的顺序: 礼包ID(u8), 购买的事件标记(u8), 充值档位(u8), 物品ID(u16), 价格说明(utf8, '|' 分隔),
/// 描述(utf8), 在界面上的位置(3 个 float).
/// </summary>
public class CRMBBonus
{
    public byte btBonusID;
    public byte btEventFlag;
    public byte btCommPayLevel;
    public ushort usItemID;
    public string strContext;
    public string strDes;
    public Vector3 v3Pos;

    public CRMBBonus(CMsg Msg)
    {
        Msg.Deserialize(ref btBonusID)
            .Deserialize(ref btEventFlag)
            .Deserialize(ref btCommPayLevel)
            .Deserialize(ref usItemID)
            .Deserialize(ref strContext)
            .Deserialize(ref strDes)
            .Deserialize(ref v3Pos);
    }
}
