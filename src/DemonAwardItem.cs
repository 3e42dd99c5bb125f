/*
 * Shows one reward item: an icon from the shared item atlas, a quality frame sprite, an optional
 * count, and an item tip on click.
 */
using UnityEngine;

public class DemonAwardItem : MonoBehaviour {

    public UISprite _icon;
    public UISprite _quality;
    public UILabel _count;

    /// <param name="data">道具信息</param>
    /// <param name="type">战况排名</param>
    /// <param name="itemNum">道具奖励数量 未上阵和上阵排名道具奖励数量相同</param>
    public void SetInfo(CItem data, DemonAwardType type, uint itemNum) {
        if (data == null) {
            Debug.LogError("data == null");
            return;
        }
        _icon.atlas = IConManager.Instance.ItemAtlas;
        _icon.spriteName = data.PictureName;
        _quality.spriteName = "quality" + data.btQuality;
        // The count text stays empty for FirstAward. LastAward and PrtakeAward show itemNum, so 5
        // becomes "5".
        _count.text = string.Empty;

        switch(type) {
            case DemonAwardType.LastAward:
            case DemonAwardType.PrtakeAward:
                _count.text = string.Empty + itemNum;
                break;
        }

        // Assigning onClick replaces any earlier handler, so calling SetInfo again does not stack
        // tips. The tip is placed at this item and uses the depth of the nearest parent UIPanel.
        UIEventListener.Get(gameObject).onClick =
            (GameObject go) =>
            {
                string str = StringX.GetStringX(data.sIntroduction);
                GameMain.Instance.ShowTip(data.sName, str, transform.position, gameObject.GetComponentInParent<UIPanel>().depth, true);
            };
    }

}
