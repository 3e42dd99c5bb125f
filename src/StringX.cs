/*
 * String helpers for localisation. GetStringX swaps a Chinese-text key for its English entry,
 * GetStringFormEmail fills a mail template from tab-separated fields, and SubstringCount counts
 * non-overlapping matches.
 */
using System;
using System.Text.RegularExpressions;

public static class StringX
{	
	private static Regex regChina = new Regex("[一-龥]");
	
	public static string GetStringX(this string s)
	{
		// Newlines are escaped to match the table keys and restored on return. Text is translated
		// only when the language is English and the key is known.
		var ss = s.Replace("\n","\\n");
		if(regChina.IsMatch(ss))
		{
			if(Single<GameConfig>.Instance.LocalLanguag.ContainsKey(ss))
			{
				if(GameGlobal.lc == LanguageCode.EN)
					ss = Single<GameConfig>.Instance.LocalLanguag[ss];
			}
		}
		
		return ss.Replace("\\n","\n");
	}
	
	public static string GetStringFormEmail(this string s)
	{
		string[] ss = s.Split('\t');
		ushort key = 0;
		if(ushort.TryParse(ss[0],out key))
		{
			if(!Single<GameConfig>.Instance.m_MailData.ContainsKey(key))
			{
				UnityEngine.Debug.Log("Error MailData");
				return s;
			}
			
			var fs = Single<GameConfig>.Instance.m_MailData[key];
			var ns = fs.GetStringX();
			// Field i fills placeholder {i-1}. For example, "5\tA\tB" puts A into {0} and B into
			// {1} of template 5.
			for(int i = 1;i < ss.Length;i++)
			{
				ns = ns.Replace("{"+(i-1)+"}",ss[i].GetStringX());
			}
			
			return ns;
		}
		return s;
	}
	
	/// <summary>
    /// 计算子字符串出现次数
    /// </summary>
    /// <param name="str">字符串</param>
    /// <param name="substring">子字符串</param>
    /// <returns>子字符串出现次数</returns>
	public static int SubstringCount(string str,string substring)
	{
		if(str.Contains(substring))
		{
			string strReplaced = str.Replace(substring,"");
			// For example, "abab" with "ab" removes 4 characters, and 4 / 2 = 2.
			return (str.Length - strReplaced.Length) / substring.Length;
		}
		return 0; 
	}
}
