/*
 * Builds and reads binary network messages in one byte array with a 12-byte header: a uint length
 * at offset 0, an extra byte at 5, a ushort message type at 6 and a uint ID at 8, all in
 * BitConverter's host byte order. Writers append at m_iTail and then rewrite the length field with
 * the new tail, so the header holds the total bytes written. Readers consume from m_iHead. The
 * Push, Serialize and property-setter families lay out each kind of value the same way, and the
 * Pop, Deserialize and getter families read that layout back, so reads must follow the sender's
 * write order. Most strings and collections carry a ushort length or count prefix.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CMsg
{

    /// <summary>
    /// Read cursor: the index of the next byte that any Pop, Deserialize or property getter takes,
    /// advanced by each value's size. Nothing compares it with m_iTail, so reading beyond the
    /// written data returns whatever the buffer holds. Reading beyond the array's end throws from
    /// BitConverter or the indexer.
    /// </summary>
    public int m_iHead;
    /// <summary>
    /// Write cursor and total message size: the index where the next appended byte goes. The array
    /// never grows, so an append beyond m_Buffer.Length throws.
    /// </summary>
    public int m_iTail;
    public byte[] m_Buffer;
    public CMsg m_Next;
    public enum eMsgCfg
    {
        /// <summary>
        /// A message with no payload therefore has m_iTail 12 and a length field of 12.
        /// </summary>
        MSG_HEADER_LENTH = 12,
        MSG_SMALL_PACKET = 1 << 6,
        /// <summary>
        /// Capacity used by the one-argument typed constructor, header included, which leaves 1012
        /// bytes for payload.
        /// </summary>
        MSG_PACKET_SIZE = 1024,
    }
    /// <summary>
    /// Byte count of the length field that SetLength writes at offset 0.
    /// </summary>
    public static int LengthSize = 4;
    /// <summary>
    /// Starts an outgoing message: the cursor skips the header, the type goes to bytes 6-7, and the
    /// length field reads 12 before any payload is pushed.
    /// </summary>
    public CMsg(ushort usType)
    {
        m_iHead = 0;
        m_iTail = (int)eMsgCfg.MSG_HEADER_LENTH;
        m_Buffer = new byte[(int)eMsgCfg.MSG_PACKET_SIZE];

        SetMsgType(usType);
        SetLength((uint)m_iTail);
    }
    /// <summary>
    /// Same as the typed constructor but with a caller-chosen capacity, which must be at least 12
    /// or writing the header throws.
    /// </summary>
    public CMsg(ushort usType, int ilength)
    {
        m_iHead = 0;
        m_iTail = (int)eMsgCfg.MSG_HEADER_LENTH;
        m_Buffer = new byte[(int)ilength];

        SetMsgType(usType);
        SetLength((uint)m_iTail);
    }
    /// <summary>
    /// Allocates an empty buffer, writes no header and leaves both cursors at 0.
    /// </summary>
    public CMsg(int ilength)
    {
        m_Buffer = new byte[ilength];
    }
    /// <summary>
    /// Wraps the given array itself with both cursors at 0, so reads start at the length field
    /// unless SetOffset moves m_iHead.
    /// </summary>
    public CMsg(byte[] buffer)
    {
        m_Buffer = buffer;
    }
    /// <summary>
    /// Copies ilength bytes from ioffset into a new array, so later changes to the source do not
    /// reach this message. m_iTail marks them all as written, and m_iHead stays at 0, the header's
    /// start.
    /// </summary>
    public CMsg(byte[] buffer, int ilength, int ioffset)
    {

        m_Buffer = new byte[(int)ilength];

        Buffer.BlockCopy(buffer, ioffset, m_Buffer, 0, ilength);
        m_iTail = ilength;
    }
    /// <summary>
    /// Takes ilength bytes from the byte buffer's head and advances that buffer's m_Head and this
    /// m_iTail by the same count, so each byte is consumed once. Unlike the Push methods, it leaves
    /// the length field unchanged.
    /// </summary>
    public void PushMsgData(CNetwork.CByteBuffer bytebuffer, int ilength)
    {
        Buffer.BlockCopy(bytebuffer.m_Buffer, bytebuffer.m_Head, m_Buffer, m_iTail, ilength);
        bytebuffer.m_Head += ilength;
        m_iTail += ilength;

    }
    /// <summary>
    /// Sets the read cursor to an absolute index, for example 12 to begin at the payload.
    /// </summary>
    public void SetOffset(int offset)
    {
        m_iHead = offset;
    }

    /// <summary>
    /// Every append calls this with m_iTail, so after one PushU16 on a fresh typed message the
    /// field reads 14.
    /// </summary>
    public void SetLength(uint length)
    {
        Buffer.BlockCopy(BitConverter.GetBytes(length), 0, m_Buffer, 0, 4);
    }
    public uint GetLength()
    {
        return BitConverter.ToUInt32(m_Buffer, 0);
    }
    /// <summary>
    /// Touches only bytes 6-7; the length field and both cursors are left alone.
    /// </summary>
    public void SetMsgType(ushort type)
    {
        Buffer.BlockCopy(BitConverter.GetBytes(type), 0, m_Buffer, 6, 2);
    }
    public byte GetMsgExtra()
    {
        return m_Buffer[5];
    }
    public void SetMsgExtra(byte b)
    {
        m_Buffer[5] = b;
    }
    public ushort GetMsgType()
    {
        return BitConverter.ToUInt16(m_Buffer, 6);
    }


    public void SetID(uint uiID)
    {
        Buffer.BlockCopy(BitConverter.GetBytes(uiID), 0, m_Buffer, 8, 4);
    }

    public uint GetID()
    {
        return BitConverter.ToUInt32(m_Buffer, 8);
    }
    /// <summary>
    /// Reads one byte and moves the cursor by one, so it pairs with PushI8,
    /// which writes only the low byte.
    /// </summary>
    public char PopI8()
    {
        return (char)m_Buffer[m_iHead++];
    }
    public byte PopU8()
    {
        return m_Buffer[m_iHead++];
    }
    public short PopI16()
    {
        short v = BitConverter.ToInt16(m_Buffer, m_iHead);
        m_iHead += 2;
        return v;
    }
    public ushort PopU16()
    {
        ushort v = BitConverter.ToUInt16(m_Buffer, m_iHead);
        m_iHead += 2;
        return v;
    }
    public int PopI32()
    {
        int v = BitConverter.ToInt32(m_Buffer, m_iHead);
        m_iHead += 4;
        return v;
    }
    public UInt32 PopU32()
    {
        UInt32 v = BitConverter.ToUInt32(m_Buffer, m_iHead);
        m_iHead += 4;
        return v;
    }
    public UInt64 PopU64()
    {
        UInt64 v = BitConverter.ToUInt64(m_Buffer, m_iHead);
        m_iHead += 8;
        return v;
    }
    public float PopFloat()
    {
        float v = BitConverter.ToSingle(m_Buffer, m_iHead);
        m_iHead += 4;
        return v;
    }
    /// <summary>
    /// Reads a ushort byte count, then that many bytes decoded with Encoding.Default, and advances
    /// m_iHead by the count plus 2. With bytes 03 00 61 62 63 at m_iHead 12, it returns "abc" and
    /// leaves m_iHead at 17.
    /// </summary>
    public string PopString()
    {
        int pos = m_iHead;
        ushort len = BitConverter.ToUInt16(m_Buffer, pos);
        pos += 2;
        m_iHead += len + 2;
        return Encoding.Default.GetString(m_Buffer, pos, len);
    }
    /// <summary>
    /// Same layout as PopString but decoded as UTF-8. PushUtf8String, Serialize(string) and the
    /// _string setter write this form.
    /// </summary>
    public string PopUtf8String()
    {
        int pos = m_iHead;
        ushort len = BitConverter.ToUInt16(m_Buffer, pos);
        pos += 2;
        m_iHead += len + 2;
        return Encoding.UTF8.GetString(m_Buffer, pos, len);
    }

    /// <summary>
    /// Reads exactly length bytes with no prefix, so the caller must already know the size. It
    /// pairs with the two-argument PushString, which writes no prefix.
    /// </summary>
    public string PopByteBuffer(int length)
    {
        int pos = m_iHead;
        m_iHead += length;

        return Encoding.Default.GetString(m_Buffer, pos, length);
    }
    /// <summary>
    /// Writes the encoded bytes with no length prefix, one PushU8 each, so the length field is
    /// rewritten after every byte. The count written is the encoded byte count; the length argument
    /// does not limit it.
    /// </summary>
    public void PushString(string str, uint length)
    {
        byte[] result = new byte[length];
        result = Encoding.Default.GetBytes(str);
        for (ushort i = 0; i < result.Length; i++)
        {
            PushU8(result[i]);
        }
    }

    public void PushString(string str)
    {

        // The prefix is the encoded byte count, not str.Length. Above 65535 bytes, only the low 16
        // bits of the count are kept.
        byte[] result = Encoding.Default.GetBytes(str);
        PushU16((ushort)result.Length);

        for (ushort i = 0; i < result.Length; i++)
        {
            PushU8(result[i]);
        }
    }

    public void PushUtf8String(string str)
    {
        byte[] result = Encoding.UTF8.GetBytes(str);
        PushU16((ushort)result.Length);

        for (ushort i = 0; i < result.Length; i++)
        {
            PushU8(result[i]);
        }
    }
    public void PushI8(char v)
    {
        int size = 1;
        // GetBytes on a char yields two bytes, and only the first is copied, which is the low byte
        // on little-endian hosts.
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
    }
    public void PushU8(byte v)
    {
        m_Buffer[m_iTail++] = v;
        SetLength((uint)m_iTail);
    }
    public void PushI16(short v)
    {
        int size = 2;
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
    }
    public void PushU16(ushort v)
    {
        int size = 2;
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
    }
    public void PushI32(int v)
    {
        int size = 4;
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
    }
    public void PushU32(uint v)
    {
        int size = 4;
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
    }
    public void PushU64(ulong v)
    {
        int size = 8;
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
    }
    public void PushFloat(float f)
    {
        // Appends the int returned by the float's GetHashCode as 4 bytes through PushI32. PopFloat
        // reads those 4 bytes back with BitConverter.ToSingle.
        int i = f.GetHashCode();
        PushI32(i);
    }
    public void PushByteBuffer(byte[] bytebuf)
    {
        // Copies the whole array with no length prefix, so the reader needs the size from
        // elsewhere, for example PopByteBuffer.
        Buffer.BlockCopy(bytebuf, 0, m_Buffer, m_iTail, bytebuf.Length);
        m_iTail += bytebuf.Length;
        SetLength((uint)m_iTail);
    }
    void Push<T>(T t)
    {
        // Dispatches on the static type T to the matching typed push, with strings written as
        // UTF-8 behind a ushort prefix. Any other type logs an error, writes nothing and leaves
        // m_iTail where it was.
        if (typeof(T) == typeof(string))
        {
            PushUtf8String((string)(object)t);
            return;
        }
        else if (typeof(T) == typeof(char))
        {
            PushI8((char)(object)t);
            return;
        }
        else if (typeof(T) == typeof(byte))
        {
            PushU8((byte)(object)t);
            return;
        }
        else if (typeof(T) == typeof(short))
        {
            PushI16((short)(object)t);
            return;
        }
        else if (typeof(T) == typeof(ushort))
        {
            PushU16((ushort)(object)t);
            return;
        }
        else if (typeof(T) == typeof(int))
        {
            PushI32((int)(object)t);
            return;
        }
        else if (typeof(T) == typeof(uint))
        {
            PushU32((uint)(object)t);
            return;
        }
        else if (typeof(T) == typeof(ulong))
        {
            PushU64((ulong)(object)t);
            return;
        }
        else if (typeof(T) == typeof(float))
        {
            PushFloat((float)(object)t);
            return;
        }
        Debug.LogError("Can't Push Type");
    }

    public void PushArray<T>(T[] tArray)
    {
        // The count is cast to ushort, so it matches the elements written only up to 65535. An
        // empty array writes just the 2-byte count 0.
        PushU16((ushort)tArray.Length);
        for (int j = 0; j < tArray.Length; j++)
        {
            Push(tArray[j]);
        }
    }
    public void PushList<T>(List<T> tList)
    {
        PushU16((ushort)tList.Count);
        for (int j = 0; j < tList.Count; j++)
        {
            Push(tList[j]);
        }
    }
    public void PushDic<K, V>(Dictionary<K, V> dic)
    {
        // Keys and values alternate, key first, in the dictionary's enumeration order.
        PushU16((ushort)dic.Count);
        foreach (KeyValuePair<K, V> kv in dic)
        {
            Push(kv.Key);
            Push(kv.Value);
        }
    }

    public T Pop<T>()
    {
        // Mirrors Push<T>. For an unsupported T it logs an error, returns default(T) and does not
        // move m_iHead.
        if (typeof(T) == typeof(string))
        {
            return (T)(object)PopUtf8String();
        }
        else if (typeof(T) == typeof(char))
        {
            return (T)(object)PopI8();
        }
        else if (typeof(T) == typeof(byte))
        {
            return (T)(object)PopU8();
        }
        else if (typeof(T) == typeof(short))
        {
            return (T)(object)PopI16();
        }
        else if (typeof(T) == typeof(ushort))
        {
            return (T)(object)PopU16();
        }
        else if (typeof(T) == typeof(int))
        {
            return (T)(object)PopI32();
        }
        else if (typeof(T) == typeof(uint))
        {
            return (T)(object)PopU32();
        }
        else if (typeof(T) == typeof(ulong))
        {
            return (T)(object)PopU64();
        }
        else if (typeof(T) == typeof(float))
        {
            return (T)(object)PopFloat();
        }

        Debug.LogError("Can't Pop Type");
        return default(T);
    }
    public T[] PopArray<T>()
    {
        // A count of 0 yields an empty array, and only the 2 count bytes are consumed.
        ushort count = this.PopU16();
        T[] ret = new T[count];
        for (ushort i = 0; i < count; i++)
        {
            ret[i] = Pop<T>();
        }
        return ret;
    }
    public List<T> PopList<T>()
    {
        ushort count = PopU16();
        List<T> tList = new List<T>();
        for (ushort i = 0; i < count; i++)
        {
            tList.Add(Pop<T>());
        }
        return tList;
    }
    public Dictionary<K, V> PopDic<K, V>()
    {
        Dictionary<K, V> dic = new Dictionary<K, V>();
        ushort count = PopU16();
        for (ushort i = 0; i < count; i++)
        {
            // C# evaluates arguments left to right, so Pop<K>() runs before Pop<V>(), matching
            // PushDic's key-then-value order. Add throws ArgumentException if the stream repeats a
            // key.
            dic.Add(Pop<K>(), Pop<V>());
        }
        return dic;
    }

    #region Serialize

    /// <summary>
    /// Each Serialize overload appends exactly like its Push counterpart and returns this, so calls
    /// chain as msg.Serialize(a).Serialize(b). The overload follows the argument's static type, so
    /// a literal 5 picks the int overload and writes 4 bytes.
    /// </summary>
    public CMsg Serialize(char v)
    {
        int size = 1;
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
        return this;
    }

    public CMsg Serialize(byte v)
    {
        m_Buffer[m_iTail++] = v;
        SetLength((uint)m_iTail);
        return this;
    }
    public CMsg Serialize(short v)
    {
        int size = 2;
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
        return this;
    }
    public CMsg Serialize(UInt16 v)
    {
        int size = 2;
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
        return this;
    }
    public CMsg Serialize(int v)
    {
        int size = 4;
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
        return this;
    }
    public CMsg Serialize(UInt32 v)
    {
        int size = 4;
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
        return this;
    }
    /// <summary>
    /// Writes 8 bytes like PushU64. A UInt64 passed to plain Serialize resolves to the float
    /// overload instead, since float is the only parameter it converts to implicitly, and that call
    /// writes 4 bytes.
    /// </summary>
    public CMsg SerializeX(UInt64 v)
    {
        int size = 8;
        Buffer.BlockCopy(BitConverter.GetBytes(v), 0, m_Buffer, m_iTail, size);
        m_iTail += size;
        SetLength((uint)m_iTail);
        return this;
    }
    public CMsg Serialize(float f)
    {
        int i = f.GetHashCode();
        PushI32(i);
        return this;
    }
    public CMsg Serialize(string s)
    {
        // UTF-8 bytes behind a ushort count, the same form as PushUtf8String.
        byte[] result = Encoding.UTF8.GetBytes(s);
        PushU16((ushort)result.Length);
        for (ushort i = 0; i < result.Length; i++)
        {
            PushU8(result[i]);
        }
        return this;
    }
    public CMsg Serialize(List<byte> ls)
    {
        PushU16((ushort)ls.Count);
        for (int i = 0; i < ls.Count; i++)
        {
            PushU8(ls[i]);
        }
        return this;
    }
    public CMsg Serialize(List<UInt16> ls)
    {
        PushU16((ushort)ls.Count);
        for (int i = 0; i < ls.Count; i++)
        {
            PushU16(ls[i]);
        }
        return this;
    }
    public CMsg Serialize(List<UInt32> ls)
    {
        PushU16((ushort)ls.Count);
        for (int i = 0; i < ls.Count; i++)
        {
            PushU32(ls[i]);
        }
        return this;
    }
    public CMsg Serialize(List<UInt64> ls)
    {
        PushU16((ushort)ls.Count);
        for (int i = 0; i < ls.Count; i++)
        {
            PushU64(ls[i]);
        }
        return this;
    }
    public CMsg Serialize(Dictionary<UInt16, UInt16> dic)
    {
        PushU16((ushort)dic.Count);
        foreach (KeyValuePair<UInt16, UInt16> kv in dic)
        {
            PushU16(kv.Key);
            PushU16(kv.Value);
        }
        return this;
    }
    public CMsg Serialize(Dictionary<UInt32, UInt32> dic)
    {
        PushU16((ushort)dic.Count);
        foreach (KeyValuePair<UInt32, UInt32> kv in dic)
        {
            PushU32(kv.Key);
            PushU32(kv.Value);
        }
        return this;
    }
    #endregion

    #region DeSerialize
    /// <summary>
    /// Each Deserialize reads into its ref target and returns this for chaining. Collections must
    /// be created by the caller, and entries are added to whatever they already hold.
    /// </summary>
    public CMsg Deserialize(ref char v)
    {
        v = (char)m_Buffer[m_iHead++];
        return this;
    }
    public CMsg Deserialize(ref byte v)
    {
        v = m_Buffer[m_iHead++];
        return this;
    }
    public CMsg Deserialize(ref short v)
    {
        v = BitConverter.ToInt16(m_Buffer, m_iHead);
        m_iHead += 2;
        return this;
    }
    public CMsg Deserialize(ref UInt16 v)
    {
        v = BitConverter.ToUInt16(m_Buffer, m_iHead);
        m_iHead += 2;
        return this;
    }
    public CMsg Deserialize(ref int v)
    {
        v = BitConverter.ToInt32(m_Buffer, m_iHead);
        m_iHead += 4;
        return this;
    }
    public CMsg Deserialize(ref UInt32 v)
    {
        v = BitConverter.ToUInt32(m_Buffer, m_iHead);
        m_iHead += 4;
        return this;
    }
    public CMsg Deserialize(ref UInt64 v)
    {
        v = BitConverter.ToUInt64(m_Buffer, m_iHead);
        m_iHead += 8;
        return this;
    }
    public CMsg Deserialize(ref float v)
    {
        v = BitConverter.ToSingle(m_Buffer, m_iHead);
        m_iHead += 4;
        return this;
    }
    public CMsg DeserializeConvertToString(ref string s)
    {
        // Reads a UTF-8 string and then passes it through convertCharset.
        s = PopUtf8String();
        s = convertCharset(s);
        return this;
    }
    public CMsg Deserialize(ref string s)
    {
        s = PopUtf8String();
        return this;
    }
    public CMsg DeserializeDefaultString(ref string s)
    {
        s = PopString();
        return this;
    }

    public CMsg DeserializeDefaultString(ref Dictionary<string, string> s)
    {
        // The entry count here is a 4-byte uint, unlike the ushort counts elsewhere. Keys and
        // values are Encoding.Default strings.
        UInt32 iSize = this.PopU32();
        for (UInt32 i = 0; i < iSize; i++)
        {
            s.Add(this.PopString(), this.PopString());
        }
        return this;
    }
    public CMsg Deserialize(ref Vector3 s)
    {
        // Reads 12 bytes in x, y, z order. Vector3 is a struct, so the ref is what makes the
        // values reach the caller.
        s.x = this.PopFloat();
        s.y = this.PopFloat();
        s.z = this.PopFloat();
        return this;
    }

    public CMsg Deserialize(ref Dictionary<string, UInt32> s)
    {
        // Each entry is an Encoding.Default key followed by a 4-byte value. One entry "ab" with 7
        // takes 2 count bytes plus 2 + 2 + 4, which is 10 bytes in all.
        UInt32 iSize = this.PopU16();
        for (ushort i = 0; i < iSize; i++)
        {
            string str = PopString();
            UInt32 value = PopU32();
            s.Add(str, value);
        }
        return this;
    }
    public CMsg Deserialize(ref Dictionary<UInt32, UInt32> dic)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            UInt32 k = PopU32();
            UInt32 v = PopU32();
            dic.Add(k, v);
        }
        return this;
    }
    public CMsg Deserialize(ref Dictionary<UInt16, UInt16> dic)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            UInt16 k = PopU16();
            UInt16 v = PopU16();
            dic.Add(k, v);
        }
        return this;
    }
    public CMsg Deserialize(ref Dictionary<byte, UInt32> dic)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            byte k = PopU8();
            UInt32 v = PopU32();
            dic.Add(k, v);
        }
        return this;
    }
    public CMsg Deserialize(ref Dictionary<UInt16, byte> dic)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            UInt16 k = PopU16();
            byte v = PopU8();
            dic.Add(k, v);
        }
        return this;
    }
    public CMsg Deserialize(ref Dictionary<UInt32, byte> dic)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            UInt32 k = PopU32();
            byte v = PopU8();
            // Assigns through the indexer instead of Add, so a repeated key keeps its last value
            // instead of throwing.
            dic[k] = v;
        }
        return this;
    }
    public CMsg Deserialize(ref Dictionary<UInt16, UInt32> dic)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            UInt16 k = PopU16();
            UInt32 v = PopU32();
            dic.Add(k, v);
        }
        return this;
    }
    public CMsg Deserialize(ref Dictionary<byte, byte> dic)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            byte k = PopU8();
            byte v = PopU8();
            dic.Add(k, v);
        }
        return this;
    }
    public CMsg Deserialize(ref UInt16[] array)
    {
        // Has no count prefix: it reads exactly array.Length ushorts, so the caller must size the
        // array beforehand.
        for (ushort i = 0; i < array.Length; i++)
        {
            UInt16 v = PopU16();
            array[i] = v;
        }
        return this;
    }
    public CMsg Deserialize(ref Dictionary<byte, UInt16> dic)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            byte k = PopU8();
            UInt16 v = PopU16();
            dic.Add(k, v);
        }
        return this;
    }

    public CMsg Deserialize(ref List<byte> ls)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            ls.Add(PopU8());
        }
        return this;
    }
    public CMsg Deserialize(ref List<UInt16> ls)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            ls.Add(PopU16());
        }
        return this;
    }
    public CMsg Deserialize(ref Dictionary<byte, List<UInt16>> dic)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            List<UInt16> ls = new List<UInt16>();
            byte key = PopU8();
            // Each value is a nested list with its own ushort count, read by the List<UInt16>
            // overload after the byte key.
            Deserialize(ref ls);
            dic.Add(key, ls);
        }
        return this;
    }
    public CMsg Deserialize(ref Dictionary<byte, Dictionary<UInt16, UInt32>> dic)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            Dictionary<UInt16, UInt32> value = new Dictionary<UInt16, UInt32>();
            byte key = PopU8();
            // Each value is a nested dictionary read by the Dictionary<UInt16, UInt32> overload,
            // count first.
            Deserialize(ref value);
            dic.Add(key, value);
        }
        return this;
    }
    public CMsg Deserialize(ref List<UInt32> ls)
    {
        ushort count = this.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            ls.Add(PopU32());
        }
        return this;
    }
    #endregion

    #region Property
    /// <summary>
    /// Getters consume from m_iHead and setters append at m_iTail, so even var a = msg._int changes
    /// state, and two reads return consecutive values.
    /// </summary>
    public char _char
    {
        get
        {
            return (char)m_Buffer[m_iHead++];
        }
        set
        {
            int size = 1;
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, m_Buffer, m_iTail, size);
            m_iTail += size;
            SetLength((uint)m_iTail);
        }
    }

    public byte _byte
    {
        get
        {
            return m_Buffer[m_iHead++];
        }
        set
        {
            m_Buffer[m_iTail++] = value;
            SetLength((uint)m_iTail);
        }
    }
    public short _short
    {
        get
        {
            short v = BitConverter.ToInt16(m_Buffer, m_iHead);
            m_iHead += 2;
            return v;
        }
        set
        {
            int size = 2;
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, m_Buffer, m_iTail, size);
            m_iTail += size;
            SetLength((uint)m_iTail);
        }
    }
    public ushort _ushort
    {
        get
        {
            ushort v = BitConverter.ToUInt16(m_Buffer, m_iHead);
            m_iHead += 2;
            return v;
        }
        set
        {
            int size = 2;
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, m_Buffer, m_iTail, size);
            m_iTail += size;
            SetLength((uint)m_iTail);
        }
    }
    public int _int
    {
        get
        {
            int v = BitConverter.ToInt32(m_Buffer, m_iHead);
            m_iHead += 4;
            return v;
        }
        set
        {
            int size = 4;
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, m_Buffer, m_iTail, size);
            m_iTail += size;
            SetLength((uint)m_iTail);
        }
    }
    public uint _uint
    {
        get
        {
            uint v = BitConverter.ToUInt32(m_Buffer, m_iHead);
            m_iHead += 4;
            return v;
        }
        set
        {
            int size = 4;
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, m_Buffer, m_iTail, size);
            m_iTail += size;
            SetLength((uint)m_iTail);
        }
    }
    public long _long
    {
        get
        {
            long v = BitConverter.ToInt64(m_Buffer, m_iHead);
            m_iHead += 8;
            return v;
        }
        set
        {
            int size = 8;
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, m_Buffer, m_iTail, size);
            m_iTail += size;
            SetLength((uint)m_iTail);
        }
    }
    public string _string
    {
        get
        {
            int pos = m_iHead;
            ushort len = BitConverter.ToUInt16(m_Buffer, pos);
            pos += 2;
            m_iHead += len + 2;
            return Encoding.UTF8.GetString(m_Buffer, pos, len);
        }
        set
        {
            byte[] result = Encoding.UTF8.GetBytes(value);
            PushU16((ushort)result.Length);
            for (ushort i = 0; i < result.Length; i++)
            {
                PushU8(result[i]);
            }
        }
    }
    public float _float
    {
        get
        {
            float v = BitConverter.ToSingle(m_Buffer, m_iHead);
            m_iHead += 4;
            return v;
        }
        set
        {
            int i = value.GetHashCode();
            PushI32(i);
        }
    }
    public double _double
    {
        get
        {
            // Stored as the 8 bytes of the double's bit pattern through _long, so the value
            // round-trips exactly.
            return BitConverter.Int64BitsToDouble(_long);
        }
        set
        {
            _long = BitConverter.DoubleToInt64Bits(value);
        }
    }
    #endregion

    // 中文 转换方法
    public string convertCharset(string s)
    {
        // Maps each char of s to one byte. The five listed code points go straight to that byte
        // value, and any other char goes through code page 1252, keeping the first encoded byte.
        // The bytes are then decoded as UTF-8, so text whose UTF-8 bytes were earlier read one
        // byte per char under that code page comes back as the original characters.
        int length = s.Length;
        byte[] test = new byte[length];
        for (int i = 0; i < length; i++)
        {
            char c = s[i];

            if (c == 0x81)
            {
                test[i] = 0x81;
            }
            else if (c == 0x8D)
            {
                test[i] = 0x8D;
            }
            else if (c == 0x8F)
            {
                test[i] = 0x8F;
            }
            else if (c == 0x90)
            {
                test[i] = 0x90;
            }
            else if (c == 0x9D)
            {
                test[i] = 0x9D;
            }
            else
            {
                char[] tmp = { c };
                test[i] = Encoding.GetEncoding(1252).GetBytes(tmp)[0];
            }
        }

        return Encoding.UTF8.GetString(test);
    }
}
