/*
 * Fills three reward grids for the demon boss event from the configured reward tiers. SetInit
 * picks one tier by the current DemonLevel and passes its index to three builders. Each builder
 * loads the same DemonAwardItem prefab from Resources and adds one child per item: the first
 * single-rank entry, the tier's m_lastRewardList, and the first ranged-rank entry. Each builder
 * returns early if its grid already has items, so repeated SetInit calls add nothing until
 * OnDisable destroys the children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DemonAwardInfo : MonoBehaviour {

    public UIGrid _firstGrid;
    public UIGrid _lastGrid;
    public UIGrid _prtakeGrid;
    /// <summary>
    /// Destroys every DemonAwardItem under the three grids, inactive ones included, so that the
    /// already-populated guards in the builders let the next SetInit rebuild from the current
    /// config and level.
    /// </summary>
    private void OnDisable() {
        DemonAwardItem[] tempItem = _firstGrid.GetComponentsInChildren<DemonAwardItem>(true);
        for (int i = 0; i < tempItem.Length;i++)
            GameObject.Destroy(tempItem[i].gameObject);

        DemonAwardItem[] tempItem2 = _lastGrid.GetComponentsInChildren<DemonAwardItem>(true);
        for (int i = 0; i < tempItem2.Length; i++)
            GameObject.Destroy(tempItem2[i].gameObject);

        DemonAwardItem[] tempItem3 = _prtakeGrid.GetComponentsInChildren<DemonAwardItem>(true);
        for (int i = 0; i < tempItem3.Length; i ++)
            GameObject.Destroy(tempItem3[i].gameObject);

    }

    public void SetInit() {
        List<CWorldBossReward> rewardList = Single<GameConfig>.Instance.m_worldBossRewardList;
        if (rewardList == null) {
            Debug.LogError("rewardList == null");
            return;
        }

        // Picks the first tier whose m_usLevelLower is at least the demon level, which relies on
        // tiers being sorted ascending. Example: lower bounds 30, 60, 90 with level 45 give index
        // 1; level 95 matches nothing and the index stays 0.
        uint level = LimitActivityManage.Instance.DemonLevel;
        int current = 0;
        for (int i = 0; i < rewardList.Count;i++ ) {
            if(level <= rewardList[i].m_usLevelLower) {
                current = i;
                break;
            }
        }

        InitLastAward(rewardList, current); 
        InitFirstAward(rewardList, current);      
        InitPartake(rewardList, current);
    }

    void InitFirstAward(List<CWorldBossReward> rewardList ,int current) {
        CItem lastData = null;
        // The grid is already populated since the last OnDisable, so nothing is added and
        // duplicates are avoided.
        DemonAwardItem[] tempItem = _firstGrid.GetComponentsInChildren<DemonAwardItem>(true);
        if (tempItem.Length > 0)
            return;

        GameObject templateObj = Resources.Load("DemonAwardItem") as GameObject;
        if(templateObj == null) {
            Debug.LogError("prefab = NULL ");
            return;
        }

        List<CWorldBossRewardData> dataList = rewardList[current].m_worldBossRewardDataList;
        if(dataList == null) {
            Debug.LogError("DATA NULL");
            return;
        }
        // Only the first entry whose rank range is a single rank is used, and the break after its
        // items stops the scan there. The count passed is 0 because FirstAward items show no count
        // text.
        foreach(CWorldBossRewardData data in dataList) {
            //第一名
            if(data.m_usRankLower == data.m_usRankUpper) {
                foreach(SItemCountInfo info in data.m_itemCountInfoList) {
                    lastData = Single<GameConfig>.Instance.GetItemInfo(info.usItemId);
                    if (lastData == null) {
                        Debug.LogError("lastData == null" + info.usItemId);
                        // A missing item ends the whole method, so items added before it stay in
                        // the grid and the reposition below does not run.
                        return;
                    }
                    GameObject itemObj = GameObject.Instantiate(templateObj) as GameObject;
                    itemObj.transform.parent = _firstGrid.transform;
                    itemObj.transform.localScale = Vector3.one;
                    itemObj.transform.localPosition = Vector3.zero;
                    itemObj.GetComponent<DemonAwardItem>().SetInfo(lastData, DemonAwardType.FirstAward, 0);
                }
                break;
            }
        }
        // Setting repositionNow and calling Reposition lays out the newly parented children at
        // once rather than waiting for the grid's own update.
        _firstGrid.repositionNow = true;
        _firstGrid.Reposition();

    }

    void InitLastAward(List<CWorldBossReward> rewardList, int current) {
        CItem lastData = null;
        ushort itemNum = 0;
        DemonAwardItem[] tempItem = _lastGrid.GetComponentsInChildren<DemonAwardItem>(true);
        if (tempItem.Length > 0)
            return;

        GameObject templateObj = Resources.Load("DemonAwardItem") as GameObject;
        if (templateObj == null) {
            Debug.LogError("prefab = NULL ");
            return;
        }
        // Every item of the chosen tier's m_lastRewardList is shown with its own count.
        foreach (SItemCountInfo info in rewardList[current].m_lastRewardList) {
           lastData = Single<GameConfig>.Instance.GetItemInfo(info.usItemId);
           if (lastData == null) {
               Debug.LogError("lastData == null" + info.usItemId);
               return;
           }
           itemNum = info.usCount;
           GameObject itemObj = GameObject.Instantiate(templateObj) as GameObject;
           itemObj.transform.parent = _lastGrid.transform;
           itemObj.transform.localScale = Vector3.one;
           itemObj.transform.localPosition = Vector3.zero;

           itemObj.GetComponent<DemonAwardItem>().SetInfo(lastData, DemonAwardType.LastAward, itemNum);    
        }
        _lastGrid.repositionNow = true;
        _lastGrid.Reposition();
    }

    void InitPartake(List<CWorldBossReward> rewardList, int current) {
        CItem lastData = null;
        ushort itemNum = 0;
        DemonAwardItem[] tempItem = _prtakeGrid.GetComponentsInChildren<DemonAwardItem>(true);
        if (tempItem.Length > 0)
            return;

        GameObject templateObj = Resources.Load("DemonAwardItem") as GameObject;
        if (templateObj == null) {
            Debug.LogError("prefab = NULL ");
            return;
        }

        List<CWorldBossRewardData> dataList = rewardList[current].m_worldBossRewardDataList;
        if (dataList == null) {
            Debug.LogError("DATA NULL");
            return;
        }

        foreach (CWorldBossRewardData data in dataList) {
            // Mirrors InitFirstAward but takes the first entry whose rank range spans more than
            // one rank, and passes each item's count.
            if (data.m_usRankLower != data.m_usRankUpper) {
                foreach (SItemCountInfo info in data.m_itemCountInfoList) {
                    lastData = Single<GameConfig>.Instance.GetItemInfo(info.usItemId);
                    if (lastData == null) {
                        Debug.LogError("lastData == null" + info.usItemId);
                        return;
                    }
                    itemNum = info.usCount;
                    GameObject itemObj = GameObject.Instantiate(templateObj) as GameObject;
                    itemObj.transform.parent = _prtakeGrid.transform;
                    itemObj.transform.localScale = Vector3.one;
                    itemObj.transform.localPosition = Vector3.zero;
                    itemObj.GetComponent<DemonAwardItem>().SetInfo(lastData, DemonAwardType.PrtakeAward, itemNum);
                }
                break;
            }
        }
        _prtakeGrid.repositionNow = true;
        _prtakeGrid.Reposition();
    }
}
