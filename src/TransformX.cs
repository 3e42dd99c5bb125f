/*
 * Reparents a transform with identity local position, rotation and scale, and can then show or
 * hide it in the same call.
 */
using UnityEngine;

public static class TransformX
{	
	public static void SetDefParent(this Transform o,Transform parent)
	{
		o.transform.parent = parent;
		o.transform.localPosition = Vector3.zero;
		o.transform.localEulerAngles = Vector3.zero;
		o.transform.localScale = Vector3.one;
	}
	
	
	public static void SetSelectEffect(this Transform o,Transform parent,bool isShow)
	{
		o.transform.SetDefParent(parent);
		o.gameObject.SetActive(isShow);
	}
}
