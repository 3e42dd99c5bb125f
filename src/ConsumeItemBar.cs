/*
 * Fills one material row with an item's icon, quality frame and a have/need count, and sets
 * numberLack when the need is above what is held. Either InitBar overload must run first. The item
 * overload stores the item and the need so RefreshMetiralNum can re-read the held count from the
 * account data later. The string overload clears the item, so a later refresh does nothing and the
 * debris marker stays hidden.
 */
using UnityEngine;

public class ConsumeItemBar : MonoBehaviour {

    public UISprite ConsumeItemSprite;

    public UISprite ConsumeItemQuality;

    public UILabel ConsumeItemCount;

    /// <summary>
    /// True only when the required count is above the current count; equal counts are not a
    /// shortage.
    /// </summary>
    public bool numberLack;

    public string ConsumeItemName;

    public GameObject go_Debris; 

    public CItem item;
    /// <summary>
    /// Need count kept from the last InitBar so RefreshMetiralNum can rebuild the label.
    /// </summary>
    private uint m_NeedNum;

    public void InitBar(CItem item, uint currentCount, uint ConsumeCount)
    {
        this.item = item;
        this.m_NeedNum = ConsumeCount;
        ConsumeItemSprite.atlas = IConManager.Instance.ItemAtlas;
        ConsumeItemSprite.spriteName = item.PictureName;

        ConsumeItemQuality.spriteName = "quality" + item.btQuality;

        ConsumeItemName = StringX.GetStringX(item.sName);
        if (ConsumeCount > currentCount)
        {
            numberLack = true;
            // NGUI colour tags: with 3 held and 5 needed the label reads "[d60000]3[-]/[09f200]5",
            // where [-] ends the first colour so the slash and the need use the second.
            ConsumeItemCount.text = "[d60000]" + currentCount + "[-]/[09f200]" + ConsumeCount;
        } 
        else
        {
            numberLack = false;

            ConsumeItemCount.text = "[09f200]" + currentCount + "/" + ConsumeCount;
        }
        ShowDebris();
    }


    public void RefreshMetiralNum()
    {
        Debug.Log(item);
        if(item !=null)
        {
            ushort currentCount = Single<CAccountData>.Instance.GetItemCount(item.uiID);
            if (m_NeedNum > currentCount)
            {
                numberLack = true;
                ConsumeItemCount.text = "[d60000]" + currentCount + "[-]/[09f200]" + m_NeedNum;
            }
            else
            {
                numberLack = false;

                ConsumeItemCount.text = "[09f200]" + currentCount + "/" + m_NeedNum;
            }
        }
        
    }

    public void InitBar(string iconSpriteName, uint currentCount, uint ConsumeCount)
    {
        item = null;
        m_NeedNum = ConsumeCount;
        ConsumeItemSprite.atlas = IConManager.Instance.UIAtlas;
        ConsumeItemSprite.spriteName = "gold";        

        ConsumeItemQuality.spriteName = "quality1";

        if (ConsumeCount > currentCount)
        {
            numberLack = true;
            // Only the required amount is shown here, coloured by whether the current count covers
            // it.
            ConsumeItemCount.text = "[d60000]"+ ConsumeCount;
        }
        else
        {
            numberLack = false;

            ConsumeItemCount.text = "[09f200]" + ConsumeCount;             
        }
        ShowDebris();
    }
    void ShowDebris() 
    {
        if (item != null)
        {
            byte type = item.btType;
            // The marker shows only for items whose type is DEBRIS.
            go_Debris.SetActive(type == (byte)eItemType.DEBRIS);
        }
        else
        {
            go_Debris.SetActive(false);
        }
    
    }
}
