/*
 * Builds the advance preview window from a chosen item. It spawns slot prefabs for the item
 * itself, for each material needed, and for the item it advances into, all parented under
 * _itemRoot and tracked in _itemObj. Init runs the three builders in order. CreateMaterial and
 * CreateLevelUpItem find the target item with the same chain walk as AdvanceItem.GetItemData.
 * Hiding the window destroys every spawned slot, so each opening starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdvancedBox : BaseWindow
{
    /// <summary>
    /// Set in Awake; the top AdvanceItem slot uses it to fill _equipDataLabel.
    /// </summary>
    public static AdvancedBox Instance = null;
    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject _backBtn;

    public GameObject _itemRoot;

    public List<GameObject> _itemObj;

    public UILabel _tips;

    public UILabel _equipDataLabel;

    string _equipName;

    public int _equipId;

    private void Awake()
    {
        Instance = this;
        Awake(false);
        BtnEvent();

        // Drops any entries set in the inspector so the list holds only slots spawned at runtime,
        // which OnDisable destroys.
        _itemObj.Clear();
    }

    /// <summary>
    /// 按钮事件
    /// </summary>
    public void BtnEvent()
    {
        UIEventListener.Get(_backBtn).onClick = go =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            // Hiding the window triggers OnDisable, which removes the spawned slots.
            gameObject.SetActive(false);
        };

    }

    public void Init(CItem item, string selectEquipSpriteName)
    {
        // A zero first compose result means the item has no next stage, so only the tip is shown
        // and no slot is spawned.
        if (item.sComposeResult[0] == 0)
        {
            _tips.text = Language.Get("20274");
            return;
        }
        // Init never clears earlier slots itself; it depends on OnDisable having emptied _itemObj
        // since the last opening.
        CreateItems(item, selectEquipSpriteName);
        CreateMaterial(item, selectEquipSpriteName);
        CreateLevelUpItem(item, selectEquipSpriteName);
    }

    public void CreateItems(CItem item, string SpriteName)
    {
        GameObject bostpopedBox = Instantiate(Resources.Load("UI/Template/BackAdvaceItem")) as GameObject;
        bostpopedBox.transform.parent = _itemRoot.transform;
        bostpopedBox.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        // The current item sits to the left of the material row, at x = -110.
        bostpopedBox.transform.localPosition = new Vector3(-110, -100, 0);
        _itemObj.Add(bostpopedBox);
        bostpopedBox.GetComponent<AdvanceItem>().SetInfo(item, SpriteName, true);
    }

    public void CreateMaterial(CItem data, string SpriteName)
    {
        bool isContinue = true;
        CItem nextItem = null;
        CItem tempitem = data;
        while (isContinue)
        {
            // The materials listed belong to the first higher-quality item along the chain, not to
            // the item passed in.
            nextItem = Single<GameConfig>.Instance.GetItemInfo(tempitem.sComposeResult[0]);
            if (nextItem == null)
            {
                if (tempitem.sComposeResult[0] != 0)
                {
                    Debug.LogError("nextLevel Item Data Error,ID " + tempitem.sComposeResult[0]);
                }
                // Ending here keeps tempitem at the last item reached, whose materials are then
                // listed.
                isContinue = false;
            }
            else
            {
                if (tempitem.btQuality < nextItem.btQuality)
                {
                    isContinue = false;
                }
            }
            if (nextItem != null)
            {
                tempitem = nextItem;
            }
        }

        int i = 0;
        foreach (KeyValuePair<ushort, ushort> pair in tempitem.ComposeMaterialMap)
        {
            // At most three materials fit the row, at x = 0, 110 and 220; a fourth logs an error
            // and ends the loop.
            if (i > 2)
            {
                Debug.LogError("Advance Item Compose Material Error Count Error ");
                break;
            }
            CItem itemData = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
            if (itemData == null)
            {
                Debug.LogError("Advance Item Compose Material Error ID:" + pair.Key);
                // An unknown material id ends the whole method, keeping the slots already spawned.
                return;
            }
            //canvase是否有当前材料           
            if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(pair.Key))
            {
                GameObject bostpopedBox = Instantiate(Resources.Load("UI/Template/BackAdvaceItem")) as GameObject;
                bostpopedBox.transform.parent = _itemRoot.transform;
                bostpopedBox.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                bostpopedBox.transform.localPosition = new Vector3(0 + i * 110, -100, 0);
                _itemObj.Add(bostpopedBox);
                // Passes the owned count from the account's item map as tipsA and the required
                // count as tipsB, so a shortfall shows in red.
                bostpopedBox.GetComponent<AdvanceItem>().SetInfo(itemData, Single<CAccountData>.Instance.m_ItemMap[pair.Key], pair.Value);
            }
            else//没有一次性显示背包数量 再装备源地址
            {
                GameObject bostpopedBox = Instantiate(Resources.Load("UI/Template/BackAdvaceItem")) as GameObject;
                bostpopedBox.transform.parent = _itemRoot.transform;
                bostpopedBox.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                bostpopedBox.transform.localPosition = new Vector3(0 + i * 110, -100, 0);
                _itemObj.Add(bostpopedBox);
                // Only the first material that is not owned receives the sprite name; it is shown
                // with an owned count of 0.
                if (i == 0)
                {
                    bostpopedBox.GetComponent<AdvanceItem>().SetInfo(itemData, 0, pair.Value, SpriteName);
                }
                else
                {
                    bostpopedBox.GetComponent<AdvanceItem>().SetInfo(itemData, 0, pair.Value);
                }
            }
            i++;
        }
    }

    public void CreateLevelUpItem(CItem item, string SpriteName)
    {
        bool isContinue = true;
        CItem nextItem = null;
        CItem tempitem = item;
        while (isContinue)
        {
            // Repeats the chain walk so the slot above the row, at full scale and with no count,
            // shows the target item.
            nextItem = Single<GameConfig>.Instance.GetItemInfo(tempitem.sComposeResult[0]);
            if (nextItem == null)
            {
                if (tempitem.sComposeResult[0] != 0)
                {
                    Debug.LogError("nextLevel Item Data Error,ID " + tempitem.sComposeResult[0]);
                }
                isContinue = false;
            }
            else
            {
                if (tempitem.btQuality < nextItem.btQuality)
                {
                    isContinue = false;
                }
            }
            if (nextItem != null)
            {
                tempitem = nextItem;
            }
        }
        GameObject bostpopedBox = Instantiate(Resources.Load("UI/Template/BackAdvaceItem")) as GameObject;
        bostpopedBox.transform.parent = _itemRoot.transform;
        bostpopedBox.transform.localScale = Vector3.one;
        bostpopedBox.transform.localPosition = new Vector3(0, 80, 0);
        _itemObj.Add(bostpopedBox);
        bostpopedBox.GetComponent<AdvanceItem>().SetInfo(tempitem, SpriteName, false);
    }

    public void OnClickMaterial()
    {

    }

    public void SetEquipData(string str)
    {
        // Concatenating with string.Empty turns a null argument into empty text.
        _equipDataLabel.text = string.Empty + str;
    }

    private void OnDisable()
    {
        for (int i = 0; i < _itemObj.Count; i++)
        {
            Destroy(_itemObj[i]);
        }
        _itemObj.Clear();
    }
}
