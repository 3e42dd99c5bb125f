/*
 * Fills the arena reward list panel. Each enable resets the scroll view and starts
 * RefreshRankList, which creates one ChackRankItem per reward entry in GameConfig. It waits 0.12
 * seconds between items and repositions the grid after each one. Disabling destroys every
 * CheckItem under the grid, so each opening rebuilds the list from config. FoundItem builds the
 * same rows in one pass, with no delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChackPlane : MonoBehaviour
{
    public GameObject CloseBtn;
    public UIGrid Grid;
    public UIScrollView ScorllList;
    /// <summary>
    /// The scroll view's starting local position, saved in Awake and restored on every enable.
    /// </summary>
    private Vector3 ScorlListFirstPos;

    private void Awake()
    {
        ScorlListFirstPos = ScorllList.transform.localPosition;
        UIEventListener.Get(CloseBtn).onClick = (GameObject go) =>
        {
            Grid.Reposition();
            gameObject.SetActive(false);
        };
    }

    private void OnEnable()
    {
        ScorllList.ResetPosition();
        Grid.Reposition();
        // Stopping by name first keeps a re-enable from running two builds that would add
        // duplicate rows.
        StopCoroutine("RefreshRankList");
        StartCoroutine("RefreshRankList");

        // Clears the panel's clip offset and softness and restores the saved position, so the list
        // opens at its top.
        ScorllList.panel.clipOffset = Vector2.zero;
        ScorllList.panel.clipSoftness = Vector2.zero;
        ScorllList.transform.localPosition = ScorlListFirstPos;
    }

    private void OnDisable()
    {
        // Passing true also collects hidden rows, so they are destroyed too.
        var list = Grid.GetComponentsInChildren<CheckItem>(true);
        for (int i = 0; i < list.Length; ++i)
        {
            DestroyImmediate(list[i].gameObject);
        }
    }

    private void FoundItem()
    {
        GameObject prefab = Resources.Load("ChackRankItem") as GameObject;
        foreach (var child in Single<GameConfig>.Instance.ArenaRewardDic)
        {
            GameObject obj = LoadPrefab(prefab);
            obj.transform.parent = Grid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            CheckItem item = obj.GetComponent<CheckItem>();
            item.SetInfo(child.Value);
        }
        Grid.repositionNow = true;
        Grid.Reposition();
    }

    IEnumerator RefreshRankList()
    {
        GameObject prefab = Resources.Load("ChackRankItem") as GameObject;
        foreach (var child in Single<GameConfig>.Instance.ArenaRewardDic)
        {
            GameObject obj = LoadPrefab(prefab);
            obj.transform.parent = Grid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            CheckItem item = obj.GetComponent<CheckItem>();
            item.SetInfo(child.Value);
            Grid.repositionNow = true;
            Grid.Reposition();
            // With three reward entries, the rows appear at 0, 0.12 and 0.24 seconds.
            yield return new WaitForSeconds(0.12f);
        }
        yield return 0;
    }

    /// <summary>
    /// Returns null when the prefab failed to load.
    /// </summary>
    private GameObject LoadPrefab(GameObject prefab)
    {
        GameObject obj = null;
        if (prefab != null)
        {
            obj = Instantiate(prefab) as GameObject;
        }

        return obj;
    }

}
