/*
 * Loads a shield-word list from Resources once per instance and masks matches in a string. A
 * missing asset leaves the list empty, so SBParse then returns false with the input unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 屏蔽字过滤(起名、聊天): 词表为 Resources 下的 Languages/ShieldWord 文本, 一行一个词
/// </summary>
public class shabi
{
    private List<string> m_listWord = new List<string>();

    public shabi()
    {
        TextAsset ta = Resources.Load("Languages/ShieldWord") as TextAsset;
        if (ta == null)
        {
            Debug.LogWarning("shabi: no word list Languages/ShieldWord");
            return;
        }
        // CR is dropped before splitting on LF, so both line-ending styles work; blank lines after
        // trimming are skipped.
        string[] lines = ta.text.Replace("\r", string.Empty).Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string word = lines[i].Trim();
            if (word.Length > 0)
            {
                m_listWord.Add(word);
            }
        }
    }

    /// <summary>
    /// 把 strIn 中的屏蔽字换成同样长的 '*' 放到 strOut; 含屏蔽字时返回 true
    /// </summary>
    public bool SBParse(string strIn, out string strOut)
    {
        strOut = strIn;
        bool bFind = false;
        for (int i = 0; i < m_listWord.Count; i++)
        {
            string word = m_listWord[i];
            if (strOut.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                bFind = true;
                // Each word is searched in the already masked text, ignoring case. With the words
                // bad and ad, bad becomes *** first, so ad is not found there afterward.
                strOut = strOut.Replace(word, new string('*', word.Length), StringComparison.OrdinalIgnoreCase);
            }
        }
        return bFind;
    }
}
