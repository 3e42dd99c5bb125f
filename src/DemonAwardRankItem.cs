/*
 * Fills one row of the reward ranking list from a single reward tier entry. It shows either a rank
 * badge or a rank range, then sets one icon and quality slot per item in the entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DemonAwardRankItem : MonoBehaviour {
    public UILabel _lastRewardsLabel;
    public UILabel _rankLabel;
    public UISprite _firstIcon;
    public UISprite[] _itemIcon;
    public UISprite[] _itemQuality;

    List<CWorldBossReward> _itemList;
    int current = 0;
    public void SetInfo(CWorldBossRewardData data) {
        CWorldBossRewardData rankData = data;
        if (rankData == null) {
           Debug.LogError("rankData = null");
           return;
        }
        // The badge shows for entries whose lower rank is 3 or less. A single-rank entry always
        // shows it, using sprite paihang_ plus that rank.
        _firstIcon.gameObject.SetActive( rankData.m_usRankLower <= 3);
        if (rankData.m_usRankLower == rankData.m_usRankUpper)  //第一名
        {
            _firstIcon.gameObject.SetActive(true);
            _firstIcon.spriteName = "paihang_" + rankData.m_usRankLower;
        }
        else {  
            // Range rows print the upper value first. For example, upper 4 and lower 10 give "4 -
            // 10".
            _rankLabel.text = string.Empty + rankData.m_usRankUpper + " - " + rankData.m_usRankLower;
        }

        int count = 0;
        // Items fill slots in order, so the entry must not list more items than _itemIcon and
        // _itemQuality hold. An unknown item id stops filling at that slot.
        foreach (SItemCountInfo info in rankData.m_itemCountInfoList) {
            CItem tempData = Single<GameConfig>.Instance.GetItemInfo(info.usItemId);
            if (tempData == null) {
                Debug.LogError("itemData == null " + info.usItemId);
                return;
            }
            _itemIcon[count].atlas = IConManager.Instance.ItemAtlas;
            _itemIcon[count].spriteName = tempData.PictureName;
            _itemQuality[count].spriteName = "quality" + tempData.btQuality;
            ++count;
        }
    }


}
