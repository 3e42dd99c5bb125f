/// <summary>
/// 一件装备的数据, 按 CEquipData 的字段顺序读出: 装备ID、强化等级、贯通等级、失败次数、状态、
/// 突破经验、宝石孔, 以及随机属性 &lt;属性, 数值&gt;.
/// </summary>
public class SMsgEquipData
{
    public CEquipData data = new CEquipData();

    public SMsgEquipData(CMsg Msg)
    {
        Msg.Deserialize(ref data.usEquipID).Deserialize(ref data.ucEquipLevel).Deserialize(ref data.ucThroughLv).Deserialize(ref data.ucLoseCount)
            .Deserialize(ref data.ucState).Deserialize(ref data.exp).Deserialize(ref data.GemArray);
        // After the fixed fields comes a u16 count of random attributes. Each entry is an
        // attribute byte followed by a float. If an attribute repeats, the later value overwrites
        // the earlier one.
        ushort count = Msg.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            // C# evaluates the index before the right-hand side, so the attribute byte is popped
            // before its float.
            data.RandomAttribute[(eAttribute)Msg.PopU8()] = Msg.PopFloat();
        }
    }
}
