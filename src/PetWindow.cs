/*
 * Shows a grid of pet cells, one per pet model, and the details of the selected pet. RefreshUI
 * first fills cells from the account's owned pets. It then adds a cell for each configured pet
 * whose model has no cell yet, so an owned pet always claims its model's cell, and the grid sorts
 * the cells by object name. The selection survives refreshes through m_Info and falls back to the
 * first grid child. AddPet uses the same SetItem path for a newly obtained pet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宠物窗口（UI_PetWindow）：已拥有和可召唤的宠物列表，选中宠物的属性、技能和资质
/// </summary>
public class PetWindow : BaseWindow
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null while no window exists.
    /// </summary>
    public static PetWindow Instance
    {
        get;
        private set;
    }

    public UIGrid m_gridPet;
    public GameObject m_prePetItem;
    public GameObject m_goSelect;
    public UILabel m_lbPetName;
    public PetBaseAttribute m_rootAttribute;
    public PetSkillRoot m_rootSkill;
    public PetAptitudeRoot m_rootAptitude;
    /// <summary>
    /// 技能升级、被动锁定和技能书的子面板
    /// </summary>
    public PetSkillSub m_rootSubSkill;
    public GameObject m_btnClose;
    /// <summary>
    /// 打开出战宠物窗口
    /// </summary>
    public GameObject m_btnGoBattle;

    /// <summary>
    /// 当前选中的宠物
    /// </summary>
    public CPetInfo m_Info;

    /// <summary>
    /// 每个宠物模型一格，拥有的宠物优先
    /// </summary>
    private Dictionary<ushort, PetItem> m_ItemDic = new Dictionary<ushort, PetItem>();

    void Awake()
    {
        Instance = this;
        base.Awake(false);
        IConManager.Instance.ChangeSpt("return", ref m_btnClose);
        UIEventListener.Get(m_btnClose).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            if (HomeWindow.Instance != null)
            {
                HomeWindow.Instance.OpenActionLockRoot();
            }
            gameObject.SetActive(false);
        };
        UIEventListener.Get(m_btnGoBattle).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // The UI state is switched first. The battle window's pet list is then refreshed only
            // if that window exists, and the count that UpDatePet fills is discarded.
            Single<CUIManager>.Instance.UIState = eUIState.eUI_PetGoBattle;
            if (PetGoBattle.Instance != null)
            {
                int count = 0;
                PetGoBattle.Instance.UpDatePet(ref count);
            }
        };
        // 格子名是按状态排序的数字
        m_gridPet.onCustomSort = new Comparison<Transform>(new SortByGameObjName().Compare);
    }

    void OnEnable()
    {
        // Opening the window clears the new-pet flag and always starts with the skill sub-panel
        // hidden.
        GameMain.Instance.m_bGetNewPet = false;
        m_rootSubSkill.gameObject.SetActive(false);
        RefreshUI();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// 按账号数据重建列表并刷新选中的宠物
    /// </summary>
    public void RefreshUI()
    {
        foreach (KeyValuePair<ushort, CPetData> pair in Single<CAccountData>.Instance.m_PetDataDic)
        {
            SetItem(pair.Key);
        }
        foreach (KeyValuePair<ushort, CPetInfo> pair in Single<GameConfig>.Instance.PetInfoDic)
        {
            // A configured pet is added only when its model has no cell, so it never overwrites a
            // cell already set from an owned pet.
            if (!m_ItemDic.ContainsKey(pair.Value.usModelID))
            {
                SetItem(pair.Key);
            }
        }
        m_gridPet.Reposition();
        PetItem select = null;
        // The previous selection is kept when its model still has a cell; otherwise the first grid
        // child is taken, and with an empty grid nothing is selected.
        if (m_Info != null)
        {
            m_ItemDic.TryGetValue(m_Info.usModelID, out select);
        }
        if (select == null && m_gridPet.transform.childCount != 0)
        {
            select = m_gridPet.GetChild(0).GetComponent<PetItem>();
        }
        if (select != null)
        {
            OnSelectPet(select);
        }
    }

    /// <summary>
    /// 获得新宠物：替换同模型的格子并选中
    /// </summary>
    public void AddPet(CPetInfo petInfo)
    {
        // When the pet ID is missing from config, the method returns without repositioning or
        // selecting.
        PetItem item = SetItem(petInfo.usPetID);
        if (item == null)
        {
            return;
        }
        m_gridPet.Reposition();
        OnSelectPet(item);
    }

    public void OnSelectPet(PetItem item)
    {
        m_Info = item.m_Info;
        // The highlight object is reparented to the chosen cell and centred on it, so only one
        // cell shows it at a time.
        m_goSelect.transform.parent = item.transform;
        m_goSelect.transform.localPosition = Vector3.zero;
        m_goSelect.SetActive(true);
        m_lbPetName.text = StringX.GetStringX(m_Info.strPetName);
        m_rootAttribute.SetUI();
        m_rootSkill.SetUI();
        // The aptitude panel is shown and refreshed only for a pet the account owns; for any other
        // pet it stays hidden and is not refreshed.
        bool owned = PetDataManage.Instance.IsPetType(m_Info.usPetID);
        m_rootAptitude.gameObject.SetActive(owned);
        if (owned)
        {
            m_rootAptitude.SetUI();
        }
    }

    private PetItem SetItem(ushort petId)
    {
        CPetInfo info = Single<GameConfig>.Instance.GetPetInfo(petId);
        if (info == null)
        {
            return null;
        }
        PetItem item;
        // A cell is created and attached to the grid only the first time a model is seen; later
        // calls rewrite the existing cell through SetInfo.
        if (!m_ItemDic.TryGetValue(info.usModelID, out item))
        {
            GameObject go = Instantiate(m_prePetItem) as GameObject;
            MGUtility.Attach(m_gridPet.gameObject, go);
            item = go.GetComponent<PetItem>();
            m_ItemDic.Add(info.usModelID, item);
        }
        item.SetInfo(petId);
        item.ShowRedPoint();
        return item;
    }
}
