/*
 * Lists every owned item of type 24 and sells them all in one request. Each time the window is
 * shown, OnEnable rebuilds the candidate set from the account's item map. GetBackPackItem then
 * replaces the grid cells, records each item id with its held count and totals the sale price. The
 * OK button sends that id-to-count map to the server and hides the window; Close just hides it.
 */
using UnityEngine;
using System.Collections.Generic;
public class AutoSellWindow : MonoBehaviour {
    public GameObject CloseBtn;
    public GameObject OKBtn;
    public GameObject PrefabObJ;
    public UIGrid ItemGrid;
    public UILabel AllCoin;
    private Dictionary<ushort, CItem> RubbishDic = new Dictionary<ushort, CItem>();
    private Dictionary<ushort, ushort> ItemDic = new Dictionary<ushort, ushort>();
    private void Awake()
    {
        BtnEvent();
    }

    private void OnEnable()
    {
        // Both maps are cleared before rebuilding, because ItemDic is filled with Add, which would
        // throw on an id left from the previous opening.
        RubbishDic.Clear();
        ItemDic.Clear();
        foreach (var item in Single<CAccountData>.Instance.m_ItemMap)
        {
            if (item.Key == 0)
                continue;
            CItem cItem = Single<GameConfig>.Instance.GetItemInfo(item.Key);
            if (cItem == null)
            {
                Debug.LogError(" OnLoadPlayerPackageInfo Error  Item id not find ID:" + item.Key);
            }
            else
            {
                if (cItem.btType == 24) //24类型为垃圾  24 type as rubish
                {
                    RubbishDic.Add(cItem.uiID, cItem);
                }
            }
        }
        GetBackPackItem();
    }
    void BtnEvent()
    {
        UIEventListener.Get(CloseBtn).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            gameObject.SetActive(false);
        };
        UIEventListener.Get(OKBtn).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(19, false, MusicTag.button);
            CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_SELL_ITEM);
            packet.PushDic<ushort,ushort>(ItemDic);
            packet.SendMsgToServer(true, 10f);
           
            gameObject.SetActive(false);
        };
    }
    //刷出背包中出售类型的物品  Refresh Item As Rubbish
    void GetBackPackItem()
    {
        // Children are walked backwards so that removals don't shift indices not yet visited. The
        // template cell is kept, and each clone is detached first because Destroy only takes
        // effect at the end of the frame.
        for (int i = ItemGrid.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = ItemGrid.transform.GetChild(i);
            if (child.gameObject == PrefabObJ)
                continue;
            child.parent = null;
            Destroy(child.gameObject);
        }
        // With nothing to sell, the window closes itself at once.
        if (RubbishDic.Count <= 0)
        {
            gameObject.SetActive(false);
            return;
        }
        Debug.Log("Count ==" + RubbishDic.Count);
        uint allPrice = 0;
        foreach (var item in RubbishDic)
        {
            GameObject newObj = LoadPrefab(PrefabObJ);
            PackageEquipCellItem cItem = newObj.GetComponent<PackageEquipCellItem>();
            cItem.ItemData = item.Value;
            cItem.SetEquipCellSpriteName(item.Value.PictureName, item.Value.btType);
            // The count is read from m_ItemMap with the RubbishDic key, which is the item's uiID,
            // so that id must match the map key.
            cItem.SetEquipCellCount((int)Single<CAccountData>.Instance.m_ItemMap[item.Key]);
            ItemDic.Add(item.Key, Single<CAccountData>.Instance.m_ItemMap[item.Key]);
            ItemGrid.repositionNow = true;
            ItemGrid.Reposition();
            // The total sums sell gold times held count; e.g. 3 items at 5 gold and 2 at 10 give
            // 35.
            allPrice += (item.Value.usSellGold * Single<CAccountData>.Instance.m_ItemMap[item.Key]);
        }
        AllCoin.text = allPrice.ToString();
        PrefabObJ.SetActive(false);
    }
    private GameObject LoadPrefab(GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        // The template is deactivated after the first build, so clones start inactive and must be
        // switched on here.
        GameObject newObj = Instantiate(PrefabObJ) as GameObject;
        newObj.SetActive(true);

        newObj.transform.parent = ItemGrid.transform;
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one;
        return newObj;
    }
}
