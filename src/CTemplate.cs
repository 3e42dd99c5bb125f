/*
 * Base for Unity components whose subclasses must implement Refresh to redraw their own content.
 */
using UnityEngine;

public abstract class CTemplate : MonoBehaviour
{
    public abstract void Refresh();
}
