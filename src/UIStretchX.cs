/*
 * Sets its transform's uniform scale once, in Awake, from the UI camera's pixel size, so the
 * object scales with the screen along the chosen axis.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/StretchX")]
public class UIStretchX : MonoBehaviour
{
    public enum StretchAxis
    {
        X,
        Y,
    }


    public StretchAxis stretchAxis;
    
    Vector2 relativeSize = new Vector2(0.0008787346f, 0.0015625f);
    
    private float stretchAxisX;
    private float stretchAxisY;

    Transform mTrans;

    void Awake()
    {
    
        stretchAxisX = UICamera.mainCamera.pixelRect.width * relativeSize.x;
        stretchAxisY = UICamera.mainCamera.pixelRect.height * relativeSize.y;
    
        mTrans = transform;
        // X uses the camera width times relativeSize.x for both scale axes, Y uses the height
        // times relativeSize.y, and z stays 1.
        if(stretchAxis == StretchAxis.X)
            mTrans.transform.localScale = new Vector3(stretchAxisX, stretchAxisX, 1f);
        else
            mTrans.transform.localScale = new Vector3(stretchAxisY, stretchAxisY, 1f);
    }
}
