// Replaces NGUI's UIRoot (written from the game's calls): the top of the interface, with the
// virtual screen height that the interface is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int activeHeight = 640;
}
