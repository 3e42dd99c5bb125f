/*
 * Equipment window reachable through the static Instance. Enabling it hides the player info panel
 * and redraws the worn-equipment slots from the account's equip keys, and the attribute button
 * swaps those slots for the info panel. Selecting a key replaces the single detail view under
 * m_rootSelect. The intensify, gem and forge entry points all go through ShowFunc, which creates
 * the shared function window ef once and afterwards only retargets its key; each entry point then
 * adds its own page.
 */
using UnityEngine;

/// <summary>
/// 装备窗口（UI_Back）：身上的装备格、装备背包（EquipBack）、选中装备的详情，
/// 以及打造、宝石、精炼等功能窗口 ef；属性按钮切换到属性面板
/// </summary>
public class UI_Back : BaseWindow
{
    public static UI_Back Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// 身上装备的根节点
    /// </summary>
    public GameObject m_rootEquips;
    /// <summary>
    /// 身上装备格，按部位排列
    /// </summary>
    public Transform[] m_EquipSlotArray;
    public GameObject m_btnAttr;
    public PlayerInfoSubWindow m_PlayerInfo;
    /// <summary>
    /// 选中装备详情的父物体
    /// </summary>
    public Transform m_rootSelect;

    /// <summary>
    /// 装备功能窗口，关闭时由它自己销毁并置空
    /// </summary>
    public EquipFuncWindow ef;

    private SelectEquip m_SelectEquip;
    private EquipCellM[] m_EquipCells;

    void Awake()
    {
        Instance = this;
        base.Awake(false);
        // There is one cell wrapper per slot, and each is created lazily in ShowEquips, so slot
        // index i always pairs with equip key index i.
        m_EquipCells = new EquipCellM[m_EquipSlotArray.Length];
        UIEventListener.Get(m_btnAttr).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            ShowEquips(false);
            m_PlayerInfo.gameObject.SetActive(true);
        };
    }

    void OnEnable()
    {
        // The info panel is hidden on every enable, so reopening the window always starts on the
        // equipment slots.
        m_PlayerInfo.gameObject.SetActive(false);
        ShowEquips(true);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// 显示或隐藏身上的装备，显示时按当前穿戴刷新
    /// </summary>
    public void ShowEquips(bool show)
    {
        m_rootEquips.SetActive(show);
        if (!show)
        {
            return;
        }
        ulong[] keys = Single<CAccountData>.Instance.m_EquipKeyArray;
        // Only indexes present in both arrays are drawn. With 8 slots and 10 keys, keys 8 and 9
        // are ignored; with 10 slots and 8 keys, slots 8 and 9 are not touched.
        for (int i = 0; i < m_EquipCells.Length && i < keys.Length; i++)
        {
            if (m_EquipCells[i] == null)
            {
                m_EquipCells[i] = new EquipCellM();
            }
            m_EquipCells[i].Clone(m_EquipSlotArray[i], keys[i], false);
            // 空的部位显示该部位的底图
            m_EquipCells[i].SetBgIconName(i);
            m_EquipCells[i].HideEquipState();
        }
    }

    /// <summary>
    /// 显示选中装备的详情
    /// </summary>
    public void SelectEquipCell(ulong key)
    {
        // The previous detail object is destroyed before a new one is built, so at most one detail
        // view hangs under m_rootSelect.
        if (m_SelectEquip != null && m_SelectEquip.CacheTransform != null)
        {
            Destroy(m_SelectEquip.CacheTransform.gameObject);
        }
        m_SelectEquip = new SelectEquip(key);
        // A key that yields no detail object leaves the area empty, since the old view was already
        // destroyed above.
        if (m_SelectEquip.CacheTransform == null)
        {
            return;
        }
        TransformX.SetDefParent(m_SelectEquip.CacheTransform, m_rootSelect);
        MGUtility.AddDepth(gameObject, m_SelectEquip.CacheTransform.gameObject, 0);
    }

    /// <summary>
    /// 打开功能窗口（默认打造页）
    /// </summary>
    public void ShowIntensify(ulong key)
    {
        ShowFunc(key);
    }

    /// <summary>
    /// 打开功能窗口并显示宝石镶嵌
    /// </summary>
    public void ShowGem(ulong key)
    {
        ShowFunc(key);
        // The gem page is created on the first call for this ef and only rekeyed afterwards;
        // AddDepth runs in both cases.
        if (ef.bg == null)
        {
            ef.bg = new BackGem(key);
            TransformX.SetDefParent(ef.bg.CacheTransform, ef.CacheTransform);
        }
        else
        {
            ef.bg.Key = key;
        }
        MGUtility.AddDepth(ef.CacheTransform.gameObject, ef.bg.itemRoot.gameObject, 50);
    }

    /// <summary>
    /// 打开功能窗口并显示精炼
    /// </summary>
    public void ShowForge(CEquipData ed, ulong key)
    {
        ShowFunc(key);
        ef.er.gameObject.SetActive(true);
        ef.er.SetUI(ed, key);
    }

    private void ShowFunc(ulong key)
    {
        if (ef == null)
        {
            // ef is created only when it is null. Because it nulls itself on close, the next open
            // builds a fresh window and reattaches it under this one.
            ef = new EquipFuncWindow(key);
            TransformX.SetDefParent(ef.CacheTransform, transform);
            MGUtility.AddDepth(gameObject, ef.CacheTransform.gameObject, 50);
        }
        else
        {
            ef.Key = key;
        }
    }
}
