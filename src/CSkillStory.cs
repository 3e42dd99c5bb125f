/*
 * Extends CStory with a skill ID and a position.
 */
using UnityEngine;

public class CSkillStory : CStory
{

	public ushort usSkillID;

	public Vector3 vPos;
}
