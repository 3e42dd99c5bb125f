/*
 * Shows an item slot: icon, quality frame and an optional count. Tapping the icon shows a tip with
 * the item's name and introduction at the slot's position, at the depth of the enclosing UIPanel.
 */
using UnityEngine;

public class GodtreeItem : MonoBehaviour
{
    public UISprite _icon;
    public UISprite _quality;
    public UILabel _count;
    CItem _data;

    void Awake() {
        // The handler is bound once in Awake and reads _data when clicked, so it always uses the
        // item from the latest successful SetInfo. Before any such call it only logs.
        UIEventListener.Get( this._icon.gameObject ).onClick = delegate( GameObject go ) {
            if (this._data == null)
            {
                Debug.Log("_data === NULL@!!!");
                return;
            }
            string str = StringX.GetStringX(_data.sIntroduction);
            GameMain.Instance.ShowTip(_data.sName, str, transform.position, gameObject.GetComponentInParent<UIPanel>().depth, true);
        };
    }

    /// <summary>
    /// A null item leaves the slot showing whatever it had before. This overload clears the count
    /// text, while the other one shows the given count.
    /// </summary>
    public void SetInfo( CItem data ) {
        if (data == null)
        {
            Debug.Log("_data === NULL@!!!");
            return;
        }
        this._icon.atlas = IConManager.Instance.ItemAtlas;
        _icon.spriteName = data.PictureName;
        this._quality.spriteName = "quality" + data.btQuality;
        this._count.text = string.Empty;
        this._data = data;
    }

    public void SetInfo(CItem data, ushort count)
    {
        if (data == null)
        {
            Debug.Log("_data === NULL@!!!");
            return;
        }
        this._icon.atlas = IConManager.Instance.ItemAtlas;
        _icon.spriteName = data.PictureName;
        this._quality.spriteName = "quality" + data.btQuality;
        this._count.text = count.ToString();
        this._data = data;
    }


}
