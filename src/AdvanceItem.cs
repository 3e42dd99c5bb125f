/*
 * Fills one slot of the advance preview: item icon, quality frame, count label and fragment
 * marker. AdvancedBox spawns these slots and calls one of two SetInfo overloads. The item-only
 * overload is used for the current item and for the result item. The owned/required overload is
 * used for materials. For the top slot, the item-only overload walks the item's compose chain
 * through GameConfig, where an sComposeResult[0] of 0 ends the chain.
 */
using UnityEngine;
/// <summary>
/// 强化预览界面 装备选中状态
/// </summary>
public class AdvanceItem : MonoBehaviour
{
    public UISprite _icon;

    public UISprite _quality;

    public UILabel _tips;

    public UILabel ConsumeItemCount;

    public GameObject go_Debris;

    /// <summary>
    /// Set by the material overload when the required count exceeds the owned count; the item-only
    /// overload leaves it as it was.
    /// </summary>
    public bool numberLack = false;

    public void SetInfo(CItem data, string name, bool isTop = false)
    {
        _icon.atlas = IConManager.Instance.ItemAtlas;
        _icon.spriteName = data.PictureName;
        _quality.spriteName = "quality" + data.btQuality;
        // Only the top slot writes the attribute text of the higher item into
        // AdvancedBox.Instance, so that window must have run Awake first. It also shows level as
        // current/max within the current quality: a level 1 item whose same-quality chain ends at
        // level 2 shows 1/2.
        if (isTop)
        {
            AdvancedBox.Instance.SetEquipData("[FCE9C3]" + Single<GameConfig>.Instance.GetEquipBaseAttribute(GetItemData(data).uiID, GetItemData(data).btType, false));
            ConsumeItemCount.text = "[d60000]" + data.btLevel + "[-]/[09f200]" + GetCurrentMaxLevel(data).btLevel + Language.Get("20317");
        }
        else
        {
            ConsumeItemCount.text = string.Empty;
        }

        _tips.text = string.Empty;

        // Replaces any earlier click handler on this slot with one that does nothing.
        UIEventListener.Get(this.gameObject).onClick = go =>
        {
        };

        ShowDebris(data);
    }

    public void SetInfo(CItem item, ushort tipsA, ushort tipsB, string name = null)
    {
        _icon.atlas = IConManager.Instance.ItemAtlas;
        _icon.spriteName = item.PictureName;
        _quality.spriteName = "quality" + item.btQuality;
        _tips.text = "";
        // tipsA is the owned count and tipsB the required one. Owning 3 of 5 gives a red 3 over a
        // green 5 and sets numberLack; owning 5 of 5 is all green.
        if (tipsB > tipsA)
        {
            numberLack = true;
            ConsumeItemCount.text = "[d60000]" + tipsA + "[-]/[09f200]" + tipsB;
        }
        else
        {
            numberLack = false;
            ConsumeItemCount.text = "[09f200]" + tipsA + "/" + tipsB;
        }
        UIEventListener.Get(this.gameObject).onClick = go =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            MGUtility.ShowMaterialOrigin(item.uiID);
        };

        ShowDebris(item);
    }

    void ShowDebris(CItem item)
    {
        if (item != null)
        {
            // Only btType 19 turns the marker on; a null item or any other type hides it.
            byte m_type = item.btType;
            //碎片显示标志
            if (m_type == 19)
                go_Debris.SetActive(true);
            else
                go_Debris.SetActive(false);
        }
        else
        {
            go_Debris.SetActive(false);
        }
    }

    /// <summary>
    /// 加载最高级物品信息
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    CItem GetItemData(CItem item)
    {
        // Follows sComposeResult[0] step by step and stops at the first step where quality rises,
        // returning that higher item. For A (quality 2), then B (quality 2), then C (quality 3),
        // it returns C. If the chain ends first, it returns the last item reached, logging only
        // when a non-zero id has no config.
        bool isContinue = true;
        CItem nextItem = null;
        CItem tempitem = item;
        while (isContinue)
        {
            nextItem = Single<GameConfig>.Instance.GetItemInfo(tempitem.sComposeResult[0]);
            if (nextItem == null)
            {
                if (tempitem.sComposeResult[0] != 0)
                {
                    Debug.LogError("nextLevel Item Data Error,ID " + tempitem.sComposeResult[0]);
                }
                isContinue = false;
            }
            else
            {
                if (tempitem.btQuality < nextItem.btQuality)
                {
                    isContinue = false;
                }
            }
            if (nextItem != null)
                tempitem = nextItem;
        }
        return tempitem;
    }

    /// <summary>
    /// 判断当前强化级别的物品是否满级了
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    CItem GetCurrentMaxLevel(CItem item)
    {
        // Unlike GetItemData, this stops before the quality change. For A (quality 2), then B
        // (quality 2), then C (quality 3), it returns B, whose btLevel is the highest level at A's
        // quality.
        CItem nextItem = null;
        CItem currItem = item;
        bool isContinue = true;
        while (isContinue)
        {
            nextItem = Single<GameConfig>.Instance.GetItemInfo(currItem.sComposeResult[0]);
            if (nextItem == null)
            {
                //同品质物品没有数据
                if (currItem.sComposeResult[0] != 0)
                    Debug.LogError("nextLevel Item Data Error,ID " + currItem.sComposeResult[0]);
                break;
            }

            if (nextItem.btQuality != currItem.btQuality)
            {
                isContinue = false;
            }
            else
            {
                currItem = nextItem;
            }
        }
        return currItem;
    }
}
