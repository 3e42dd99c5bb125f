// Replaces NGUI's UIAnchor (written from the game's calls): keeps an object at the centre of the
// interface camera's view; with runOnlyOnce it does so once and switches itself off.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public bool runOnlyOnce = true;

    void Update()
    {
        Camera cam = UICamera.mainCamera;
        if (cam != null)
        {
            Vector3 pos = cam.transform.position;
            transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        }
        if (runOnlyOnce)
        {
            enabled = false;
        }
    }
}
