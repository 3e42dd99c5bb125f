/*
 * Logs one warning made by joining all msgs in order when condition is false.
 */
using UnityEngine;

public class UAssert
{
	public static void Assert ( bool condition, string  strOk, params string[] msgs)
	{
		if(!condition)
		{
			string str = string.Empty;
			foreach(string i in msgs)
			{
				str += i;		
			}
			Debug.LogWarning(str);
		}
	}
}
