/*
 * Expedition map window. Awake builds one level item for each expedition entry, placing level n at
 * path point 2n-1, and wires the close, shop and sweep buttons. OnEnable refreshes every item and
 * subscribes to EventManage, and OnDisable unsubscribes. Level items are matched to config entries
 * only by the enumeration order of GetExpeditionData, so that order must be the same in Awake,
 * Refresh and NoftUI.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 猛犸远征地图：按远征配置在路径点上放置关卡，滚动到当前关卡；远征商店入口；扫荡（扫荡结果 eUI_YZSweep 开在地图上，
/// 回复后的 "Sweep" 通知按新进度更新各关卡）
/// </summary>
public class ExpeditionWindow : BaseWindow
{
    public static ExpeditionWindow Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// 地图滚动的根节点，关卡放在它下面
    /// </summary>
    public Transform _scrollRoot;
    /// <summary>
    /// 路径点：关卡和宝箱交替排列，第 n 关在 2n-1，其宝箱在 2n
    /// </summary>
    public Transform _pathRoot;
    public GameObject _levelItemPrefab;
    public GameObject _closeBtn;
    public GameObject _shopBtn;
    public GameObject _sweepBtn;

    private List<ExpeditionLevelItem> m_LevelItemList = new List<ExpeditionLevelItem>();

    void Awake()
    {
        Instance = this;
        base.Awake(false);
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);
        UIEventListener.Get(_closeBtn).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            if (HomeWindow.Instance != null)
            {
                // Closing reopens the home window's action lock root before this window hides.
                HomeWindow.Instance.OpenActionLockRoot();
            }
            gameObject.SetActive(false);
        };
        UIEventListener.Get(_shopBtn).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // After setting the UI state to the store, loads the expedition shop goods priced in
            // dream stone, if the store window exists.
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Store;
            if (StoreWindow.Instance != null)
            {
                StoreWindow.Instance.loadItemData(CAccountData.eCoinType.eCT_DreamStone, eBuyCountType.eBCT_Expedition, eShopType.eST_ExpeditionShop);
            }
        };
        UIEventListener.Get(_sweepBtn).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SWEEP_EXPEDITION);
            msg.SetMsgExtra(14);
            msg.SendMsgToServer(true);
        };
        foreach (KeyValuePair<ushort, ExpeditionData> pair in Single<GameConfig>.Instance.GetExpeditionData())
        {
            GameObject go = Instantiate(_levelItemPrefab) as GameObject;
            MGUtility.Attach(_scrollRoot.gameObject, go);
            // Level 3, for example, goes at path point 5, and point 6 is its chest.
            go.transform.localPosition = GetPosition(pair.Value.levelID * 2 - 1);
            m_LevelItemList.Add(go.GetComponent<ExpeditionLevelItem>());
        }
    }

    void OnEnable()
    {
        // Assumes HomeWindow.Instance exists whenever this window is enabled.
        HomeWindow.Instance.InitMaskUI(-1);
        Refresh();
        // Subscribed only while enabled, so a sweep result that arrives while the window is hidden
        // is applied by the next OnEnable Refresh instead.
        EventManage.Instance.EventHandler += NoftUI;
    }

    void OnDisable()
    {
        EventManage.Instance.EventHandler -= NoftUI;
    }

    /// <summary>
    /// 扫荡回复 (CMsgFactory.OnSweepExpedition) 的通知: 各关卡按扫荡后的进度更新
    /// </summary>
    void NoftUI(params object[] args)
    {
        // Other events on the shared handler are ignored; args must hold at least one element.
        if (args[0].ToString() != "Sweep")
        {
            return;
        }
        int i = 0;
        foreach (KeyValuePair<ushort, ExpeditionData> pair in Single<GameConfig>.Instance.GetExpeditionData())
        {
            // Index i walks m_LevelItemList in the same order in which Awake created the items.
            m_LevelItemList[i++].SweepOpen(pair.Value);
        }
    }

    void OnDestroy()
    {
        // Cleared so that other code does not keep using a destroyed window through Instance.
        Instance = null;
    }

    /// <summary>
    /// 按远征进度刷新所有关卡和宝箱
    /// </summary>
    public void Refresh()
    {
        int i = 0;
        foreach (KeyValuePair<ushort, ExpeditionData> pair in Single<GameConfig>.Instance.GetExpeditionData())
        {
            m_LevelItemList[i++].SetInfo(pair.Value);
        }
    }

    /// <summary>
    /// 第 index 个路径点的位置
    /// </summary>
    public Vector3 GetPosition(int index)
    {
        // GetChild throws when the path root has fewer than index+1 children, e.g. a level ID
        // larger than half the number of path points.
        return _pathRoot.GetChild(index).localPosition;
    }

    /// <summary>
    /// 把地图滚动到 pos
    /// </summary>
    public void SetScrollPos(Vector3 pos)
    {
        // Sets the scroll root position directly, with no clamping or animation.
        _scrollRoot.localPosition = pos;
    }
}
