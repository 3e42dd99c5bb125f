using System;
using Xunit;

public class ConfigTableTests
{
    // The XML config loaders read one item's comma-separated values in field order.
    [Fact]
    public void ParamListReadsFieldsInOrderAndRefusesBadNumbers()
    {
        CXMLParamList list = new CXMLParamList("7,1.5,name,True,x".Split(','));
        Assert.Equal((byte)7, list.asByte());
        Assert.Equal(1.5f, list.asFloat());
        Assert.Equal("name", list.asString());
        Assert.True(list.asBool());
        Assert.Throws<FormatException>(() => list.asInt());
    }
}
