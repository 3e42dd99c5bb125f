using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NetworkTests
{
    // A request as the windows build it: typed values after the 12-byte header, whose length,
    // type and extra byte the receiver reads back.
    [Fact]
    public void MessageBodyReadsBackInPushOrderAndHeaderCarriesLength()
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMD_REQ_CREATEROLE);
        msg.SetMsgExtra(3);
        msg.PushU16(2);
        msg.PushU32(70000);
        msg.PushUtf8String("Hero");
        msg.Serialize(new List<ushort> { 5, 6 });

        CMsg read = new CMsg(msg.m_Buffer, (int)msg.GetLength(), 0);
        Assert.Equal(12 + 2 + 4 + (2 + 4) + (2 + 2 * 2), (int)read.GetLength());
        Assert.Equal((ushort)eServerPrivate.MSG_CBMD_REQ_CREATEROLE, read.GetMsgType());
        Assert.Equal(3, read.GetMsgExtra());
        read.SetOffset(12);
        Assert.Equal(2, read.PopU16());
        Assert.Equal(70000u, read.PopU32());
        Assert.Equal("Hero", read.PopUtf8String());
        List<ushort> list = new List<ushort>();
        read.Deserialize(ref list);
        Assert.Equal(new List<ushort> { 5, 6 }, list);
    }
}
