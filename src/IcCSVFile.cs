/*
 * Word-by-word reader for tab-, comma- or space-separated text. The constructor splits the asset
 * into lines of words and drops empty lines. One cursor (line, word) is then shared by every read:
 * SkipToKeyWord searches forward from it, TextGetString and TextGetInt read at it, and each call
 * moves it by one word or to the next line. Reads must therefore come in the same order as the
 * fields in the file.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按词读取的文本表: 每行按制表符、逗号或空格分成词, 空行跳过. 读取位置从第一行第一个词开始,
/// 每次读取后按 NEXTWORD(同一行下一个词) 或 NEXTLINE(下一行第一个词) 移动.
/// </summary>
public class IcCSVFile
{
    public const int NEXTWORD = 0;
    public const int NEXTLINE = 1;

    /// <summary>
    /// Any of these characters ends a word.
    /// </summary>
    private static readonly char[] m_Separators = new char[] { '\t', ',', ' ' };

    private List<string[]> m_listLine = new List<string[]>();
    private int m_iLine;
    private int m_iWord;
    private string m_strName;

    public IcCSVFile(TextAsset textAsset, string name)
    {
        m_strName = name;
        // Strips a leading byte-order mark and carriage returns, so files with CRLF or LF line
        // endings split the same way.
        string[] lines = textAsset.text.Trim('\uFEFF').Replace("\r", string.Empty).Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            // Runs of separators collapse, so "a,,b" gives two words and an empty field cannot be
            // read.
            string[] words = lines[i].Split(m_Separators, System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                m_listLine.Add(words);
            }
        }
    }

    /// <summary>
    /// 向后找到词 keyWord, 再按 next 移过它; 找不到返回 false
    /// </summary>
    public bool SkipToKeyWord(string keyWord, int next)
    {
        // Searching starts at the current cursor, not at the top of the file; when nothing is
        // found the cursor is left past the last line, so later reads fail.
        while (m_iLine < m_listLine.Count)
        {
            string[] words = m_listLine[m_iLine];
            while (m_iWord < words.Length)
            {
                if (words[m_iWord] == keyWord)
                {
                    // Moves past the keyword itself, so the next read returns the word after it.
                    Move(next);
                    return true;
                }
                m_iWord++;
            }
            NextLine();
        }
        Debug.LogError(m_strName + ": keyword not found: " + keyWord);
        return false;
    }

    public bool TextGetInt(out int value, int next)
    {
        value = 0;
        string word;
        if (!TextGetString(out word, next))
        {
            return false;
        }
        // On a failed parse, value is 0 and the cursor has already moved past the word.
        if (!int.TryParse(word, out value))
        {
            Debug.LogError(m_strName + ": not a number: " + word);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 读当前词再按 next 移动; 本行已无词时返回 false
    /// </summary>
    public bool TextGetString(out string value, int next)
    {
        value = null;
        // Reaching the end of a line does not move to the next one; the caller has to call
        // NextLine or pass NEXTLINE.
        if (m_iLine >= m_listLine.Count || m_iWord >= m_listLine[m_iLine].Length)
        {
            Debug.LogError(m_strName + ": no word at line " + (m_iLine + 1) + " word " + (m_iWord + 1));
            return false;
        }
        value = m_listLine[m_iLine][m_iWord];
        Move(next);
        return true;
    }

    public void NextLine()
    {
        m_iLine++;
        m_iWord = 0;
    }

    private void Move(int next)
    {
        // Any value other than NEXTLINE moves one word forward.
        if (next == NEXTLINE)
        {
            NextLine();
        }
        else
        {
            m_iWord++;
        }
    }
}
