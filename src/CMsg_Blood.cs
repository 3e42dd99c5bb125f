/// <summary>
/// 激活 ucBloodType 血脉的下一个经脉点, 构造即发送.
/// </summary>
public class CMsg_Blood : SMsgC2SBase
{
    public byte ucBloodType;

    public CMsg_Blood(byte bloodType) : base(eServerPrivate.MSG_CBM_REQ_ACTIVE_BLOOD)
    {
        ucBloodType = bloodType;
        // Each new instance sends one request, and ucBloodType is set beforehand because Serialize
        // writes it.
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(ucBloodType);
    }
}
