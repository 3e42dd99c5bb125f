/*
 * Wraps the text of one table cell and converts it on demand into scalars, arrays, lists,
 * dictionaries or vectors. Scalar getters other than asString and asBool use TryParse, so bad text
 * gives 0 (or '\0') instead of an error. asBool, the dictionary getters, asVector3 and the fixed
 * four-slot arrays call Parse and throw on a bad number. Compound getters split on a separator
 * first, and the dictionary getters split each piece again on an assignment character, casting
 * keys to the enums used elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class CStringCovert
{
    public string m_String;
    public CStringCovert()
    {
        // Placeholder text for a cell built without a source string; each numeric TryParse getter
        // reads it as 0.
        m_String = "Unknow";
    }
    public CStringCovert(string str)
    {
        m_String = str;
    }

    /// <summary>
    /// Two characters match when equal or 0x20 apart, the gap between ASCII upper and lower case
    /// letters, so "ID" matches "id"; strings of different lengths never match.
    /// </summary>
    private bool CompareNoCase(string s1, string s2)
    {
        if (s1.Length != s2.Length)
        {
            return false;
        }
        for (int i = 0; i < s1.Length; i++)
        {
            if (s1[i] == s2[i] || Mathf.Abs(s1[i] - s2[i]) == 0x20)
            {
                continue;
            }
            return false;
        }
        return true;
    }
    public string asString()
    {
        // A real newline would split the row in CSVReader, so cells store line breaks as backslash
        // followed by n, and this turns them back into newlines.
        return m_String.Replace("\\n", "\n");
    }
    public char asChar()
    {
        char value;
        // char.TryParse accepts exactly one character, so empty or longer text yields '\0'.
        char.TryParse(m_String, out value);
        return value;
    }
    public byte asByte()
    {
        byte value;
        byte.TryParse(m_String, out value);
        return value;
    }
    public short asShort()
    {
        short value;
        short.TryParse(m_String, out value);
        return value;
    }
    public ushort asUShort()
    {
        ushort value;
        ushort.TryParse(m_String, out value);
        return value;
    }
    public int asInt()
    {
        int value;
        int.TryParse(m_String, out value);
        return value;
    }
    public uint asUInt()
    {
        uint value;
        uint.TryParse(m_String, out value);
        return value;
    }
    public float asFloat()
    {
        float value;
        // Invariant culture fixes '.' as the decimal point and ',' as the group separator, so
        // "1,234.5" gives 1234.5 whatever the device locale; failure gives 0.
        float.TryParse(m_String, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
        return value;
    }
    public double asDouble()
    {
        double value;
        double.TryParse(m_String, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
        return value;
    }
    public bool asBool()
    {
        // Unlike the other scalar getters this throws FormatException on anything but true or
        // false, in any letter case.
        return bool.Parse(m_String);
    }
    public ushort[] asUShortArray(char separator)
    {
        string[] s_String_array = m_String.Split(separator);
        // One slot per piece, so an unparsable piece stays 0 and keeps its position: "3,x,5" with
        // ',' gives [3, 0, 5].
        ushort[] value = new ushort[s_String_array.Length];
        for (int i = 0; i < s_String_array.Length; i++)
        {
            ushort.TryParse(s_String_array[i], out value[i]);
        }
        return value;
    }
    public uint[] asUIntArray(char separator)
    {
        string[] s_String_array = m_String.Split(separator);
        // As in asUShortArray, bad pieces become 0 instead of being dropped.
        uint[] value = new uint[s_String_array.Length];
        for (int i = 0; i < s_String_array.Length; i++)
        {
            uint.TryParse(s_String_array[i], out value[i]);
        }
        return value;
    }
    public List<ushort> asUShortList(char separator)
    {
        List<ushort> list = new List<ushort>();
        string[] s_String_array = m_String.Split(separator);
        for (int i = 0; i < s_String_array.Length; i++)
        {
            ushort v = 0;
            // Here unparsable pieces are dropped, so "3,x,5" gives [3, 5] and an empty cell gives
            // an empty list.
            if (ushort.TryParse(s_String_array[i], out v))
            {
                list.Add(v);
            }
        }
        return list;
    }
    public Dictionary<eAttribute, float> asAttr_FloatDic(char separator, char assignment)
    {
        Dictionary<eAttribute, float> dic = new Dictionary<eAttribute, float>();
        // With ';' and ':', "1:0.5;3:2" maps attribute 1 to 0.5 and attribute 3 to 2; each key is
        // parsed as a byte and cast to eAttribute.
        string[] s_String_array = m_String.Split(separator);

        for (int i = 0; i < s_String_array.Length; i++)
        {
            string[] t_String_array = s_String_array[i].Split(assignment);
            // A piece without exactly one assignment character stops parsing and returns the pairs
            // read so far; an empty cell splits into one empty piece, so it returns an empty
            // dictionary.
            if (t_String_array.Length != 2)
            {
                Debug.LogError("asByte_UShortDic : " + m_String + " Dictionary Count != 2 Error!");
                return dic;
            }
            // A repeated key makes Dictionary.Add throw, and byte.Parse throws on keys above 255.
            dic.Add((eAttribute)byte.Parse(t_String_array[0]), float.Parse(t_String_array[1], CultureInfo.InvariantCulture));
        }
        return dic;
    }
    public Dictionary<CAccountData.eCoinType, uint> asCoin_UintDic(char separator, char assignment)
    {
        Dictionary<CAccountData.eCoinType, uint> dic = new Dictionary<CAccountData.eCoinType, uint>();
        string[] s_String_array = m_String.Split(separator);
        for (int i = 0; i < s_String_array.Length; i++)
        {
            string[] t_String_array = s_String_array[i].Split(assignment);
            if (t_String_array.Length != 2)
            {
                Debug.LogError("asByte_UShortDic : " + m_String + " Dictionary Count != 2 Error!");
                return dic;
            }
            // Coin type keys are parsed as bytes and cast to CAccountData.eCoinType; amounts must
            // fit a uint.
            dic.Add((CAccountData.eCoinType)byte.Parse(t_String_array[0]), uint.Parse(t_String_array[1]));
        }
        return dic;
    }
    public Dictionary<byte, ushort> asByte_UShortDic(char separator, char assignment)
    {
        Dictionary<byte, ushort> dic = new Dictionary<byte, ushort>();
        string[] s_String_array = m_String.Split(separator);
        for (int i = 0; i < s_String_array.Length; i++)
        {
            string[] t_String_array = s_String_array[i].Split(assignment);
            if (t_String_array.Length != 2)
            {
                // This malformed-pair exit returns the partial dictionary without logging, as do
                // the remaining pair getters.
                return dic;
            }
            dic.Add(byte.Parse(t_String_array[0]), ushort.Parse(t_String_array[1]));
        }
        return dic;
    }
    public Dictionary<byte, uint> asByte_UIntDic(char separator, char assignment)
    {
        Dictionary<byte, uint> dic = new Dictionary<byte, uint>();
        string[] s_String_array = m_String.Split(separator);
        for (int i = 0; i < s_String_array.Length; i++)
        {
            string[] t_String_array = s_String_array[i].Split(assignment);
            if (t_String_array.Length != 2)
            {
                return dic;
            }
            dic.Add(byte.Parse(t_String_array[0]), uint.Parse(t_String_array[1]));
        }
        return dic;
    }
    public Dictionary<ushort, ushort> asUShort_UShortDic(char separator, char assignment)
    {
        Dictionary<ushort, ushort> dic = new Dictionary<ushort, ushort>();
        string[] s_String_array = m_String.Split(separator);
        for (int i = 0; i < s_String_array.Length; i++)
        {
            string[] t_String_array = s_String_array[i].Split(assignment);
            if (t_String_array.Length != 2)
            {
                return dic;
            }
            dic.Add(ushort.Parse(t_String_array[0]), ushort.Parse(t_String_array[1]));
        }
        return dic;
    }
    public Dictionary<eStarCondition, ushort[]> asUShort_Dic(char separator, char assignment)
    {
        Dictionary<eStarCondition, ushort[]> dic = new Dictionary<eStarCondition, ushort[]>();
        string[] s_String_array = m_String.Split(separator);
        for (int i = 0; i < s_String_array.Length; i++)
        {
            string[] t_String_array = s_String_array[i].Split(assignment);

            // There is no piece-length check here, so a piece without the assignment character
            // throws IndexOutOfRangeException at t_String_array[1].
            eStarCondition tType = (eStarCondition)byte.Parse(t_String_array[0]);
            if (dic.ContainsKey(tType))
            {
                // A repeated condition is reported through UAssert; if execution goes on, the Add
                // below throws for the same key.
                UAssert.Assert(false, "策划" ,"重复的条件");
            }
            string[] tst_String_array = t_String_array[1].Split('|');

            // Listed condition types need exactly two values after the key; other types take any
            // count of '|'-separated values.
            if (tType == eStarCondition.eSC_NotSkillHit ||
                tType == eStarCondition.eSC_KillAssigned ||
                tType == eStarCondition.eSC_BackstabAssigned ||
                tType == eStarCondition.eSC_DownAssigned ||
                tType == eStarCondition.eSC_Skill0 ||
                tType == eStarCondition.eSC_Skill1 ||
                tType == eStarCondition.eSC_Skill2 ||
                tType == eStarCondition.eSC_Skill3 ||
                tType == eStarCondition.eSC_Skill4 ||
                tType == eStarCondition.eSC_Skill5 ||
                tType == eStarCondition.eSC_Skill6 ||
                tType == eStarCondition.eSC_Skill7 ||
                tType == eStarCondition.eSC_Skill8 ||
                tType == eStarCondition.eSC_Skill9)
            {
                if (tst_String_array.Length != 2)
                {
                    // The array below is still built from however many values were given.
                    UAssert.Assert(false, "策划" ,"必须2个条件");
                }
            }
            // With ':' as assignment, "3:5|7" maps key 3 to [5, 7]; every value must parse as a
            // ushort or ushort.Parse throws.
            ushort[] us = new ushort[tst_String_array.Length];
            for(int j = 0; j < tst_String_array.Length; ++j)
            {
                us[j] = ushort.Parse(tst_String_array[j]);
            }
            dic.Add((eStarCondition)byte.Parse(t_String_array[0]), us);

        }
        return dic;
    }
    public Dictionary<ushort, uint> asUShort_UIntDic(char separator, char assignment)
    {
        Dictionary<ushort, uint> dic = new Dictionary<ushort, uint>();
        string[] s_String_array = m_String.Split(separator);
        for (int i = 0; i < s_String_array.Length; i++)
        {
            string[] t_String_array = s_String_array[i].Split(assignment);
            if (t_String_array.Length != 2)
            {
                return dic;
            }
            dic.Add(ushort.Parse(t_String_array[0]), uint.Parse(t_String_array[1]));
        }
        return dic;
    }
    public Dictionary<ushort, byte> asUShort_ByteDic(char separator, char assignment)
    {
        Dictionary<ushort, byte> dic = new Dictionary<ushort, byte>();
        string[] s_String_array = m_String.Split(separator);
        for (int i = 0; i < s_String_array.Length; i++)
        {
            string[] t_String_array = s_String_array[i].Split(assignment);
            if (t_String_array.Length != 2)
            {
                return dic;
            }
            dic.Add(ushort.Parse(t_String_array[0]), byte.Parse(t_String_array[1]));
        }
        return dic;
    }
    public Vector3 asVector3(char separator)
    {
        string[] s_String_array = m_String.Split(separator);
        // Exactly three components are required, such as "1,0,2.5" with ','; any other count logs
        // an error and returns Vector3.zero.
        if (s_String_array.Length != 3)
        {
            Debug.LogError("表格配错了");
            return Vector3.zero;
        }
        return new Vector3(float.Parse(s_String_array[0], CultureInfo.InvariantCulture), float.Parse(s_String_array[1], CultureInfo.InvariantCulture), float.Parse(s_String_array[2], CultureInfo.InvariantCulture));
    }
    public byte[] asByteArray(char separator)
    {
        // The result always has four slots: a wrong piece count returns all zeros, and otherwise
        // each piece must parse as a byte.
        byte[] resoult = new byte[4];
        string[] s_String_array = m_String.Split(separator);
        if (s_String_array.Length != 4)
        {
            Debug.LogError("表格配错了");
            return resoult;
        }
        for(int i = 0; i < s_String_array.Length; ++i)
        {
            resoult[i] = byte.Parse(s_String_array[i]);
        }
        
        return resoult;
    }
    public float[] asFloatArray(char separator)
    {
        // As in asByteArray: always four floats, zeros on a wrong count, with values parsed in
        // invariant culture.
        float[] resoult = new float[4];
        string[] s_String_array = m_String.Split(separator);
        if (s_String_array.Length != 4)
        {
            Debug.LogError("表格配错了");
            return resoult;
        }
        for (int i = 0; i < s_String_array.Length; ++i)
        {
            resoult[i] = float.Parse(s_String_array[i], CultureInfo.InvariantCulture);
        }

        return resoult;
    }
}
