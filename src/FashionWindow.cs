/*
 * Drives a wardrobe screen where the player browses outfit suits, previews each skin on a
 * rotatable 3D model and activates, buys, equips or removes skins by sending server requests.
 * LoadFashionData builds a sorted suit list that the ItemController scroller shows through
 * SetCellUI; the centred cell calls SelectFashion, which fills the quality grid and forces
 * OnClickFashionSkin on the first skin. OnClickFashionSkin loads or reuses the preview model
 * through ChangeFashion and redraws the detail panel with SetSkinUI. The ItemController.CanClick
 * flag serves as a shared lock: it is cleared while a model loads or an activation effect plays,
 * and every click handler checks it. Server results come back through Activity or Change, which
 * refresh all views.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class FashionWindow : BaseWindow
{
    /// <summary>
    /// Set in Awake so other code can reach the window; a later instance overwrites it.
    /// </summary>
    public static FashionWindow Instance;
    public UISprite sptMat;
    public UILabel lblNeedMat;
    public Transform L;
    public Transform R;
    GameObject prefabFashionItem;
    GameObject prefabFashionQuality;
    public GameObject m_btnCoinTip;

    GameObject btnClose;
    UIGrid gridFashionQuality;
    GameObject m_effectActivate;

    /// <summary>
    /// Copied from the account's equipped suit and skin in Awake.
    /// </summary>
    public ushort curId=0;
    public byte curSkin=0;
    /// <summary>
    /// Cache of loaded preview models, keyed by suit ID and then skin ID, so a skin seen again is
    /// reactivated instead of loaded again; emptied by ClearShowModel.
    /// </summary>
    public AdaptorDic<ushort/*type*/, AdaptorDic<byte/*skin*/, GameObject>> modelDic = new AdaptorDic<ushort, AdaptorDic<byte, GameObject>>();

    /// <summary>
    /// Maps each sort key from GetSortId to its suit ID; m_IndexList holds the same keys sorted, so
    /// list position N maps to a suit through m_ItemDic[m_IndexList[N]].
    /// </summary>
    private Dictionary<uint, ushort> m_ItemDic = new Dictionary<uint,ushort>();
    List<uint> m_IndexList = new List<uint>();

    UILabel m_lbBtn;
    UISprite m_spBtn;
    UILabel m_lbDes;
    UILabel m_lbName;
    UIGrid m_gridAttribute;
    UILabel m_lbStoneNum;
    UISprite m_spStoneNum;
    UISprite m_spMetiral;
    GameObject m_effectHave;
    GameObject m_effectCanActivate;
    GameObject m_goBaseSuitNotActivate;

    /// <summary>
    /// Attribute cells for the account-wide fashion totals; m_AttObjDic holds the cells for the
    /// selected skin only.
    /// </summary>
    Dictionary<eAttribute, PetAttributeInfo> m_AllAttObjDic = new Dictionary<eAttribute, PetAttributeInfo>();
    private Dictionary<eAttribute, PetAttributeInfo> m_AttObjDic = new Dictionary<eAttribute, PetAttributeInfo>();

    UILabel lblAllBattle;
    UILabel lblAllFashionCount;
    UIGrid m_gridAllAttribute;

    public GameObject m_rootNo;
    public GameObject m_btnBuy;
    public GameObject m_btnMaterial;
    public GameObject m_btnExchange;
    public UISprite m_spCoinIcon;
    public UILabel m_lbCoinCount;
    public UILabel m_lbMaterialCount;

    private CFashionSuit m_SuitInfo;

    /// <summary>
    /// The suit and quality (skin index) now shown; usCurFashionSuitID is reset to 0 by
    /// LoadFashionData so the next SelectFashion always counts as a change.
    /// </summary>
    public ushort usCurFashionSuitID = 0;
    public byte m_btQuality = 0;

    /// <summary>
    /// Recomputed by SetSkinUI and read by the button handlers and Change to decide which request
    /// to send or which sound to play.
    /// </summary>
    eFashionState m_SkinState;

    public GameObject ShowModel;
    public ItemController m_ItemController;
    GameObject m_Collider;
    /// <summary>
    /// Set true by Change and reset to false in OnEnable.
    /// </summary>
    private bool changed = false;

    /// <summary>
    /// InitUI must run first because CreateAttribute and CreateFashionQualityItem use the grids and
    /// prefab that it looks up.
    /// </summary>
    void Awake()
    {
        Instance = this;
        base.Awake(false);
        InitUI();
        CreateAttribute();
        CreateFashionQualityItem();
        curId = Single<CAccountData>.Instance.m_usFashionSuitID;
        curSkin = Single<CAccountData>.Instance.m_btSkinID;
    }

    void InitUI()
    {
        prefabFashionItem = Resources.Load<GameObject>("FashionItem");
        prefabFashionQuality = Resources.Load<GameObject>("FashionQuality");
        gridFashionQuality = MGUtility.GetCompt<UIGrid>(gameObject, "UIStretch/FashionQualityGrid");

        btnClose = MGUtility.GetObj(gameObject, "UIMenuStateBar/returnMenu");
        IConManager.Instance.ChangeSpt("return", ref this.btnClose);
        m_lbBtn = MGUtility.GetCompt<UILabel>(gameObject, "UIStretch/FashionAttributeRoot/btn_Activate/lb_BtnState");
        m_spBtn = MGUtility.GetCompt<UISprite>(gameObject, "UIStretch/FashionAttributeRoot/btn_Activate");
        lblAllBattle = MGUtility.GetCompt<UILabel>(gameObject, "UIStretch/FashionAllAttr/lblAllBattleDesc/lblAllBattle");
        lblAllFashionCount = MGUtility.GetCompt<UILabel>(gameObject, "UIStretch/FashionAllAttr/lblAllFashionDesc/lblAllFashion");
        m_gridAllAttribute = MGUtility.GetCompt<UIGrid>(gameObject, "UIStretch/FashionAllAttr/lblAllFashionAttrDesc/Grid_AllAttribute");
        m_gridAttribute = MGUtility.GetCompt<UIGrid>(gameObject, "UIStretch/FashionAttributeRoot/lblFashonAttrDesc/Grid_Attribute");
        m_ItemController = MGUtility.GetCompt<ItemController>(gameObject, "UIStretch/FashionItemGrid");
        // The controller is initialised here and given SetCellUI as its fill callback, so cells
        // can be filled once LoadFashionData calls RePosition.
        m_ItemController.awake();
        m_ItemController.onInitializeItem = SetCellUI;
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "UIStretch/FashionAttributeRoot/lb_Des");
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "UIStretch/FashionAttributeRoot/lb_Name");
        m_lbStoneNum = MGUtility.GetCompt<UILabel>(gameObject, "UIStretch/FashionAttributeRoot/lb_StoneNum");
        m_spStoneNum = MGUtility.GetCompt<UISprite>(gameObject, "UIStretch/FashionAttributeRoot/lb_StoneNum/sp_Stone");
        m_Collider=MGUtility.GetObj(gameObject,"UIStretch/FashionLeftRoot/CameraView");
        m_effectActivate = MGUtility.GetObj(gameObject, "UIStretch/Effect");
        m_spMetiral = MGUtility.GetCompt<UISprite>(gameObject, "UIStretch/FashionAttributeRoot/lb_StoneNum/sp_Metiral");
        m_effectHave = MGUtility.GetObj(gameObject, "UIStretch/FashionLeftRoot/effect_Have");
        m_effectCanActivate = MGUtility.GetObj(gameObject, "UIStretch/FashionAttributeRoot/btn_Activate/Keep_UI_jihuo");
        m_goBaseSuitNotActivate = MGUtility.GetObj(gameObject, "UIStretch/FashionAttributeRoot/lb_BaseSuitNotActivate");
    }

	/// <summary>
	/// Wires every input handler; all of them except the coin tip return early while
	/// m_ItemController.CanClick is false, so no request goes out during a model load or activation
	/// effect.
	/// </summary>
	void Start() 
	{
		UIEventListener.Get(btnClose).onClick = (GameObject go) =>
		{
            if (!m_ItemController.CanClick)
                return;


            LevelMusicManager.instance.PlayMusic( 1, false, MusicTag.button);
			// Destroys the cached preview models before hiding the window; deactivation also
			// triggers OnDisable, which clears again and finds the cache empty.
			ClearShowModel();
            HomeWindow.Instance.isOpenBtn = true;
            gameObject.SetActive(false);
			if(BookWindow.Instance != null && BookWindow.Instance.gameObject.activeSelf)
			{
				BookWindow.Instance.strongView.SetInfo();
			}
			// The main role is cleared and loaded again at the same position, so outfit changes
			// made here appear on the city character.
			if(Single<CCityManager>.Instance.MainRole!=null)
			{
                Vector3 pos = Single<CCityManager>.Instance.MainRole.gameObject.transform.position;
				Single<CCityManager>.Instance.MainRole.clear();
                Single<SceneManagerX>.Instance.LoadPlayer(pos);
			}
		};

		UIEventListener.Get(m_spBtn.gameObject).onClick = (GameObject go) =>
		{
			if(!m_ItemController.CanClick)
				return;

			LevelMusicManager.instance.PlayMusic(0,false,MusicTag.button);
            // The state comes from the last SetSkinUI; SetSkinUI hides this button for
            // eNotActivate and eCanActivate, so in practice the activated and equipped branches
            // are the ones a tap reaches.
            switch (m_SkinState)
            {
                case eFashionState.eCanActivate:
                   {
                       // Requests activation of the selected suit and quality; the reply is
                       // expected to come back through Activity.
                       CMsgPacket addMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ADD_FASHION_SUIT_SKIN);
                       addMsgPacket.PushU16(usCurFashionSuitID);
                       addMsgPacket.PushU8(m_btQuality);
                       addMsgPacket.SendMsgToServer(true, 10f, null);
                   }
                    break;
                case eFashionState.eHasBeenActivate:
                   {
                       // Asks to wear the selected suit and quality.
                       CMsgPacket addMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHANGE_FASHION_SUIT);
                       addMsgPacket.PushU16(usCurFashionSuitID);
                       addMsgPacket.PushU8(m_btQuality);
                       addMsgPacket.SendMsgToServer(true, 10f, null);
                   }
                    break;
                case eFashionState.eHasBeenEquip:
                   {
                       // For an equipped skin the button reads as remove: it sends the same change
                       // request with the hero's own type and quality 0 in place of the suit.
                       CMsgPacket addMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHANGE_FASHION_SUIT);
                       CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
                       if (heroInfo == null)
                       {
                           Debug.LogError("not find roleID" + Single<CAccountData>.Instance.m_usRoleID);
                       }
                       addMsgPacket.PushU16(heroInfo.btHeroType);
                       addMsgPacket.PushU8(0);
                       addMsgPacket.SendMsgToServer(true, 10f, null);
                   }
                    break;
                case eFashionState.eNotActivate:
                    Message(Language.Get("CAN_NOT_ACTIVATE"));
                    break;
            }
		};
        UIEventListener.Get(m_Collider).onDrag = (GameObject go, Vector2 delta) =>
        {
            if (ShowModel == null)
                return;
            // Rotates the model about Y by -1.5 degrees per pixel of horizontal drag; for example
            // a 10 pixel drag to the right turns it by -15 degrees.
            ShowModel.transform.localRotation *= Quaternion.Euler(0, -0.5f * delta.x * 3, 0);
        };
        UIEventListener.Get(m_btnMaterial).onClick = (GameObject go) =>
		{
			if(!m_ItemController.CanClick)
				return;

			LevelMusicManager.instance.PlayMusic(0,false,MusicTag.button);
            // The CFashion record is found through the weapon ID of the selected skin; the
            // material, buy, exchange and coin tip handlers all use this lookup.
            CFashion fashion = Single<GameConfig>.Instance.GetFashionInfo(m_SuitInfo.fashionSkinDic[m_btQuality].usWeaponId);
            if (fashion == null)
            {
                return;
            }
            MGUtility.ShowMaterialOrigin(fashion.usNeedItemID);
		};
        UIEventListener.Get(m_btnBuy).onClick = (GameObject go) =>
         {
             if (!m_ItemController.CanClick)
                 return;
             LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            CFashion fashion = Single<GameConfig>.Instance.GetFashionInfo(m_SuitInfo.fashionSkinDic[m_btQuality].usWeaponId);
             if (fashion == null)
             {
                 return;
             }
             // The balance of the skin's coin type must reach the price from FashionUtility,
             // otherwise a message is shown and nothing is sent.
             if (Single<CAccountData>.Instance.m_CoinArray[fashion.btCoinType] < Single<FashionUtility>.Instance.GetPrice(m_SuitInfo.usSuitID, m_btQuality))
             {
                 MGUtility.Message(Language.Get("Cannot_Buy"));
                 return;
             }
             // Only coin type 1 goes through the BuyTips confirmation before the buy request;
             // other coin types send it at once.
             if (fashion.btCoinType == 1)
             {
                 MGUtility.BuyTips(Single<FashionUtility>.Instance.GetPrice(m_SuitInfo.usSuitID, m_btQuality), delegate()
                 {
                     CMsgPacket addMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BUY_FASHION_SUIT);
                     addMsgPacket.PushU16(m_SuitInfo.usSuitID);
                     addMsgPacket.PushU8(m_btQuality);
                     addMsgPacket.SendMsgToServer(true, 10f, null);
                 });
             }
             else
             {
                 CMsgPacket addMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BUY_FASHION_SUIT);
                 addMsgPacket.PushU16(m_SuitInfo.usSuitID);
                 addMsgPacket.PushU8(m_btQuality);
                 addMsgPacket.SendMsgToServer(true, 10f, null);
             }
         };
        UIEventListener.Get(m_btnExchange).onClick = (GameObject go) =>
         {
             if (!m_ItemController.CanClick)
                 return;

             LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            CFashion fashion = Single<GameConfig>.Instance.GetFashionInfo(m_SuitInfo.fashionSkinDic[m_btQuality].usWeaponId);
             if (fashion == null)
             {
                 return;
             }
             // Exchanging materials is allowed only when the skin is in the can-activate state,
             // and then sends the same activation request as the main button.
             if (m_SkinState != eFashionState.eCanActivate)
             {
                 MGUtility.Message(Language.Get("20205"));
                 return;
             }
             CMsgPacket addMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ADD_FASHION_SUIT_SKIN);
             addMsgPacket.PushU16(usCurFashionSuitID);
             addMsgPacket.PushU8(m_btQuality);
             addMsgPacket.SendMsgToServer(true, 10f, null);
         };
        UIEventListener.Get(m_btnCoinTip).onClick = (go) =>
         {
             LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
             CFashion fashion = Single<GameConfig>.Instance.GetFashionInfo(m_SuitInfo.fashionSkinDic[m_btQuality].usWeaponId);
             if (fashion == null)
             {
                 return;
             }
             // Coin type 2 uses one pair of tip texts and every other type uses the second pair;
             // both show the player's balance of that coin type.
             if (fashion.btCoinType == 2)
             {
                 GameMain.Instance.ShowTip(Language.Get("30029"), string.Format(Language.Get(30030), Single<CAccountData>.Instance.m_CoinArray[fashion.btCoinType]), m_btnCoinTip.transform.position, m_btnCoinTip.GetComponentInParent<UIPanel>().depth, true);
             }
             else
             {
                 GameMain.Instance.ShowTip(Language.Get("30031"), string.Format(Language.Get(30032), Single<CAccountData>.Instance.m_CoinArray[fashion.btCoinType]), m_btnCoinTip.transform.position, m_btnCoinTip.GetComponentInParent<UIPanel>().depth, true);
             }
         };
	}

    /// <summary>
    /// Runs on any deactivation, including the close button, so the model cache is released and the
    /// home window buttons re-enabled whichever way the window is hidden.
    /// </summary>
    private void OnDisable()
    {
        ClearShowModel();
        HomeWindow.Instance.isOpenBtn = true;

        if (BookWindow.Instance != null && BookWindow.Instance.gameObject.activeSelf)
        {
            BookWindow.Instance.strongView.SetInfo();
        }
    }

    /// <summary>
    /// Does nothing while the window is inactive in the hierarchy; otherwise redraws only the
    /// selected skin's panel.
    /// </summary>
    public override void refresh()
    {
        if (!gameObject.activeInHierarchy)
            return;
        base.refresh();
        SetSkinUI();
    }

    private void CreateAttribute()
    {
        AttributeUtility.CreateAttributeCell(m_gridAttribute, true, ref m_AttObjDic);
        AttributeUtility.CreateAttributeCell(m_gridAllAttribute, true, ref m_AllAttObjDic);
    }

    /// <summary>
    /// Creates GameGlobal.SkinNum quality entries once; later code shows or hides them per suit and
    /// selects child i as quality i, so a suit may have no more skins than this count.
    /// </summary>
    void CreateFashionQualityItem()
    {
        for (byte i = 0; i < GameGlobal.SkinNum; i++)
        {
            CreatePerfab(prefabFashionQuality, gridFashionQuality);
        }
        gridFashionQuality.Reposition();
    }

    void OnEnable()
    {
        changed = false;
        HomeWindow.Instance.InitMaskUI(-1);
    }

	/// <summary>
	/// Requires at least one suit from FashionUtility, since it selects the first entry of the
	/// sorted list.
	/// </summary>
	public void ShowNormal()
	{
		LoadFashionData();
		SelectFashion(m_ItemDic[m_IndexList[0]], 0);
		SetUI();
	}

	public void ShowCanActivity()
	{
		LoadFashionData();
		ushort SuitId = 0;
		byte quality = 0;
		// Finds a skin that can be activated now; a suit ID of 0 means none was found and the
		// first suit is shown instead.
		GetCanActivitySkin(ref SuitId, ref quality);
		if (SuitId == 0)
		{
			SelectFashion(m_ItemDic[m_IndexList[0]], 0);
			SetUI();
		}
		else
		{
			// Selects the found suit directly rather than through SelectFashion, so the found
			// quality can be forced instead of quality 0.
			usCurFashionSuitID = SuitId;
			bShowFirstFashionQuality = true;
			CFashionSuit fashionSuit = Single<GameConfig>.Instance.GetFashionSuitInfo(usCurFashionSuitID);
			if (fashionSuit == null)
			{
				return;
			}
			m_SuitInfo = fashionSuit;
			
			// Child i of the quality grid shows quality key i, so this assumes the skin keys run 0
			// to Count-1 without gaps.
			for (byte i = 0; i < fashionSuit.fashionSkinDic.Count; i++)
			{
				GameObject qualityObj = gridFashionQuality.transform.GetChild(i).gameObject;
				if (fashionSuit.fashionSkinDic.ContainsKey(i))
				{
					qualityObj.GetComponent<FashionQuality>().InitFashionQuality(i, fashionSuit.fashionSkinDic[i]);
					qualityObj.SetActive(true);
				}
				else
				{
					Debug.LogError("时装表格配错了");
				}
			}
			for (int i = fashionSuit.fashionSkinDic.Count; i < gridFashionQuality.transform.childCount; i++)
			{
				gridFashionQuality.transform.GetChild(i).gameObject.SetActive(false);
			}
			gridFashionQuality.Reposition();
			// ForceChange makes the preview and panel load even when the quality equals the one
			// already selected.
			OnClickFashionSkin(m_SuitInfo.fashionSkinDic[quality], quality, true);
		}
	}

    /// <summary>
    /// Locks input, plays the activation effect and after 1.8 seconds calls RefreshUI, which
    /// redraws everything and unlocks input.
    /// </summary>
    public void Activity()
    {
        LevelMusicManager.instance.PlayMusic(34,false,MusicTag.button);
        m_ItemController.CanClick = false;
        m_effectActivate.SetActive(true);
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(1.8f, RefreshUI);
    }

    public void Change()
    {
        changed = true;
        RefreshUI();
        // The sound is picked from the state recomputed by RefreshUI, so it reflects the result of
        // the change.
        LevelMusicManager.instance.PlayMusic(m_SkinState == eFashionState.eHasBeenActivate ? 22 : 23, false, MusicTag.button);
    }

    /// <summary>
    /// Redraws the skin panel, the account totals and the state of every quality entry and suit
    /// cell, then releases the CanClick lock; the params signature lets it serve as the timer
    /// callback in Activity.
    /// </summary>
    public void RefreshUI(params object[] obj)
    {
        SetSkinUI();
        SetUI();
        foreach (Transform t in gridFashionQuality.transform)
        {
            t.GetComponent<FashionQuality>().SetState();
        }
        foreach (Transform t in m_ItemController.transform)
        {
            t.GetComponent<FashionItem>().SetState();
        }
        m_ItemController.CanClick = true;
    }

    /// <summary>
    /// Switches the UI manager to its message state before popping up the text, and shows nothing
    /// when no MessageWindow exists.
    /// </summary>
    private void Message(string str)
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.PopupMessage(str);
        }
    }

    /// <summary>
    /// 获取时装套装状态：已装备，已激活，可激活，没激活
    /// </summary>
    /// <param name="suitId"></param>
    /// <returns></returns>
    public eFashionState GetSuitState(ushort suitId)
    {
        // A suit counts as equipped when the account wears any of its skins; otherwise its state
        // is that of skin 0.
        if (Single<CAccountData>.Instance.m_usFashionSuitID == suitId)
        {
            return eFashionState.eHasBeenEquip;
        }
        return GetSkinState(suitId, 0);
    }

    /// <summary>
    /// 获取单个时装状态：已装备，已激活，可激活，没激活
    /// </summary>
    /// <param name="suitId"></param>
    /// <param name="quality"></param>
    /// <returns></returns>
    public eFashionState GetSkinState(ushort suitId, byte quality)
    {
        // Checks run in a fixed order: missing config gives eNotActivate, then the exact equipped
        // suit and skin, then owned, then activatable, else not activated.
        CFashionSuit suitInfo = Single<GameConfig>.Instance.GetFashionSuitInfo(suitId);
        if (suitInfo == null)
        {
            return eFashionState.eNotActivate;
        }
        if (Single<CAccountData>.Instance.m_usFashionSuitID == suitId && Single<CAccountData>.Instance.m_btSkinID == quality)
        {
            return eFashionState.eHasBeenEquip;
        }
        else if (Single<FashionUtility>.Instance.AlreadyHave(suitId, quality))
        {
            return eFashionState.eHasBeenActivate;
        }
        else if (Single<FashionUtility>.Instance.CanActivity(suitId, quality))
        {
            return eFashionState.eCanActivate;
        }
        else
        {
            return eFashionState.eNotActivate;
        }
    }

    /// <summary>
    /// Drops the prefab references and destroys all generated children of the scroller and the
    /// grids.
    /// </summary>
    void OnDestroy()
    {
        prefabFashionItem = null;
        prefabFashionQuality = null;
        DestroyItem(m_ItemController.transform);
        DestroyItem(m_gridAttribute.transform);
        m_AttObjDic.Clear();
        m_AttObjDic = null;
        DestroyItem(m_gridAllAttribute.transform);
        DestroyItem(gridFashionQuality.transform);
        m_AllAttObjDic.Clear();
        m_AllAttObjDic = null;
    }

    /// <summary>
    /// Fill callback of the ItemController; indexes past the sorted list are ignored, and the cell
    /// named "mid" is treated as the centred one, which plays a sound and selects its suit.
    /// </summary>
    void SetCellUI(GameObject go, int Index)
    {
        if (Index >= m_IndexList.Count)
            return;

        go.GetComponent<FashionItem>().InitFashionData(m_ItemDic[m_IndexList[Index]]);
        if (go.name == "mid")
        {
            LevelMusicManager.instance.PlayMusic(33, false, MusicTag.button);
            SelectFashion(m_ItemDic[m_IndexList[Index]], Index);
        }
    }

    /// <summary>
    /// Hides the activation effect and redraws the account-wide totals: attributes, fight ability
    /// and a count of (entries in m_FashionDataMap minus one) divided by GameGlobal.FashionNum with
    /// integer division, so 13 entries and a FashionNum of 4 show (13-1)/4 = 3.
    /// </summary>
    void SetUI()
    {
        m_effectActivate.SetActive(false);
        AttributeUtility.SetAttributeUI(m_AllAttObjDic, Single<CAccountData>.Instance.GetFashionAtt(), false);
        m_gridAllAttribute.Reposition();
        lblAllFashionCount.text = ((Single<CAccountData>.Instance.m_FashionDataMap.Count - 1) / GameGlobal.FashionNum).ToString();
        lblAllBattle.text = MGUtility.GetFightAbility(Single<CAccountData>.Instance.GetFashionAtt()).ToString();
    }

    /// <summary>
    /// Needs m_SuitInfo and m_btQuality already set by a selection, because the skin record is read
    /// from m_SuitInfo.fashionSkinDic[m_btQuality].
    /// </summary>
    void SetSkinUI()
    {
        m_SkinState = GetSkinState(usCurFashionSuitID, m_btQuality);
        CFashion fashion = Single<GameConfig>.Instance.GetFashionInfo(m_SuitInfo.fashionSkinDic[m_btQuality].usWeaponId);
        if (fashion == null)
            return;
        m_lbDes.text = StringX.GetStringX(fashion.strIntroduction);
        // The first eight characters of the resolved name are removed before display.
        m_lbName.text = StringX.GetStringX(fashion.strName).Remove(0, 8);
        ushort needCount = 0;
        ushort itemId = 0;
        // Returns the owned material count and writes the item ID and needed count through the
        // refs; the pair drives both the stone label and the purchase panel below.
        ushort curCount = Single<FashionUtility>.Instance.GetMetiralInfo(m_SuitInfo.usSuitID, m_btQuality, ref itemId, ref needCount);
        m_lbStoneNum.text = string.Format("{0}/{1}", curCount, needCount);
        m_spStoneNum.fillAmount = (float)curCount / (float)needCount;
        m_spMetiral.spriteName = "no3_s";
        string str = string.Empty;
        Dictionary<eAttribute, float> m_Attribute = new Dictionary<eAttribute, float>();
        var skinItems = Single<FashionUtility>.Instance.GetItemInSkin(m_SuitInfo.usSuitID, m_btQuality);
        //計算屬性加成
        foreach (var t in skinItems)
        {
            foreach (var r in t.Value.attrDic)
            {
                if (!m_Attribute.ContainsKey(r.Key))
                    m_Attribute.Add(r.Key, 0);
                m_Attribute[r.Key] += r.Value;
            }
        }
        AttributeUtility.SetAttributeUI(m_AttObjDic, m_Attribute, false);
        m_gridAttribute.Reposition();
        switch (m_SkinState)
        {
            case eFashionState.eCanActivate:
                m_lbBtn.text = Language.Get("ACTIVATE");
                m_spBtn.spriteName = "anniu12";
                ColorEffect.changeGrey(m_spBtn, false);
                m_lbStoneNum.gameObject.SetActive(false);
                m_effectHave.SetActive(false);
                m_effectCanActivate.SetActive(true);
                m_goBaseSuitNotActivate.SetActive(false);
                break;
            case eFashionState.eHasBeenActivate:
                m_lbBtn.text = Language.Get("START_USING");
                m_spBtn.spriteName = "anniu04";
                ColorEffect.changeGrey(m_spBtn, false);
                m_lbStoneNum.gameObject.SetActive(false);
                m_effectHave.SetActive(true);
                m_effectCanActivate.SetActive(false);
                m_goBaseSuitNotActivate.SetActive(false);
                break;
            case eFashionState.eHasBeenEquip:
                m_lbBtn.text = Language.Get("REMOVE");
                m_spBtn.spriteName = "anniu05";
                ColorEffect.changeGrey(m_spBtn, false);
                m_lbStoneNum.gameObject.SetActive(false);
                m_effectHave.SetActive(true);
                m_effectCanActivate.SetActive(false);
                m_goBaseSuitNotActivate.SetActive(false);
                break;
            case eFashionState.eNotActivate:
                m_lbBtn.text = Language.Get("CAN_NOT_ACTIVATE");
                ColorEffect.changeGrey(m_spBtn, true);
                m_lbStoneNum.gameObject.SetActive(false);
                m_effectHave.SetActive(false);
                m_effectCanActivate.SetActive(false);
                m_goBaseSuitNotActivate.SetActive(!Single<FashionUtility>.Instance.BaseSuitEffect(usCurFashionSuitID, m_btQuality));
                break;
            default:
                break;
        }

        // Skins not yet owned show the purchase panel instead of the main button; a price of 0
        // hides the buy controls, a needed count of 0 hides the material controls, and the coin
        // tip only appears for coin types 2 and 3.
        if (m_SkinState == eFashionState.eNotActivate || m_SkinState == eFashionState.eCanActivate)
        {
            m_rootNo.SetActive(true);
            m_spBtn.gameObject.SetActive(false);
            m_lbMaterialCount.text = string.Format("{0}/{1}", curCount, needCount);
            if (Single<FashionUtility>.Instance.GetPrice(m_SuitInfo.usSuitID, m_btQuality) == 0)
            {
                m_lbCoinCount.gameObject.SetActive(false);
                m_btnBuy.SetActive(false);
                m_btnCoinTip.SetActive(false);
            }
            else
            {
                m_lbCoinCount.gameObject.SetActive(true);
                m_btnBuy.SetActive(true);
                m_btnCoinTip.SetActive(fashion.btCoinType == 2 ||
                    fashion.btCoinType == 3);
                m_lbCoinCount.text = Single<FashionUtility>.Instance.GetPrice(m_SuitInfo.usSuitID, m_btQuality).ToString();
            }
            if (needCount == 0)
            {
                m_lbMaterialCount.gameObject.SetActive(false);
                m_btnExchange.SetActive(false);
                m_btnMaterial.SetActive(false);
            }
            else
            {
                m_lbMaterialCount.gameObject.SetActive(true);
                m_btnExchange.SetActive(true);
                m_btnMaterial.SetActive(true);
            }
            m_spCoinIcon.spriteName = Single<CAccountData>.Instance.GetCoinTypeName((CAccountData.eCoinType)fashion.btCoinType);
        }
        else
        {
            m_rootNo.SetActive(false);
            m_spBtn.gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// Rebuilds the suit list from FashionUtility, sorted by GetSortId, and clears the current
    /// selection so the caller's next SelectFashion takes effect; the CanClick lock is also
    /// released.
    /// </summary>
    private void LoadFashionData()
    {
		m_ItemController.CanClick = true;
        m_IndexList.Clear();
        m_ItemDic.Clear();
        var allSuit = Single<FashionUtility>.Instance.GetAllSuit();
        foreach (var t in allSuit)
        {
            uint index = GetSortId(t.Key);
            m_IndexList.Add(index);
            m_ItemDic.Add(index, t.Key);
        }
        m_IndexList.Sort();
        usCurFashionSuitID = 0;
        m_SuitInfo = null;
        m_ItemController.RePosition(m_IndexList.Count);
    }


    /// <summary>
    /// 从小到大
    /// 已装备,激活<可以激活<没激活
    /// </summary>
    /// <param name="suitId"></param>
    /// <returns></returns>
    private uint GetSortId(ushort suitId)
    {
        eFashionState suitState = GetSuitState(suitId);
        ushort iCurCount = 0;
        ushort iNeedCount = 0;
        // Only the second ref output, the needed material count for quality 0, is used below.
        Single<FashionUtility>.Instance.GetMetiralInfo(suitId, 0, ref iCurCount, ref iNeedCount);
        int sortState = ((byte)suitState + 1) * 20000000;
        uint sortIndex = 0;
        int stone = 0;
        if (suitState == eFashionState.eNotActivate)//没有激活的时候根据激活条件（碎片数量）进行排序
        {
            stone = iNeedCount;
        }
        sortIndex = (uint)(sortState + stone * 10000 + suitId);
        return sortIndex;
    }

    /// <summary>
    /// Scans every skin of every suit and keeps the last one that FashionUtility reports as
    /// activatable; both outputs are 0 when none is.
    /// </summary>
    public void GetCanActivitySkin(ref ushort SuitId, ref byte quality)
    {
        SuitId = 0;
        quality = 0;
        var allSuit = Single<FashionUtility>.Instance.GetAllSuit();
        foreach (var t in allSuit)
        {

            foreach (var q in t.Value.fashionSkinDic)
            {
                if (Single<FashionUtility>.Instance.CanActivity(t.Key, q.Key))
                {
                    SuitId = t.Key;
                    quality = q.Key;
                }
            }
        }
    }

    /// <summary>
    /// One-shot flag set by SetFashionQualityItem so that only the first skin met in its loop is
    /// force-selected.
    /// </summary>
    bool bShowFirstFashionQuality = false;

    void ShowFirstFashionQuality(CFashionSkin cFashionSkin, byte quality)
    {
        if (bShowFirstFashionQuality)
        {
            OnClickFashionSkin(cFashionSkin, quality,true);
            bShowFirstFashionQuality = false;
        }
    }

    /// <summary>
    /// Shows one quality entry per skin of the current suit, hides the rest and force-selects the
    /// first skin through ShowFirstFashionQuality.
    /// </summary>
    private void SetFashionQualityItem()
    {
        bShowFirstFashionQuality = true;
        CFashionSuit fashionSuit = Single<GameConfig>.Instance.GetFashionSuitInfo(usCurFashionSuitID);
        if (fashionSuit == null)
        {
            return;
        }
        for (byte i = 0; i < fashionSuit.fashionSkinDic.Count; i++)
        {
            GameObject qualityObj = gridFashionQuality.transform.GetChild(i).gameObject;
            if (fashionSuit.fashionSkinDic.ContainsKey(i))
            {
                qualityObj.GetComponent<FashionQuality>().InitFashionQuality(i, fashionSuit.fashionSkinDic[i]);
                ShowFirstFashionQuality(fashionSuit.fashionSkinDic[i],i);
                qualityObj.SetActive(true);
            }
            else
            {
                Debug.LogError("时装表格配错了");
            }
        }
        for (int i = fashionSuit.fashionSkinDic.Count; i < gridFashionQuality.transform.childCount; i++)
        {
            gridFashionQuality.transform.GetChild(i).gameObject.SetActive(false);
        }
        gridFashionQuality.Reposition();
        
    }

    #region 公用方法
    
    /// <summary>
    /// Always destroys child 0 because DestroyImmediate removes it at once and shifts the rest
    /// down; the count is read first for the same reason.
    /// </summary>
    void DestroyItem(Transform parent)
    {
        int count = parent.childCount;
        for (int i = 0; i < count; i++)
        {
            DestroyImmediate(parent.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Parents the new instance under the grid with zero local position and unit scale, then lets
    /// the grid lay it out.
    /// </summary>
    GameObject CreatePerfab(GameObject prefab, UIGrid parent)
    {
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        parent.Reposition();
        return go;
    }

    #endregion
    /// <summary>
    /// The left arrow hides on the first index and the right arrow on the last, for example index 4
    /// of 5 suits hides R; the arrows update even when the click lock makes the rest return early.
    /// </summary>
    internal void SelectFashion(ushort fashionSuitID, int Index)
    {
        L.gameObject.SetActive(Index!=0);
        R.gameObject.SetActive(Index!=m_IndexList.Count-1);
        if (!m_ItemController.CanClick)
            return;
        // Selecting the suit already shown does nothing, which keeps the chosen quality.
        if (usCurFashionSuitID == fashionSuitID)
            return;
        usCurFashionSuitID = fashionSuitID;
        CFashionSuit fashionSuit = Single<GameConfig>.Instance.GetFashionSuitInfo(usCurFashionSuitID);
        if (fashionSuit == null)
        {
            return;
        }
        m_SuitInfo = fashionSuit;
        SetFashionQualityItem();
    }

    /// <param name="ForceChange">强制刷新</param>
    internal void OnClickFashionSkin(CFashionSkin cFashionSkin, byte quality, bool ForceChange=false)
    {
        if (cFashionSkin == null)
        {
            return;
        }
        if (!m_ItemController.CanClick)
            return;
        // A repeat click on the selected quality is ignored unless ForceChange is set.
        if (quality == m_btQuality && !ForceChange)
            return;
        // Input stays locked until ChangeFashion shows a cached model or the load callback
        // finishes.
        m_ItemController.CanClick = false;
        // The old quality's selection effect is cleared before m_btQuality changes, since the
        // child index is the quality.
        gridFashionQuality.transform.GetChild(m_btQuality).GetComponent<FashionQuality>().SetSelectEffect(false);
        m_btQuality = quality;
        gridFashionQuality.transform.GetChild(m_btQuality).GetComponent<FashionQuality>().SetSelectEffect(true);
        cFashionSkin.InitLoadData(null, 0);
        ChangeFashion(cFashionSkin);
        SetSkinUI();
    }

    /// <summary>
    /// Hides the current model, then either reactivates the cached model for this suit and skin or
    /// starts an asynchronous bundle load with the armor as main part and each non-zero weapon ID
    /// added on its hand root.
    /// </summary>
    void ChangeFashion(CFashionSkin fashionSkin)
    {
        HideShowModel();
        GameObject showModel=InDic(fashionSkin.usSuitID, fashionSkin.btSkinId);
        if (showModel != null)
        {
            ShowModel = showModel;
            ShowModel.gameObject.SetActive(true);
            m_ItemController.CanClick = true;
        }
        else
        {

   
        // The bundle object carries the suit, skin and texture IDs into LoadFashionCallBack, which
        // reads them back from its second argument.
        CFashionSkinBundle fashion = new CFashionSkinBundle();
        fashion.usTextrueArmorID = fashionSkin.usTextrueArmorID;
        fashion.usTextrueWeaponID = fashionSkin.usTextrueWeaponID;
		fashion.usSuitID=fashionSkin.usSuitID;
		fashion.btSkinId=fashionSkin.btSkinId;

        BundleManager.PartObject mo = new BundleManager.PartObject(fashion);
        mo.AddMain("C" + fashionSkin.usFashionArmorID);
        if (fashionSkin.usFashionLWeapon != 0)
        {
            mo.AddPart("W" + fashionSkin.usFashionLWeapon, BundleManager.LeftRoot);
        }
        if (fashionSkin.usFashionRWeapon != 0)
        {
            mo.AddPart("W" + fashionSkin.usFashionRWeapon, BundleManager.RightRoot);
        }

        mo.StartLoading(LoadFashionCallBack);
        }
    }
    /// <summary>
    /// Makes the loaded object the preview, turns it to -180 degrees about Y and moves it to the
    /// "UIPlayer" layer, stores it in the cache if absent, applies the armor texture on the root
    /// and the weapon texture on both hand roots when those IDs are non-zero, and then releases the
    /// click lock.
    /// </summary>
    void LoadFashionCallBack(GameObject arg1, CBundleBase arg2)
    {
  
        CFashionSkinBundle fashion = arg2 as CFashionSkinBundle;
        
        ShowModel = arg1;
        ShowModel.transform.localEulerAngles = new Vector3(0, -180, 0);
        GameMain.Instance.OnChangeModelLayer(ShowModel,"UIPlayer");

        if (InDic(fashion.usSuitID, fashion.btSkinId) == null)
        {
            if (!modelDic.InDic(fashion.usSuitID))
            {
                AdaptorDic<byte, GameObject> dic = new AdaptorDic<byte, GameObject>();
                modelDic.Add(fashion.usSuitID, dic);
            }
            AdaptorDic<byte, GameObject> skinDic = modelDic[fashion.usSuitID];
            skinDic.Insert(fashion.btSkinId, ShowModel);
		}
		

        if (fashion.usTextrueArmorID != 0)
        {
            fashion.LoadTex(true, arg1.transform, fashion.usTextrueArmorID);
        }
        
        if (fashion.usTextrueWeaponID != 0)
        {
            Transform tra1 = arg1.transform.Find(BundleManager.LeftRoot);
            Transform tra2 = arg1.transform.Find(BundleManager.RightRoot);
            fashion.LoadTex(false, tra1, fashion.usTextrueWeaponID);
            fashion.LoadTex(false, tra2, fashion.usTextrueWeaponID);
        }
        m_ItemController.CanClick = true;
    }

    internal void HideShowModel()
    {
        if (ShowModel!=null)
        {
            ShowModel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Every cached model is reactivated and handed to BundleManager for destruction, the cache is
    /// emptied, and ShowModel is destroyed and set to null.
    /// </summary>
    internal void ClearShowModel()
    {
        foreach (var t in modelDic.Dic)
        {
            foreach (var q in t.Value.Dic)
            {
                if (q.Value != null)
                {
                    q.Value.SetActive(true);
                    Single<BundleManager>.Instance.DestoryObject(q.Value);
                }
            }
            t.Value.Clear();
        }
        modelDic.Clear();
        if (ShowModel != null)
        {
            Single<BundleManager>.Instance.DestoryObject(ShowModel);
            ShowModel = null;
        }
    }

    /// <summary>
    /// Returns the cached model for the suit and skin, or null when either level has no entry.
    /// </summary>
    public GameObject InDic(ushort suitID, byte index)
    {
        if (modelDic.InDic(suitID))
        {
            if (modelDic[suitID].InDic(index))
            {
                return modelDic[suitID][index];
            }
            return null;
        }
        return null;
    }
}
