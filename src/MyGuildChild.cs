/*
 * Base for guild sub-panels: InitChild is an optional hook, and Refresh must be implemented.
 */
using UnityEngine;

public abstract class MyGuildChild : MonoBehaviour
{

    public virtual void InitChild()
    {

    }

    public abstract void Refresh();

}
