/*
 * Fills one reward row: the rank range label, a medal sprite for ranks 1 to 3, the gold and gem
 * amounts, and one cloned icon per reward item in its own grid. The itemInfo child is the template
 * that SetItemInfo copies, and clicking a copy's icon opens a tip with that item's name and
 * introduction.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbattoirAwardItem : MonoBehaviour
{
    public UILabel _randNum;
    public UILabel _scoreNum;
    public UILabel _diamondNum;
    public UISprite _cap;
    public UIGrid _grid;
    public GameObject itemInfo;
   
    public void SetInfo(AbattoirAwark data,List<CItem> itemData)
    {
        // When both limits are equal a single rank is shown, e.g. 5 and 5 give "5"; otherwise 4
        // and 10 give "4 - 10".
        if (data.Limit1 == data.Limit2)
        {
            _randNum.text = data.Limit1.ToString();
        }
        else
        {
            _randNum.text =string.Empty+ data.Limit1+" - "+data.Limit2.ToString();
        }
        // With Limit1 of 2 the cap shows sprite "paihang_2"; a range starting above 3 hides the
        // cap.
        _cap.gameObject.SetActive(data.Limit1<=3);
        if (data.Limit1 <= 3)
        {
            _cap.spriteName = "paihang_" + data.Limit1;
        }
        _scoreNum.text=data.Gold.ToString();
        _diamondNum.text = data.Gem.ToString();

        for (int i = 0; i < itemData.Count; i++)
        {
            SetItemInfo(itemData[i],data.ItemDic);
        }
        // The template is hidden only after cloning, so it stays out of view while the copies keep
        // the state they were cloned with.
        itemInfo.SetActive(false);
        _grid.repositionNow = true;
        _grid.Reposition();
    }
    public void SetItemInfo(CItem itemData,Dictionary<ushort,ushort>dic)
    {
        GameObject goItem = Instantiate(itemInfo) as GameObject;
        goItem.transform.parent = _grid.transform;
        goItem.transform.localScale = Vector3.one;
        goItem.transform.localPosition = Vector3.zero;
        UISprite sprIcon = (goItem.transform.Find("Icon")).GetComponent<UISprite>();
        UISprite sprQuality = (goItem.transform.Find("Quite")).GetComponent<UISprite>();
        UILabel labCount = (goItem.transform.Find("Count")).GetComponent<UILabel>();

        sprIcon.atlas = IConManager.Instance.ItemAtlas;
        sprIcon.spriteName = itemData.PictureName;
        sprQuality.spriteName = "quality" + itemData.btQuality;
        // The count is looked up in ItemDic by the item's uiID; with no match the label keeps the
        // text it had in the template.
        if (dic.ContainsKey(itemData.uiID))
        {
            labCount.text = dic[itemData.uiID].ToString();
        }
        UIEventListener.Get(sprIcon.gameObject).onClick = delegate(GameObject go)
        {
            string strInfo = StringX.GetStringX(itemData.sIntroduction);
            // The tip is placed at this row's position and uses the depth of the nearest parent
            // UIPanel, looked up at click time.
            GameMain.Instance.ShowTip(itemData.sName, strInfo, transform.position, gameObject.GetComponentInParent<UIPanel>().depth, true);
        };
    }
}
