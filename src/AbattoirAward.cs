/*
 * Builds a scrolling list of reward rows, one per entry in GameConfig's m_abattorirAwarkList,
 * every time the panel is enabled, and destroys those rows when it is disabled. OnEnable resets
 * the scroll view and starts the RefreshRankList coroutine. For each entry, the coroutine
 * instantiates the "AbattoirRewardItem" resource, resolves the entry's item IDs through
 * GetItemInfo and passes both to AbattoirAwardItem.SetInfo. Rows appear one at a time, 0.12
 * seconds apart, and the grid is repositioned after each one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AbattoirAward : MonoBehaviour
{
    public GameObject CloseBtn;
    public UIGrid Grid;
    public UIScrollView ScorllList;

    //右侧UIPanel初始位置
    private Vector3 ScorlListFirstPos;
    private List<GameObject> awardList = new List<GameObject>();
    void Awake()
    {
        // The position is captured once, so OnEnable can put the scroll view back where it started
        // after earlier drags moved it.
        ScorlListFirstPos = ScorllList.transform.localPosition;
        UIEventListener.Get(CloseBtn).onClick = delegate(GameObject go)
        {
            Grid.Reposition();
            gameObject.SetActive(false);
        };
    }

    void OnEnable ()
    {
        HomeWindow.Instance.RecoverMaskUI(false);
        ScorllList.ResetPosition();
        Grid.Reposition();
        // Stopping the coroutine by name before starting it means enabling the panel again
        // mid-fill does not run two fills side by side.
        StopCoroutine("RefreshRankList");
        StartCoroutine("RefreshRankList");
        //刷新listpanel的显示范围
        ScorllList.panel.clipOffset = Vector2.zero;
        ScorllList.panel.clipSoftness = Vector2.zero;
        ScorllList.transform.localPosition = ScorlListFirstPos;
	}

    void OnDisable()
    {
        HomeWindow.Instance.RecoverMaskUI(true);
        // Passing true also finds rows on inactive objects, so the next OnEnable fills an empty
        // grid.
        AbattoirAwardItem[] items = Grid.GetComponentsInChildren<AbattoirAwardItem>(true);
        for (int i = 0; i < items.Length; i++)
        {
            DestroyImmediate(items[i].gameObject);
        }
    }
    public void UpdateRank(uint from , uint to)
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_BIGBOSS_INFO);
        msg.PushU32(1);
        msg.PushU32(3);
        msg.SendMsgToServer();
    }


    IEnumerator RefreshRankList()
    {
        GameObject prefab = Resources.Load("AbattoirRewardItem") as GameObject;
        List<CItem> awarkList = new List<CItem>();
        foreach (AbattoirAwark item in Single<GameConfig>.Instance.m_abattorirAwarkList)
        {
            GameObject itemObj = LoadPrefab(prefab);
            itemObj.transform.parent = Grid.transform;
            itemObj.transform.localPosition = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;
            // One list is reused for every row, so SetInfo must finish with it before the next
            // iteration clears it.
            awarkList.Clear();
            foreach (var pair in item.ItemDic)
            {
                CItem data=Single<GameConfig>.Instance.GetItemInfo(pair.Key);
                awarkList.Add(data);
            }
            itemObj.GetComponent<AbattoirAwardItem>().SetInfo(item, awarkList);
            Grid.repositionNow=true;
            Grid.Reposition();
            yield return new WaitForSeconds(0.12f);

        }
        yield return 0;
    }
    GameObject LoadPrefab(GameObject prefab)
    {
        GameObject go = null;

        if (prefab != null)
        {
            go = Instantiate(prefab) as GameObject;
        }
        return go;
    }

}
