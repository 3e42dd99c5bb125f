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

public class XmlTableTests
{
    // The XML tables reach GameConfig through CXMLReaderWrapper and the SecurityParser tree:
    // one row per child element, values from its attributes.
    [Fact]
    public void LoadingTipsTableFillsRowsByTipId()
    {
        GameConfig config = new GameConfig();
        config.LoadLoadingTips("<Root><Item TipID=\"3\" Text=\"Rest\\nwell\" Pic=\"tip3\"/><Item TipID=\"7\" Text=\"Hi\" Pic=\"\"/></Root>");
        Assert.Equal(2, config.m_CLoadingTips.Count);
        Assert.Equal("Rest\nwell", config.m_CLoadingTips[3].Text);
        Assert.Equal("tip3", config.m_CLoadingTips[3].Pic);
    }

    // Bad XML leaves the table empty instead of throwing.
    [Fact]
    public void BrokenXmlGivesNoRows()
    {
        CXMLItemChild child;
        Assert.False(new CXMLReaderWrapper("<Root><Item", "Broken.xml").TryGetChild(out child));
    }
}
