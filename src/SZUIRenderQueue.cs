/*
 * Sets the render queue of this object's renderer every frame, in edit mode as well. In play mode
 * it writes the per-instance material; in the editor it writes the shared material asset. When
 * runOnlyOnce is set, the game is playing and a parent UIPanel exists, the queue then becomes the
 * panel's startingRenderQueue plus offset, overriding renderQueue. runOnlyOnce does not stop
 * Update from running.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour {

    public bool runOnlyOnce;
    public int offset = 0;
    public int renderQueue=3000;
    private UIPanel Panel;

	// Use this for initialization
    void OnEnable ()
    {
        // The panel is looked up only on enable, so a later reparent is picked up only after
        // re-enabling.
        Panel = gameObject.GetComponentInParent<UIPanel>();
        // Applies the queue at once instead of waiting for the first frame.
        Update();
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (renderer != null && renderer.sharedMaterial != null)
        {
            if (Application.isPlaying)
            {
                renderer.material.renderQueue = renderQueue;
            }
            else
            {
                renderer.sharedMaterial.renderQueue = renderQueue;
            }
        }
        if (runOnlyOnce && Application.isPlaying && null != Panel)
        {
            renderer.material.renderQueue = Panel.startingRenderQueue + offset;
            if (renderer.sharedMaterial != null)
            {
                renderer.sharedMaterial.renderQueue = Panel.startingRenderQueue + offset;
            }
        }
	}
}
