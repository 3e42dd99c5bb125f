// Replaces NGUI's UIAtlas and UIFont (written from the game's calls): the atlas and bitmap font
// objects that sprites and labels hold. No art here, so they carry nothing else.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}
