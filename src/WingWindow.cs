/*
 * Runs a wing collection screen: one list cell per wing model, a selected wing with its stats,
 * controls for owned and unowned wings, a refine (level-up) panel and a 3D model preview. Awake
 * finds widgets by path and wires clicks. OnEnable sorts the cells, filters them by tab and
 * selects the first one. OnSelect stores m_SelectInfo and then calls SetUI and LoadModel, and most
 * handlers read that field. Buttons send requests to the server, and the public Refresh methods
 * redraw afterwards, two of them playing an effect and blocking clicks through m_bCanClick until a
 * delayed callback runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class WingWindow : BaseWindow
{
    GameObject m_btnClose;
    GameObject m_btnEquip;
    GameObject m_btnOpenRefine;
    GameObject m_btnRefine;
    GameObject m_btnCloseRefine;

    /// <summary>
    /// m_MainItem shows the selected wing on the main view, while m_CurItem and m_NextItem show the
    /// current and next level inside the refine panel; all three get awake() in Awake before any
    /// SetUI call.
    /// </summary>
    WingRefineItem m_CurItem;
    WingRefineItem m_NextItem;
    WingRefineItem m_MainItem;

    GameObject m_panelRefine;
    AwardIcon m_iconMat;

    UIScrollView m_svItem;
    UIGrid m_gridItem;
    GameObject m_goSelect;

    /// <summary>
    /// SetUI toggles these two together from the same ownership test, so exactly one of them is
    /// visible.
    /// </summary>
    GameObject m_rootHave;
    GameObject m_rootNo;

    GameObject m_effectRefine;

    UILabel m_lbEquip;

    /// <summary>
    /// These public widgets are not looked up in Awake, yet Awake registers clicks on them, so they
    /// must already be assigned when it runs.
    /// </summary>
    public GameObject m_btnExchange;
    public GameObject m_btnBuy;
    public GameObject m_btnMaterial;
    public GameObject m_btnCoinTip;
    public UILabel m_lbMaterialCount;
    public UILabel m_lbCoinCount;
    public UISprite m_spCoinIcon;
    public GameObject m_effectGet;

    public UISprite m_btnTab0;
    public UISprite m_btnTab1;

    public UIGrid m_gridAllAttribute;

    public UILabel m_lbCount;
    public UILabel m_lbFightability;

    /// <summary>
    /// Created once in Awake by CreateAttributeCell and refilled in SetUI with the summed
    /// attributes of all owned wings.
    /// </summary>
    Dictionary<eAttribute, PetAttributeInfo> m_AllAttObjDic = new Dictionary<eAttribute, PetAttributeInfo>();

    private void Awake()
    {
        base.Awake();
        // Set after base.Awake so other code can reach the window through the static Instance.
        Instance = this;

        m_MainItem = MGUtility.GetCompt<WingRefineItem>(gameObject, "UIStretchX/WingRefineItem");
        m_CurItem = MGUtility.GetCompt<WingRefineItem>(gameObject, "UIStretchX/Panel_Refine/WingRefineItem_Cur");
        m_NextItem = MGUtility.GetCompt<WingRefineItem>(gameObject, "UIStretchX/Panel_Refine/WingRefineItem_Next");
        m_MainItem.awake();
        m_CurItem.awake();
        m_NextItem.awake();


        m_panelRefine = MGUtility.GetObj(gameObject, "UIStretchX/Panel_Refine");
        m_iconMat = MGUtility.GetCompt<AwardIcon>(gameObject, "UIStretchX/Panel_Refine/AwardIcon");

        m_svItem = MGUtility.GetCompt<UIScrollView>(gameObject, "ScrollView");
        m_gridItem = MGUtility.GetCompt<UIGrid>(gameObject, "ScrollView/StretchX/Grid");
        m_btnClose = MGUtility.GetObj(gameObject, "btn_Close");
        IConManager.Instance.ChangeSpt("return", ref m_btnClose);
        m_btnEquip = MGUtility.GetObj(gameObject, "UIStretchX/root_Have/btn_Equip");
        m_btnOpenRefine = MGUtility.GetObj(gameObject, "UIStretchX/root_Have/btn_Refine");

        m_btnRefine = MGUtility.GetObj(gameObject, "UIStretchX/Panel_Refine/btn_Refine");
        m_btnCloseRefine = MGUtility.GetObj(gameObject, "UIStretchX/Panel_Refine/btn_Close");

        m_goSelect = MGUtility.GetObj(gameObject, "UIStretchX/sp_Select");

        m_rootHave = MGUtility.GetObj(gameObject, "UIStretchX/root_Have");
        m_rootNo = MGUtility.GetObj(gameObject, "UIStretchX/root_No");

        m_effectRefine = MGUtility.GetObj(gameObject, "UIStretchX/Fire_UI_chenggong");
        UISprite fireWord = MGUtility.GetCompt<UISprite>(m_effectRefine, "Fire_UI_chenggong/Sprite");
        IConManager.Instance.ChangeSpt("jlcg", ref fireWord);
        m_lbEquip = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/root_Have/btn_Equip/lb_Equip");

        UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;
        UIEventListener.Get(m_btnEquip).onClick = OnBtnEquipClick;
        UIEventListener.Get(m_btnOpenRefine).onClick = OnBtnOpenRefineClick;
        UIEventListener.Get(m_btnRefine).onClick = OnBtnRefineClick;
        UIEventListener.Get(m_btnCloseRefine).onClick = OnBtnCloseRefineClick;

        // btCoinType both picks the tip texts and indexes m_CoinArray for the balance shown;
        // SetBuyUI only shows this button for types 2 and 3, so type 3 is what reaches the else
        // branch.
        UIEventListener.Get(m_btnCoinTip).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0);
            if (m_SelectInfo.btCoinType == 2)
            {
                GameMain.Instance.ShowTip(Language.Get("30029"),
                    string.Format(Language.Get(30030),
                        Single<CAccountData>.Instance.m_CoinArray[m_SelectInfo.btCoinType]),
                    m_btnCoinTip.transform.position, m_btnCoinTip.GetComponentInParent<UIPanel>().depth);
            }
            else
            {
                GameMain.Instance.ShowTip(Language.Get("30031"),
                    string.Format(Language.Get(30032),
                        Single<CAccountData>.Instance.m_CoinArray[m_SelectInfo.btCoinType]),
                    m_btnCoinTip.transform.position, m_btnCoinTip.GetComponentInParent<UIPanel>().depth);
            }
        };
        UIEventListener.Get(m_btnMaterial).onClick = OnBtnMaterialClick;
        UIEventListener.Get(m_btnBuy).onClick = OnBtnBuyClick;
        UIEventListener.Get(m_btnExchange).onClick = OnBtnExchangeClick;

        UIEventListener.Get(m_btnTab0.gameObject).onClick = OnBtnTab0Click;
        UIEventListener.Get(m_btnTab1.gameObject).onClick = OnBtnTab1Click;

        // Sort() later renames every cell to a number, and this comparer is what the grid uses
        // when it repositions.
        CreateItemCell();
        m_gridItem.onCustomSort = new SortByGameObjName().Compare;
        m_btnClose.SetActive(false);
        AttributeUtility.CreateAttributeCell(m_gridAllAttribute, true, ref m_AllAttObjDic);
    }

    /// <summary>
    /// Keyed by model ID, one cell per model; Dictionary.Add throws on a duplicate key, which is
    /// why the second loop in CreateItemCell skips model IDs it has already seen.
    /// </summary>
    Dictionary<ushort, WingItem> m_WingObjDic = new Dictionary<ushort, WingItem>();
    /// <summary>
    /// Owned wings are added first, so a model the player owns shows the owned level. Example:
    /// config wings 101 and 102 both use model 5 and the player owns model 5 at item 102; the first
    /// loop creates the cell for key 5 showing 102, and the second loop skips both config entries.
    /// </summary>
    void CreateItemCell()
    {
        GameObject objectItemRes = Resources.Load("WingItem") as GameObject;

        var IDCacheList = new List<ushort>();
        //m_AccountData.m_WingDic是已经拥有的模型翅膀，m_WingDic保存的是已经激活的ID
        foreach (KeyValuePair<ushort, ushort> kp in Single<CAccountData>.Instance.m_WingDic)
        {
            //模型ID可以重复这里通过判断模型ID 来不重复创建cell，m_WingDic保存的是已经激活的ID，通过这样的方法来去掉已经拥有的ID
            IDCacheList.Add(kp.Key);
            // The cell is attached and registered before the item lookup, so a missing item info
            // leaves a registered cell on which only SetUI is skipped.
            GameObject goItem = Instantiate(objectItemRes) as GameObject;
            MGUtility.Attach(m_gridItem.gameObject, goItem);
            m_WingObjDic.Add(kp.Key, goItem.GetComponent<WingItem>());

            CItem info = Single<GameConfig>.Instance.GetItemInfo(kp.Value);
            if (info == null)
            {
                continue;
            }
            goItem.GetComponent<WingItem>().SetUI(info);
        }

        foreach (KeyValuePair<ushort, CWingInfo> kpWing in Single<GameConfig>.Instance.m_WingDic)
        {
            if (IDCacheList.Contains(kpWing.Value.usModelID))
            {
                continue;
            }
            IDCacheList.Add(kpWing.Value.usModelID);
            GameObject goItem = Instantiate(objectItemRes) as GameObject;
            MGUtility.Attach(m_gridItem.gameObject, goItem);
            m_WingObjDic.Add(kpWing.Value.usModelID, goItem.GetComponent<WingItem>());

            // The item is looked up by the wing config key, so an unowned model's cell shows the
            // first config entry enumerated for that model.
            CItem info = Single<GameConfig>.Instance.GetItemInfo(kpWing.Key);
            if (info == null)
            {
                continue;
            }

            goItem.GetComponent<WingItem>().SetUI(info);
        }
    }

    private void OnEnable()
    {
        m_iCurID = Single<CAccountData>.Instance.m_usWingID;
        HomeWindow.Instance.InitMaskUI();
        Sort();
        // Selecting the grid's first child below needs at least one cell.
        if (m_WingObjDic.Count == 0)
        {
            return;
        }
        foreach (var item in m_WingObjDic)
        {
            HomeWindow.Instance.ShowRedPoint(Single<WingUtility>.Instance.ShowRP(item.Key, item.Value.m_ItemInfo.uiID), item.Value.gameObject);
            item.Value.SetUI(item.Value.m_ItemInfo);
        }
        // OnDisable cleared m_SelectInfo, so the same-ID early return in OnSelect cannot block
        // this reselection when the window reopens.
        OnSelectTab(0);
        OnSelect(m_gridItem.GetChild(0).GetComponent<WingItem>().m_ItemInfo.uiID);
        // The refine panel always starts closed when the window opens.
        m_panelRefine.SetActive(false);
    }

    private void OnDisable()
    {
        // Cached preview models are released through BundleManager. Resetting m_goModel and
        // m_SelectInfo makes the next OnEnable reload and reselect from scratch.
        foreach (var item in m_ModelDic)
        {
            if (item.Value != null)
            {
                Single<BundleManager>.Instance.DestoryObject(item.Value);
            }

        }
        m_ModelDic.Clear();
        m_goModel = null;
        m_SelectInfo = null;
    }

    private void OnDestroy()
    {

        // Cells are destroyed immediately and the dictionary dropped, so nothing may touch
        // m_WingObjDic after destruction.
        foreach (var item in m_WingObjDic)
        {
            DestroyImmediate(item.Value.gameObject);
        }
        m_WingObjDic.Clear();
        m_WingObjDic = null;
    }

    /// <summary>
    /// False while a success effect plays; every On...Click handler returns early while it is
    /// false, but OnSelect and the coin tip do not check it.
    /// </summary>
    bool m_bCanClick = true;

    /// <summary>
    /// Returns without change for an unknown wing ID, for the wing already selected, or when its
    /// model has no cell. m_SelectInfo must be set before SetUI and LoadModel, because both read
    /// it.
    /// </summary>
    public void OnSelect(ushort ItemId)
    {
        CWingInfo info = Single<GameConfig>.Instance.GetWingInfo(ItemId);
        if (info == null)
        {
            return;
        }
        if (m_SelectInfo != null && m_SelectInfo.usID == ItemId)
        {
            return;
        }

        if (!m_WingObjDic.ContainsKey(info.usModelID))
        {
            return;
        }

        // Reparenting with a zero local position puts the selection marker exactly on the chosen
        // cell.
        m_goSelect.transform.parent = m_WingObjDic[info.usModelID].transform;
        m_goSelect.transform.localPosition = Vector3.zero;

        // Clears the red point for this model and item before drawing.
        Single<WingUtility>.Instance.SubWingRedPoint(info.usModelID, ItemId);

        m_SelectInfo = info;
        SetUI();
        LoadModel();

    }

    void SetUI()
    {
        // The totals use all owned wings rather than the selection: combat power is derived from
        // the summed wing attributes, and the count is the number of owned entries.
        m_lbFightability.text = MGUtility.GetFightAbility(Single<CAccountData>.Instance.GetWingAtt()).ToString();
        m_lbCount.text = Single<CAccountData>.Instance.m_WingDic.Count.ToString();
        AttributeUtility.SetAttributeUI(m_AllAttObjDic, Single<CAccountData>.Instance.GetWingAtt(), false);
        m_gridAllAttribute.Reposition();

        m_CurItem.SetUI(m_SelectInfo);
        m_MainItem.SetUI(m_SelectInfo, false);
        // Ownership matches the exact wing ID among the owned dictionary's values, not the model
        // ID.
        m_rootHave.SetActive(Single<CAccountData>.Instance.m_WingDic.ContainsValue(m_SelectInfo.usID));
        m_rootNo.SetActive(!Single<CAccountData>.Instance.m_WingDic.ContainsValue(m_SelectInfo.usID));

        SetEquipState();
        SetBuyUI();

        CItem nextItem = Single<GameConfig>.Instance.GetNextItemInfo(m_SelectInfo.usID);
        // With no next level, or a next level that needs no materials, the refine panel is hidden
        // and the rest of this method is skipped.
        if (nextItem == null || nextItem.ComposeMaterialMap.Count == 0)
        {
            m_panelRefine.SetActive(false);
            return;
        }

        // Only the first material in ComposeMaterialMap is shown; the loop breaks after one entry.
        CItem mat = null;
        foreach (var item in nextItem.ComposeMaterialMap)
        {
            mat = Single<GameConfig>.Instance.GetItemInfo(item.Key);
            break;
        }
        // If the material has no item info, the icon and m_NextItem keep whatever they showed
        // before.
        if (mat == null)
        {
            return;
        }

        // The label reads owned over required, e.g. 3 in the bag and 5 needed gives "3/5".
        m_iconMat.InitICon(mat, false, false, 0, string.Format("{0}/{1}", Single<CAccountData>.Instance.GetItemCount(mat.uiID), nextItem.ComposeMaterialMap[mat.uiID]));

        // Reassigned on every SetUI, replacing the previous listener, so the click always shows
        // the current material's origin.
        UIEventListener.Get(m_iconMat.gameObject).onClick = (go) =>
        {
            MGUtility.ShowMaterialOrigin(mat.uiID);
        };

        m_NextItem.SetUI(Single<WingUtility>.Instance.GetNextWing(m_SelectInfo.usID));
    }

    /// <summary>
    /// Only unowned wings update these widgets; for an owned wing they keep their earlier values.
    /// </summary>
    void SetBuyUI()
    {
        if (!Single<CAccountData>.Instance.m_WingDic.ContainsValue(m_SelectInfo.usID))
        {
            CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(m_SelectInfo.usID);
            if (itemInfo == null)
            {
                return;
            }
            foreach (var item in itemInfo.ComposeMaterialMap)
            {
                // Like the refine panel, only the first compose material is shown as "have/need".
                m_lbMaterialCount.text = string.Format("{0}/{1}", Single<CAccountData>.Instance.GetItemCount(item.Key), item.Value);
                break;
            }
            // A price of 0 hides the coin label, the buy button and the coin tip together.
            if (m_SelectInfo.uiPrice == 0)
            {
                m_lbCoinCount.gameObject.SetActive(false);
                m_btnBuy.SetActive(false);
                m_btnCoinTip.SetActive(false);
            }
            else
            {
                m_lbCoinCount.gameObject.SetActive(true);
                m_btnBuy.SetActive(true);
                m_btnCoinTip.SetActive(m_SelectInfo.btCoinType == 2
                                       || m_SelectInfo.btCoinType == 3);
                m_lbCoinCount.text = m_SelectInfo.uiPrice.ToString();
            }
            // The coin icon is set whether or not the wing has a price.
            m_spCoinIcon.spriteName = Single<CAccountData>.Instance.GetCoinTypeName(
                (CAccountData.eCoinType)m_SelectInfo.btCoinType);
        }
    }

    void SetEquipState()
    {
        // The same button unequips when the selected wing is the one currently worn.
        m_lbEquip.text = m_SelectInfo.usID == Single<CAccountData>.Instance.m_usWingID ? Language.Get("REMOVE") : Language.Get("EQUIP");
    }

    /// <summary>
    /// Each cell's name becomes its sort key: 0 for the wing in use, the item ID for an activated
    /// wing, and the item ID times ten otherwise. For item 1203 that gives "1203" when activated
    /// and "12030" when not.
    /// </summary>
    void Sort()
    {
        foreach (var item in m_WingObjDic)
        {
            eItemState state = Single<WingUtility>.Instance.GetItemState(item.Value.m_ItemInfo.uiID);
            GameObject goItem = item.Value.gameObject;
            int order;
            if (state == eItemState.use)
            {
                order = 0;
            }
            else
            {
                order = state == eItemState.activate ? item.Value.m_ItemInfo.uiID : item.Value.m_ItemInfo.uiID * 10;
            }
            goItem.name = order.ToString();
        }
        m_gridItem.Reposition();
        // Repositioning reorders the cells, and ResetPosition scrolls the view back to its start.
        m_svItem.ResetPosition();
    }

    /// <summary>
    /// Plays the get effect, blocks clicks for 1 second, then redraws with SetUI.
    /// </summary>
    public void RefreshActive()
    {
        m_effectGet.SetActive(true);
        m_bCanClick = false;
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(1.0f, (par) =>
        {
            m_bCanClick = true;
            m_effectGet.SetActive(false);
            SetUI();
        }, 1);
    }

    /// <summary>
    /// Updates one cell's red point; it is ignored when no cell exists for that model.
    /// </summary>
    public void RefreshRP(ushort modelID, ushort itemID)
    {
        if (!m_WingObjDic.ContainsKey(modelID))
        {
            return;
        }
        HomeWindow.Instance.ShowRedPoint(Single<WingUtility>.Instance.ShowRP(modelID, itemID), m_WingObjDic[modelID].gameObject);
    }

    /// <summary>
    /// usRWeapon is used as the model key into m_WingObjDic. The cell is redrawn with the new item.
    /// For the selected model, m_SelectInfo is replaced and the red point shows if the wing can
    /// level up or be exchanged; for any other model the red point is forced on. No SetUI call is
    /// made here.
    /// </summary>
    public void RefreshAdd(ushort ItemID)
    {
        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(ItemID);
        if (itemInfo == null)
        {
            return;
        }

        if (!m_WingObjDic.ContainsKey(itemInfo.usRWeapon))
        {
            return;
        }
        m_WingObjDic[itemInfo.usRWeapon].SetUI(itemInfo);
        if (m_SelectInfo.usModelID == itemInfo.usRWeapon)
        {
            CWingInfo info = Single<GameConfig>.Instance.GetWingInfo(ItemID);
            if (info == null)
            {
                return;
            }

            m_SelectInfo = info;
            HomeWindow.Instance.ShowRedPoint(Single<WingUtility>.Instance.GetLvUpState(ItemID) == eLevelUpState.can || Single<WingUtility>.Instance.CanExchange(ItemID), m_WingObjDic[itemInfo.usRWeapon].gameObject);
        }
        else
        {
            HomeWindow.Instance.ShowRedPoint(true, m_WingObjDic[itemInfo.usRWeapon].gameObject);
        }

    }

    /// <summary>
    /// After a 1.5 second effect with clicks blocked, m_SelectInfo is assigned directly instead of
    /// through OnSelect, so the selection marker and preview model stay as they are while the
    /// panel, the cell and its red point refresh.
    /// </summary>
    public void RefreshRefine(ushort CurId, ushort OriginalID)
    {
        m_effectRefine.SetActive(true);
        m_bCanClick = false;
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(1.5f, (par) =>
        {
            m_bCanClick = true;
            m_effectRefine.SetActive(false);
            CWingInfo info = Single<GameConfig>.Instance.GetWingInfo(CurId);
            if (info == null)
            {
                return;
            }
            m_SelectInfo = info;
            SetUI();
            CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(CurId);
            if (itemInfo == null)
            {
                return;
            }
            if (!m_WingObjDic.ContainsKey(itemInfo.usRWeapon))
            {
                return;
            }
            m_WingObjDic[itemInfo.usRWeapon].SetUI(itemInfo);
            Single<WingUtility>.Instance.RefreshRP(itemInfo.usRWeapon, CurId);
        }, 1);
    }



    void OnBtnCloseClick(GameObject go)
    {
        if (!m_bCanClick)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(1);
        gameObject.SetActive(false);
    }


    void OnBtnEquipClick(GameObject go)
    {
        if (!m_bCanClick)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0);

        var itemState = Single<WingUtility>.Instance.GetItemState(m_SelectInfo.usID);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHANGE_WING);

        // Sends 0 when the selected wing is already in use, which unequips it; otherwise it sends
        // the wing ID to equip it.
        msg.PushU16(itemState == eItemState.use ? (ushort)0 : m_SelectInfo.usID);
        msg.SendMsgToServer(true, 10f);
    }

    void OnBtnOpenRefineClick(GameObject go)
    {
        if (!m_bCanClick)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0);
        // A wing at max level cannot open the refine panel; a message is shown instead.
        if (Single<WingUtility>.Instance.GetLvUpState(m_SelectInfo.usID) == eLevelUpState.maxLv)
        {
            MGUtility.Message(Language.Get("1382"));
            return;
        }
        m_panelRefine.SetActive(true);
        // Both refine items are reset each time the panel opens.
        m_CurItem.Reset();
        m_NextItem.Reset();
    }
    void OnBtnRefineClick(GameObject go)
    {
        if (!m_bCanClick)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0);

        eLevelUpState state = Single<WingUtility>.Instance.GetLvUpState(m_SelectInfo.usID);
        // Only the missing-material state is blocked here; every other state is sent to the
        // server.
        if (state == eLevelUpState.material)
        {
            MGUtility.Message(Language.Get("20205"));
            return;
        }

        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_WING_LEVELUP);
        msg.PushU16(m_SelectInfo.usID);
        msg.SendMsgToServer(true, 10f);
    }

    void OnBtnCloseRefineClick(GameObject go)
    {
        if (!m_bCanClick)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(1);
        m_panelRefine.SetActive(false);
    }

    void OnBtnMaterialClick(GameObject go)
    {
        if (!m_bCanClick)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0);
        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(m_SelectInfo.usID);
        if (itemInfo == null)
        {
            return;
        }
        // Shows where to get the first compose material only.
        foreach (var item in itemInfo.ComposeMaterialMap)
        {
            MGUtility.ShowMaterialOrigin(item.Key);
            break;
        }
    }

    void OnBtnBuyClick(GameObject go)
    {
        if (!m_bCanClick)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0);
        // Example: a price of 200 with a balance of 150 in the matching coin shows the message and
        // sends nothing.
        if (Single<CAccountData>.Instance.m_CoinArray[m_SelectInfo.btCoinType] < m_SelectInfo.uiPrice)
        {
            MGUtility.Message(Language.Get("Cannot_Buy"));
            return;
        }
        if (m_SelectInfo.btCoinType == 1)
        {
            // Coin type 1 needs a confirmation before the request is sent. The lambda reads
            // m_SelectInfo when the player confirms, so it sends whichever wing is selected at
            // that moment.
            MGUtility.BuyTips(m_SelectInfo.uiPrice, () =>
            {
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BUY_WING);
                msg.PushU16(m_SelectInfo.usID);
                msg.SendMsgToServer(true, 10f);
            });
        }
        else
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BUY_WING);
            msg.PushU16(m_SelectInfo.usID);
            msg.SendMsgToServer(true, 10f);
        }
        return;
    }

    void OnBtnExchangeClick(GameObject go)
    {
        if (!m_bCanClick)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0);
        // Activation is requested only when WingUtility says the wing can be exchanged.
        if (!Single<WingUtility>.Instance.CanExchange(m_SelectInfo.usID))
        {
            MGUtility.Message(Language.Get("20205"));
            return;
        }
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ACTIVE_WING);
        msg.PushU16(m_SelectInfo.usID);
        msg.SendMsgToServer(true, 10f);
    }

    /// <summary>
    /// The chosen tab gets the "Tab01" sprite and the other gets "Tab02". A cell is shown when its
    /// config btType equals the tab, and cells without config info keep their current active state.
    /// </summary>
    void OnSelectTab(byte type)
    {
        m_btnTab0.spriteName = type == 0 ? "Tab01" : "Tab02";
        m_btnTab1.spriteName = type == 1 ? "Tab01" : "Tab02";
        foreach (var item in m_WingObjDic)
        {
            var info = Single<GameConfig>.Instance.GetWingInfo(item.Value.m_ItemInfo.uiID);
            if (info == null)
            {
                continue;
            }
            item.Value.gameObject.SetActive(info.btType == type);
        }
        m_gridItem.Reposition();
    }

    void OnBtnTab0Click(GameObject go)
    {
        if (!m_bCanClick)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0);
        OnSelectTab(0);
    }

    void OnBtnTab1Click(GameObject go)
    {
        if (!m_bCanClick)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0);
        OnSelectTab(1);
    }

    /// <summary>
    /// Set in Awake; other code reaches the window through it.
    /// </summary>
    public static WingWindow Instance;

    /// <summary>
    /// Null before the first selection and after OnDisable; most handlers assume it is set.
    /// </summary>
    CWingInfo m_SelectInfo;

    GameObject m_goModel;
    /// <summary>
    /// Assigned in OnEnable from the account's equipped wing.
    /// </summary>
    ushort m_iCurID;//记录当前使用的wing
    /// <summary>
    /// Model ID to loaded preview instance, cached across selections while the window is enabled.
    /// </summary>
    Dictionary<ushort, GameObject> m_ModelDic = new Dictionary<ushort, GameObject>();


    /// <summary>
    /// Hides the current preview, reuses a cached instance when there is one, and otherwise starts
    /// an asynchronous load. The scale is uniform from btScl, and the bundle name is "W" plus the
    /// model ID, e.g. "W5".
    /// </summary>
    void LoadModel()
    {
        if (m_goModel != null)
        {
            m_goModel.SetActive(false);
        }

        if (m_ModelDic.ContainsKey(m_SelectInfo.usModelID))
        {
            m_goModel = m_ModelDic[m_SelectInfo.usModelID];
            m_goModel.SetActive(true);
            return;
        }
        BundleManager.PartObject part = new BundleManager.PartObject(new CPosBundle
        {
            scale = Vector3.one * m_SelectInfo.btScl,
            rotation = m_SelectInfo.vRot,
            position = m_SelectInfo.vPos,
            usId = m_SelectInfo.usModelID,
        });

        part.AddMain("W" + m_SelectInfo.usModelID);

        part.StartLoading(LoadWingCallBack);
    }


    /// <summary>
    /// Takes the transform values carried on the bundle and moves the loaded model to the "Stop"
    /// layer before caching it.
    /// </summary>
    public void LoadWingCallBack(GameObject go, CBundleBase bundleBase)
    {
        CPosBundle tB = bundleBase as CPosBundle;
        m_goModel = go;
        GameMain.Instance.OnChangeModelLayer(go, "Stop");
        m_goModel.transform.localScale = tB.scale;
        m_goModel.transform.localPosition = tB.position;
        m_goModel.transform.localEulerAngles = tB.rotation;
        // The same model ID can be loaded twice before the first callback arrives, which happens
        // on quick switching away and back; the older instance is then released.
        if (m_ModelDic.ContainsKey(tB.usId) && m_ModelDic[tB.usId] != null && m_ModelDic[tB.usId] != go)
        {
            Single<BundleManager>.Instance.DestoryObject(m_ModelDic[tB.usId]);
        }
        m_ModelDic[tB.usId] = m_goModel;
        // A model that arrives after another wing was selected stays cached but hidden.
        if (tB.usId != m_SelectInfo.usModelID)
        {
            go.SetActive(false);
            // If the selected model is not loaded yet, TryGetValue leaves m_goModel null until its
            // own callback arrives.
            m_ModelDic.TryGetValue(m_SelectInfo.usModelID, out m_goModel);
        }
    }

    /// <summary>
    /// Refreshes only the equip/remove label; the rest of the panel is left unchanged.
    /// </summary>
    public void RefreshEquip()
    {
        SetEquipState();
    }
}
