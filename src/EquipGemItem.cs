/*
 * Fills one gem panel for an equipped item: icon, quality frame and name, then up to four gem
 * slots. SetInfo first hides every slot sprite under _gemObj and every attribute label, so slots
 * absent from the dictionary stay hidden. It then shows label and sprite i for each slot key i
 * present from 0 to 3, and repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 单个宝石
/// </summary>
public class EquipGemItem : MonoBehaviour
{
    public UILabel[] _attibuteItem;
    public UISprite _icon;
    public UISprite qualityIcon;
    public UILabel _name;
    public GameObject _gemObj;
    public UIGrid _grid;

    /// <summary>
    /// 宝石
    /// </summary>
    /// <param name="data"></param>
    /// <param name="dic"></param>
    public void SetInfo(CItem data, Dictionary<byte, Dictionary<eAttribute, float>> dic)
    {
        _icon.atlas = IConManager.Instance.ItemAtlas;
        _icon.spriteName = data.PictureName;
        qualityIcon.spriteName = "quality" + data.btQuality;
        _name.text = StringX.GetStringX(data.sName);
        UISprite[] usprit = _gemObj.GetComponentsInChildren<UISprite>(true); //UISprite组件
        for (int i = 0; i < usprit.Length; i++)
        {
            usprit[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < _attibuteItem.Length; i++)
        {
            _attibuteItem[i].gameObject.SetActive(false);
        }
        CEquipData show = Single<CAccountData>.Instance.m_EquipArray[data.btType];   //装备数据
        // Slot keys outside 0-3 are ignored. Example: keys 0 and 2 show labels and gem icons 0 and
        // 2, while 1 and 3 stay hidden.
        for (byte i = 0; i < 4; i++)
        {
            if (!dic.ContainsKey(i))
            {
                continue;
            }
            // Only the first attribute of a slot is shown, because the break ends the loop after
            // one pair.
            foreach (KeyValuePair<eAttribute, float> att in dic[i])
            {
                _attibuteItem[i].gameObject.SetActive(true);
                string value = MGUtility.GetAttributeStr(att.Value, att.Key);
                _attibuteItem[i].text = "[FFFFFF]" + Single<CUIManager>.Instance.propertyTextArray[(int)att.Key] + "　[7fff00]+" + value;
                break;
            }
            // The icon comes from the gem ID stored at the same slot index on the equipped item,
            // so sprite order under _gemObj must match slot order.
            usprit[i].spriteName = string.Empty + Single<GameConfig>.Instance.m_inlayGemMap[show.GemArray[i]].strTinyIcons;
            usprit[i].gameObject.SetActive(true);
        }
        _grid.repositionNow = true;
        _grid.Reposition();
    }

}
