/*
 * Extends CStory with a move speed, target ID and end position.
 */
using UnityEngine;

public class CMoveStory : CStory
{

	public float fMoveSpeed;

	public ushort usTarger;

	public Vector3 vEndPosition;
}
