/*
 * Shows an item's icon from the item atlas and its quality frame. A null item leaves both sprites
 * as they were.
 */
using UnityEngine;

public class FigtAwaitItem : MonoBehaviour
{
    public UISprite _icon;
    public UISprite _quality;

    public void SetInfo(CItem data) {
        if (data == null) {
            return;
        }
        _icon.atlas = IConManager.Instance.ItemAtlas;
        _icon.spriteName = data.PictureName;
        // The frame sprite name is built from the quality number, so quality 3 gives "quality3".
        this._quality.spriteName = "quality" + data.btQuality;
    }

}
