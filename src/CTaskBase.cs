/*
 * Holds one task's completion type, the UI to open, two parameters, and chapter, star and point
 * values. TaskUtility reads these when checking progress or sending the player to a screen.
 */
using UnityEngine;

public class CTaskBase
{
	/// <summary>
	/// Chapter, star and point default to 0 when omitted. TaskUtility.TaskToTask fills them from
	/// Param1 and Param2.
	/// </summary>
	public CTaskBase(eTaskCompleteType completeType, eUIState openUI, uint param1, uint param2, uint chapter = 0u, uint star = 0u, uint Point = 0u)
	{
		this.CompleteType = completeType;
		this.OpenUI = openUI;
		this.Param1 = param1;
		this.Param2 = param2;
		this.uiChapter = chapter;
		this.uiStar = star;
		this.uiPoint = Point;
	}

	public eTaskCompleteType CompleteType;

	public eUIState OpenUI;

	public uint Param1;

	public uint Param2;

	public uint uiChapter;

	public uint uiStar;

	public uint uiPoint;
}
