/*
 * Base for model data; m_Obj receives the model's built root object.
 */
using UnityEngine;

public class CBundleBase
{
    public GameObject m_Obj;
}
