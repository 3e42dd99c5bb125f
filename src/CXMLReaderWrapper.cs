/*
 * Parses XML text with SecurityParser into a SecurityElement tree. It then hands out the root's
 * children one at a time as CXMLItemChild objects, each carrying the log name and a path string. A
 * private cursor records how far iteration has gone.
 */
using Mono.Xml;
using System.Security;
using UnityEngine;

/// <summary>
/// XML文件读取器,根据标识分割一个xml_config文件
/// </summary>
public class CXMLReaderWrapper
{
    private int iChildIndex = 0;
    private SecurityElement SEChild;

    /// <summary>
    /// 当前的XML的名字
    /// </summary>
    string XmlName;

    /// <summary>
    /// 传入文件(Context)和用于日志输出的文件名(TextName)构建XML读取器
    /// </summary>
    /// <param name="Context">文件流</param>
    /// <param name="TextName">用于日志输出的文件名</param>
    public CXMLReaderWrapper(string Context, string TextName)
    {
        this.XmlName = TextName;

        SecurityParser XmlParser = new SecurityParser();

        try
        {
            XmlParser.LoadXml(Context);

        }
        catch
        {
            // A parse failure is swallowed and the root stays null, so TryGetChild returns false
            // right away.
            return;
        }

        SEChild = XmlParser.ToXml();
    }
    /// <summary>
    /// 尝试获取子节点
    /// </summary>
    /// <param name="ItemChild">子节点容器</param>
    /// <returns>子节点是否存在</returns>
    public bool TryGetChild(out CXMLItemChild ItemChild)
    {
        ItemChild = null;

        if (SEChild == null || SEChild.Children == null)
            return false;

        if (iChildIndex < this.SEChild.Children.Count)
        {
            ItemChild = new CXMLItemChild((SecurityElement)this.SEChild.Children[iChildIndex++]);
            ItemChild.XmlName = XmlName;
            // A new child's ParentTag starts null, and appending to null gives just the suffix.
            // Because the index was already incremented, the first child of root "config" gets
            // "->config[1]".
            ItemChild.ParentTag += "->" + this.SEChild.Tag + "[" + iChildIndex + "]";
            return true;
        }
        return false;
    }
}
