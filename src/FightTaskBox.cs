/*
 * Shows the rob report list. Enabling the box requests reports from the server, Init builds one
 * row per report held by PlunderDataManage, and disabling the box or calling RefurbishItem
 * destroys the rows. Init does not remove rows itself, so it relies on those two to clear earlier
 * ones.
 */
using System.Collections.Generic;
using UnityEngine;


public class FightTaskBox : MonoBehaviour
{

    public GameObject _closeBtn;
    public List<SMsgS2CRobReports> _fightTaskLis = new List<SMsgS2CRobReports>();
    private List<GameObject> ItemObj = new List<GameObject>();
    public GameObject _prefabObj;
    public UIGrid _grid;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_ROB_REPORTS);
        packet.SendMsgToServer(true, 10, null);
        // The handler is assigned, not added, on each enable, so the close button keeps a single
        // handler.
        BtnEvent();
    }
    void OnDisable()
    {
        FightTaskItem[] list = _grid.GetComponentsInChildren<FightTaskItem>(true);
        for (int i = 0; i < list.Length; i++)
        {
            Destroy(list[i].gameObject);
        }
    }
    public void RefurbishItem()
    {
        FightTaskItem[] list = _grid.GetComponentsInChildren<FightTaskItem>(true);
        for (int i = 0; i < list.Length; i++)
        {
            Destroy(list[i].gameObject);
        }
        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_ROB_REPORTS);
        packet.SendMsgToServer(true, 10, null);
    }
    public void Init()
    {

        _fightTaskLis = PlunderDataManage.Instance._fightTaskLis;
        Debug.Log(_fightTaskLis.Count);
        // Walks the list from the end, so the last report gets the first row; for example, reports
        // A, B, C appear as C, B, A.
        for (int i = _fightTaskLis.Count - 1; i >= 0; i--)
        {
            GameObject obj = Instantiate(_prefabObj) as GameObject;
            obj.transform.parent = _grid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<FightTaskItem>().SetInfo(_fightTaskLis[i]);
           
        }
        _grid.repositionNow = true;
        _grid.Reposition();
    }

    void BtnEvent()
    {
        UIEventListener.Get(_closeBtn).onClick = go =>
        {
            gameObject.SetActive(false);
        };
    }
}
