using UnityEngine;

/// <summary>
/// XML 配置文件读取器中，字符串参数列表的一段数据
/// </summary>
public class CXMLParamList
{
    /// <summary>
    /// Read cursor into StringList. Every as* call reads at Index and then advances it, so fields
    /// must be read in the order the string lists them.
    /// </summary>
    public int Index=0;
    /// <summary>
    /// Reading past the end throws IndexOutOfRangeException; the Parse calls throw on text that is
    /// malformed or out of range.
    /// </summary>
    public string[] StringList;

    /// <summary>
    /// 当前字符串段来自的XML的名字
    /// </summary>
    public string XmlName; 
    /// <summary>
    /// 当前字符串段的父级联结构字符串
    /// </summary>
    public string ParentTag;  

    /// <summary>
    /// 标准构造
    /// </summary>
    /// <param name="strlist"></param>
    public CXMLParamList(string[] strlist)
    {
        // The array is kept by reference and Index starts at 0.
        this.StringList = strlist;
    }

    /// <summary>
    /// 读取一个字符串并转化为字符 ! 注意方法自动完成了参数指针推进
    /// </summary>
    /// <returns>字符</returns>
    public string asString()
    {
        return StringList[Index++];
    }
    /// <summary>
    /// 读取一个字符串并转化为字符 ! 注意方法自动完成了参数指针推进
    /// </summary>
    /// <returns></returns>
    public char asChar()
    {
        return System.Char.Parse(StringList[Index++]);
    }
    /// <summary>
    /// 读取一个字符串并转化为byte ! 注意方法自动完成了参数指针推进
    /// </summary>
    /// <returns></returns>
    public byte asByte()
    {
        return System.Byte.Parse(StringList[Index++]);
    }
    /// <summary>
    /// 读取一个字符串并转化为short ! 注意方法自动完成了参数指针推进
    /// </summary>
    /// <returns></returns>
    public short asShort()
    {
        return System.Int16.Parse(StringList[Index++]);
    }
    /// <summary>
    /// 读取一个字符串并转化为ushort ! 注意方法自动完成了参数指针推进
    /// </summary>
    /// <returns></returns>
    public ushort asUShort()
    {
        return System.UInt16.Parse(StringList[Index++]);
    }
    /// <summary>
    /// 读取一个字符串并转化为int ! 注意方法自动完成了参数指针推进
    /// </summary>
    /// <returns></returns>
    public int asInt()
    {
        return System.Int32.Parse(StringList[Index++]);
    }
    /// <summary>
    /// 读取一个字符串并转化为uint ! 注意方法自动完成了参数指针推进
    /// </summary>
    /// <returns></returns>
    public uint asUInt()
    {
        return System.UInt32.Parse(StringList[Index++]);
    }
    /// <summary>
    /// 读取一个字符串并转化为float ! 注意方法自动完成了参数指针推进
    /// </summary>
    /// <returns></returns>
    public float asFloat()
    {
        return System.Single.Parse(StringList[Index++], System.Globalization.CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// 读取一个字符串并转化为double ! 注意方法自动完成了参数指针推进
    /// </summary>
    /// <returns></returns>
    public double asDouble()
    {
        return System.Double.Parse(StringList[Index++]);
    }
    /// <summary>
    /// 读取一个字符串并转化为bool ! 注意方法自动完成了参数指针推进
    /// </summary>
    /// <returns></returns>
    public bool asBool()
    {
        return System.Boolean.Parse(StringList[Index++]);
    }
}
