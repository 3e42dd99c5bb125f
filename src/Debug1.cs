/*
 * Mirrors UnityEngine.Debug signatures as static methods. The LogError, LogWarning and Log
 * overloads have empty bodies and drop their arguments, while DrawLine and DrawRay forward to
 * UnityEngine.Debug, so calls through Debug1 print nothing but still draw.
 */
using System;

using UnityEngine;
using UnityEngine.Internal;



public class Debug1 : MonoBehaviour
{

	public static void LogError (object message){}
	
	public static void LogError (object message, UnityEngine.Object context){}
	
	public static void LogWarning (object message){}
	
	public static void LogWarning (object message, UnityEngine.Object context){}
	
	public static void Log (object message){}
	
	public static void DrawLine (Vector3 start, Vector3 end){Debug.DrawLine(start, end);}
	
	public static void DrawLine(Vector3 start, Vector3 end, Color color)									{Debug.DrawLine(start, end, color);}
	public static void DrawLine(Vector3 start, Vector3 end, Color color, float time)						{Debug.DrawLine(start, end, color, time);}
	
	public static void DrawRay(Vector3 start, Vector3 dir, Color color)									{Debug.DrawRay(start, dir, color);}
	
	public static void DrawRay(Vector3 start, Vector3 dir, Color color, float time)						{Debug.DrawRay(start, dir, color, time);}
	
	
}
