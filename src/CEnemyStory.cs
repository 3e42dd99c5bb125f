/*
 * Extends CStory with a model ID, scale, position and rotation.
 */
using UnityEngine;

public class CEnemyStory : CStory
{

	public ushort usModleID;

	public float fModleScale;

	public Vector3 position;

	public Vector3 rotate;
}
