/*
 * Wraps a MemoryStream with a BinaryWriter when built empty or a BinaryReader when built from
 * bytes, never both, so each instance only writes or only reads.
 */
using System.IO;
using System.Text;

/// <summary>
/// 内存序列化: 写入时依次给 asInt/asShort/asString 赋值, GetBuffer 取出字节; 读取时用字节构造, 按同样顺序取值
/// (小端, 字符串为长度前缀的 UTF8)
/// </summary>
public class CMemorySerialize
{
    private MemoryStream m_Stream;
    private BinaryReader m_Reader;
    private BinaryWriter m_Writer;

    public CMemorySerialize()
    {
        m_Stream = new MemoryStream();
        m_Writer = new BinaryWriter(m_Stream, Encoding.UTF8);
    }

    public CMemorySerialize(byte[] bytes)
    {
        m_Stream = new MemoryStream(bytes);
        m_Reader = new BinaryReader(m_Stream, Encoding.UTF8);
    }

    public int asInt
    {
        // Each get consumes the next bytes, so reading a property twice returns two successive
        // values.
        get { return m_Reader.ReadInt32(); }
        set { m_Writer.Write(value); }
    }

    public short asShort
    {
        get { return m_Reader.ReadInt16(); }
        set { m_Writer.Write(value); }
    }

    public string asString
    {
        get { return m_Reader.ReadString(); }
        set { m_Writer.Write(value); }
    }

    public byte[] GetBuffer()
    {
        // Flush first so the writer's pending bytes reach the stream before it is copied.
        m_Writer.Flush();
        return m_Stream.ToArray();
    }
}
