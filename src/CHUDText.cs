/*
 * Extends CStory with a speed and an array of strings.
 */
using UnityEngine;

public class CHUDText : CStory
{

	public float fSpeed;

	public string[] ArrayStr;
}
