/*
 * Parses delimited text into a title map and rows of CStringCovert cells, then reads it through a
 * cursor: Next moves to the following row and the two indexers read a cell of that row by column
 * number or by header title.
 */
using System.Collections.Generic;

public class CSVReader
{
    List<List<CStringCovert>> m_TableList = new List<List<CStringCovert>>();
    /// <summary>
    /// 列表题名字
    /// </summary>
    private Dictionary<string, int> m_TitleDic = new Dictionary<string, int>();
    private int m_CurrentIndex;
    private int m_NextIndex;
    public CSVReader(string str,char Assignment,int DataStart)
    {
        string[] s_String_array = str.Trim().Replace("\r", string.Empty).Split('\n');
        for (int i = 1; i < s_String_array.Length;++i )
        {
            string[] t_String_array = s_String_array[i].Split(Assignment);
            if (i == 1)
            {
                for (int t = 0; t < t_String_array.Length; t++)
                {
                    m_TitleDic.Add(t_String_array[t], t);
                }
            }
            else
            {
                List<CStringCovert> t_CStringCovertList = new List<CStringCovert>();
                for (int t = 0; t < t_String_array.Length; t++)
                {
                   t_CStringCovertList.Add(new CStringCovert(t_String_array[t]));
                }
                m_TableList.Add(t_CStringCovertList);
            }
        }
    }
    public  bool Next
    {
        get
        {
            // The first call selects row 0; after the last row it returns false and leaves the
            // cursor where it was.
            if (m_NextIndex < m_TableList.Count)
            {
                 m_CurrentIndex = m_NextIndex;
                 ++m_NextIndex;
                 return true;
            }
            else
            {
                return false;
            }
        }
    }
    public  CStringCovert this[int index]
    {

       get
       {
          return m_TableList[m_CurrentIndex][index];
       }
    }
    public CStringCovert this[string title]
    {
        get
        {
            int index = 0;
            // An unknown title leaves index at 0, so column 0 of the current row is returned.
            m_TitleDic.TryGetValue(title, out index);
			return m_TableList[m_CurrentIndex][index];           
        }
    }
}
