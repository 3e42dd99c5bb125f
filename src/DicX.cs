/*
 * Extension methods that check a map of limit-type byte to required value against the account's
 * m_ucLevel and m_ucVIPLevel. IsLimit says whether every entry is met, and LimitToString builds
 * the text for the entries that are not.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class DicX
{	
	public static bool IsLimit(this Dictionary<byte,ushort> dic)
	{
		if(dic == null)
		{
			Debug.LogError("empty");
			return false;
		}
		// Counts the entries that pass. A key outside the three handled types is never counted, so
		// it makes the result false. An empty map gives 0 == 0, which is true.
		var comp = 0;
		foreach(var item in dic)
		{
			switch((eLimitType)item.Key)
			{
			case eLimitType.empty:
				++comp;
				break;
			case eLimitType.level:
				if((int)Single<CAccountData>.Instance.m_ucLevel >= (int)item.Value)
					++comp;
				break;
			case eLimitType.vip:
				if((int)Single<CAccountData>.Instance.m_ucVIPLevel >= (int)item.Value)
					++comp;
				break;
			}
		}
		
		return comp == dic.Count;
	}
	
	public static string LimitToString(this Dictionary<byte,ushort> dic)
	{
		if(dic == null)
			return string.Empty;
		var sb = new StringBuilder();
		var index = 0;
		foreach(var item in dic)
		{
			switch((eLimitType)item.Key)
			{
			case eLimitType.level:
				if((int)Single<CAccountData>.Instance.m_ucLevel < (int)item.Value)
					sb.AppendFormat(Language.Get(20154),item.Value);
				break;
			case eLimitType.vip:
				if((int)Single<CAccountData>.Instance.m_ucVIPLevel < (int)item.Value)
					sb.AppendFormat(Language.Get(20231),item.Value);
				break;
			}
			// The comma goes after every entry but the last, whether or not that entry added text.
			if(++index < dic.Count)
				sb.Append(",");
		}
		return sb.ToString();
	}
	
}
