/*
 * Displays one reward item as an icon with a quality frame and, on click, shows a tip with its
 * name and description. For items whose btType is 99, the sprite name selects an account coin
 * count, and that count is formatted together with the item's introduction text. Other items use
 * MGUtility.GetItemTips.
 */
using System;
using UnityEngine;

public class CapacityAwardIcon : MonoBehaviour {
    /// <summary>
    /// 奖励图标
    /// </summary>
    public UISprite Icon;
    /// <summary>
    /// 品质
    /// </summary>
    public UISprite Quality;
    public void SetInfo(CItem data) {
        if (data == null) {
            return;
        }
        Icon.atlas = IConManager.Instance.ItemAtlas;
        Icon.spriteName = data.PictureName;
        // Quality frames are named by appending the quality byte, e.g. btQuality 3 gives the
        // sprite "quality3".
        Quality.spriteName = "quality" + data.btQuality;
        UIEventListener.Get(gameObject).onClick = delegate {
            string description = null;
            if (data.btType == 99) {
                CAccountData.eCoinType coinType = CAccountData.eCoinType.eCT_CoinTypeMax;
                switch (data.PictureName) {
                    case "Money0":
                        coinType = CAccountData.eCoinType.eCT_Gold;
                        break;
                    case "Money1":
                        coinType = CAccountData.eCoinType.eCT_Gem;
                        break;
                    case "Money3":
                        coinType = CAccountData.eCoinType.eCT_GuildActivity;
                        break;
                    case "Money2":
                        coinType = CAccountData.eCoinType.eCT_ArenaPoints;
                        break;
                    default:
                        // An unmapped sprite name logs an error and shows no tip at all.
                        Debug.LogError("没有这个货币类型");
                        return;
                }
                description = string.Format(Language.Get("1782"),
                    Single<CAccountData>.Instance.m_CoinArray[(int)coinType]) + "\n" +
                    StringX.GetStringX(data.sIntroduction);
            }
            else {
                description = MGUtility.GetItemTips(data);
            }
            // The tip depth is read from the nearest parent UIPanel at click time.
            GameMain.Instance.ShowTip(data.sName, description, transform.position, gameObject.GetComponentInParent<UIPanel>().depth, true);
        };
    }
}
