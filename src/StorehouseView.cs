/*
 * Runs a treasure-box shop window for three boxes, one per OpenType value. Awake finds scene
 * objects by path and attaches click and drag handlers; OnEnable then loads the shop items,
 * prices, level locks and free-open timers and builds a render-texture scene that shows the boxes.
 * Update keeps the countdown labels and free-open flags current on every frame. An open request
 * goes through OpenStorehouseHandler, which checks the coin balance, sends a request packet and
 * switches to the award sub-view. InitAwarData takes an SMsgGiftBox and, after timed Invoke
 * delays, shuffles the awards and reveals the icons one by one. The fields openType, shopType and
 * openCount are set by the button handlers before each request, and isEffectFinish blocks new
 * requests while a reveal is running; together they are the state these steps share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inherits BaseWindow. Awake passes false to base.Awake, and RefreshCount extends the base version
/// by running showCount again.
/// </summary>
public class StorehouseView : BaseWindow
{
    /// <summary>
    /// Set in Awake and cleared by ClearReference during OnDestroy, so it is null before the window
    /// wakes and after it is destroyed.
    /// </summary>
    public static StorehouseView Instance { get; private set; }

    /// <summary>
    /// Box of the current or last request. Every open button sets it before calling
    /// OpenStorehouseHandler, and the award view's once and ten buttons read it to reopen the same
    /// box.
    /// </summary>
    private OpenType openType;

    //入口界面
    public GameObject StorehouseViewObj;

    [Header("宝藏")]
    public GameObject StorehouseSubView;

    /// <summary>
    /// OnEnable moves this bar and DevildomBar between a two-bar and a three-bar layout, and
    /// ShowShopBox reads the UITexture on each bar.
    /// </summary>
    public GameObject MysticalBar;
    public GameObject MysticalPreview;
    public GameObject MysticalPreviewTmp;
    public UISprite DevildomTitleSprite;
    public UILabel MysticalOpenCountLabel;

    /// <summary>
    /// Gem-box bar; OnEnable places it at x 0 in the three-bar layout and at x 270 in the two-bar
    /// layout.
    /// </summary>
    public GameObject DevildomBar;
    public GameObject DevildomPreview;
    public GameObject DevildomPreviewTmp;
    public UILabel DevildomOpenCountLabel;

    /// <summary>
    /// Shown only when the eST_PetChipsTen shop entry exists and the player's VIP level reaches its
    /// btVipDemand.
    /// </summary>
    public GameObject PetBar;
    public GameObject petPreview;
    public UILabel VipBoxOpenCountLabel;

    /// <summary>
    /// Click handlers for these two buttons are lambdas in Awake, not named methods.
    /// </summary>
    public GameObject PetSoulOpenOne;
    public GameObject PetSoulOpenTen;
    /// <summary>
    /// OnEnable fills these three icons from the Pet box's level-band item list; items past the
    /// third are skipped.
    /// </summary>
    public AwardIcon[] PetSoulArray = new AwardIcon[3];
    //开启神秘宝藏界面
    [Header("神秘宝藏开启次数")]
    public GameObject MysticalOpenCountBar;
    public UILabel MysticaOpenOnceLabel;
    public GameObject MysticalOpenOnceButton;
    public UILabel MysticaOpenTenLabel;
    public GameObject MysticalOpenTenButton;
    public GameObject CloseMysticalView;

    //开启魔界宝藏界面
    [Header("魔界宝藏开启次数")]
    public GameObject DevildomOpenCountBar;
    public UILabel DevildomOpenOnceLabel;
    public GameObject DevildomOpenOnceButton;
    public UILabel DevildomOpenTenLabel;
    public GameObject DevildomOpenTenButton;
    public GameObject CloseDevildomView;

    //开启魂匣宝藏界面
    [Header("魂匣宝藏开启次数")]
    public UILabel petOpenOnceLabel;
    public UILabel petOpenTenLabel;
    /// <summary>
    /// Shown in OnEnable only while the player's level is below the btLevellock of ShopViewDic key
    /// 2.
    /// </summary>
    public GameObject petUnLockBox;
    //魔界宝藏锁
    public GameObject DevildomUnLockBox;

    //普通宝藏奖励界面
    [Header("奖励界面")]
    public GameObject StoreAwardSubView;
    /// <summary>
    /// Award sub-view content; ClearCacheItem shrinks its three buttons to zero scale until a
    /// reveal ends.
    /// </summary>
    public GameObject StoreAwardRoot;
    public GameObject AwardOpenOnce_Button;
    public UISprite AwardOpenOnceConsumeIconSprite;
    public UILabel AwardOpenOnceConsumeLabel;
    public GameObject AwardOpenTen_Button;
    public UISprite AwardOpenTenConsumeIconSprite;
    public UILabel AwardOpenTenConsumeLabel;
    public GameObject StoreAwardClose_Button;

    /// <summary>
    /// Awake passes this by ref to IConManager.ChangeSpt before it attaches the close listener.
    /// </summary>
    public GameObject Close_Button;

    //关闭预览界面按钮
    public GameObject previewRoot;
    public GameObject previewClose;
    public UILabel lblPreviewTitle;
    public UILabel m_lbTip;

    //奖励动画
    [Header("奖励特效")]
    public GameObject RewardModelObj;
    public GameObject RewardEffectsObj;

    /// <summary>
    /// Ten reward slots. OnOpenStorehouseAward fills slot l with the l-th award, so a result is
    /// expected to hold no more than ten entries.
    /// </summary>
    public AwardIcon[] AwardIconPrefabArray = new AwardIcon[10];
    /// <summary>
    /// Quality frames that run parallel to the reward slots. All four arrays are hidden before each
    /// reveal, and changeAwardBackground turns on one frame per slot according to the item's
    /// quality.
    /// </summary>
    public GameObject[] AwardQuality6Array = new GameObject[10];
    public GameObject[] AwardQuality5Array = new GameObject[10];
    public GameObject[] AwardQuality4Array = new GameObject[10];
    public GameObject[] AwardQuality3Array = new GameObject[10];
    /// <summary>
    /// Cleared in OnDisable.
    /// </summary>
    public List<ushort> m_AwardList = new List<ushort>();

    /// <summary>
    /// Loaded from Resources in Awake; ShowPreview clones it to grow the preview icon pool.
    /// </summary>
    private GameObject m_Template;
    private UIGrid m_Grid;
    private UIScrollView m_ScrollView;

    GameObject m_obj;
    /// <summary>
    /// Box models inside the ShopBox clone. ShowShopBox looks them up again on every enable, and
    /// the click and drag handlers animate and rotate them.
    /// </summary>
    GameObject m_objGoldBox;
    GameObject m_objRmbBox;
    GameObject m_objPetBox;
    GameObject m_objGoldTouch;
    GameObject m_objRmbTouch;
    GameObject m_objPetTouch;
    /// <summary>
    /// Click effects under each bar. OnClickBox turns one off and back on, so it starts over.
    /// </summary>
    GameObject m_objGoldEffect;
    GameObject m_objRmbEffect;
    GameObject m_objPetEffect;
    /// <summary>
    /// Labels on the once buttons; OnEnable, the Load methods and Update rewrite them with the
    /// OPEN_ONCE or FREE_ONCE text.
    /// </summary>
    UILabel m_labGoldFree;
    UILabel m_labRmbFree;

    UILabel m_labVipFree;

    /// <summary>
    /// ShowShopBox creates this ShopBox instance on every enable and OnDisable destroys it, so each
    /// enable builds a fresh copy.
    /// </summary>
    GameObject m_objShopBox;
    /// <summary>
    /// ShowShopBox creates these render targets, and OnDisable releases them with DestroyImmediate:
    /// one create and one destroy per enable cycle.
    /// </summary>
    RenderTexture rentur1;
    RenderTexture rentur2;
    RenderTexture rentur3;

    public UILabel lb_Des;
    public UILabel lb_Name;
    public GameObject go_Tip;
    public UISprite sp_Tip;

    /// <summary>
    /// True when the matching box's cooldown has ended. Update sets these on every frame, and the
    /// once handlers then send openCount 0 instead of 1.
    /// </summary>
    bool isOpenSmallGiftBoxFree;
    bool isOpenBigGiftBoxFree;
    bool isOpenHunxiaBoxFree;

    /// <summary>
    /// Count of the last request: 0 for a free open, 1 or 10. GetBoxAward reads it when a request
    /// was deferred through TipsContractCard.
    /// </summary>
    int openCount;
    /// <summary>
    /// Design-time position of award slot 0, read in Awake. A single award moves slot 0 to
    /// (425,-165,0), and ClearCacheItem puts it back here.
    /// </summary>
    Vector3 cacheAwardIconPos;

    /// <summary>
    /// Each value is cast to byte and used as a ShopViewDic key: 0, 1 and 2 match the preview types
    /// given to ShowPreview, and 1 and 2 are also the level-lock entries read in OnEnable.
    /// </summary>
    private enum OpenType
    {
        Goid = 0,
        Gem = 1,
        Pet = 2
    }

    void Awake()
    {
        // Instance is assigned first, so other code can reach the window from the moment it wakes.
        Instance = this;
        base.Awake(false);
        m_obj = gameObject;

        // Paths are relative to this window's root, and the Pet path uses a lower-case petBar
        // segment; renaming any of these children in the prefab leaves the field null.
        m_objGoldTouch = MGUtility.GetObj(m_obj, "UIStretch/StorehouseView/StorehouseSubView/MysticalBar");
        m_objRmbTouch = MGUtility.GetObj(m_obj, "UIStretch/StorehouseView/StorehouseSubView/DevildomBar");
        m_objPetTouch = MGUtility.GetObj(m_obj, "UIStretch/StorehouseView/StorehouseSubView/petBar");
        m_objGoldEffect = MGUtility.GetObj(m_obj, "UIStretch/StorehouseView/StorehouseSubView/MysticalBar/Fire_UI_baoxianghudong1");
        m_objRmbEffect = MGUtility.GetObj(m_obj, "UIStretch/StorehouseView/StorehouseSubView/DevildomBar/Fire_UI_baoxianghudong2");
        m_objPetEffect = MGUtility.GetObj(m_obj, "UIStretch/StorehouseView/StorehouseSubView/petBar/Fire_UI_baoxianghudong2");

        // Each once button's child named Label; the timer code swaps its text between the
        // OPEN_ONCE and FREE_ONCE strings.
        m_labGoldFree = MGUtility.GetCompt<UILabel>(MysticalOpenOnceButton, "Label");
        m_labRmbFree = MGUtility.GetCompt<UILabel>(DevildomOpenOnceButton, "Label");
        m_labVipFree = MGUtility.GetCompt<UILabel>(PetSoulOpenOne, "Label");

        // The Gold and Rmb click effects start hidden; OnClickBox shows them again on a click.
        m_objRmbEffect.SetActive(false);
        m_objGoldEffect.SetActive(false);

        // Grid and scroll view that hold the preview icons created by ShowPreview.
        m_Grid = MGUtility.GetCompt<UIGrid>(gameObject, "Scroll View/Stretch/Grid");
        m_ScrollView = MGUtility.GetCompt<UIScrollView>(gameObject, "Scroll View");

        m_Template = Resources.Load("AwardIcon") as GameObject;

        // Each box bar gets three handlers: a click plays the box animation, a drag spins the box,
        // and a drag end tweens it to a fixed angle.
        UIEventListener.Get(m_objGoldTouch).onClick = OnClickShowGoldAni;
        UIEventListener.Get(m_objRmbTouch).onClick = OnClickShowRmbAni;
        UIEventListener.Get(m_objPetTouch).onClick = OnClickShowPetAni;

        UIEventListener.Get(m_objGoldTouch).onDrag = OnDragShowGoldRotate;
        UIEventListener.Get(m_objRmbTouch).onDrag = OnDragShowRmbRoatate;
        UIEventListener.Get(m_objPetTouch).onDrag = OnDragShowPetRoatate;

        UIEventListener.Get(m_objGoldTouch).OnDragEndFun = OnDragOverGoldRotate;
        UIEventListener.Get(m_objRmbTouch).OnDragEndFun = OnDragOverRmbRotate;
        UIEventListener.Get(m_objPetTouch).OnDragEndFun = OnDragOverPetRotate;


		// Cached before any award code can move slot 0, so ClearCacheItem has the design-time
		// position to restore.
		cacheAwardIconPos=this.AwardIconPrefabArray[0].gameObject.transform.localPosition;

        // Mystical box once and ten buttons, and the close button of its count panel.
        UIEventListener.Get(MysticalOpenOnceButton).onClick = OpenOnceMysticalEvent;
        UIEventListener.Get(MysticalOpenTenButton).onClick = OpenTenMysticalEvent;
        UIEventListener.Get(CloseMysticalView).onClick = OnCloseMysticalEvent;

        UIEventListener.Get(DevildomOpenOnceButton).onClick = OpenOnceDevildomEvent;
        UIEventListener.Get(DevildomOpenTenButton).onClick = OpenTenDevildomEvent;
        UIEventListener.Get(CloseDevildomView).onClick = OnCloseDevildomEvent;

        // The award view's buttons reopen the box of openType or return to the main view.
        UIEventListener.Get(StoreAwardClose_Button).onClick = OnCloseStorehouseAwardButtonEvent;
        UIEventListener.Get(AwardOpenOnce_Button).onClick = OnAwardOpenOnceButtonEvent;
        UIEventListener.Get(AwardOpenTen_Button).onClick = OnAwardOpenTenButtonEvent;

        // ChangeSpt receives Close_Button by ref, so the object that gets the listener on the next
        // line is whatever reference it leaves.
        IConManager.Instance.ChangeSpt("return", ref Close_Button);
        UIEventListener.Get(Close_Button).onClick = OnCloseButtonEvent;

        // Pet open-once. When the free flag is set the request goes out with count 0, otherwise
        // with 1. OpenStorehouseHandler checks the balance only for counts 1 and 10, so count 0
        // skips the price check.
        UIEventListener.Get(PetSoulOpenOne).onClick = (go) =>
        {
            openType = OpenType.Pet;
            shopType = eShopType.eST_PetChips;
            if (isOpenHunxiaBoxFree)
            {
                ShowBoxAni(m_objPetBox);
                m_labGoldFree.text = Language.Get("OPEN_ONCE");
            }
            // Example: with isOpenHunxiaBoxFree true this is 0 and the request is a free open;
            // with it false it is 1 and PetShopItem's price is checked against gems.
            openCount = isOpenHunxiaBoxFree ? 0 : 1;
            OpenStorehouseHandler(openCount);
        };

        // Pet open-ten always sends count 10 and uses the eST_PetChipsTen shop type.
        UIEventListener.Get(PetSoulOpenTen).onClick = (go) =>
        {
            openType = OpenType.Pet;
            shopType = eShopType.eST_PetChipsTen;
            openCount = 10;
            OpenStorehouseHandler(10);
        };
        //预览界面
        hideItems();
        // Closing the preview hides every pooled icon, so the next ShowPreview starts from a clean
        // grid.
        UIEventListener.Get(previewClose).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            previewRoot.gameObject.SetActive(false);
            hideItems();
        };

        // The argument is the byte ShopViewDic key: 0 for Mystical, 1 for Devildom and 2 for Pet.
        UIEventListener.Get(MysticalPreview).onClick = (go) =>
        {
            ShowPreview(0);
        };

        UIEventListener.Get(DevildomPreview).onClick = (go) =>
        {
            ShowPreview(1);
        };

        UIEventListener.Get(petPreview).onClick = (go) =>
        {
            ShowPreview(2);
        };
    }

    /// <summary>
    /// Opens the preview panel and lists the items of the first level band in
    /// ShopViewDic[type].itemDic whose range, Key.x to Key.y inclusive, contains the player's
    /// level. The preItems pool only grows: when a band has more items than the pool, the missing
    /// icons are cloned from m_Template under the grid, and unused pooled icons stay hidden. When
    /// type has no entry or no band matches, the panel opens with no icons refreshed.
    /// </summary>
    void ShowPreview(byte type)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        previewRoot.gameObject.SetActive(true);
        // All three branches load the same title and tip keys.
        if (type == 0)
        {
            lblPreviewTitle.text = Language.Get("STOREHOURCE_PREVIEW");
            m_lbTip.text = Language.Get("TIP_STOREHOURCE_PREVIEW");
        }
        else if (type == 1)
        {
            lblPreviewTitle.text = Language.Get("STOREHOURCE_PREVIEW");
            m_lbTip.text = Language.Get("TIP_STOREHOURCE_PREVIEW");
        }
        else if (type == 2)
        {
            lblPreviewTitle.text = Language.Get("STOREHOURCE_PREVIEW");
            m_lbTip.text = Language.Get("TIP_STOREHOURCE_PREVIEW");
        }
        // ShopViewDic is keyed by byte, so the byte type can be used as the key directly.
        bool t = Single<GameConfig>.Instance.ShopViewDic.ContainsKey(type);
        if (t)
        {
            Dictionary<Vector2, ushort[]> dic = Single<GameConfig>.Instance.ShopViewDic[type].itemDic;
            foreach (var kv in dic)
            {
                // Example: a key of (10,20) matches a player of level 10 through 20, while a
                // level-25 player skips it and the loop tries the next band. If ranges overlap,
                // Dictionary enumeration order decides which band wins.
                if (Single<CAccountData>.Instance.m_ucLevel >= kv.Key.x)
                {
                    if (Single<CAccountData>.Instance.m_ucLevel <= kv.Key.y)
                    {
                        // Hides every pooled icon before reuse, so a shorter band does not leave
                        // icons from a longer one visible.
                        hideItems();
                        // Example: 12 items and 8 pooled icons clone 4 more; 5 items and 8 icons
                        // reuse the first 5 and leave 3 hidden.
                        if (kv.Value.Length > preItems.Count)
                        {
                            int etraCount = kv.Value.Length - preItems.Count;

                            for (int l = 0; l < etraCount; l++)
                            {
                                GameObject icon = Instantiate(m_Template) as GameObject;

                                MGUtility.Attach(m_Grid.gameObject, icon);

                                // UIDragScrollView lets a drag that starts on an icon scroll the
                                // parent scroll view.
                                icon.AddComponent<UIDragScrollView>();

                                preItems.Add(icon.GetComponent<AwardIcon>());
                            }
                        }
                        for (int l = 0; l < kv.Value.Length; l++)
                        {
                            CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(kv.Value[l]);
                            // Icons are filled by index, so preItems[l] shows kv.Value[l].
                            preItems[l].InitICon(itemInfo);
                            preItems[l].gameObject.SetActive(true);
                        }
                        // Reposition lays out the icons that are now active, and resetting the
                        // scroll view and zeroing its local position returns the list to its
                        // starting offset.
                        m_Grid.Reposition();
                        m_ScrollView.ResetPosition();
                        m_ScrollView.transform.localPosition = Vector3.zero;
                        // Returns after the first matching band, so a later band cannot overwrite
                        // the list.
                        return;
                    }
                }
            }
        }
    }

    void GetBoxInfo(byte type)
    {
    }

    /// <summary>
    /// Pool of preview icons; ShowPreview grows it and OnDestroy destroys its members.
    /// </summary>
    List<AwardIcon> preItems = new List<AwardIcon>();
    void hideItems()
    {
        for (int l = 0; l < preItems.Count; l++)
        {
            preItems[l].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Forwards to HomeWindow, so the shared player info display is redrawn.
    /// </summary>
    public void RefreshPlayerInfo()
    {
        HomeWindow.Instance.RefreshPlayerInfo();
    }

    /// <summary>
    /// Runs each time the window is shown. It loads the shop items and timers, prices the six open
    /// buttons, applies the level locks and the VIP rule for the Pet bar, then builds the 3D box
    /// scene. A missing ShopViewDic key 1 or 2 returns early and skips everything after it,
    /// ShowShopBox included, so in that case no ShopBox clone or render textures are made.
    /// </summary>
    void OnEnable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }

        // The reward model and effects are shown only while a request's opening effect plays.
        RewardModelObj.SetActive(false);
        RewardEffectsObj.SetActive(false);

        // Must run before the price labels below, which read the six cached shop items.
        LoadStorehouseData();

        RefreshPlayerInfo();
        // The title sprite depends on whether the eEF_First_BigBox event is finished;
        // OnCloseStorehouseAwardButtonEvent makes the same choice again.
        DevildomTitleSprite.spriteName = (!Single<CAccountData>.Instance.IsEventFinished(EventFlag.eEF_First_BigBox)) ?
                                                            "smbz_title2" : "sljz";
        DevildomTitleSprite.MakePixelPerfect();

        // Each price label uses the first key of the shop item's shopDic, and Dictionary key order
        // is not guaranteed, so each shopDic is expected to hold one entry. Example: price 100
        // with SingleSale 0.8 shows 80.
        List<ushort> smailIds = new List<ushort>(smailGiftShopItem.shopDic.Keys);
        MysticaOpenOnceLabel.text = Convert.ToString((float)smailGiftShopItem.shopDic[smailIds[0]].price * smailGiftShopItem.SingleSale);
        smailIds = new List<ushort>(smailTenGiftShopItem.shopDic.Keys);
        // Ten-open label is price × TenSale × 10; for example, price 100 with TenSale 0.9 shows
        // 900.
        MysticaOpenTenLabel.text = Convert.ToString((float)smailTenGiftShopItem.shopDic[smailIds[0]].price * smailGiftShopItem.TenSale * 10f);

        List<ushort> IDs = new List<ushort>(bigGiftShopItem.shopDic.Keys);
        DevildomOpenOnceLabel.text = Convert.ToString((float)bigGiftShopItem.shopDic[IDs[0]].price * bigGiftShopItem.SingleSale);
        IDs = new List<ushort>(bigTenGiftShopItem.shopDic.Keys);
        DevildomOpenTenLabel.text = Convert.ToString((float)bigTenGiftShopItem.shopDic[IDs[0]].price * bigGiftShopItem.TenSale * 10f);

        List<ushort> petIDs = new List<ushort>(PetShopItem.shopDic.Keys);
        petOpenOnceLabel.text = Convert.ToString((float)PetShopItem.shopDic[petIDs[0]].price * PetShopItem.SingleSale);
        petIDs = new List<ushort>(PetTenShopItem.shopDic.Keys);
        petOpenTenLabel.text = Convert.ToString((float)PetTenShopItem.shopDic[petIDs[0]].price * PetTenShopItem.TenSale * 10f);

        smailIds = null;
        IDs = null;
        petIDs = null;

        // ShopViewDic key 1 holds the Gem box's btLevellock, the level needed to open it.
        if (!Single<GameConfig>.Instance.ShopViewDic.ContainsKey((byte)1))
        {
            Debug.LogError("No key!!");
            return;
        }
        // Example: with a lock of 30, a level-25 player sees the lock box with the lock level
        // formatted into text 10952; at level 30 or above the box is hidden and its label is left
        // as it was.
        if (Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.ShopViewDic[(byte)1].btLevellock)
        {
            DevildomUnLockBox.GetComponentInChildren<UILabel>().text = string.Format(Language.Get(10952), Single<GameConfig>.Instance.ShopViewDic[(byte)1].btLevellock);
        }
        DevildomUnLockBox.SetActive((Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.ShopViewDic[(byte)1].btLevellock));


        // The same lock check for the Pet box under key 2.
        if (!Single<GameConfig>.Instance.ShopViewDic.ContainsKey((byte)2))
        {
            Debug.LogError("No key!!");
            return;
        }
        if (Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.ShopViewDic[(byte)2].btLevellock)
        {
            petUnLockBox.GetComponentInChildren<UILabel>().text = string.Format(Language.Get(10952), Single<GameConfig>.Instance.ShopViewDic[(byte)2].btLevellock);
        }
        petUnLockBox.SetActive((Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.ShopViewDic[(byte)2].btLevellock));

        // Preview buttons are shown and their Tmp counterparts are hidden on every enable.
        DevildomPreview.gameObject.SetActive(true);
        MysticalPreview.gameObject.SetActive(true);
        DevildomPreviewTmp.gameObject.SetActive(false);
        MysticalPreviewTmp.gameObject.SetActive(false);
        //获取商家宝箱展示
        if (Single<GameConfig>.Instance.m_ShopItemInfoDic.ContainsKey((byte)eShopType.eST_PetChipsTen))      //是否开启商城
        {
            // Layout changes happen only when the eST_PetChipsTen shop entry exists. Without it
            // the bars keep their current positions and PetBar keeps its current active state.
            CShopItemInfo info = Single<GameConfig>.Instance.m_ShopItemInfoDic[(byte)eShopType.eST_PetChipsTen];
            // Example: with btVipDemand 3, a VIP level 3 player sees all three bars at x -370, 0
            // and PetBar's own position; VIP level 2 hides PetBar and spreads the other two to x
            // -230 and 270.
            if (Single<CAccountData>.Instance.m_ucVIPLevel >= info.btVipDemand)//VIP判定
            {
                MysticalBar.transform.localPosition = new Vector3(-370, 16, 0);
                DevildomBar.transform.localPosition = new Vector3(0, 16, 0);
                PetBar.gameObject.SetActive(true);
                if (Single<GameConfig>.Instance.ShopViewDic.ContainsKey((byte)2))
                {
                    // Fills PetSoulArray from the first band that contains the player's level. At
                    // most three items are shown, unknown ids are skipped, and the break stops
                    // after that band.
                    Dictionary<Vector2, ushort[]> pDic = Single<GameConfig>.Instance.ShopViewDic[(byte)2].itemDic;
                    foreach (var pkv in pDic)
                    {
                        if (Single<CAccountData>.Instance.m_ucLevel >= pkv.Key.x)
                        {
                            if (Single<CAccountData>.Instance.m_ucLevel <= pkv.Key.y)
                            {
                                for (int l = 0; l < pkv.Value.Length; l++)
                                {
                                    if (l >= PetSoulArray.Length) break;
                                    CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(pkv.Value[l]);
                                    if (itemInfo != null)
                                    {
                                        PetSoulArray[l].InitICon(itemInfo, false);
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                MysticalBar.transform.localPosition = new Vector3(-230, 0, 0);
                DevildomBar.transform.localPosition = new Vector3(270, 0, 0);
                PetBar.gameObject.SetActive(false);
            }
        }
        // Builds the 3D box scene last, after all labels and layout are set.
        ShowShopBox();
    }
    /// <summary>
    /// Clones the ShopBox prefab, gives each of its three cameras a new 512x512 render texture,
    /// shows those textures on the UITexture of each of the three bars, and finds the box models
    /// under the cameras by child name. It runs on every enable, and OnDisable destroys both the
    /// clone and the textures, so the two calls stay paired.
    /// </summary>
    void ShowShopBox()
    {
        m_objShopBox = Instantiate(Resources.Load("ShopBox")) as GameObject;

        Camera camGold = MGUtility.GetCompt<Camera>(m_objShopBox, "CameraGold");
        Camera camRmb = MGUtility.GetCompt<Camera>(m_objShopBox, "CameraRMB");
        Camera camPet = MGUtility.GetCompt<Camera>(m_objShopBox, "CameraPet");

        rentur1 = new RenderTexture(512, 512, 10);
        rentur2 = new RenderTexture(512, 512, 10);
        rentur3 = new RenderTexture(512, 512, 10);
        // The pairing of camera to texture to bar here decides which model each bar displays, and
        // the box fields below are taken from those cameras; change all three mappings together.
        camGold.targetTexture = rentur1;
        camPet.targetTexture = rentur2;
        camRmb.targetTexture = rentur3;

        UITexture texGold = MysticalBar.GetComponent<UITexture>();
        UITexture texRmb = DevildomBar.GetComponent<UITexture>();
        UITexture texPet = PetBar.GetComponent<UITexture>();

        texGold.mainTexture = rentur1;
        texRmb.mainTexture = rentur2;
        texPet.mainTexture = rentur3;

        m_objGoldBox = MGUtility.GetObj(camGold.gameObject, "jinbibaoxiang");
        m_objRmbBox = MGUtility.GetObj(camPet.gameObject, "chongwubaoxiang");
        m_objPetBox = MGUtility.GetObj(camRmb.gameObject, "baoshibaoxiang");
    }

    /// <summary>
    /// False from the moment a request is sent until the award reveal ends. OpenStorehouseHandler
    /// drops clicks while it is false, and OnDisable resets it, so a window closed during a reveal
    /// can open again.
    /// </summary>
    bool isEffectFinish = true;
    /// <summary>
    /// Makes PopUpAddItemMsg run once per request: it is cleared when a request starts and set once
    /// the popup has been shown, and OnDisable sets it too.
    /// </summary>
    public bool m_isPopMassage;

    /// <summary>
    /// Resets the request lock and popup flag, then frees the per-enable ShopBox clone and its
    /// three render textures.
    /// </summary>
    void OnDisable()
    {
        isEffectFinish = true;
        m_isPopMassage = true;
        m_AwardList.Clear();
        Destroy(m_objShopBox);

        DestroyImmediate(rentur1);
        DestroyImmediate(rentur2);
        DestroyImmediate(rentur3);
    }

    /// <summary>
    /// Shop type of the next request. It stays eST_MAX until a button sets it, and each button sets
    /// it before calling OpenStorehouseHandler.
    /// </summary>
    eShopType shopType = eShopType.eST_MAX;
    /// <summary>
    /// Finds the shop item for a shop type under SShopKey(type, 1, 0). It returns null when the
    /// info entry or its packageDic is null, or when that key is absent from m_ShopItemDic. The
    /// indexer on m_ShopItemInfoDic is not guarded by ContainsKey, so a type with no entry raises
    /// KeyNotFoundException.
    /// </summary>
    CShopItem getShopItem(eShopType st)
    {
        if (Single<GameConfig>.Instance.m_ShopItemInfoDic[(byte)st] == null || (Single<GameConfig>.Instance.m_ShopItemInfoDic[(byte)st].packageDic == null))
        {
            Debug.LogError("Dic empty:" + Single<GameConfig>.Instance.m_ShopItemInfoDic[(byte)st].packageDic);
            return null;
        }
        else
        {
            // All six shop items are read under the same key shape: the shop type, 1 and 0.
            SShopKey key = new SShopKey((byte)st, 1, 0);
            if (Single<GameConfig>.Instance.m_ShopItemDic.ContainsKey(key))
            {
                return Single<GameConfig>.Instance.m_ShopItemDic[key];
            }
            else
            {
                return null;
            }
        }
    }
    /// <summary>
    /// Filled lazily by LoadStorehouseData and kept for the window's lifetime; a lookup that
    /// returned null is tried again on the next enable.
    /// </summary>
    CShopItem smailGiftShopItem;
    CShopItem bigGiftShopItem;
    CShopItem smailTenGiftShopItem;
    CShopItem bigTenGiftShopItem;
    CShopItem PetShopItem;
    CShopItem PetTenShopItem;

    /// <summary>
    /// Fetches any of the six shop items not cached yet, turns both main bars on and refreshes the
    /// count labels.
    /// </summary>
    void LoadStorehouseData()
    {
        if (smailGiftShopItem == null)
        {
            smailGiftShopItem = getShopItem(eShopType.eST_SmallBoxSingle);
        }
        if (smailTenGiftShopItem == null)
        {
            smailTenGiftShopItem = getShopItem(eShopType.eST_SmallBoxTen);
        }

        if (bigGiftShopItem == null)
        {
            bigGiftShopItem = getShopItem(eShopType.eST_BigBoxSingle);
        }
        if (bigTenGiftShopItem == null)
        {
            bigTenGiftShopItem = getShopItem(eShopType.eST_BigBoxTen);
        }

        if (PetShopItem == null)
        {
            PetShopItem = getShopItem(eShopType.eST_PetChips);
        }
        if (PetTenShopItem == null)
        {
            PetTenShopItem = getShopItem(eShopType.eST_PetChipsTen);
        }

        // Turns both bars on again in case an earlier state left them hidden.
        MysticalBar.SetActive(true);
        DevildomBar.SetActive(true);

        showCount();
    }

    /// <summary>
    /// Refreshes the three boxes' labels and free flags from CAccountData. Remaining cooldown is
    /// fTimeup minus Time.realtimeSinceStartup, clamped at 0. For example, fTimeup 130 at real time
    /// 100 gives 30 seconds, while fTimeup 90 gives 0, which the Load methods treat as ready. The
    /// Mystical box skips its timer when ucCounts is 0 and shows text 1860 instead.
    /// </summary>
    void showCount()
    {
        if (Single<CAccountData>.Instance.SmallGiftBox.ucCounts == 0)
        {
            MysticalOpenCountLabel.text = Single<CUIManager>.Instance.localText(1860);
            m_labGoldFree.text = Language.Get("OPEN_ONCE");
            isOpenSmallGiftBoxFree = false;
        }
        else
        {
            float time = Single<CAccountData>.Instance.SmallGiftBox.fTimeup > Time.realtimeSinceStartup ?
                        Single<CAccountData>.Instance.SmallGiftBox.fTimeup - Time.realtimeSinceStartup : 0.0f;
            LoadMysticalView(time);
        }
        float time2 = Single<CAccountData>.Instance.BigGiftBox.fTimeup > Time.realtimeSinceStartup ?
                        Single<CAccountData>.Instance.BigGiftBox.fTimeup - Time.realtimeSinceStartup : 0.0f;
        LoadDevildomView(time2);

        float time3 = Single<CAccountData>.Instance.HunxiaBox.fTimeup > Time.realtimeSinceStartup ?
                         Single<CAccountData>.Instance.HunxiaBox.fTimeup - Time.realtimeSinceStartup : 0.0f;
        LoadVipView(time3);
    }

    /// <summary>
    /// The three click handlers share OnClickBox, each with its own effect and model.
    /// </summary>
    void OnClickShowGoldAni(GameObject obj)
    {
        OnClickBox(m_objGoldEffect, m_objGoldBox);
    }

    void OnClickShowRmbAni(GameObject obj)
    {
       OnClickBox(m_objRmbEffect, m_objRmbBox);
    }

    void OnClickShowPetAni(GameObject obj)
    {
        OnClickBox(m_objPetEffect, m_objPetBox);
    }

    /// <summary>
    /// Plays the click sound and restarts the effect by turning it off and on. When the name check
    /// passes, it plays Attack1 and queues Idle to follow it.
    /// </summary>
    void OnClickBox(GameObject objEffect, GameObject objBox)
    {
        LevelMusicManager.instance.PlayMusic(24, false, MusicTag.button);
        objEffect.SetActive(false);
        objEffect.SetActive(true);
        Animation anim = objBox.GetComponent<Animation>();
        if (anim.animation.name != "Attack1")
        {
            anim.Play("Attack1");
            anim.PlayQueued("Idle");
        }
    }

    /// <summary>
    /// Example: a 10-pixel drag to the right rotates the box by -10 degrees around Y (-0.5 × 10 ×
    /// 2), so one pixel is one degree.
    /// </summary>
    void OnDragShowGoldRotate(GameObject obj, Vector2 delta)
    {
        m_objGoldBox.transform.localRotation *= Quaternion.Euler(0f, -0.5f * delta.x * 2, 0f);
    }

    void OnDragShowRmbRoatate(GameObject obj, Vector2 delta)
    {
        m_objRmbBox.transform.localRotation *= Quaternion.Euler(0f, -0.5f * delta.x * 2, 0f);
    }

    void OnDragShowPetRoatate(GameObject obj, Vector2 delta)
    {
        m_objPetBox.transform.localRotation *= Quaternion.Euler(0.0f, -0.5f * delta.x * 2.0f, 0.0f);
    }

    /// <summary>
    /// Drag-end handlers share DragBoxRotate.
    /// </summary>
    void OnDragOverGoldRotate()
    {
        DragBoxRotate(m_objGoldBox);
    }

    void OnDragOverRmbRotate()
    {
        DragBoxRotate(m_objRmbBox);
    }

    void OnDragOverPetRotate()
    {
        DragBoxRotate(m_objPetBox);
    }

    /// <summary>
    /// At drag end, tweens the box over 0.3 seconds from its current angles to a fixed Y of -180.
    /// </summary>
    void DragBoxRotate(GameObject obj)
    {
        Quaternion rotation = obj.transform.localRotation;

        TweenRotation rotaTween = TweenRotation.Begin(obj, 0.3f, Quaternion.Euler(new Vector3(0, -180, 0)));
        // Setting from after Begin makes the tween start from the rotation the drag left behind.
        rotaTween.from = rotation.eulerAngles;
    }

    /// <summary>
    /// With time left, starts GameMain's smallTime countdown and clears the free flag. With none
    /// left, shows text 1861 formatted with ucCounts and ucTotal and sets the flag. Update
    /// overwrites all of this on the next frame.
    /// </summary>
    public void LoadMysticalView(float time)
    {
        if (time > 0)
        {
            GameMain.Instance.smallTime.SetTime(time);
            isOpenSmallGiftBoxFree = false;
        }
        else
        {
            MysticalOpenCountLabel.text = string.Format(Single<CUIManager>.Instance.localText(1861), Single<CAccountData>.Instance.SmallGiftBox.ucCounts, Single<CAccountData>.Instance.SmallGiftBox.ucTotal);
            if (Single<CAccountData>.Instance.SmallGiftBox.ucCounts == 0)
            {
                m_labGoldFree.text = Language.Get("OPEN_ONCE");
            }
            isOpenSmallGiftBoxFree = true;
        }
    }

    /// <summary>
    /// Same pattern for the Gem box using biglTime. When ready it shows text 1862 and sets
    /// isOpenBigGiftBoxFree.
    /// </summary>
    public void LoadDevildomView(float time)
    {
        if (time > 0)
        {
            m_labRmbFree.text = Language.Get("OPEN_ONCE");
            GameMain.Instance.biglTime.SetTime(time);
            isOpenBigGiftBoxFree = false;
        }
        else
        {
            DevildomOpenCountLabel.text = Single<CUIManager>.Instance.localText(1862);
            isOpenBigGiftBoxFree = true;
        }
    }

    /// <summary>
    /// Same pattern for the Pet box using hunxiaTime and VipBoxOpenCountLabel.
    /// </summary>
    public void LoadVipView(float time)
    { 
        if (time > 0)
        {
            m_labVipFree.text = Language.Get("OPEN_ONCE");
            GameMain.Instance.hunxiaTime.SetTime(time);
            isOpenHunxiaBoxFree = false;
        }
        else
        {
            VipBoxOpenCountLabel.text = Single<CUIManager>.Instance.localText(1862);
            isOpenHunxiaBoxFree = true;
        }
    }

    /// <summary>
    /// A set free flag makes the request carry openCount 0, which skips the gold check in
    /// OpenStorehouseHandler.
    /// </summary>
    void OpenOnceMysticalEvent(GameObject obj)
    {
        if (isOpenSmallGiftBoxFree)
        {
            ShowBoxAni(m_objGoldBox);
            m_labGoldFree.text = Language.Get("OPEN_ONCE");
        }

        openCount = isOpenSmallGiftBoxFree ? 0 : 1;
        openType = OpenType.Goid;
        shopType = eShopType.eST_SmallBoxSingle;
        OpenStorehouseHandler(openCount);
    }

    /// <summary>
    /// Mystical open-ten always sends count 10 with the eST_SmallBoxTen shop type.
    /// </summary>
    void OpenTenMysticalEvent(GameObject obj)
    {
        openCount = 10;
        openType = OpenType.Goid;
        shopType = eShopType.eST_SmallBoxTen;
        OpenStorehouseHandler(openCount);
    }

    /// <summary>
    /// Returns from the count panel to the Mystical bar.
    /// </summary>
    void OnCloseMysticalEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        MysticalBar.SetActive(true);
        MysticalOpenCountBar.SetActive(false);
    }

    void ShowBoxAni(GameObject obj)
    {
    }

    /// <summary>
    /// Gem open-once is gated on ShopViewDic[1]. A missing entry or a lock of 0 or less returns
    /// silently, and a player below the lock gets message 1842 with the lock level; only after
    /// these checks is the request made.
    /// </summary>
    void OpenOnceDevildomEvent(GameObject obj)
    {
        if (!Single<GameConfig>.Instance.ShopViewDic.ContainsKey((byte)1))
        {
            return;
        }
        if (Single<GameConfig>.Instance.ShopViewDic[(byte)1].btLevellock <= 0)
        {
            return;
        }
        if (Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.ShopViewDic[(byte)1].btLevellock)
        {
            MGUtility.Message(string.Format(Language.Get(1842), Single<GameConfig>.Instance.ShopViewDic[(byte)1].btLevellock));
            return;
        }
        if (isOpenBigGiftBoxFree)
        {
            ShowBoxAni(m_objRmbBox);
            m_labRmbFree.text = Language.Get("OPEN_ONCE");
        }
            
        openCount = isOpenBigGiftBoxFree ? 0 : 1;
        openType = OpenType.Gem;
        shopType = eShopType.eST_BigBoxSingle;
        OpenStorehouseHandler(openCount);
    }

    /// <summary>
    /// Unlike the once handler, this reads ShopViewDic[1] directly, so a missing key 1 raises
    /// KeyNotFoundException here.
    /// </summary>
    void OpenTenDevildomEvent(GameObject obj)
    {
        if (Single<GameConfig>.Instance.ShopViewDic[(byte)1].btLevellock <= 0)
        {
            return;
        }
        if (Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.ShopViewDic[(byte)1].btLevellock)
        {
            MGUtility.Message(string.Format(Language.Get(1842), Single<GameConfig>.Instance.ShopViewDic[(byte)1].btLevellock));
            return;
        }

        openCount = 10;
        openType = OpenType.Gem;
        shopType = eShopType.eST_BigBoxTen;
        OpenStorehouseHandler(openCount);
    }

    void OnCloseDevildomEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        DevildomBar.SetActive(true);
        DevildomOpenCountBar.SetActive(false);
    }

    /// <summary>
    /// Checks and sends one open request, and clicks are dropped while isEffectFinish is false. For
    /// counts 1 and 10 it compares the cost with the player's coins: the Goid box pays in gold and
    /// shows the gold top-up window, and the other two pay in gems and open the top-up child view.
    /// If any item in the box's ShopViewDic lists has btType 29, the request is handed to
    /// TipsContractCard with GetBoxAward as the continuation; otherwise the packet is sent at once
    /// and the award view starts.
    /// </summary>
    void OpenStorehouseHandler(int openCount)
    {
        if (!isEffectFinish)
        {
            return;
        }

        m_isPopMassage = false;

        // Clears the account's pet list before each request.
        Single<CAccountData>.Instance.m_GetPetList.Clear();
        List<ushort> ids = null;
        ushort firstID = 0;

        // Count 0 (a free open) matches neither branch, so no balance check is made.
        if (openCount == 1)
        {
            if (openType == OpenType.Goid)
            {
                ids = new List<ushort>(smailGiftShopItem.shopDic.Keys);
                firstID = ids[0];
                // The single-open check uses the raw price. Example: price 100 with 80 gold
                // switches to the top-up state and returns without sending.
                if (smailGiftShopItem.shopDic[ids[0]].price > Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold])
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                    if (TopupWindow.Instance != null)
                    {
                        TopupWindow.Instance.show(eBuyCountType.eBCT_Gold,0);
                    }
                    return;
                }
            }
            else if (openType == OpenType.Pet)
            {
                ids = new List<ushort>(PetShopItem.shopDic.Keys);
                firstID = ids[0];
                if (PetShopItem.shopDic[ids[0]].price > Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem])
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                    if (TopupWindow.Instance != null)
                    {
                        TopupWindow.Instance.showChild();
                    }
                    return;
                }
            }
            else
            {
                ids = new List<ushort>(bigGiftShopItem.shopDic.Keys);
                firstID = ids[0];
                if (bigGiftShopItem.shopDic[ids[0]].price > Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem])
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                    if (TopupWindow.Instance != null)
                    {
                        TopupWindow.Instance.showChild();
                    }
                    return;
                }
            }
        }
        else
        {
            if (openCount == 10)
            {
                if (openType == OpenType.Goid)
                {
                    ids = new List<ushort>(smailTenGiftShopItem.shopDic.Keys);
                    firstID = ids[0];
                    // Example: price 100, TenSale 0.9 and count 10 cost 900; with 899 gold the
                    // top-up window opens, and with 900 or more the request continues.
                    if ((float)smailTenGiftShopItem.shopDic[ids[0]].price * smailTenGiftShopItem.TenSale * openCount > (float)Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold])
                    {
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                        if (TopupWindow.Instance != null)
                        {
                            TopupWindow.Instance.show(eBuyCountType.eBCT_Gold,0);
                        }
                        return;
                    }
                }
                else if (openType == OpenType.Pet)
                {
                    ids = new List<ushort>(PetTenShopItem.shopDic.Keys);
                    firstID = ids[0];
                    if ((float)PetTenShopItem.shopDic[ids[0]].price * PetTenShopItem.TenSale * openCount > (float)Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem])
                    {
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                        if (TopupWindow.Instance != null)
                        {
                            TopupWindow.Instance.showChild();
                        }
                        return;
                    }
                }
                else
                {
                    ids = new List<ushort>(bigTenGiftShopItem.shopDic.Keys);
                    firstID = ids[0];
                    // The product is cast to uint before the compare, which truncates it: 99.9
                    // becomes 99.
                    if ((uint)((float)bigTenGiftShopItem.shopDic[ids[0]].price * bigTenGiftShopItem.TenSale * openCount) > Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem])
                    {
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                        if (TopupWindow.Instance != null)
                        {
                            TopupWindow.Instance.showChild();
                        }
                        return;
                    }
                }
            }
        }
        LevelMusicManager.instance.PlayMusic(13, false, MusicTag.button);
        uint consumeID = 0;
        // The scan covers every level band of the box, not only the player's band, and stops at
        // the first item with btType 29.
        if (Single<GameConfig>.Instance.ShopViewDic.ContainsKey((byte)openType))
        {
            Dictionary<Vector2, ushort[]> dic = Single<GameConfig>.Instance.ShopViewDic[(byte)openType].itemDic;
            foreach (var kv in dic)
            {
                for (int l = 0; l < kv.Value.Length; l++)
                {
                    CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(kv.Value[l]);
                    if (itemInfo == null)
                    {
                        continue;
                    }
                    if (itemInfo.btType == 29)
                    {
                        // Saved so that GetBoxAward, called later, sends the same count.
                        this.openCount = openCount;
                        Single<GameConfig>.Instance.TipsContractCard(GetBoxAward);
                        return;
                    }
                }

            }
        }
        CMsgPacket packet = null;
        // Each open type sends its own message id, with the shop type written as the first field.
        switch (openType)
        {
            case OpenType.Goid:
                packet = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_SMALL_GIFTBOX);
                packet.PushU16((ushort)shopType);
                break;
            case OpenType.Gem:
                packet = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_BIG_GIFTBOX);
                packet.PushU16((ushort)shopType);
                break;
            case OpenType.Pet:
                packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_PET_SOULBOX);
                packet.PushU16((ushort)shopType);
                break;
        }

        if (packet == null)
        {
            Debug.LogError("msg is none");
        }

        // After the shop type, the fields follow in fixed order: u16 1, u8 0, u8 count and u8
        // consumeID, which is 0 here. A count of 10 fits in the byte.
        packet.PushU16(1);
        packet.PushU8(0);
        packet.PushU8((byte)openCount);
        packet.PushU8((byte)consumeID);
        packet.SendMsgToServer(false, 10f, null);

        // New requests are locked from here. isEffectFinish returns to true when the last award
        // slot appears, when a single award is shown, or on disable.
        isEffectFinish = false;
        ClearCacheItem();
        StorehouseViewObj.SetActive(false);
        StoreAwardSubView.SetActive(true);
        RewardEffectsObj.SetActive(true);
        RewardModelObj.SetActive(true);

        // Invoke finds the method by name, so ActiveRewardModel must keep this exact name or the
        // reward model stays visible.
        Invoke("ActiveRewardModel", 1f);
    }

    /// <summary>
    /// Continuation handed to TipsContractCard. It repeats OpenStorehouseHandler's send and view
    /// switch using openType, shopType and openCount as they stand when it runs.
    /// </summary>
    void GetBoxAward()
    {
        uint consumeID = 0;
        CMsgPacket packet = null;
        switch (openType)
        {
            case OpenType.Goid:
                packet = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_SMALL_GIFTBOX);
                packet.PushU16((ushort)shopType);
                break;
            case OpenType.Gem:
                packet = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_BIG_GIFTBOX);
                packet.PushU16((ushort)shopType);
                break;
            case OpenType.Pet:
                packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_PET_SOULBOX);
                packet.PushU16((ushort)shopType);
                break;
        }
        if (packet == null)
        {
            Debug.LogError("msg is none");
        }

        packet.PushU16(1);
        packet.PushU8(0);
        packet.PushU8((byte)openCount);
        packet.PushU8((byte)consumeID);
        packet.SendMsgToServer(false, 10f, null);

        isEffectFinish = false;
        ClearCacheItem();
        StorehouseViewObj.SetActive(false);
        StoreAwardSubView.SetActive(true);
        RewardEffectsObj.SetActive(true);
        RewardModelObj.SetActive(true);

        Invoke("ActiveRewardModel", 1f);
    }

    /// <summary>
    /// Reopens the box of the last request by mapping openType to its single shop type. It always
    /// passes count 1, even when a free open is available.
    /// </summary>
    void OnAwardOpenOnceButtonEvent(GameObject obj)
    {
        switch (openType)
        {
            case OpenType.Goid:
                shopType = eShopType.eST_SmallBoxSingle;
                break;
            case OpenType.Gem:
                shopType = eShopType.eST_BigBoxSingle;
                break;
            case OpenType.Pet:
                shopType = eShopType.eST_PetChips;
                Debug.Log("55555");
                break;
            default:
                break;
        }
        OpenStorehouseHandler(1);
    }

    /// <summary>
    /// Reopens the same box ten times over, mapping openType to its ten-open shop type.
    /// </summary>
    void OnAwardOpenTenButtonEvent(GameObject obj)
    {
        switch (openType)
        {
            case OpenType.Goid:
                shopType = eShopType.eST_SmallBoxTen;
                break;
            case OpenType.Gem:
                shopType = eShopType.eST_BigBoxTen;
                break;
            case OpenType.Pet:
                shopType = eShopType.eST_PetChipsTen;
                break;
            default:
                break;
        }
        OpenStorehouseHandler(10);
    }

    /// <summary>
    /// Runs every frame while the window is enabled and overwrites labels and free flags from the
    /// GameMain timers, so values written by showCount last at most one frame. The Mystical box is
    /// timed only when ucCounts is non-zero; at zero it is forced to not free.
    /// </summary>
    void Update()
    {
        if (Single<CAccountData>.Instance.SmallGiftBox.ucCounts != 0)
        {
            OpenSmallGiftBox();
        }
        else
        {
            MysticalOpenCountLabel.text = Single<CUIManager>.Instance.localText(1860);
            isOpenSmallGiftBoxFree = false;
            m_labGoldFree.text = Language.Get("OPEN_ONCE");
        }
        OpenBigGiftBox();
        OpenHunXiaGiftBox();
    }

    /// <summary>
    /// While RUN is true, the label is redrawn with FormatTime only on frames when the timer's
    /// Update returns true, and the box stays not free.
    /// </summary>
    void OpenSmallGiftBox()
    {
        if (GameMain.Instance.smallTime.RUN)
        {
            if (GameMain.Instance.smallTime.Update())
            {
                MysticalOpenCountLabel.text = Single<CUIManager>.Instance.localText(1864, (GameMain.Instance.smallTime.FormatTime()));
            }
            isOpenSmallGiftBoxFree = false;
            m_labGoldFree.text = Language.Get("OPEN_ONCE");
        }
        else
        {
            // Once the timer stops, the label and button text are refreshed and the free flag is
            // set on every frame.
            OnSmallGiftBoxTimeOut();
            isOpenSmallGiftBoxFree = true;
        }
    }

    /// <summary>
    /// Same pattern for the Gem box using biglTime.
    /// </summary>
    void OpenBigGiftBox()
    {
        if (GameMain.Instance.biglTime.RUN)
        {
            if (GameMain.Instance.biglTime.Update())
            {
                DevildomOpenCountLabel.text = Single<CUIManager>.Instance.localText(1864, (GameMain.Instance.biglTime.FormatTime()));
            }
            isOpenBigGiftBoxFree = false;
            m_labRmbFree.text = Language.Get("OPEN_ONCE");
        }
        else
        {
            OnBigGiftBoxTimeOut();
            isOpenBigGiftBoxFree = true;
        }
    }

    /// <summary>
    /// Same pattern for the Pet box using hunxiaTime.
    /// </summary>
    void OpenHunXiaGiftBox()
    {
        if (GameMain.Instance.hunxiaTime.RUN)
        {
            if (GameMain.Instance.hunxiaTime.Update())
            {
                VipBoxOpenCountLabel.text = Single<CUIManager>.Instance.localText(1864, (GameMain.Instance.hunxiaTime.FormatTime()));
            }
            isOpenHunxiaBoxFree = false;
            m_labVipFree.text = Language.Get("OPEN_ONCE");
        }
        else
        {
            // When the timer is idle, HunxiaBox.ucCounts picks the button text: 0 gives OPEN_ONCE,
            // any other value gives FREE_ONCE.
            m_labVipFree.text = Single<CAccountData>.Instance.HunxiaBox.ucCounts == 0 ? Language.Get("OPEN_ONCE") : Language.Get("FREE_ONCE");
            isOpenHunxiaBoxFree = true;
        }
    }

    /// <summary>
    /// Shows ucCounts of ucTotal through text 1861. The once button reads FREE_ONCE while the count
    /// is non-zero and OPEN_ONCE at zero.
    /// </summary>
    void OnSmallGiftBoxTimeOut()
    {
        MysticalOpenCountLabel.text = string.Format(Single<CUIManager>.Instance.localText(1861), Single<CAccountData>.Instance.SmallGiftBox.ucCounts, Single<CAccountData>.Instance.SmallGiftBox.ucTotal);

        if (Single<CAccountData>.Instance.SmallGiftBox.ucCounts == 0)
        {
            m_labGoldFree.text = Language.Get("OPEN_ONCE");
        }
        else
        {
            m_labGoldFree.text = Language.Get("FREE_ONCE");
        }
    }

    /// <summary>
    /// The Gem box always reads FREE_ONCE after its timer, with no count check.
    /// </summary>
    void OnBigGiftBoxTimeOut()
    {
        DevildomOpenCountLabel.text = Single<CUIManager>.Instance.localText(1862);
        m_labRmbFree.text = Language.Get("FREE_ONCE");
    }

    void Message(string title, string text)
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.Show(title, text, eMessageButtonType.eConfirmButton);
            MessageWindow.Instance.OnConfirmEvent = GameMain.Instance.OnMessageCancelEvent;
        }
    }

    /// <summary>
    /// Stores the reply and schedules the reveal: at 0.9 seconds ActiveAwardView builds the award
    /// list, and at 1.4 seconds the effects are hidden and the award view is forced on.
    /// </summary>
    public void InitAwarData(SMsgGiftBox msg)
    {
        data = msg;
        OnActiveRewardEffects();
    }

    /// <summary>
    /// Shuffles the awards, sets the repeat-button cost labels for the current openType and hides
    /// all quality frames, then shows the result. One award fills slot 0 at a fixed position and
    /// ends the reveal at once. More awards fill slots 0 to n-1; slot 0 appears now and slots 1 to
    /// 9 appear at 0.2, 0.3 … 1.0 seconds through OnDelayShowAward.
    /// </summary>
    public void OnOpenStorehouseAward(byte ucCounts, byte ucTotal, uint uiTime, List<SItemCountInfo> _list)
    {
        // Moves items from _list at positions picked by UnityEngine.Random.Range until it is
        // empty, so the caller's list is empty afterward.
        List<SItemCountInfo> list = new List<SItemCountInfo>(_list.Count);
        while (_list.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, _list.Count - 1);
            SItemCountInfo item = _list[index];
            _list.Remove(item);
            list.Add(item);
        }
        // Reset to 1 because slot 0 is revealed directly, not through OnDelayShowAward.
        tmpIndex = 1;
        List<ushort> ids = null;

        if (openType == OpenType.Goid)
        {
            AwardOpenOnceConsumeIconSprite.spriteName = "gold";
            AwardOpenTenConsumeIconSprite.spriteName = "gold";
            ids = new List<ushort>(smailGiftShopItem.shopDic.Keys);
            AwardOpenOnceConsumeLabel.text = smailGiftShopItem.shopDic[ids[0]].price.ToString();
            ids = new List<ushort>(smailTenGiftShopItem.shopDic.Keys);
            // Example: price 100 × TenSale 0.9 × 10 shows 900 on the ten button.
            AwardOpenTenConsumeLabel.text = (smailTenGiftShopItem.shopDic[ids[0]].price * smailTenGiftShopItem.TenSale * 10) + "";
            AwardOpenTen_Button.SetActive(true);
        }
        else if (openType == OpenType.Gem)
        {
            AwardOpenOnceConsumeIconSprite.spriteName = "gem";
            AwardOpenTenConsumeIconSprite.spriteName = "gem";
            ids = new List<ushort>(bigGiftShopItem.shopDic.Keys);
            AwardOpenOnceConsumeLabel.text = bigGiftShopItem.shopDic[ids[0]].price.ToString();
            ids = new List<ushort>(bigTenGiftShopItem.shopDic.Keys);
            AwardOpenTenConsumeLabel.text = (bigTenGiftShopItem.shopDic[ids[0]].price * bigTenGiftShopItem.TenSale * 10) + "";
            AwardOpenTen_Button.SetActive(true);
        }
        else if (openType == OpenType.Pet)
        {
            AwardOpenOnceConsumeIconSprite.spriteName = "gem";
            AwardOpenTenConsumeIconSprite.spriteName = "gem";
            ids = new List<ushort>(PetShopItem.shopDic.Keys);
            AwardOpenOnceConsumeLabel.text = PetShopItem.shopDic[ids[0]].price.ToString();
            ids = new List<ushort>(PetTenShopItem.shopDic.Keys);
            AwardOpenTenConsumeLabel.text = (PetTenShopItem.shopDic[ids[0]].price * PetTenShopItem.TenSale * 10) + "";
            AwardOpenTen_Button.SetActive(true);
        }

        ids = null;

        if (list == null)
        {
            return;
        }

        // All four quality arrays are indexed by the length of AwardQuality6Array, so they must be
        // the same length.
        for (int l = 0; l < AwardQuality6Array.Length; l++)
        {
            AwardQuality6Array[l].SetActive(false);
            AwardQuality5Array[l].SetActive(false);
            AwardQuality4Array[l].SetActive(false);
            AwardQuality3Array[l].SetActive(false);
        }

        // A single award is placed in slot 0 and finished at once: the popup shows now and new
        // requests are unlocked.
        if (list.Count == 1)
        {
            CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(list[0].usItemId);
            if (itemInfo == null)
            {
                UnityEngine.Debug.LogError(" StorehouseAward Error  Item id not find ID:" + list[0].usItemId);
                return;
            }

            AwardIconPrefabArray[0].gameObject.SetActive(true);
            AwardIconPrefabArray[0].InitICon(itemInfo, true, false, list[0].usCount);
            this.AwardIconPrefabArray[0].gameObject.transform.localPosition=new Vector3(425,-165,0);
            changeAwardBackground(0, itemInfo.btTmpQuality);
            Single<CAccountData>.Instance.PopUpAddItemMsg();
            m_isPopMassage = true;
            isEffectFinish = true;
        }
        else
        {
            // If any item id is unknown, the method logs and returns before revealing anything,
            // and isEffectFinish stays false until OnDisable resets it.
            for (int l = 0; l < list.Count; l++)
            {
                CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(list[l].usItemId);
                if (itemInfo == null)
                {
                    UnityEngine.Debug.LogError(" StorehouseAward Error  Item id not find ID:" + list[l].usItemId);
                    return;
                }
                AwardIconPrefabArray[l].InitICon(itemInfo, true, false, list[l].usCount);
                changeAwardBackground(l, itemInfo.btTmpQuality);
            }

            AwardIconPrefabArray[0].gameObject.SetActive(true);
            OnShowAwardEffects(0);

            // Invokes are scheduled for slots 1 to 9 whatever the list size. Each OnDelayShowAward
            // call advances tmpIndex, so exactly nine calls bring it to 10 and end the reveal;
            // slot 1 fires at 0.2 seconds and slot 9 at 1.0 seconds.
            for (int l = 1; l < AwardIconPrefabArray.Length; l++)
            {
                this.Invoke("OnDelayShowAward", 0.1f + 0.1f * l);
            }
        }

        list.Clear();
    }

    /// <summary>
    /// Restarts the slot's TweenScale from 0.3 times to full size over 0.3 seconds, linearly. The
    /// finish callback is found by name on this gameObject, so OnShowAwardEffectsFinished must keep
    /// its name; a slot without a TweenScale simply appears.
    /// </summary>
    void OnShowAwardEffects(int index)
    {
        TweenScale tween = AwardIconPrefabArray[index].GetComponent<TweenScale>();
        if (tween != null)
        {
            tween.enabled = true;
            tween.tweenFactor = 0.0f;
            tween.from = Vector3.one * 0.3f;
            tween.to = Vector3.one * 1.0f;
            tween.method = UITweener.Method.Linear;
            tween.duration = 0.3f;
            tween.eventReceiver = gameObject;
            tween.callWhenFinished = "OnShowAwardEffectsFinished";
        }
    }

    /// <summary>
    /// Disables and rewinds the tween, so the next reveal starts again from scale 0.3.
    /// </summary>
    void OnShowAwardEffectsFinished(TweenScale comp)
    {
        comp.enabled = false;
        comp.tweenFactor = 0.0f;
    }

    /// <summary>
    /// Each call reveals slot tmpIndex and advances it. The call that makes tmpIndex equal the
    /// array length shows the buttons at full scale, unlocks new requests and shows the added-items
    /// popup once.
    /// </summary>
    void OnDelayShowAward()
    {
        AwardIconPrefabArray[tmpIndex].gameObject.SetActive(true);
        OnShowAwardEffects(tmpIndex);
        ++tmpIndex;
        if (tmpIndex == AwardIconPrefabArray.Length)
        {
            StoreAwardClose_Button.transform.localScale = Vector3.one;
            AwardOpenOnce_Button.transform.localScale = Vector3.one;
            AwardOpenTen_Button.transform.localScale = Vector3.one;

            StorehouseViewObj.SetActive(false);
            StoreAwardSubView.SetActive(true);
            isEffectFinish = true;
            if (!m_isPopMassage)
            {
                Single<CAccountData>.Instance.PopUpAddItemMsg();
                m_isPopMassage = true;
            }
        }
    }

    /// <summary>
    /// Invoked one second after a request is sent, so the opening model plays only briefly.
    /// </summary>
    void ActiveRewardModel()
    {
        RewardModelObj.SetActive(false);
    }

    /// <summary>
    /// Both delays count from InitAwarData; the award list is built before the 1.4-second cleanup.
    /// </summary>
    void OnActiveRewardEffects()
    {
        Invoke("ActiveAwardView", 0.9f);
        Invoke("OnActiveStorehouseAwardView", 1.4f);
    }

    /// <summary>
    /// Switches to the award view and shows its three buttons right away, without a reveal.
    /// </summary>
    public void OnFirstBigBoxEffects()
    {
        StorehouseViewObj.SetActive(false);
        StoreAwardSubView.SetActive(true);
        StoreAwardClose_Button.transform.localScale = Vector3.one;
        AwardOpenOnce_Button.transform.localScale = Vector3.one;
        AwardOpenTen_Button.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Stored by InitAwarData and read 0.9 seconds later by ActiveAwardView.
    /// </summary>
    SMsgGiftBox data;

    /// <summary>
    /// Hands the stored reply's list to OnOpenStorehouseAward, which empties it.
    /// </summary>
    void ActiveAwardView()
    {
        OnOpenStorehouseAward(data.ucCounts, data.ucCounts, data.ucCounts, data.list);
    }

    /// <summary>
    /// Runs 1.4 seconds after InitAwarData. For a multi-award result, slot 1 appeared at 0.9 + 0.2
    /// = 1.1 seconds, so OnDelayShowAward shows the buttons later. Otherwise, as with a single
    /// award, slot 1 is inactive and the buttons and award view are forced on here. NoviceGuide is
    /// resumed in both cases.
    /// </summary>
    void OnActiveStorehouseAwardView()
    {
        RewardEffectsObj.SetActive(false);
        RewardModelObj.SetActive(false);

        if (!AwardIconPrefabArray[1].gameObject.activeInHierarchy)
        {
            StoreAwardClose_Button.transform.localScale = Vector3.one;
            AwardOpenOnce_Button.transform.localScale = Vector3.one;
            AwardOpenTen_Button.transform.localScale = Vector3.one;

            StorehouseViewObj.SetActive(false);
            StoreAwardSubView.SetActive(true);
        }

        Single<NoviceGuide>.Instance.Resume();
    }

    /// <summary>
    /// Hides all slots, returns slot 0 to its cached position and shrinks the three award buttons
    /// to zero scale, so they cannot be pressed until the reveal ends.
    /// </summary>
    void ClearCacheItem()
    {
        for (int l = 0; l < AwardIconPrefabArray.Length; l++)
        {
			if(l==0)
			{
				AwardIconPrefabArray[l].gameObject.transform.localPosition=cacheAwardIconPos;
			}
            AwardIconPrefabArray[l].gameObject.SetActive(false);
        }

        StoreAwardClose_Button.transform.localScale = Vector3.zero;
        AwardOpenOnce_Button.transform.localScale = Vector3.zero;
        AwardOpenTen_Button.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Returns to the main view, hides the Gold and Rmb click effects and sets the Devildom title
    /// again, since the event flag may have changed.
    /// </summary>
    void OnCloseStorehouseAwardButtonEvent(GameObject obj)
    {
        m_objRmbEffect.SetActive(false);
        m_objGoldEffect.SetActive(false);

        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        StorehouseViewObj.SetActive(true);
        StoreAwardSubView.SetActive(false);

        DevildomTitleSprite.spriteName = (!Single<CAccountData>.Instance.IsEventFinished(EventFlag.eEF_First_BigBox)) ?
                                                            "smbz_title2" : "sljz";
        DevildomTitleSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Hides the window, which triggers OnDisable and its cleanup. An active BookWindow is
    /// refreshed first.
    /// </summary>
    void OnCloseButtonEvent(GameObject obj)
    {
        m_objRmbEffect.SetActive(false);
        m_objGoldEffect.SetActive(false);

        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);

        if (null != BookWindow.Instance && BookWindow.Instance.gameObject.activeSelf)
        {
            BookWindow.Instance.strongView.SetInfo();
        }

        this.gameObject.SetActive(false);

        Single<CUIManager>.Instance.refreshBaseFormPetWindow();
    }

    /// <summary>
    /// Next slot that OnDelayShowAward reveals; OnOpenStorehouseAward resets it to 1 for each
    /// result.
    /// </summary>
    int tmpIndex = 1;

    /// <summary>
    /// Turns on the frame for quality 4, 5 or 6 at the given slot, and values of 3 or less get no
    /// frame. Example: quality 5 at index 2 turns on AwardQuality5Array[2].
    /// </summary>
    void changeAwardBackground(int index, byte val)
    {
        if (val > 2)
        {
            if (val == 6)
            {
                AwardQuality6Array[index].SetActive(true);
            }

            if (val == 5)
            {
                AwardQuality5Array[index].SetActive(true);
            }

            if (val == 4)
            {
                AwardQuality4Array[index].SetActive(true);
            }
        }
    }

    /// <summary>
    /// On destroy, detaches click handlers that were attached by UIEventListener.
    /// </summary>
    void ClearEvent()
    {
        UIEventListener.Get(MysticalBar).onClick = null;
        UIEventListener.Get(DevildomBar).onClick = null;

        UIEventListener.Get(MysticalOpenOnceButton).onClick = null;
        UIEventListener.Get(MysticalOpenTenButton).onClick = null;
        UIEventListener.Get(CloseMysticalView).onClick = null;

        UIEventListener.Get(DevildomOpenOnceButton).onClick = null;
        UIEventListener.Get(DevildomOpenTenButton).onClick = null;
        UIEventListener.Get(CloseDevildomView).onClick = null;

        UIEventListener.Get(StoreAwardClose_Button).onClick = null;
        UIEventListener.Get(AwardOpenOnce_Button).onClick = null;
        UIEventListener.Get(AwardOpenTen_Button).onClick = null;

        UIEventListener.Get(Close_Button).onClick = null;
    }

    /// <summary>
    /// Drops the award arrays and the static Instance, so the destroyed window can no longer be
    /// reached through StorehouseView.Instance.
    /// </summary>
    void ClearReference()
    {
        Array.Clear(AwardIconPrefabArray, 0, AwardIconPrefabArray.Length);
        Array.Clear(AwardQuality6Array, 0, AwardQuality6Array.Length);
        Array.Clear(AwardQuality5Array, 0, AwardQuality5Array.Length);
        Array.Clear(AwardQuality4Array, 0, AwardQuality4Array.Length);
        Array.Clear(AwardQuality3Array, 0, AwardQuality3Array.Length);

        AwardIconPrefabArray = null;
        AwardQuality6Array = null;
        AwardQuality5Array = null;
        AwardQuality4Array = null;
        AwardQuality3Array = null;

        Instance = null;
    }

    /// <summary>
    /// Runs ClearEvent and ClearReference, then destroys the preview icons cloned at runtime and
    /// empties the pool.
    /// </summary>
    void OnDestroy()
    {
        ClearEvent();
        ClearReference();
        foreach(AwardIcon icon in preItems)
        {
            DestroyImmediate(icon.gameObject);
        }
        preItems.Clear();
    }

    /// <summary>
    /// Places the tip above pos. The background height is 48 plus the description label's height,
    /// and the vertical offset is (height + 40) / 320 world units; for example, a label height of
    /// 72 gives a height of 120 and an offset of 0.5.
    /// </summary>
    public void ShowTip(bool show, string name, string des, Vector3 pos)
    {
        if(show)
        {
            lb_Des.text = des;
            lb_Name.text = name;

            sp_Tip.height = 48 + (int)lb_Des.height;
            go_Tip.transform.position = new Vector3(pos.x, pos.y + (sp_Tip.height + 40) / 320.0f, 0);
            go_Tip.SetActive(show);
        }
        else
        {
            go_Tip.SetActive(show);
        }
    }

    /// <summary>
    /// Extends the base refresh by recomputing the three boxes' labels and free flags.
    /// </summary>
    public override void RefreshCount()
    {
        base.RefreshCount();
        showCount();
    }
}
