using System.Collections.Generic;

/// <summary>
/// 礼包开启结果: 今日次数、总次数、免费剩余秒数和获得的道具 (读出时加入背包).
/// </summary>
public class SMsgGiftBox
{
    public byte ucCounts;
    public byte ucTotal;
    public uint uiTime;
    public List<SItemCountInfo> list = new List<SItemCountInfo>();

    public SMsgGiftBox()
    {
    }

    public SMsgGiftBox(CMsg Msg)
    {
        Msg.Deserialize(ref ucCounts).Deserialize(ref ucTotal).Deserialize(ref uiTime);
        ushort count = Msg.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            SItemCountInfo item = new SItemCountInfo();
            Msg.Deserialize(ref item.usItemId).Deserialize(ref item.usCount);
            // The drawn items go into the bag; StorehouseView pops their names once the award view has shown them.
            Single<CAccountData>.Instance.AddItem(item.usItemId, item.usCount, true, true);
            list.Add(item);
        }
    }
}
