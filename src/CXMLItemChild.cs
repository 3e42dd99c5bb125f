/*
 * Wraps one SecurityElement node and reads its attributes as typed values: scalars, lists, arrays,
 * dictionaries, vectors, bit flags and CXMLParamList segments. TryGetChild walks the node's
 * children with a cursor and gives each child the XML name and a path string, such as
 * "->root[1]->item[2]". The reading methods use that path in their assertion messages. Most
 * readers use the attribute value directly, so a missing attribute throws. Only GetParamList and
 * GetBitFlag catch failures; they assert and return null or 0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// XML解释器容器
/// </summary>
public class CXMLItemChild
{
    /// <summary>
    /// 当前的XML的名字
    /// </summary>
    public string XmlName;

    /// <summary>
    /// 远程XML文件名+当前表项的父级联结构字符串
    /// </summary>
    public string ParentTag;

    /// <summary>
    /// Cursor into SEChild.Children. TryGetChild advances it and ReSetIndex moves it; it starts at
    /// the first child.
    /// </summary>
    private int iChildIndex = 0;

    public System.Security.SecurityElement SEChild;

    public CXMLItemChild(System.Security.SecurityElement child)
    {
        this.SEChild = child;
    }
    /// <summary>
    /// 重新设子节点定位
    /// </summary>
    /// <param name="Index">索引</param>
    public void ReSetIndex(int Index)
    {
        // Setting 0 restarts iteration from the first child; a value at or past the child count
        // makes TryGetChild return false.
        iChildIndex = Index;
    }
    /// <summary>
    /// 获取改节点的Tag
    /// </summary>
    public string Tag
    {
        get{return SEChild.Tag;}
    }

    /// <summary>
    /// 尝试获取子节点的结构表单
    /// </summary>
    /// <param name="ItemChild"></param>
    /// <returns></returns>
    public bool TryGetChild(out CXMLItemChild ItemChild)
    {
        ItemChild = null;
        // A leaf element has no child collection, which counts as having no children.
        if (SEChild.Children == null)
            return false;

        if (iChildIndex < this.SEChild.Children.Count)
        {
            // The post-increment reads the current child and then advances, so the path uses a
            // 1-based position. For example, a parent with ParentTag "->root[2]" and tag "item"
            // labels its third child "->root[2]->item[3]".
            ItemChild = new CXMLItemChild((System.Security.SecurityElement)this.SEChild.Children[iChildIndex++]);
            ItemChild.XmlName = this.XmlName;
            ItemChild.ParentTag = this.ParentTag + "->" + this.SEChild.Tag + "[" + iChildIndex + "]";
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检查该子节点是否存在指定Tag的属性
    /// </summary>
    /// <param name="Tag"></param>
    /// <returns></returns>
    public bool Exist(string Tag)
    {
        // Attribute gives null for an absent name, so this is the way to test optional attributes
        // before calling a reader.
        return SEChild.Attribute(Tag) != null;
    }
    /// <summary>
    /// 转换成Vector2数据对象
    /// </summary>
    /// <param name="Tag"></param>
    /// <returns></returns>
    public Vector2 GetVector2(string Tag)
    {
        // Expects exactly two comma-separated numbers: "1.5,2" gives (1.5, 2). Any other count
        // asserts with the node path and returns Vector2.zero.
        string[] temp = SEChild.Attribute(Tag).Split(',');
        if(temp.Length!=2)
        {
            UAssert.Assert(false, "策划", new string[] { "Config : " + XmlName + ParentTag + "->" + SEChild.Tag + " find '" + Tag + "' Param Count != 2 Error!" });
            return Vector2.zero;
        }
        return new Vector2(float.Parse(temp[0]), float.Parse(temp[1]));
    }
    /// <summary>
    /// 转换为Vector3数据对象
    /// </summary>
    /// <param name="Tag"></param>
    /// <returns></returns>
    public Vector3 GetVector3(string Tag)
    {
        // Same as GetVector2 but needs three parts; "1,2" asserts and yields Vector3.zero.
        string[] temp = SEChild.Attribute(Tag).Split(',');
        if (temp.Length != 3)
        {
            UAssert.Assert(false, "策划", new string[] { "Config : " + XmlName + ParentTag + "->" + SEChild.Tag + " find '" + Tag + "' Param Count != 3 Error!" });
            return Vector3.zero;
        }
        return new Vector3(float.Parse(temp[0]), float.Parse(temp[1]), float.Parse(temp[2]));
    }
    /// <summary>
    /// 转换为 byte , ushort 字典
    /// </summary>
    /// <param name="Tag"></param>
    /// <param name="separator"></param>
    /// <param name="assignment"></param>
    /// <returns></returns>
    public Dictionary<byte, ushort> asByte_UShortDic(string Tag, char separator, char assignment)
    {
        // Entries are split by separator and each into key and value by assignment. With ';' and
        // ':', "1:10;2:20" gives {1:10, 2:20}.
        Dictionary<byte, ushort> dic = new Dictionary<byte, ushort>();

        string[] strArray = SEChild.Attribute(Tag).Split(separator);

        for (int i = 0; i < strArray.Length; ++i)
        {
            string[] chestDic = strArray[i].Split(assignment);
            // The first malformed entry stops parsing and returns what was read so far. An empty
            // attribute splits to one empty entry of length 1, so the result is empty.
            if (chestDic.Length != 2)
            {
                return dic;
            }
            // A duplicate key makes Dictionary.Add throw, and a bad number makes Parse throw;
            // neither is caught here.
            dic.Add(byte.Parse(chestDic[0]), ushort.Parse(chestDic[1]));
        }

        return dic;
    }
    /// <summary>
    /// 转换为 byte , string 字典
    /// </summary>
    /// <param name="Tag"></param>
    /// <param name="separator"></param>
    /// <param name="assignment"></param>
    /// <returns></returns>
    public Dictionary<byte, string> asByte_StringDic(string Tag, char separator, char assignment)
    {
        // Same splitting as asByte_UShortDic, except the value is kept as the raw string.
        Dictionary<byte, string> dic = new Dictionary<byte, string>();

        string[] strArray = SEChild.Attribute(Tag).Split(separator);

        for (int i = 0; i < strArray.Length; ++i)
        {
            string[] chestDic = strArray[i].Split(assignment);
            if (chestDic.Length != 2)
            {
                return dic;
            }
            // Only the key is parsed; text after the assignment character is stored unchanged.
            dic.Add(byte.Parse(chestDic[0]), chestDic[1]);
        }

        return dic;
    }
    /// <summary>
    /// 转换为ushort , ushort 字典
    /// </summary>
    /// <param name="Tag"></param>
    /// <param name="separator"></param>
    /// <param name="assignment"></param>
    /// <returns></returns>
    public Dictionary<ushort, ushort> asUShort_UShortDic(string Tag, char separator, char assignment)
    {
        // Same splitting as asByte_UShortDic, with ushort keys, so keys above 255 are accepted.
        Dictionary<ushort, ushort> dic = new Dictionary<ushort, ushort>();

        string[] strArray = SEChild.Attribute(Tag).Split(separator);

        for (int i = 0; i < strArray.Length; ++i)
        {
            string[] chestDic = strArray[i].Split(assignment);
            if (chestDic.Length != 2)
            {
                return dic;
            }
            dic.Add(ushort.Parse(chestDic[0]), ushort.Parse(chestDic[1]));
        }

        return dic;
    }
    /// <summary>
    /// 获取字符串片段列表
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <param name="Count">指定数量</param>
    /// <param name="separator">分割字符</param>
    /// <returns></returns>
    public CXMLParamList GetParamList(string Tag, int Count, char separator)
    {
        try
        {
            // A missing attribute throws here and falls into the catch below, which asserts and
            // returns null.
            string[] temp = SEChild.Attribute(Tag).Split(separator);

            // The count must match exactly. "a,b,c" with Count 2 asserts and returns null, so
            // callers must handle null.
            if (temp.Length != Count)
            {
                UAssert.Assert(false, "策划", new string[] { "Config : " + XmlName + ParentTag + "->" + SEChild.Tag + " find '" + Tag + "'Count !=" + Count + " Error!" });
                return null;
            }
            // The new list reads from its first entry, and its path includes this node's tag for
            // its own messages.
            return new CXMLParamList(temp) { XmlName = XmlName, ParentTag = ParentTag + "->" + SEChild.Tag };
        }
        catch
        {
            UAssert.Assert(false, "策划", new string[] { "Config : " + XmlName + ParentTag + "->" + SEChild.Tag + " find '" + Tag + "' Error!" });
            return null;
        }
    }

    /// <summary>
    /// 转换为标记列表
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <param name="separator">分割字符</param>
    /// <returns></returns>
    public int GetBitFlag(string Tag, char separator)
    {
        try
        {
            int Flag = 0;
            string[] temp = SEChild.Attribute(Tag).Split(separator);
            for (int i = 0; i < temp.Length; ++i)
            {
                // Each number picks one bit, wrapped to 0..31 by the mask: "1,3" gives 2|8 = 10,
                // and "33" sets the same bit as "1".
                Flag |= 1 << (int.Parse(temp[i]) & 31);
            }
            return Flag;
        }
        catch
        {
            // A non-numeric piece or a missing attribute yields 0 after the assertion.
            UAssert.Assert(false, "策划", new string[] { "Config : " + XmlName + ParentTag + "->" + SEChild.Tag + " BitFlag '" + Tag + "' Error!" });
            return 0;
        }
    }

    /// <summary>
    /// 转换为字符串
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <returns></returns>
    public string asString(string Tag)
    {
        // Turns each backslash followed by n in the attribute text into a real line break.
        return SEChild.Attribute(Tag).Replace("\\n","\n");
    }
    /// <summary>
    /// 转换为字符
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <returns></returns>
    public char asChar(string Tag)
    {
        // Char.Parse requires the attribute to be exactly one character long.
        return System.Char.Parse(SEChild.Attribute(Tag));
    }
    /// <summary>
    /// 转换为byte
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <returns></returns>
    public byte asByte(string Tag)
    {
        // The scalar readers throw on a missing or malformed value. An out-of-range value, such as
        // "300" here, throws OverflowException.
        return System.Byte.Parse(SEChild.Attribute(Tag));
    }
    /// <summary>
    /// 转换为byte列表
    /// </summary>
    /// <param name="Tag"></param>
    /// <param name="separator"></param>
    /// <returns></returns>
    public List<byte> asByteList(string Tag, char separator)
    {
        string[] temp = SEChild.Attribute(Tag).Split(separator);
        List<byte> List = new List<byte>();
        for (int i = 0; i < temp.Length; ++i)
        {
            // Empty pieces are skipped: "1,,2" gives [1, 2], and an empty attribute gives an empty
            // list.
            if (temp[i].Length > 0)
            {
                List.Add(byte.Parse(temp[i]));
            }
        }

        return List;
    }
    /// <summary>
    /// 转换为short
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <returns></returns>
    public short asShort(string Tag)
    {
        return System.Int16.Parse(SEChild.Attribute(Tag));
    }
    /// <summary>
    /// 转换为ushort
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <returns></returns>
    public ushort asUShort(string Tag)
    {
        return System.UInt16.Parse(SEChild.Attribute(Tag));
    }
    /// <summary>
    /// 转换为int
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <returns></returns>
    public int asInt(string Tag)
    {
        return System.Int32.Parse(SEChild.Attribute(Tag));
    }
    /// <summary>
    /// 转换为uint
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <returns></returns>
    public uint asUInt(string Tag)
    {
        return System.UInt32.Parse(SEChild.Attribute(Tag));
    }
    /// <summary>
    /// 转换为float
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <returns></returns>
    public float asFloat(string Tag)
    {
        // Parses with the current culture, while CXMLParamList.asFloat parses with the invariant
        // culture.
        return System.Single.Parse(SEChild.Attribute(Tag));
    }
    /// <summary>
    /// 转换为double
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <returns></returns>
    public double asDouble(string Tag)
    {
        return System.Double.Parse(SEChild.Attribute(Tag));
    }
    /// <summary>
    /// 转换为bool
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <returns></returns>
    public bool asBool(string Tag)
    {
        return System.Boolean.Parse(SEChild.Attribute(Tag));
    }
    /// <summary>
    /// 转换为ushort列表
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <param name="separator">分割字符</param>
    /// <returns></returns>
    public List<ushort> asUShortList(string Tag, char separator)
    {
        string[] temp = SEChild.Attribute(Tag).Split(separator);
        List<ushort> List=new List<ushort>();
        for (int i = 0; i < temp.Length; ++i)
        {
            if (temp[i].Length > 0)
            {
                List.Add(ushort.Parse(temp[i]));
            }
        }

        return List;
    }
    /// <summary>
    /// 转换为Vector3
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <param name="separator">分割字符</param>
    /// <returns></returns>
    public Vector3 asVector3(string Tag, char separator = ',')
    {
        string[] temp = SEChild.Attribute(Tag).Split(separator);

        // Unlike GetVector3, a wrong part count returns zero without an assertion.
        if(temp.Length !=3)
        {
            return Vector3.zero;
        }
        return new Vector3( float.Parse(temp[0]),float.Parse(temp[1]),float.Parse(temp[2]) );
    }
    /// <summary>
    /// 获取ushort数组
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <param name="separator">分割字符</param>
    /// <returns></returns>
    public ushort[] asUShortArray(string Tag, char separator)
    {
        string[] temp = SEChild.Attribute(Tag).Split(separator);
        // The array has one slot per piece with no skipping, so an empty piece or an empty
        // attribute makes Parse throw.
        ushort[] arr = new ushort[temp.Length];
        for(int i=0;i<temp.Length;++i)
        {
            arr[i] = ushort.Parse(temp[i]);
        }
        return arr;
    }
    /// <summary>
    /// 获取uint数组
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <param name="separator"></param>
    /// <returns></returns>
    public uint[] asUIntArray(string Tag,char separator)
    {
        string[] temp = SEChild.Attribute(Tag).Split(separator);
        // Same as asUShortArray: an empty piece throws rather than being skipped.
        uint[] arr = new uint[temp.Length];
        for (int i = 0; i < temp.Length; ++i)
        {
            arr[i] = uint.Parse(temp[i]);
        }
        return arr;
    }
    /// <summary>
    /// 获取字符串列表
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <param name="separator">分割字符</param>
    /// <returns></returns>
    public List<string> asStringList(string Tag, char separator)
    {
        string[] temp = SEChild.Attribute(Tag).Split(separator);
        List<string> List = new List<string>();
        for (int i = 0; i < temp.Length; ++i)
        {
            // Empty pieces are dropped: "a,,b" gives ["a", "b"].
            if (temp[i].Length > 0)
            {
                List.Add(temp[i]);
            }
        }
        return List;
    }
    /// <summary>
    /// 获取字符数组
    /// </summary>
    /// <param name="Tag">标签</param>
    /// <param name="separator">分割字符</param>
    /// <returns></returns>
    public string[] asStringArray(string Tag, char separator)
    {
        string[] temp = SEChild.Attribute(Tag).Split(separator);
        string[] arr = new string[temp.Length];
        // Copies every piece, including empty ones: "a,,b" gives ["a", "", "b"], unlike
        // asStringList.
        for (int i = 0; i < temp.Length; ++i)
        {
            arr[i] = temp[i];
        }
        return arr;
    }
}
