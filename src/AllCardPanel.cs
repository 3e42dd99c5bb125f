/*
 * Rebuilds a grid of card items from the account's contract map. SetInfo destroys any existing
 * AllCardItem children, passes a ChangerCardBack-wrapped Back to the Director, then creates one
 * prefab per contract with a running index and its highlight hidden. The same pass clears and
 * refills ChangeCardDataManage's changeCardList, so that list follows the displayed cards in map
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AllCardPanel : MonoBehaviour {
    public UIGrid _grid;
    public GameObject _prefab;

    Director _director = new Director();
    public void SetInfo() {
        AllCardItem[] items = _grid.GetComponentsInChildren<AllCardItem>(true);
        for (int i = 0; i < items.Length; i++) {
            DestroyImmediate(items[i].gameObject);
        }
        BackBase back = new ChangerCardBack(new Back());
        _director.ItemStor(back);
        LoadCardPrefab();
    }

    private void LoadCardPrefab() {
        ChangeCardDataManage.Instance.changeCardList.Clear();
        int count = 0;
        foreach (KeyValuePair<UInt64, CContractData> item in Single<CAccountData>.Instance.m_ContractMap) {
            GameObject go = Instantiate(_prefab) as GameObject;
            go.transform.parent = _grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.GetComponent<AllCardItem>().SetInfo(item.Value, null, count);
            go.GetComponent<AllCardItem>()._HighlightObj.SetActive(false);
            ChangeCardDataManage.Instance.changeCardList.Add(item.Value);
            ChangeCardDataManage.Instance.AddCardData(item.Value);
            count++;
        }
        // Every child was placed at the origin, so the grid is laid out once after all of them are
        // added.
        _grid.repositionNow = true;
        _grid.Reposition();
    }

    public void CleanData() {
        AllCardItem[] items = _grid.GetComponentsInChildren<AllCardItem>(true);
        for (int i = 0; i < items.Length; i++) {
            DestroyImmediate(items[i].gameObject);
        }
    }

}
