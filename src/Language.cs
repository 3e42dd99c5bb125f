using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 语言文本表: UI_Languag 读出 Hint{语言}.txt 后经 DoSwitch 载入, Get 按ID取文本
/// </summary>
public static class Language
{
    /// <summary>
    /// ID -> 文本
    /// </summary>
    private static Dictionary<string, string> m_dicText = new Dictionary<string, string>();

    private static LanguageCode m_eLanguageCode;

    /// <summary>
    /// 换成 lc 语言的文本表. text 是 Hint 表的内容(制表符分隔, 第二行为列名, 列见 eCfgHint)
    /// </summary>
    public static void DoSwitch(LanguageCode lc, string text)
    {
        m_eLanguageCode = lc;
        m_dicText.Clear();
        CSVReader reader = new CSVReader(text, '\t', 2);
        while (reader.Next)
        {
            m_dicText[reader[(int)eCfgHint.ID].m_String] = reader[(int)eCfgHint.Text].asString();
        }
    }

    /// <summary>
    /// 取ID的文本; 表中没有(或表未载入)时返回ID本身
    /// </summary>
    public static string Get(string id)
    {
        string text;
        if (m_dicText.TryGetValue(id, out text))
        {
            return text;
        }
        Debug.LogWarning("Language(" + m_eLanguageCode + ") has no text: " + id);
        return id;
    }

    public static string Get(int id)
    {
        return Get(id.ToString());
    }

    /// <summary>
    /// 系统语言 -> 语言类型: 中文为ZH, 其余为EN
    /// </summary>
    public static LanguageCode LanguageNameToCode(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                return LanguageCode.ZH;
            default:
                return LanguageCode.EN;
        }
    }
}
