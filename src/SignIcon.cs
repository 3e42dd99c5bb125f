/*
 * Shows one day's sign-in reward, with its icon, quality frame, count, debris mark, VIP
 * requirement and claimed flag. It also turns clicks into a tooltip and, for the next unclaimed
 * day, a sign-in request. The sign-in window sets item and m_Index, then calls InitUI; GetAward
 * marks the day as claimed or not. Shaking is done by the window's single shared tween.
 */
using UnityEngine;

public class SignIcon : MonoBehaviour
{

    public UISprite itemSprite;
    public UISprite itemQualitySprite;
    public UILabel itemCountLabel;
    public GameObject debrisObjFlag;
    public GameObject signFlagObj;
    public GameObject vipFlagObj;
    public UILabel vipLevelLabel;
    public UISprite sp_Bg;
    public GameObject m_goEffect;
    /// <summary>
    /// Zero-based day slot set by the window when it builds the icons; the sign-in claim check
    /// compares it with the signed-day count.
    /// </summary>
    public int m_Index;
    public CItem item;

    /// <summary>
    /// item must be assigned before this call, since every sprite here is taken from it. The count
    /// label is shown only above 1, and the VIP flag only for a VIP level above 0.
    /// </summary>
    public void InitUI(ushort count, byte vipLevel)
    {
        itemSprite.atlas = IConManager.Instance.ItemAtlas;
        itemSprite.spriteName = item.PictureName;
        itemQualitySprite.spriteName = "quality" + item.btQuality;
        m_goEffect.SetActive(false);
        // Stops any shake and restores the icon's rotation before the state is rebuilt.
        SignInWindow.Instance.Shake(itemSprite.gameObject, false);
        itemCountLabel.gameObject.SetActive(count > 1);
        itemCountLabel.text = string.Empty;
        itemCountLabel.text = count.ToString();
        debrisObjFlag.GetComponent<UISprite>().spriteName = MGUtility.GetDebrisName((eEquip)item.btType);
        vipFlagObj.SetActive(vipLevel > 0);
        vipLevelLabel.text = string.Empty;
        vipLevelLabel.text = string.Format(Single<CUIManager>.Instance.localText((ushort)1820), vipLevel);
    }
    /// <summary>
    /// 获得某一个
    /// </summary>
    /// <param name="flag1"></param>
    public void GetAward(bool flag1)
    {
        signFlagObj.SetActive(flag1);
        // A claimed day shows its flag and stops shaking; an unclaimed one is started shaking.
        SignInWindow.Instance.Shake(itemSprite.gameObject, !flag1);
    }


    void OnPress(bool isDown)
    {
        if (isDown)
        {
            // Raises the background's depth while pressed, and drops it back on release.
            sp_Bg.depth = 1;
        }
        else
        {
            sp_Bg.depth = 0;
        }
    }

    void OnClick()
    {
        string ss=null;
        // Type 99 is handled as currency. The picture name picks which coin balance to show, and
        // the tip text is that balance plus the item's introduction.
        if(item.btType==99)//是货币
        {

            CAccountData.eCoinType eCoin = CAccountData.eCoinType.eCT_CoinTypeMax;
            switch (item.PictureName)
            {
                case "Money0":
                    eCoin = CAccountData.eCoinType.eCT_Gold;
                    break;
                case "Money1":
                    eCoin = CAccountData.eCoinType.eCT_Gem;
                    break;
                case "Money3":
                    eCoin = CAccountData.eCoinType.eCT_GuildActivity;
                    break;
                case "Money2":
                    eCoin = CAccountData.eCoinType.eCT_ArenaPoints;
                    break;
                default:
                    // An unrecognised currency picture logs an error and returns before any tip is
                    // shown.
                    Debug.LogError("没有这个货币类型");
                    return;
            }
            ss = string.Format(Language.Get("1782"), Single<CAccountData>.Instance.m_CoinArray[(int)eCoin]) + "\n" + StringX.GetStringX(item.sIntroduction);
        }
        else
        {
            ss = MGUtility.GetItemTips(item);
        
        }

        // The tip is placed at this icon and uses the depth of its nearest parent panel.
        GameMain.Instance.ShowTip(item.sName, ss, transform.position, gameObject.GetComponentInParent<UIPanel>().depth);

        // Without the sign-in activity button, the click ends after the tip, with no red-point
        // update and no claim attempt.
        GameObject tempObj = Single<ActivityUtility>.Instance.GetBtn(eRewardActivityType.eBET_Sign);
        if (tempObj == null)
        {
            return;
        }

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.ShowRedPoint(false, gameObject, tempObj);
        }
        
		// Only a day whose claimed flag is not showing is passed on to try a claim.
		if(SignInWindow.Instance != null && !signFlagObj.activeInHierarchy )
		{
        	SignInWindow.Instance.OnSelectItem(item, gameObject);
		}
    }
}
