/*
 * Shows a popup that lists award entries from GodTreeDataManage's award dictionary as prefab
 * instances in a grid. The panel starts hidden. Each time it is enabled it wires its close
 * buttons, hides the home mask UI and builds one item per dictionary entry. Each time it is
 * disabled it destroys those items, so the next opening starts from an empty grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class AwardforRobBox : MonoBehaviour
{
    public GameObject _closeBtn;
    public GameObject _awardPrefab;
    public GameObject _robPrefab;
    public GameObject _fightInfo;
    public UIGrid _awardGrid;

    /// <summary>
    /// CreatorItem overwrites this with the manager's dictionary reference, so it reads the
    /// manager's current entries and holds no separate copy.
    /// </summary>
    private Dictionary<ushort, ushort> _awardItemDic = new Dictionary<ushort,ushort>();

    void Awake()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);

        // The close and fight-info buttons run the same steps. Deactivating triggers the OnDisable
        // cleanup, and RecoverMaskUI(true) undoes the RecoverMaskUI(false) made below.
        UIEventListener.Get(_closeBtn).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            gameObject.SetActive(false);
            if (HomeWindow.Instance != null)
            {
                HomeWindow.Instance.RecoverMaskUI(true);
            }
        };

        UIEventListener.Get(_fightInfo).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            gameObject.SetActive(false);
            if (HomeWindow.Instance != null)
            {
                HomeWindow.Instance.RecoverMaskUI(true);
            }
        };

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RecoverMaskUI(false);
        }
        Init();
    }

    void OnDisable()
    {
        // Passing true also collects inactive items, so none survive into the next build.
        GodtreeItem[] items = _awardGrid.GetComponentsInChildren<GodtreeItem>(true);
        for (int i = 0; i < items.Length; i++)
        {
            Destroy(items[i].gameObject);
        }
    }

    void Init()
    {
        CreatorItem();
    }

    void CreatorItem()
    {
        _awardItemDic = GodTreeDataManage.Instance._awardItemDic;

        // Each key is an item id looked up in GameConfig, and each value is the count passed to
        // SetInfo. A failed instantiation or an unknown id returns at once, so later entries and
        // the grid reposition are not reached.
        foreach (KeyValuePair<ushort, ushort> pair in _awardItemDic)
        {
            GameObject item = GameObject.Instantiate(_awardPrefab) as GameObject;
            if (item == null)
            {
                return;
            }

            item.transform.parent = _awardGrid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;

            CItem itemInfo = GameConfig.Instance.GetItemInfo(pair.Key);
            if (itemInfo == null)
            {
                Debug.LogError("data == NULL! " + pair.Key);
                return;
            }

            item.GetComponent<GodtreeItem>().SetInfo(itemInfo, pair.Value);
        }
        _awardGrid.repositionNow = true;
        _awardGrid.Reposition();
    }
}
