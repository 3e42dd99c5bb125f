/*
 * Lists reward items in a grid. On enable it binds the close button and instantiates one
 * GodTreeItem row for each entry of _awardItemList; on disable it empties the list and destroys
 * the rows.
 */
using System.Collections.Generic;
using UnityEngine;


public class GodAwardBox : MonoBehaviour
{
    public UIGrid _grid;
    public GameObject _closeBtn;
    public List<CItem> _awardItemList = new List<CItem>();
    void OnEnable()
    {
        UIEventListener.Get(_closeBtn).onClick = go =>
        {
            gameObject.SetActive(false);
        };

        if (_awardItemList.Count <= 0)
        {
            Debug.Log("Count ==" + _awardItemList.Count);
            return;
        }
        // The prefab is loaded once and reused for every row; an empty list or a missing prefab
        // leaves the grid empty.
        GameObject prefab = Resources.Load("GodTreeItem") as GameObject;
        if (prefab == null)
        {
            Debug.Log("prefab == NULL!!");
            return;
        }
        for (int i = 0; i < _awardItemList.Count; i++)
        {
            GameObject obj = Instantiate(prefab) as GameObject;
            obj.transform.parent = _grid.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.GetComponent<GodtreeItem>().SetInfo(_awardItemList[i]);
        }


        _grid.repositionNow = true;
        _grid.Reposition();
    }
    void OnDisable()
    {
        _awardItemList.Clear();
        for (int i = 0; i < _grid.transform.childCount; i++)
        {
            Destroy(_grid.transform.GetChild(i).gameObject);
        }
    }
}
