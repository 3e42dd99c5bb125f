/// <summary>
/// 创建公会: 名字、消耗货币类型、公会图标, 构造即发送.
/// </summary>
public class SMsgC2SCreateGuild : SMsgC2SBase
{
    public string strName;
    public byte ucCoinType;
    public byte ucIcon;

    public SMsgC2SCreateGuild(string name, byte coinType, byte icon) : base(eServerPrivate.MSG_CBM_REQ_CREATEGUILD)
    {
        strName = name;
        ucCoinType = coinType;
        ucIcon = icon;
        // The fields are assigned first because the constructor sends at once and Serialize writes
        // them in the order name, coin type, icon.
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(strName).Serialize(ucCoinType).Serialize(ucIcon);
    }
}
