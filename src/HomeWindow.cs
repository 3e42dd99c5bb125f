/*
 * Drives the main city screen. Awake fills the player header, wires the top-bar and header
 * buttons, builds the function-button roots from GameConfig icon data, maps each LockType to its
 * button and sends four requests to the server. Start then sets up the world-boss and online-gift
 * countdowns and may jump straight to a screen chosen by CUIManager.OpenHomeMenuID; OnEnable
 * recomputes every red point each time the window is shown again. Most click handlers play a
 * button sound and set CUIManager.Instance.UIState, while a few walk the main role to a configured
 * point instead. Update ticks both countdowns, and further helpers build NPC, pet and nickname
 * labels, animate newly unlocked buttons, keep the chat counters and play the combat-power effect.
 * The static Instance is set in Awake and cleared in OnDestroy, and many methods depend on it and
 * on the button fields that setDeleget fills in.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 游戏主界面
/// </summary>
public class HomeWindow : BaseWindow
{
	/// <summary>
	/// Start sets this to true. OnFashionShopButtonEvent, OnBagButtonEvent and OnBattleButtonEvent
	/// do nothing while it is false, and the fashion handler sets it back to false after one use.
	/// </summary>
	public bool isOpenBtn = false;				//按钮是否打开

    /// <summary>
    /// Assigned first thing in Awake and cleared in OnDestroy through ClearReference. Handlers such
    /// as OnAthleticsButtonEvent write through it, so it must be non-null while the window is
    /// alive.
    /// </summary>
    public static HomeWindow Instance { get; private set; }

	/// <summary>
	/// Raised by AddWorldChatCount and capped at 99; reset only by clearWorldChatCount with
	/// eCF_Player. The chat label shows this plus the guild count, with the sum also capped at 99.
	/// </summary>
	public ushort m_PlayerChatCount = 0;					//世界聊天红点计数
	/// <summary>
	/// Same rules as the player counter, but for guild messages; reset by clearWorldChatCount with
	/// eCF_Guild.
	/// </summary>
	public ushort m_GuildChatCount = 0;						//公会聊天红点计数

	/// <summary>
	/// Shows the combined unread chat count and is hidden whenever both counters are 0.
	/// </summary>
	public UILabel lblWorldChat;							//世界聊天聊天数
	public UILabel remainingTime;							//boss剩余时间

	/// <summary>
	/// 玩家个人信息
	/// </summary>
	public UISprite playerIcon;								//玩家头像
	public UILabel playerName;								//玩家名称
	public UILabel playerLevelLabel;						//玩家等级
	public UILabel playerAttackLabel;						//玩家攻击力
	public UILabel playerVipLevelLabel;						//玩家VIP等级
	public GameObject playerVipButton;						//点击Vip
	public UISlider playerExpSlider;						//玩家经验条
	public UILabel playerExpLabel;							//玩家经验值
	public GameObject playerInfoButton;						//点击玩家头像
	/// <summary>
	/// 跑马灯提示
	/// </summary>
	public GameBroadcast gameBroadcast;						//提示位置
	/// <summary>
	/// 功能按钮物体
	/// </summary>
	public GameObject homeShow;								//显示还未显示的功能按钮
	/// <summary>
	/// Parent under which initBtnEvent instantiates the buttons of newly unlocked functions before
	/// they fly to their target positions.
	/// </summary>
	public GameObject homeShowObj;							//显示还未显示的功能按钮在游戏里的位置

	[Header("功能解锁")]
	public GameObject ActionLockRoot;						//解锁功能根节点	
	/// <summary>
	/// Its sprite is swapped through IConManager in Awake, and its click only hides ActionLockRoot.
	/// </summary>
	public GameObject BtnActionLockExit;					//解锁功能根节点关闭按钮
	/// <summary>
	/// Start invokes this with null on the player's first login of the day and then returns early,
	/// skipping the rest of its work.
	/// </summary>
	public UIEventListener.VoidDelegate popupBtnEvent;

	[Header("首充礼包")]
	public GameObject firstGiftButton;						//首充按钮

	[Header("奖励活动")]
	public GameObject rewardAcvityButton;					//奖励活动

	[Header("竞技场")]
	public GameObject athleticsButton;						//竞技台

	[Header("好友")]
	public GameObject friendButton;							//好友

	[Header("任务")]
	public GameObject taskButton;							//任务

	[Header("宠物")]
	public GameObject petButton;							//宠物

	[Header("宝藏")]
	public GameObject storeButton;							//宝藏

	[Header("背包")]
	public GameObject bagButton;							//背包

	[Header("技能")]
	public GameObject skillButton;							//技能

	[Header("战役")]
	public GameObject battleButton;							//战役

	[Header("时装商城")]
	public GameObject fashionShopButton;					//时装商城

	[Header("金币商城")]
	public GameObject goldShopButton;						//金币商店

	[Header("钻石商城")]
	public GameObject gemShopButton;						//钻石商城

	[Header("限时抽奖")]
	public GameObject LimitLotteryBtn;						//限时抽奖

	[Header("试练")]
	public GameObject intensifyBarButton;					//试练

	[Header("boss塔")]
	public GameObject bossTowerButton;						//boss塔
    
	[Header("密境")]
	public GameObject secretAreaButton;						//密境
	/// <summary>
	/// OnRefreshMining moves this marker onto the secret-area button and shows it only while that
	/// button's red point is on.
	/// </summary>
	public GameObject m_objCanGet;

	[Header("灵界")]
	public GameObject fairylandButton;						//灵界

	[Header("黑暗门")]
	public GameObject DarkDoorButton;						//黑暗门

	[Header("末日决战")]
	public GameObject LastDayButton;						//末日决战
	/// <summary>
	/// showIntensify places this panel one depth step above ActionLockRoot, so it draws over the
	/// lock menu.
	/// </summary>
	public UIPanel m_panChangell;

	[Header("排行")]
	public GameObject RankingButton;						//排行

	[Header("堕落巢穴")]
	public GameObject FallenNestButton;						//堕落巢穴

	[Header("黄金国度")]
	public GameObject GoldLandButton;						//黄金国度

	[Header("邮件")]
	public GameObject mailButton;							//邮件

	[Header("宠物")]
	public GameObject petRoot;								//宠物根节点

	[Header("公会")]
	public GameObject guildButton;							//公会

	[Header("符文")]
	public GameObject RuneGrooveButton;						//符文

	[Header("远征")]
	public GameObject ExpeditionButton;						//远征

	[Header("魔女宝典")]
	public GameObject BookButton;							//魔女宝典

	[Header("神器")]
	public GameObject ArtifactButton;						//神器

	[Header("神域")]
	public GameObject GodLocalityButton;					//神域


	[Header("经验关")]
	public GameObject PitfallButton;						//经验关


	[Header("风暴之眼")]
	public GameObject MagicEctypeButton;					//风暴之眼


	[Header("生命之井")]
	public GameObject LifeButton;							//生命之井

	[Header("金币关卡")]
	public GameObject GoldInfoButton;						//金币关卡

	[Header("恶魔降临")]
	public GameObject DemonButton;							//恶魔降临
	[Header("限时活动")]
	public GameObject LimitActiveBtn;						//限时活动
	/// <summary>
	/// Created in Awake so that UpdateDemon and SetDemonLevel can always call SetTime on it.
	/// SetDemonLevel loads it with the seconds until the next world-boss phase change.
	/// </summary>
	CCalculagraph m_DemonCountDown = null;                  //恶魔倒计时
	/// <summary>
	/// Receives the formatted demon countdown on each tick reported by UpdateDemon.
	/// </summary>
	public UILabel DemonTimesLabel;
	bool isOverDemon = false;                               //结束倒计时发次协议  
	/// <summary>
	/// Pet panel fields, filled by InitPet from the last pet slot that passes its checks.
	/// </summary>
	public UISprite petIcon;
	public UILabel petName;
	public UILabel petFightingNum;
	/// <summary>
	/// One label shared by every pet name made in OnInitPetLabel; InitPet destroys it when it is
	/// set.
	/// </summary>
	UILabel cloneItem;
	/// <summary>
	/// Reset by OnRefreshTrialRedPoint, then increased by OnRefreshMining and
	/// OnRefreshBossTowerRedPoint. Any non-zero value lights the trial button.
	/// </summary>
	int m_iRedPoint = 0;									//红点计数

	[Header("法阵")]
	public GameObject MagicArrayButton;						//法阵
	[Header("装备")]
	public GameObject EquipButton;							//装备按钮
	[Header("契约")]
	public GameObject ContractButton;						//契约


	//新增的领取体力按钮
	[Header("营养加餐")]
	public GameObject NutritionBtn;

	/// <summary>
	/// Filled by setDeleget from "icon_xm". Unlike the wing and sky city buttons, it has no
	/// LockType entry in AddLockBtn.
	/// </summary>
	public GameObject BloodButton;							//嗜血按钮
	public GameObject WingButton;							//翅膀按钮
	public GameObject SkyCityButton;						//空岛之城

	/// <summary>
	/// 聊天
	/// </summary>
	public GameObject chatButton;						// 聊天按钮

	/// <summary>
	/// NPCName name
	/// </summary>
	public GameObject NPCNamesView;							// 名字父节点

	/// <summary>
	/// Dragging on this object turns the city camera through OnDragCameraView.
	/// </summary>
	public GameObject CamereaDragViewObj;					// 拖拽ui		
	
	/// <summary>
	/// 左摇杆
	/// </summary>
	public GameObject JoyButtonLeft;

	/// <summary>
	/// Hidden again every time the window is enabled.
	/// </summary>
	public UILabel WayFinding;								//寻路提示

	/// <summary>
	/// npc 名字预设
	/// </summary>
	public UILabel NameLblPrefab;

	/// <summary>
	/// npc name color
	/// </summary>
	public Color npcNameColor;								// NPC 名称颜色

	/// <summary>
	/// 点击界面的时候显示大的区域
	/// </summary>
	[Header("遮罩")]
	public UIPanel maskPanel;								// 点击界面的时候显示大的区域

	/*玩家个人信息—end*/

	/// <summary>
	/// 游戏主界面上面的金钱
	/// </summary>
	public GameObject gameAni;									//第一次游戏的时候的提示动画


	[Header("顶部状态栏")]
	public UILabel goldLabel;									//游戏金币
	public UILabel gemLabel;									//游戏钻石
	public UILabel strengthLabel;								//游戏体力
	public UILabel accumulateLabel;								//累计充值
	public UILabel limitLotteryGemLabel;						//限时抽奖钻石数

	/// <summary>
	/// Wired in Awake to the shared pay flow and unwired in ClearEvent, together with the other
	/// top-bar buttons.
	/// </summary>
	public GameObject AddGemButton;								//增加游戏钻石按钮
	public GameObject AddstrengthButton;						//增加游戏体力按钮
	public GameObject AddgoldButton;							//增加游戏金币按钮
	/// <summary>
	/// Shows a coin tip for the currency that matches the open store's shop type; it does nothing
	/// when StoreWindow is absent.
	/// </summary>
	public GameObject m_btnCoinTip;								//浮空提示按钮
	public GameObject AddGemInLimitLotteryBtn;					//限时抽奖增加游戏钻石按钮


	[Header("缓存的昵称组件")]
	public UISprite tempSprite;									// 昵称

	[Header("战斗力提升特效")]
	public GameObject fightingEffectPanel;						//进度条特效面板
	public UILabel fightingLabel;								//玩家战力
	/// <summary>
	/// Cached hero config row for the player's role, refreshed by LoadMainPlayerInfo and
	/// LoadPlayerInfo.
	/// </summary>
	private CHeroInfo HeroInfo;
	/// <summary>
	/// HomeButton prefab loaded in Awake and released in OnDestroy.
	/// </summary>
	GameObject btnItemPre;

	public GameObject ShiLianBtnPos;

	bool isHaveVipGift = false;

	/// <summary>
	/// Overwritten in Awake with the UITexture under NameLblPrefab, the texture that shows the
	/// player's title.
	/// </summary>
	public UITexture sptName;									//名字精灵
	/// <summary>
	/// Records which configured move target the last button sent the main role to: ArenaStart,
	/// FightStart or ChallengeStart.
	/// </summary>
	public eClickBtnMove _eClickBtnMove;

	/// <summary>
	/// Top, bottom and background pieces of the casting bar frame. Both build paths position and
	/// size them from the icon group whose btId is 4.
	/// </summary>
	private GameObject m_IntensifyTop = null;
	private GameObject m_IntensifyBottom = null;
	private UISprite m_IntensifyBG = null;

	float demonTime = 0;

	/// <summary>
	/// Maps each LockType to the home button it reveals. AddLockBtn fills it, and both build paths
	/// read it to show or hide buttons according to UnlockManager.CheckLock.
	/// </summary>
	private Dictionary<LockType, GameObject> m_dicLockAllBtn = new Dictionary<LockType, GameObject>();
	/// <summary>
	/// One entry per icon group in GameConfig.m_IconInfoDic, holding the BtnRootItem component and
	/// its instantiated GameObject. ResetRootBtn destroys and rebuilds all of them.
	/// </summary>
	private Dictionary<BtnRootItem, GameObject> m_BtnRootList = new Dictionary<BtnRootItem, GameObject>();
	/// <summary>
	/// Buttons queued for the unlock fly-in animation. They are revealed one at a time in list
	/// order, using moveIndex.
	/// </summary>
	public List<BtnItem> m_BtnItemDic = new List<BtnItem>();

	byte trialIndex = 1, activityIndex = 1, shopIndex = 1, topIndex = 1;
	/// <summary>
	/// Index of the next unlock button to animate. MoveFinish treats moveIndex equal to the queue
	/// length as the end of the sequence.
	/// </summary>
	int moveIndex = 0;                                                      //施法UI引导的计次
	/// <summary>
	/// Stays true until SetOnlineGiftTime finds an unclaimed online gift; while it is true, Update
	/// hides the online-gift button.
	/// </summary>
	bool m_GetAll = true;
	bool m_Demon = true;
	/// <summary>
	/// Set by initBtnEvent when no functions were newly unlocked, so that Start runs the
	/// novice-guide check once and then clears it.
	/// </summary>
	bool isStartGuide;
	/// <summary>
	/// City master model, cloned once by LoadModel and kept for later calls.
	/// </summary>
	GameObject _cityMast;
	byte leftIndex;                                                         //未开启图标引导下标
	bool isRead = false;
    // 公会协程
    IEnumerator m_coroutine;
    /// <summary>
    /// Hide-timer coroutine for the combat-power effect; StopFightShow stops it along with
    /// m_coroutine.
    /// </summary>
    IEnumerator m_hideCoroutine;
	[Header("在线礼包")]
	CCalculagraph m_OnlineGiftCountDown = null;                             //在线礼包倒计时

	/// <summary>
	/// 初始化界面元素
	/// </summary>
	private void Awake()
	{
		// Instance is assigned before anything else because later steps, initBtnEvent among them,
		// read HomeWindow.Instance.
		Instance = this;
		base.Awake(false);
		btnItemPre = Resources.Load("HomeButton") as GameObject;

		// Replaces any Inspector value of sptName with the texture found under the name-label
		// prefab.
		sptName = NameLblPrefab.GetComponentInChildren<UITexture>();

		// These paths are relative to this window. Both build paths later size these pieces, so
		// they must be found before initBtnEvent runs.
		m_IntensifyTop = MGUtility.GetObj(this.gameObject, "ButtonInfo/UIStretch/Backdrop/TopTitleBar/Top");
		m_IntensifyBG = MGUtility.GetCompt<UISprite>(this.gameObject, "ButtonInfo/UIStretch/Backdrop/TopTitleBar/BG");
		m_IntensifyBottom = MGUtility.GetObj(this.gameObject, "ButtonInfo/UIStretch/Backdrop/TopTitleBar/Bottom");
		m_DemonCountDown = new CCalculagraph(true);
		// Resets GameMain's clock, then seeds its store-house data and its lottery, tomorrow-gift,
		// god-tree, title and card timers each time the home screen is built.
		GameMain.Instance.ClearTime();
		GameMain.Instance.StoreHouseInit();
		GameMain.Instance.SetTimedLotteryFreeTime();
		GameMain.Instance.SetTomorrowGiftTime();
		GameMain.Instance.SetGodTreeTime();
		GameMain.Instance.SetTitleTime();
		GameMain.Instance.SetCardTime();

		// Clears the first-login flag, so later entries to the home screen are not treated as the
		// first login.
		if (CUIManager.Instance.m_isFirstLogin)
		{
			CUIManager.Instance.m_isFirstLogin = false;
		}

		// Destroys the lose-screen and role-creation popups if those windows still exist.
		if (LoseWindow.Instance != null)
		{
			CUIManager.Instance.DesortyPopupUI(eUIState.eUI_TaskLose);
		}

		if (RoleSelectWindow.Instance != null)
		{
			CUIManager.Instance.DesortyPopupUI(eUIState.eUI_CreateRole);
		}

		//停止播放音效
		stopBackgroundSound();

		// The header is filled before gameAni is toggled; the hint animation shows only up to
		// level 20.
		LoadMainPlayerInfo();
		gameAni.gameObject.SetActive(CAccountData.Instance.m_ucLevel <= 20);

        // Header handlers are attached here and detached in ClearEvent, which also nulls these
        // fields.
        UIEventListener.Get(playerInfoButton).onClick = OnPlayerInfoEvent;

		// The VIP button appears only once the VIP lock is open.
		playerVipButton.SetActive(UnlockManager.CheckLock(LockType.VIP));
		UIEventListener.Get(playerVipButton).onClick = OnPlayerVipButtonEvent;

		UIEventListener.Get(chatButton).onClick = OnChatButtonEvent;

		UIEventListener.Get(CamereaDragViewObj).onDrag = OnDragCameraView;

		// ChangeSpt receives these fields by ref and may replace the objects they point to.
		IConManager.Instance.ChangeSpt("return", ref BtnActionLockExit);
		IConManager.Instance.ChangeSpt("Button_klq", ref m_objCanGet);

		UIEventListener.Get(BtnActionLockExit).onClick = (go) =>
		{
			LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
			ActionLockRoot.gameObject.SetActive(false);
		};

		UIEventListener.Get(AddGemButton).onClick = (GameObject go) =>
		{
			openPayEvent();
		};
		// The gem "+" shown during the limited lottery runs the same pay flow as the main gem
		// button.
		UIEventListener.Get(AddGemInLimitLotteryBtn).onClick = (GameObject go) =>
		{
			openPayEvent();
		};
		// Sets the top-up state, then asks TopupWindow to show the gold purchase if that window
		// now exists.
		UIEventListener.Get(AddgoldButton).onClick = (GameObject go) =>
		{
			LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
			CUIManager.Instance.UIState = eUIState.eUI_Topup;
			if (TopupWindow.Instance != null)
				TopupWindow.Instance.show(eBuyCountType.eBCT_Gold);
		};
		UIEventListener.Get(m_btnCoinTip).onClick = (GameObject go) =>
		{
			LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
			if (null == StoreWindow.Instance)
			{
				return;
			}

			// GetCoinTip fills header and content for the coin type that matches the current shop.
			// The tip is placed at the button's position and at its parent panel's depth.
			string header, content;
			MGUtility.GetCoinTip(MGUtility.ChangeShopTypeToCoinType(StoreWindow.Instance.shopType), out header, out content);
			GameMain.Instance.ShowTip(header, content, go.transform.position, go.GetComponentInParent<UIPanel>().depth, false);
		};

		UIEventListener.Get(AddstrengthButton).onClick = (GameObject go) =>
		{
			LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
			CUIManager.Instance.UIState = eUIState.eUI_Energy;
		};

		// The demon button is also hidden in Start until SetDemonLevel decides whether to show it.
		UIEventListener.Get(DemonButton).onClick = new UIEventListener.VoidDelegate(OnDemonButtonEvent);

		UIEventListener.Get(RuneGrooveButton).onClick = OnRuneGrooveButtonEvent;

		// Opens the reward activity state and, if RewardActivityWindow exists, selects its
		// eRAT_Physical entry.
		UIEventListener.Get(NutritionBtn).onClick = (go) =>
		{
			LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
			CUIManager.Instance.UIState = eUIState.eUI_RewardActivity;
			if (RewardActivityWindow.Instance != null)
				RewardActivityWindow.Instance.OnSelectItem(eRewardActivityType.eRAT_Physical);
		};
		// 初始化时隐藏按钮
		homeShow.gameObject.SetActive(false);
		// The order matters here. JudgeHaveVipGift lights the VIP red point, InitPet fills the pet
		// panel, and initBtnEvent builds the function buttons and may start the unlock animation.
		JudgeHaveVipGift();
		InitPet();
		initBtnEvent();

		// These four requests (email, ENTER_FAM, VIP-level event and friend list) are sent on
		// every Awake.
		CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMD_REQ_EMAIL);
		msg.SendMsgToServer();

		CMsgPacket msg1 = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ENTER_FAM);
		msg1.SendMsgToServer();

		CMsgPacket msg2 = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_VIPLEVEL_EVENT);
		msg2.SendMsgToServer();

		CMsgPacket msg3 = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FRIENDLIST);
		msg3.SendMsgToServer();

		SMsmC2SWellfareInfo info = new SMsmC2SWellfareInfo();

		// Marks the city as the player's own when a city exists and its arena holder is this
		// character.
		if (CityDataManage.Instance.IsHaveCity && CityDataManage.Instance.CityArena.uiPlayerID == CAccountData.Instance.m_uiCharID)
		{
			CityDataManage.Instance.IsCity = true;
		}
	}

	/// <summary>
	/// Public entry for showing the lock menu; the panel layering is done in showIntensify.
	/// </summary>
	public void OpenActionLockRoot()
	{
		showIntensify();
	}

	/// <summary>
	/// Returns true, and lights the VIP button's red point, when any VIP bonus not yet claimed
	/// needs a VIP level at or below the player's. Example: at VIP 3 with bonuses for levels 2 and
	/// 5, an unclaimed level-2 bonus gives true; if it is claimed, the result is false.
	/// </summary>
	public bool JudgeHaveVipGift()
	{
		isHaveVipGift = false;
		foreach (var kv in RewardActivityAll.Instance.vipBonusDic)
		{
			if (CAccountData.Instance.GetBonusState(eRewardActivityType.eRAT_VIP, kv.Key))
			{
				continue;
			}
			if (CAccountData.Instance.m_ucVIPLevel >= kv.Value.ucNeedLevel)
			{
				isHaveVipGift = true;
				break;
			}

		}

		ShowRedPoint(isHaveVipGift, playerVipButton);
		return isHaveVipGift;
	}

	/// <summary>
	/// 添加隐藏按钮的GameObject
	/// </summary>
	private void AddLockBtn()
	{
		// Indexer assignment overwrites existing keys, so calling this from both build paths does
		// not throw. Buttons never assigned by setDeleget stay null and are skipped by the
		// callers.
		m_dicLockAllBtn[LockType.Abyss] = bossTowerButton;//boss塔（深渊）
		m_dicLockAllBtn[LockType.Arena] = athleticsButton;
		m_dicLockAllBtn[LockType.Bag] = bagButton;
		m_dicLockAllBtn[LockType.Battle] = battleButton;
		m_dicLockAllBtn[LockType.BlackDoor] = DarkDoorButton;
		m_dicLockAllBtn[LockType.Chanllge] = intensifyBarButton;

		m_dicLockAllBtn[LockType.DearShop] = gemShopButton;//钻石商城
		m_dicLockAllBtn[LockType.Explore] = fairylandButton;
		m_dicLockAllBtn[LockType.FindTreasure] = secretAreaButton;
		m_dicLockAllBtn[LockType.FirstGift] = firstGiftButton;//首充
		m_dicLockAllBtn[LockType.Friend] = friendButton;//好友
		m_dicLockAllBtn[LockType.Goodthing] = storeButton;//宝藏
		m_dicLockAllBtn[LockType.Mail] = mailButton;//邮件
		m_dicLockAllBtn[LockType.Nest] = FallenNestButton;//Boss巢穴
		m_dicLockAllBtn[LockType.NormalShop] = goldShopButton;//金币商城
		m_dicLockAllBtn[LockType.OpenSeverGift] = rewardAcvityButton;//开服狂欢
		m_dicLockAllBtn[LockType.Pet] = petButton;//宠物
		m_dicLockAllBtn[LockType.LimitLottery] = LimitLotteryBtn;//限时抽奖
		m_dicLockAllBtn[LockType.Skill] = skillButton;//技能
		m_dicLockAllBtn[LockType.Task] = taskButton;//任务
		m_dicLockAllBtn[LockType.Ranking] = RankingButton;
		m_dicLockAllBtn[LockType.LastDayBattle] = LastDayButton;//末日决战
		m_dicLockAllBtn[LockType.Guild] = guildButton;//公会
		m_dicLockAllBtn[LockType.expedition] = ExpeditionButton;//远征
		m_dicLockAllBtn[LockType.Book] = BookButton;
		m_dicLockAllBtn[LockType.Artifact] = ArtifactButton;//神器
		m_dicLockAllBtn[LockType.GodLocality] = GodLocalityButton;//神域
		m_dicLockAllBtn[LockType.Capacity] = LifeButton;
		m_dicLockAllBtn[LockType.GoldLand] = GoldInfoButton;//黄金关卡

		m_dicLockAllBtn[LockType.MagicArray] = MagicArrayButton;//法阵
		m_dicLockAllBtn[LockType.LimitActive] = LimitActiveBtn;//限时活动
		m_dicLockAllBtn[LockType.Wing] = WingButton;//翅膀
		m_dicLockAllBtn[LockType.skyCity] = SkyCityButton;//空岛之城
		m_dicLockAllBtn[LockType.Forge] = EquipButton;
		m_dicLockAllBtn[LockType.Contract] = ContractButton;
	}

	/// <summary>
	/// Rewires the pet icon click to the pet state, hides the pet panel, and then fills it from the
	/// current pet slots.
	/// </summary>
	public void InitPet()
	{

		// Drops the shared pet-name label before the panel is refilled.
		if (cloneItem != null)
		{
			Destroy(cloneItem);
		}

		UIEventListener.Get(petIcon.gameObject).onClick = (GameObject obj) =>
		{
			LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
			CUIManager.Instance.UIState = eUIState.eUI_Pet;
		};

		petRoot.SetActive(false);

		// Pet slots run through this loop. When not in the arena, the root is shown and the name
		// and icon are taken from the last non-zero slot.
		for (int i = 0; i < CAccountData.Instance.currentPetID.Count; i++)
		{
			// A currentPetID entry of 0 is an empty slot. In the arena the panel stays hidden
			// whatever the slots hold.
			if (CAccountData.Instance.currentPetID[i] != 0 && !CSceneManager.Instance.IsArena())
			{
				// The pet record is looked up in m_PetDataDic by the slot's ID.
				CPetData newPetItem = CAccountData.Instance.m_PetDataDic[CAccountData.Instance.currentPetID[i]];

				// A missing pet record or config row logs an error and stops the loop, leaving the
				// panel as it was set up to that point.
				if (newPetItem == null)
				{
					Debug.LogError("PetData is null:" + CAccountData.Instance.currentPetID[i]);
					return;
				}

				petFightingNum.text = CPetsManager.Instance.GetPetCambatValue(CAccountData.Instance.currentPetID[i], newPetItem.btLevel).ToString();

				CItem data = GameConfig.Instance.GetItemInfo(CAccountData.Instance.currentPetID[i]);

				CPetInfo info = GameConfig.Instance.GetPetInfo(CAccountData.Instance.currentPetID[i]);

				if (data == null || info == null)
				{
					Debug.LogError("  load PetInfo Data Error  Pet Item Data not find Id: " + CAccountData.Instance.currentPetID[i]);
					return;
				}

				// Name and icon are taken from the pet config and the item config. The icon uses
				// the item atlas with the item's PictureName, and the panel is shown only after
				// both lookups succeed.
				petName.text = info.strPetName;

				petIcon.atlas = IConManager.Instance.ItemAtlas;
				petIcon.spriteName = data.PictureName;
				petRoot.SetActive(true);

			}
		}
	}

	/// <summary>
	/// Shared by both gem "+" buttons and by the recharge form of the first-gift button. PayWindow
	/// is told to load its view only if it exists after the state change.
	/// </summary>
	void openPayEvent()
	{
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		if (Instance != null)
		{
			CUIManager.Instance.UIState = eUIState.eUI_Pay;
			if (PayWindow.Instance != null)
				PayWindow.Instance.LoadPayView();
		}
	}

	/// <summary>
	/// 初始化隐藏功能按钮
	/// </summary>
	public void ResetRootBtn()
	{
		// Tears down every existing root. Each child BtnItem is marked closed and destroyed
		// immediately, so the rebuild below starts with no stale buttons.
		foreach (KeyValuePair<BtnRootItem, GameObject> item in m_BtnRootList)
		{
			foreach (KeyValuePair<ushort, BtnItem> item1 in item.Key.m_BtnItemDic)
			{
				item1.Value.m_levelInfo.isOpen = false;
				DestroyImmediate(item1.Value.gameObject);
			}
			item.Key.m_BtnItemDic.Clear();
			DestroyImmediate(item.Value.gameObject);
		}
		m_BtnRootList.Clear();

		// Rebuilds one root per icon group the same way initBtnEvent does, including the sizing of
		// the casting bar frame.
		GameObject obj = Resources.Load("BtnRootItem") as GameObject;
		foreach (KeyValuePair<byte, CIconInfo> item in GameConfig.Instance.m_IconInfoDic)
		{
			GameObject go = Instantiate(obj) as GameObject;
			GameObject parent = transform.Find(item.Value.strParent).gameObject;
			MGUtility.Attach(parent, go);

			BtnRootItem item1 = go.GetComponent<BtnRootItem>();
			item1.awake(item.Value);
			m_BtnRootList.Add(item1, go);
			if (item.Value.btId == 4)
			{
				int id = item.Value.Pos.Length;
				if (id > 1)
				{
					// Frame height is the gap between the first two positions, times the position
					// count, plus 20. Example: y values of 100 and 20 with 3 positions give
					// 80*3+20 = 260, so Top moves to 130+75 = 205, Bottom to -130+75 = -55, and
					// the background becomes 260 high.
					int val = (int)(item.Value.Pos[0].y - item.Value.Pos[1].y) * id + 20;
					m_IntensifyTop.transform.localPosition = new Vector3(0, val / 2f + 75f, 0);
					m_IntensifyBottom.transform.localPosition = new Vector3(0, -val / 2f + 75f);
					m_IntensifyBG.height = val;
				}
			}
		}

		// 行动条有提示，在方法里判断
		ActionLevel();
		// Each mapped button is shown or hidden from UnlockManager.CheckLock for its LockType;
		// buttons that were never assigned are skipped.
		AddLockBtn();
		foreach (KeyValuePair<LockType, GameObject> item in m_dicLockAllBtn)
		{
			if (item.Value == null)
			{
				continue;
			}
			item.Value.GetComponent<BtnItem>().ShowBtn(UnlockManager.CheckLock(item.Key));
		}

		Transform[] tList = ShiLianBtnPos.GetComponentsInChildren<Transform>(true);

		Debug.Log("m_BtnRootList = " + m_BtnRootList.Count);
		foreach (KeyValuePair<BtnRootItem, GameObject> item in m_BtnRootList)
		{
			// Lets each root lay out its children again after the visibility changes.
			item.Key.RePosition();
		}

		// Unlike initBtnEvent, no fly-in animation is played here: pending unlocks are discarded
		// and the guide is restarted.
		moveIndex = 0;
		m_BtnItemDic.Clear();
		CUIManager.Instance.UnLock.Clear();
		homeShow.gameObject.SetActive(false);
		GuideManager.Instance.StartGuide();
	}

	/// <summary>
	/// 初始化显示功能按钮
	/// </summary>
	private void initBtnEvent()
	{
		// Builds the button roots and sets each button's visibility from its unlock state. Unless
		// the opening story is running, it then animates the buttons of newly unlocked functions
		// from homeShowObj to their targets.
		GameObject parObj = Resources.Load("BtnRootItem") as GameObject;

		foreach (KeyValuePair<byte, CIconInfo> svgItem in GameConfig.Instance.m_IconInfoDic)
		{
			GameObject go = Instantiate(parObj) as GameObject;
			GameObject parent = transform.Find(svgItem.Value.strParent).gameObject;
			MGUtility.Attach(parent, go);

			// Each icon group gets its own BtnRootItem, attached under the child path named by
			// strParent and initialised from that group's CIconInfo.
			BtnRootItem item = go.GetComponent<BtnRootItem>();
			item.awake(svgItem.Value);
			m_BtnRootList.Add(item, go);

			//如果是施法UI就特殊处理绘制背景
			if (svgItem.Value.btId == 4)
			{
				int lenght = svgItem.Value.Pos.Length;
				if (lenght > 1)
				{
					int val = (int)(svgItem.Value.Pos[0].y - svgItem.Value.Pos[1].y) * lenght + 20;
					m_IntensifyTop.transform.localPosition = new Vector3(0, val / 2f + 75f, 0);
					m_IntensifyBottom.transform.localPosition = new Vector3(0, -val / 2f + 75f);
					m_IntensifyBG.height = val;
				}
			}
		}

		// 行动条有提示，在方法里判断
		ActionLevel();
		AddLockBtn();
		foreach (KeyValuePair<LockType, GameObject> item in m_dicLockAllBtn)
		{
			if (item.Value == null)
			{
				continue;
			}
			item.Value.GetComponent<BtnItem>().ShowBtn(UnlockManager.CheckLock(item.Key));
		}

		Transform[] tList = ShiLianBtnPos.GetComponentsInChildren<Transform>(true);

		foreach (KeyValuePair<BtnRootItem, GameObject> item in m_BtnRootList)
		{
			item.Key.RePosition();
		}

		// During the first story the home window is hidden and GameMain's animation is shown, and
		// the unlock animation is skipped.
		if (GameGlobal.IsFirstStory)
		{
			Instance.gameObject.SetActive(false);
			GameMain.Instance.ShowAnim(true);

			// 第一次打开游戏的功能解锁隐藏
			return;
		}
		// Nothing was unlocked, so Start runs the novice-guide check instead.
		if (CUIManager.Instance.UnLock.Count == 0)
		{
			isStartGuide = true;
			return;
		}

		homeShow.gameObject.SetActive(true);
		foreach (KeyValuePair<string, CLevelLock> item in CUIManager.Instance.UnLock)
		{
			// Entries with group 255 have no fly-in button and are skipped.
			if (item.Value.btGroup == 255)
			{
				continue;
			}

			string name = string.Empty;
			// Finds the icon group whose IconDic holds this lock's UI state and takes the prefab
			// name at index btGroup. A group index past the end of the prefab array logs an error
			// and aborts the whole method.
			foreach (KeyValuePair<byte, CIconInfo> svgItem in GameConfig.Instance.m_IconInfoDic)
			{
				if (svgItem.Value.IconDic.ContainsKey((ushort)item.Value.ucUIState))
				{
					if (svgItem.Value.strPrefabArr.Length <= item.Value.btGroup)
					{
						Debug.LogError("length error");
						return;
					}
					name = svgItem.Value.strPrefabArr[item.Value.btGroup];
					break;
				}
			}
			if (string.IsNullOrEmpty(name))
			{
				Debug.LogError("Load name error");
				return;
			}

			// Each fly-in button starts hidden under homeShowObj, is named after the lock's
			// picture, and is queued in m_BtnItemDic.
			GameObject go = (GameObject)Instantiate(Resources.Load(name) as GameObject);
			go.transform.parent = homeShowObj.transform;
			go.transform.localScale = Vector3.one;
			go.name = item.Value.Pictrue;
			go.GetComponent<BtnItem>().InitBtnItem(item.Value, null, false, false);
			go.gameObject.SetActive(false);
			m_BtnItemDic.Add(go.GetComponent<BtnItem>());
		}

		if (m_BtnItemDic.Count == 0)
		{
			return;
		}
		moveIndex = 0;
		// The delayer is given 2 seconds and a count equal to the queue length. Each callback
		// shows the next queued button, tweens it from the origin to its MoveToPos over 1.9
		// seconds, and then advances moveIndex.
		CTimeDelayerManager.Instance.SetTimeDelayer(2.0f, delegate(object[] obj)
		{
			m_BtnItemDic[moveIndex].gameObject.SetActive(true);
			OnMoveEffect(m_BtnItemDic[moveIndex].transform, Vector3.zero, m_BtnItemDic[moveIndex].m_levelInfo.MoveToPos, 1.9f);
			moveIndex++;
		}, m_BtnItemDic.Count, true);
	}

	/// <summary>
	/// 移动特效
	/// </summary>
	private void OnMoveEffect(Transform target, Vector3 pos1, Vector3 pos2, float time)
	{
		// Adds a new TweenPosition each time. NGUI calls MoveFinish by name on this GameObject
		// when the tween ends, so the string must stay in step with that method's name.
		TweenPosition t = target.gameObject.AddComponent<TweenPosition>();
		t.duration = time;
		t.from = pos1;
		t.to = pos2;
		t.eventReceiver = this.gameObject;
		t.callWhenFinished = "MoveFinish";
	}

	private void MoveFinish(TweenPosition comp)
	{
		// Each finished button is hidden and its tween is removed. Once moveIndex equals the queue
		// length, every queued button is destroyed, the unlock list is cleared and the guide check
		// runs. Example with two buttons: the first finishes while moveIndex is 1, and the second
		// finish, with moveIndex at 2, triggers the cleanup.
		comp.gameObject.SetActive(false);
		GameObject.DestroyImmediate(comp);
		if (m_BtnItemDic.Count == moveIndex)
		{
			for (int i = 0; i < m_BtnItemDic.Count; i++)
			{
				DestroyImmediate(m_BtnItemDic[i].gameObject);
			}
			moveIndex = 0;
			m_BtnItemDic.Clear();
			CUIManager.Instance.UnLock.Clear();
			homeShow.gameObject.SetActive(false);
			NoviceGuide.Instance.OnEventCheckGuide();
		}
	}

	/// <summary>
	/// 进入主城之后调用
	/// </summary>
	void Start()
	{
		// Clears the scene-change flag, enables the guarded buttons, and hides the demon button so
		// that SetDemonLevel can decide whether to show it.
		CMsgFactory.Instance.m_bIsChangingScene = false;
		isOpenBtn = true;
		DemonButton.SetActive(false);
		SetDemonLevel();

		if (isStartGuide)
		{
			NoviceGuide.Instance.OnEventCheckGuide();
			isStartGuide = false;
		}
		// The online-gift timer starts only when the online-gift bonus entry exists and its stored
		// value is not uint.MaxValue.
		if (CAccountData.Instance.m_BonusDic.InDic((byte)eRewardActivityType.eRAT_OnlineGift) && CAccountData.Instance.m_BonusDic[(byte)eRewardActivityType.eRAT_OnlineGift] != uint.MaxValue)
		{
			SetOnlineGiftDate();
		}
		if (LimitLotteryBtn != null)
		{
			// The limited lottery button shows only when its bonus entry exists and is not
			// uint.MaxValue.
			LimitLotteryBtn.GetComponent<BtnItem>().ShowBtn(CAccountData.Instance.m_BonusDic.InDic((byte)eRewardActivityType.eRAT_TimedLottery) && CAccountData.Instance.m_BonusDic[(byte)eRewardActivityType.eRAT_TimedLottery] != uint.MaxValue);
		}

		//如果是每日第一次登陆的话，自动弹出活动界面
		if (popupBtnEvent != null && CAccountData.Instance.bIsDailyFirstLogin)
		{
			CAccountData.Instance.bIsDailyFirstLogin = false;
			popupBtnEvent(null);
			// Returning here skips LoadModel, the energy request and the OpenHomeMenuID jump for
			// this Start.
			return;
		}

		if (GameMain.Instance.TDAccount != null)
		{
			GameMain.Instance.TDAccount.SetLevel(CAccountData.Instance.m_ucLevel);
		}

		// The energy update is requested only when m_ArtifactId is not 0.
		LoadModel();
		if (CAccountData.Instance.m_ArtifactId != 0)
		{
			CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ENERGY_UPDATE);
			msg.SendMsgToServer();
		}

		if (GuideManager.Instance.curAssemble != null)
		{
			// 当前处于引导状态，不能直接跳转
			return;
		}
		// OpenHomeMenuID selects a screen to reopen: 1 only clears it, 2 skill, 3 bag, 4 pet, 5
		// and 23 arena, 6 boss tower, 7 battle, 8 fairyland, 9 fallen nest, 10 gold stage, 11 to
		// 13 dark door, 14 expedition, 15 gold land, 16 demon, 17 and 18 guild, and 19 to 22
		// capacity, pitfall, magic ectype and sky city. Most branches reset it to 0, but 5, 7 and
		// 23 leave it set.
		if (CUIManager.Instance.OpenHomeMenuID == 1)
		{
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 2)
		{
			OnSkillButtonEvent(skillButton);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 3)
		{
			OnBagButtonEvent(bagButton);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 4)
		{
			OnPetButtonEvent(petButton);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 5)
		{
			OnAthleticsButtonEvent(athleticsButton);
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 6)
		{
			OnBossTowerButtonEvent(bossTowerButton);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 7)
		{
			// When an item is selected, the bag is opened before the walk to battle starts.
			if (CUIManager.Instance.selectItem != null)
			{
				OnBagButtonEvent(bagButton);
			}
			OnBattleButtonEvent(battleButton);
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 8)
		{
			OnFairylandButtonEvent(fairylandButton);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 9)
		{
			onFallenNestButtonEvent(bossTowerButton);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 10)
		{
			onGoldInfoButtonEvent(null);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 11)
		{
			OnDarkDoorButtonEvent(null);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 12)
		{
			OnDarkDoorButtonEvent(null);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 13)
		{
			OnDarkDoorButtonEvent(null);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 14)
		{
			OnExpeditionButtonEvent(ExpeditionButton);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 15)
		{
			onGoldLandButtonEvent(null);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 16)
		{
			OnDemonButtonEvent(null);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 17)
		{
			OnGuildButtonEvent(null);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 18)
		{
			OnGuildButtonEvent(null);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 19)
		{
			OnCapacityBtnClick(null);
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 20)
		{
			OnPitfallBtnClick(null);	//经验关
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 21)
		{
			OnMagicEctypeBtnClick(null);	 //风暴之眼
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 22)
		{
			OnSkyCityBtnClick(null);		//空岛
			CUIManager.Instance.OpenHomeMenuID = 0;
		}
		else if (CUIManager.Instance.OpenHomeMenuID == 23)
		{
			OnAthleticsButtonEvent(athleticsButton);
		}
	}

	/// <summary>
	/// Clones the city master model once, copying its scale and moving it and every child, inactive
	/// ones included, onto the LoadUI layer. When the player has a city, the clone cross-fades to
	/// Idle.
	/// </summary>
	private void LoadModel()
	{
		if (CityDataManage.Instance.CityMast != null && _cityMast == null)
		{
			_cityMast = (GameObject)Instantiate(CityDataManage.Instance.CityMast);
			_cityMast.transform.localPosition = Vector3.zero;
			_cityMast.transform.localScale = CityDataManage.Instance.CityMast.transform.localScale;
			_cityMast.layer = LayerMask.NameToLayer("LoadUI");

			Transform[] t = _cityMast.GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < t.Length; i++)
				t[i].gameObject.layer = _cityMast.layer;
		}
		if (CityDataManage.Instance.IsHaveCity && _cityMast != null)
		{
			_cityMast.animation.CrossFade("Idle");
		}

	}

	/// <summary>
	/// 金币商城
	/// </summary>
	private void OnGoldShopButton(GameObject go)
	{
		// Switches to the store state, then, if StoreWindow exists, loads gold-priced goods with
		// the gold-shop refresh counter.
		LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
		//切换到Active装备页面
		CUIManager.Instance.UIState = eUIState.eUI_Store;

		if (StoreWindow.Instance != null)
		{
			StoreWindow.Instance.loadItemData(CAccountData.eCoinType.eCT_Gold, eBuyCountType.eBCT_GoldShopRefresh, eShopType.eST_GoldShop);
		}
	}

	/// <summary>
	/// 钻石商城
	/// </summary>
	/// <param name="go"></param>
	private void OnGemShopButton(GameObject go)
	{
		// Same flow as the gold shop, but with gems, the gem-shop refresh counter and the VIP shop
		// type.
		LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
		//切换到Active装备页面
		CUIManager.Instance.UIState = eUIState.eUI_Store;
		if (StoreWindow.Instance != null)
		{
			StoreWindow.Instance.loadItemData(CAccountData.eCoinType.eCT_Gem, eBuyCountType.eBCT_GemShopRefresh, eShopType.eST_VIPShop);
		}
	}

    // 创建点击按钮事件
    public UIEventListener.VoidDelegate setDeleget(string name, GameObject go)
    {
        // Given an icon prefab name and its instantiated GameObject, stores the object in the
        // matching button field and returns the click handler for it. Unknown names return null
        // and store nothing. AddLockBtn and the red-point methods later read these fields, so a
        // button that is not matched here stays null for them.
        switch (name)
        {
            case "icon_zhanyi":
                battleButton = go;
                // Moves the first-play hint animation onto the battle button and shows it only
                // below GameGlobal.NeedLevel.
                if (gameAni != null)
                {
                    gameAni.transform.parent = battleButton.transform;
                    gameAni.transform.localPosition = Vector3.zero;
                    gameAni.transform.localScale = Vector3.one;
                    gameAni.gameObject.SetActive(CAccountData.Instance.m_ucLevel < GameGlobal.NeedLevel);
                }
                return OnBattleButtonEvent;
            case "icon_szsd":
                fashionShopButton = go;
                return OnFashionShopButtonEvent;
            case "icon_jbsd":
                goldShopButton = go;
                return OnGoldShopButton;
            case "icon_zssd":
                gemShopButton = go;
                return OnGemShopButton;
            case "icon_jineng":
                skillButton = go;
                return OnSkillButtonEvent;
            case "icon_beibao":
                bagButton = go;
                return OnBagButtonEvent;
            case "icon_shangdian":
                storeButton = go;
                return OnStoreButtonEvent;
            case "icon_chongwu":
                petButton = go;
                return OnPetButtonEvent;
            case "icon_task":
                taskButton = go;
                return OnTaskButtonEvent;
            case "icon_haoyou":
                friendButton = go;
                return onFriendButtonEvent;
            case "icon_youjian":
                mailButton = go;
                return OnMailButtonEvent;

            case "icon_jingjichang":
                athleticsButton = go;
                return OnAthleticsButtonEvent;
            case "icon_shilian":
                intensifyBarButton = go;
                return OnIntensifyBarEvent;
            case "icon_bosstower":
                bossTowerButton = go;
                return OnBossTowerButtonEvent;
            case "icon_mijing":
                secretAreaButton = go;
                return OnSecretAreaButtonEvent;
            case "icon_lingjie":
                fairylandButton = go;
                return OnFairylandButtonEvent;
            case "icon_heianmen":
                DarkDoorButton = go;
                return OnDarkDoorButtonEvent;
            case "icon_phb":
                RankingButton = go;
                return onRankingButtonEvent;
            case "icon_cx":
                FallenNestButton = go;
                return onFallenNestButtonEvent;
            case "icon_shms":
                GoldLandButton = go;
                return onGoldLandButtonEvent;
            case "icon_kfhd":
                rewardAcvityButton = go;
                return onRewardAcvityButtonEvent;
            case "icon_sc":
                firstGiftButton = go;
                return onFirstGiftButtonEvent;
            case "icon_juntuan":
                guildButton = go;
                return OnGuildButtonEvent;
            case "icon_xscj":
                LimitLotteryBtn = go;
                return OnLimitLotteryButtonEvent;
            case "icon_yz":
                ExpeditionButton = go;
                return OnExpeditionButtonEvent;
            case "icon_mnbd":
                BookButton = go;
                return OnBookBtnClick;
            case "icon_sq":
                ArtifactButton = go;
                return OnArtifactBtnClick;
            case "icon_dbqb":
                GodLocalityButton = go;
                return OnGodLocalityBtnClick;

            case "icon_mndk":
                PitfallButton = go;
                return OnPitfallBtnClick;


            case "icon_fbzy":
                MagicEctypeButton = go;
                return OnMagicEctypeBtnClick;

            case "icon_smzj":
                LifeButton = go;
                return OnCapacityBtnClick;

            case "icon_hjgd":
                GoldInfoButton = go;
                return onGoldInfoButtonEvent;
            // "boss1" opens the demon event without storing the GameObject.
            case "boss1":
                return OnDemonButtonEvent;
            case "icon_fz":
                MagicArrayButton = go;
                return OnMagicArrayButtonEvent;
            case "icon_mrjz":
                LastDayButton = go;
                return OnLastDayButtonEvent;
            case "icon_yy":
                WingButton = go;
                return OnWingButtonEvent;
            case "icon_tkzc":
                SkyCityButton = go;
                return OnSkyCityBtnClick;
            case "icon_duanzao":
                EquipButton = go;
                return OnEquipBtnClick;
            case "icon_bianshen":
                ContractButton = go;
                return OnContractBtnClick;
            case "icon_xm":
                BloodButton = go;
                return OnBloodBtnClick;
            default:
                return null;
        }
    }
    //远征
    private void OnExpeditionButtonEvent(GameObject go)
    {
        // The expedition, boss tower, mining, fairyland, dark door, fallen nest, gold stage, gold
        // land and demon handlers also hide the lock menu after switching state.
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Expedition;
        ActionLockRoot.gameObject.SetActive(false);
    }
    //魔纹宝典
    private void OnBookBtnClick(GameObject go)
    {
        // The book, artifact, magic array, god locality, pitfall, magic ectype, sky city, contract
        // and capacity handlers each play button sound 8 and then switch to their own UI state.
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Book;
    }
    //神器
    private void OnArtifactBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Artifact;
    }
    //法阵
    private void OnMagicArrayButtonEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_MagicArray;
    }
    //翅膀
    private void OnWingButtonEvent(GameObject go)
    {
        // The wing, equip and blood handlers all enter the role state and then select a tab on
        // RoleWindow if it exists. None of these three plays a button sound.
        CUIManager.Instance.UIState = eUIState.eUI_Role;
        if (RoleWindow.Instance != null)
        {
            RoleWindow.Instance.OnClickBtn(RoleWindow.eBtn.Wing);
        }
    }
    //神域
    private void OnGodLocalityBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_GodLocality;
    }
    //经验关
    private void OnPitfallBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Pitfall;
    }
    //风暴之眼
    private void OnMagicEctypeBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_MagicEctype;
    }
    //空岛
    private void OnSkyCityBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_SkyCity;
    }
    //装备
    private void OnEquipBtnClick(GameObject go)
    {
        CUIManager.Instance.UIState = eUIState.eUI_Role;
        if (RoleWindow.Instance != null)
        {
            RoleWindow.Instance.OnClickBtn(RoleWindow.eBtn.Equip);
        }
    }
    //改造契约功能
    private void OnContractBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_ChangeCard;
    }
    //生命之井
    private void OnCapacityBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Capacity;
    }
    //嗜血打开戒指界面
    private void OnBloodBtnClick(GameObject go)
    {
        CUIManager.Instance.UIState = eUIState.eUI_Role;
        if (RoleWindow.Instance != null)
        {
            RoleWindow.Instance.OnClickBtn(RoleWindow.eBtn.Blood);
        }
    }
    /// <summary>
    /// 初始化行动条
    /// </summary>
    public void ActionLevel()
    {
        // Calls UnLock on every button root. Both build paths run this before lock visibility is
        // applied.
        foreach (KeyValuePair<BtnRootItem, GameObject> item in m_BtnRootList)
        {
            item.Key.UnLock();
        }
    }

    /// <summary>
    /// 是否每次回到主城，btn都执行隐藏
    /// </summary>
    void OnEnable()
    {
        // Runs every time the home window is enabled again, recomputing each button's red point
        // and the first-gift, title and activity state from the current account data.
        ActivityUtility.Instance.SetEnergyCDTime();
        ActionLockRoot.gameObject.SetActive(false);
        OnRefreshSkillCanLevelUp();
        ShowTaskRed();
        OnBackEquipRedPoint();
        OnRefreshMailState();
        OnRefreshPetState();
        OnRefreshGuildContribute();
        OnRefreshBookRedPoint();
        OnRefreshMagicArray();
        OnRefreshArtifaceRedPoint();
        // Passing false keeps the secret-area red point and the collect marker off each time the
        // window is enabled.
        OnRefreshTrialRedPoint(false);
        OnCardRedPoint();
        ShowFirstGift();
        ShowNickTitle();
        ActivityUtility.Instance.ShowRed();
        // In normal use the mask sits 49 above this window's panel; showIntensify and InitMaskUI
        // move it elsewhere.
        maskPanel.depth = gameObject.GetComponent<UIPanel>().depth + 49;

        // Same hint placement as in setDeleget, but the level threshold here is 20.
        if (battleButton != null)
        {
            gameAni.transform.parent = battleButton.transform;
            gameAni.transform.localPosition = Vector3.zero;
            gameAni.transform.localScale = Vector3.one;
            gameAni.gameObject.SetActive(CAccountData.Instance.m_ucLevel <= 20);
        }

        // Title 0 means no title. Otherwise the title texture, text and offset on the name prefab
        // are taken from m_TitleinfoList.
        if (CAccountData.Instance.m_usCurTitleID != 0)
        {
            ChangeCharacterTitle(NameLblPrefab.GetComponentInChildren<UITexture>(), CAccountData.Instance.m_usCurTitleID, 0, false);
            GameObject TilteSpt = NameLblPrefab.GetComponentInChildren<UITexture>().gameObject;
            TilteSpt.transform.Find("Label").GetComponent<UILabel>().text = StringX.GetStringX(GameConfig.Instance.m_TitleinfoList[CAccountData.Instance.m_usCurTitleID].titleName);
            TilteSpt.transform.Find("Label").GetComponent<UILabel>().transform.localPosition = GameConfig.Instance.m_TitleinfoList[CAccountData.Instance.m_usCurTitleID].Pos;
        }

        WayFinding.gameObject.SetActive(false);
    }
    /// <summary>
    /// 首次充值活动此方法中，其他地方不要进行隐藏
    /// </summary>
    public void ShowFirstGift()
    {
        // Once the first-recharge bonus entry equals uint.MaxValue, the same button is reused for
        // recharging: its icon, label and click are replaced with the pay flow. Otherwise the red
        // point is left to RewardActivityAll.
        if (firstGiftButton == null)
        {
            return;
        }
        else if (CAccountData.Instance.m_BonusDic[(byte)eRewardActivityType.eRAT_First] == uint.MaxValue)
        {
            // 充钱替换 
            firstGiftButton.GetComponent<BtnItem>().m_spIcon.spriteName = "icon_cz";
            firstGiftButton.GetComponent<BtnItem>().m_lbName.text = Language.Get("RECHARGE");

            UIEventListener.Get(firstGiftButton).onClick = (go) =>
            {
                openPayEvent();
            };
        }
        else
        {
            RewardActivityAll.Instance.showFirstRed();
        }
    }

    public void OnRefreshTrialRedPoint(bool fairyLand = false)
    {
        // Skipped while the trial button is missing or closed. Otherwise the counter is rebuilt
        // from the secret-area and boss tower checks, and any non-zero result lights the trial
        // button.
        if (intensifyBarButton == null || !intensifyBarButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            return;
        }

        m_iRedPoint = 0;

        OnRefreshMining(fairyLand);

        OnRefreshBossTowerRedPoint();

        ShowRedPoint(m_iRedPoint != 0, intensifyBarButton);
    }

    /// <summary>
    /// Sets the red point on both the secret-area and trial buttons and the collect marker
    /// together, and adds one to m_iRedPoint when shown. OnRefreshTrialRedPoint then sets the trial
    /// button again from the total.
    /// </summary>
    public void OnRefreshMining(bool isShow)
    {
        if (secretAreaButton == null)
        {
            return;
        }

        if (secretAreaButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            ShowRedPoint(isShow, secretAreaButton, intensifyBarButton);
            m_objCanGet.transform.position = secretAreaButton.transform.position;
            m_objCanGet.SetActive(isShow);
            if (isShow)
            {
                m_iRedPoint += 1;
            }
        }
    }

    /// <summary>
    /// 宠物红点提示
    /// </summary>
    public void OnRefreshPetState()
    {
        if (petButton == null)
        {
            return;
        }
        // Once the pet button exists and is open, the pet red point is left to PetDataManage.
        if (!petButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            return;
        }
        PetDataManage.Instance.ShowRed();
    }

    public void OnRefreshSkillCanLevelUp()
    {
        if (skillButton == null)
        {
            return;
        }
        // Starts with the effect off and, for an open button, the red point off; the scan below
        // then turns them on as skills qualify.
        BtnItem item = skillButton.GetComponent<BtnItem>();
        item.ShowEffect(false);
        if (item != null && item.m_levelInfo != null && item.m_levelInfo.isOpen)
        {
            ShowRedPoint(false, skillButton);
        }

        for (int i = 0; i < CAccountData.Instance.m_SkillArray.Count; i++)
        {
            CSkillInfo skillInfo = CSkillManager.Instance.GetSkillInfo(CAccountData.Instance.m_SkillArray[i]);
            if (skillInfo == null)
            {
                Debug.LogError(" Load SKill Info Error Id :" + CAccountData.Instance.m_SkillArray[i]);
                continue;
            }
            // Skills whose btIndex is at or past the artifact skill type are not counted.
            if (skillInfo.btIndex >= (byte)eSkillType.eST_ARTIFACTSKILL)
            {
                continue;
            }
            // A skill qualifies when the player meets its level need, it has a next level
            // (usLevelupSkill not 0), the button is open, and the player's gold and the needed
            // item cover its costs. Costs of zero are ignored.
            if (CAccountData.Instance.m_ucLevel >= skillInfo.btNeedLv && skillInfo.usLevelupSkill != 0 && skillButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
            {
                if (skillInfo.iGold != 0 && CAccountData.Instance.m_CoinArray[(int)(CAccountData.eCoinType.eCT_Gold)] < skillInfo.iGold)
                {
                    continue;
                }

                if (skillInfo.iGem != 0 && skillInfo.NeedMP != 0 && CAccountData.Instance.GetItemCount(skillInfo.NeedMP) < skillInfo.iGem)
                {
                    continue;
                }

                ShowRedPoint(true, skillButton);
                // A qualifying skill still at level 0 also turns on the button effect and ends the
                // scan. Other qualifying skills only light the red point, and the scan continues.
                if (skillInfo.btLevel == 0)
                {
                    skillButton.GetComponent<BtnItem>().ShowEffect(true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 每日任务提示
    /// </summary>
    public void ShowTaskRed()
    {
        if (taskButton == null)
        {
            return;
        }

        // Lights the red point as soon as any configured task type has a reward to collect. If
        // none does, or the button is closed, the red point is turned off.
        if (taskButton.GetComponent<BtnItem>().m_levelInfo != null && taskButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            foreach (KeyValuePair<byte, CTaskConfigInfo> taskPair in GameConfig.Instance.m_TaskConfigDic)
            {
                if (TaskUtility.Instance.CanGetReward((eTaskType)taskPair.Key))
                {
                    ShowRedPoint(true, taskButton);
                    return;
                }
            }
        }
        ShowRedPoint(false, taskButton);

    }

    //神树
    public void OnRefreshGodTree()
    {
        // A missing plant time is first stored as 0. The god locality red point is on when the
        // stored plant time is now or already past.
        if (!CAccountData.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_TreePlantTime))
        {
            CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreePlantTime] = 0;
        }
        uint time = CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreePlantTime];
        DateTime dt = GameGlobal.ConvertDateTime(time);
        ShowRedPoint((float)(dt - GameGlobal.Now).TotalSeconds <= 0f, GodLocalityButton);
    }

    /// <summary>
    /// 法阵的红点处理的方法
    /// </summary>
    public void OnRefreshMagicArray()
    {
        if (MagicArrayButton == null)
        {
            return;
        }

        if (!MagicArrayButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            return;
        }

        // Red when any magic-array skill can advance, any array can activate, or any can be
        // intensified.
        ShowRedPoint(MagicArrayUtility.Instance.AllSkillCanAdvance()
            || MagicArrayUtility.Instance.AllCanActivate() || MagicArrayUtility.Instance.AllCanIntensify(), MagicArrayButton);
    }

    /// <summary>
    /// 装备打孔红点处理
    /// </summary>
    /// <returns></returns>
    public bool SetGemRedPoint()
    {
        // Returns true when an equipment slot other than index 6 has an empty gem hole within its
        // usable hole count and the bag holds at least one diamond-type item. Usable holes are the
        // smaller of the equipment's and the hero's counts; for example, 3 and 2 give 2. A missing
        // hero or equipment config returns false at once.
        for (int i = 0; i < CAccountData.Instance.m_EquipArray.Length; ++i)
        {
            ushort[] gemList = CAccountData.Instance.m_EquipArray[i].GemArray;
            CHeroInfo info = GameConfig.Instance.GetHeroInfo(CAccountData.Instance.m_usRoleID);

            if (info == null)
            {
                Debug.LogError("HeroInfo is null:" + CAccountData.Instance.m_usRoleID);
                return false;
            }

            CItem equip = GameConfig.Instance.GetItemInfo(CAccountData.Instance.m_EquipArray[i].usEquipID);

            if (equip == null)
            {
                return false;
            }

            // Slot 6 is skipped only after its hero and item lookups, so a missing config for that
            // slot still returns false.
            if (i == 6)
            {
                continue;
            }

            int Count = 0;

            // Count becomes 1 at the first diamond-type item found. Item key 0 and unknown items
            // are ignored.
            foreach (KeyValuePair<ushort, ushort> item in CAccountData.Instance.m_ItemMap)
            {
                if (item.Key == 0)
                {
                    continue;
                }

                CItem gem = GameConfig.Instance.GetItemInfo(item.Key);

                if (gem == null)
                {
                    Debug.LogError("item is none:" + item.Key);
                }
                else
                {
                    if (gem.btType == (byte)eEquip.eEquip_Diamond)
                    {
                        Count++;
                        break;
                    }
                }
            }


            for (int j = equip.btHoleNum < info.ucHoleNum ? equip.btHoleNum : info.ucHoleNum, gemIndex = 0; gemIndex < j; gemIndex++)
            {
                if (gemList[gemIndex] == 0 && Count > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public bool ShowWingRed()
    {
        // The wing red point needs the level from lock entry 83 and WingUtility reporting
        // something to show.
        return CAccountData.Instance.m_ucLevel >= GameConfig.Instance.GetLockLevel(83) && WingUtility.Instance.AllShowRP();
    }

    /// <summary>
    /// 契约红点提示
    /// </summary>
    public void OnCardRedPoint()
    {
        if (ContractButton == null)
        {
            return;
        }
        if (ContractButton.GetComponent<BtnItem>().m_levelInfo == null)
        {
            return;
        }
        if (!ContractButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            ShowRedPoint(false, ContractButton);
            return;
        }
        // The second call decides the final state, so the red point ends up following
        // CardStrongReadPos.
        ShowRedPoint(ShowCardReadPos(), ContractButton);
        ShowRedPoint(CardStrongReadPos(), ContractButton);
    }

    /// <summary>
    /// 装备红点
    /// </summary>
    public void OnBackEquipRedPoint()
    {
        if (EquipButton == null || !EquipButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            return;
        }

        // The equip button combines the equipment, fashion, wing and blood checks; any one of them
        // being true lights it.
        ShowRedPoint(new EquipRed().IsMeet() || OnRefreshFashion() || ShowWingRed() || RefreshBloodRed(), EquipButton);
    }

    public bool RefreshBloodRed()
    {
        // Same pattern as the wing check, gated by lock entry 86.
        return CAccountData.Instance.m_ucLevel >= GameConfig.Instance.GetLockLevel(86) && new BloodRed().IsMeetAll();
    }

    /// <summary>
    /// True when the level row for the slot's equipment at its current level has a Level below the
    /// player's. Example: a row Level of 30 with player level 31 gives true; 31 and 31 gives false.
    /// </summary>
    public bool EquipLevelUp(int id)
    {
        List<CEquipUnlock> equiList = GameConfig.Instance.m_EquipUnlockList;
        CEquipData eDate = CAccountData.Instance.m_EquipArray[id];
        if (eDate == null)
        {
            Debug.LogError("edata == null" + id);
            return false;
        }

        CItem e = GameConfig.Instance.GetItemInfo(CAccountData.Instance.m_EquipArray[id].usEquipID);
        if (e == null)
        {
            return false;
        }

        CEquipLevel eli = GameConfig.Instance.GetEquipLevelInfo(e.uiID, eDate.ucEquipLevel);

        if (eli == null)
        {
            Debug.LogError("id == " + e.uiID + " level =" + eDate.ucEquipLevel);
            return false;
        }
        if (eli.Level >= CAccountData.Instance.m_ucLevel)
        {
            return false;
        }
        return true;

    }

    public bool EquipRefineUp(int id)
    {
        List<CEquipUnlock> equiList = GameConfig.Instance.m_EquipUnlockList;
        // Refinement is gated by the HeroLevel of the fifth unlock entry.
        if (equiList[4] == null)
        {
            return false;
        }
        if (CAccountData.Instance.m_ucLevel < equiList[4].HeroLevel)
        {
            return false;
        }
        CEquipData eDate = CAccountData.Instance.m_EquipArray[id];
        if (eDate == null)
        {
            Debug.LogError("edata == null" + id);
            return false;
        }
        CItem equip = GameConfig.Instance.GetItemInfo(CAccountData.Instance.m_EquipArray[id].usEquipID);
        if (equip == null)
        {
            Debug.LogError("edata == null" + CAccountData.Instance.m_EquipArray[id].usEquipID);
            return false;
        }
        EquipRefineInfo erl = GameConfig.Instance.GetEquipRefineInfo(equip.uiID, eDate.ucThroughLv);

        if (erl == null)
        {
            Debug.LogError("equipRefineInfo == null");
            return false;
        }
        if (erl.EachMaterials == 0)
        {
            return false;
        }
        // A full loss bar counts as ready; for example, ucLoseCount 10 over BarMax 10 gives 1.0.
        // Otherwise the bag must hold at least EachMaterials of the needed item. EachMaterials of
        // 0 returns false before either test.
        if ((float)eDate.ucLoseCount / (float)erl.BarMax >= 1)
        {
            return true;
        }
        if (CAccountData.Instance.m_ItemMap.ContainsKey((ushort)erl.needItemID) && CAccountData.Instance.m_ItemMap[(ushort)erl.needItemID] >= erl.EachMaterials)
        {
            return true;
        }



        return false;

    }

    public bool EquipStageUp(int id)
    {
        List<CEquipUnlock> equiList = GameConfig.Instance.m_EquipUnlockList;
        CEquipData eDate = CAccountData.Instance.m_EquipArray[id];

        if (eDate == null)
        {
            Debug.LogError("edata == null" + id);
            return false;
        }

        CItem equip = GameConfig.Instance.GetItemInfo(CAccountData.Instance.m_EquipArray[id].usEquipID);

        if (equip == null)
        {
            Debug.LogError("edata == null" + CAccountData.Instance.m_EquipArray[id].usEquipID);
            return false;
        }

        CItem equipInfo = GameConfig.Instance.EquipLevelStageInfo(equip);

        if (equipInfo == null)
        {
            return false;
        }

        // Every compose material of the next stage must be held in at least the listed amount. A
        // single missing or short material, or an unknown item, gives false.
        foreach (KeyValuePair<ushort, ushort> item in equipInfo.ComposeMaterialMap)
        {
            CItem itemInfo = GameConfig.Instance.GetItemInfo(item.Key);
            if (itemInfo == null)
            {
                Debug.LogError("Advance Item Compose Material Error ID:" + item.Key);
                return false;
            }
            else
            {
                if (CAccountData.Instance.m_ItemMap.ContainsKey(item.Key))
                {
                    if (CAccountData.Instance.m_ItemMap[item.Key] < item.Value)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

        }

        return true;
    }

    /// <summary>
    /// 邮件提示
    /// </summary>
    public void OnRefreshMailState()
    {
        if (mailButton == null)
        {
            return;
        }

        // Clears the red point when the mail button is open, then lights it whenever the mail list
        // has entries, even if the button is closed.
        if (mailButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            ShowRedPoint(false, mailButton);
        }

        if (CUIManager.Instance.mailData == null)
        {
            return;
        }

        if (CUIManager.Instance.mailData.Count > 0)
        {
            ShowRedPoint(true, mailButton);
        }
    }

    /// <summary>
    /// 公会捐献红点处理
    /// </summary>
    public void OnRefreshGuildContribute()
    {
        if (guildButton == null)
        {
            return;
        }
		// The red point starts off and stays off without a guild. It turns on when the open button
		// has either the metallurgy or the reward function asking for attention.
		ShowRedPoint(false, guildButton);
        if (CAccountData.Instance.m_uiGuildID == 0)
        {
            return;
        }


        if (guildButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            if (new GuildFunc_Metallurgy().IsShowRed())
            {
                ShowRedPoint(true, guildButton);
            }
            else if (new GuildFunc_Reward().IsShowRed())
            {
                ShowRedPoint(true, guildButton);
            }
        }
    }

    /// <summary>
    /// 魔纹宝典红点
    /// </summary>
    public void OnRefreshBookRedPoint()
    {
        if (BookButton == null)
        {
            return;
        }
        // Turns off the book red point and the button effect.
        ShowRedPoint(false, BookButton);
        BookButton.GetComponent<BtnItem>().ShowEffect(false);
        if (BookButton.GetComponent<BtnItem>().m_levelInfo == null || !BookButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            return;
        }

    }

    /// <summary>
    /// 判断神域是否解锁
    /// </summary>
    /// <returns></returns>
    public bool GodLocalityOpen()
    {
        // Reports whether the god locality button exists and its level info is open.
        if (GodLocalityButton == null || !GodLocalityButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 神器红点提示
    /// </summary>
    public void OnRefreshArtifaceRedPoint()
    {
        if (ArtifactButton == null || !ArtifactButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            return;
        }

        ShowRedPoint(ArtifactUtility.Instance.AllCanActivate() || ArtifactUtility.Instance.AllCanLevelUp()||ArtifactUtility.Instance.AllCanSkillLvUp(), ArtifactButton);
    }


    /// <summary>
    /// Boss塔
    /// </summary>
    public void OnRefreshBossTowerRedPoint()
    {
        if (bossTowerButton == null || !bossTowerButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            return;
        }

        // Checks claimed rewards only for layers below the current tower level. Example: tower
        // level 4 checks layers 1 to 3, and the first layer with no entry, or an entry of 0,
        // lights the red point and adds one to m_iRedPoint.
        byte ucPrizeLevel = CAccountData.Instance.m_ucTowerLevel;
        for (int i = 1; i <= GameConfig.Instance.m_BossTowerDicByLayer.Count; ++i)
        {
            if (ucPrizeLevel <= i)
            {
                break;
            }
            if (!CAccountData.Instance.m_BossLayerReward.ContainsKey((ushort)i) || CAccountData.Instance.m_BossLayerReward[(ushort)i] == 0)
            {
                ShowRedPoint(true, bossTowerButton);
                m_iRedPoint += 1;
                return;
            }
        }
        ShowRedPoint(false, bossTowerButton);
    }

    public void OnRefreshHideGuildRedPoint()
    {
        ShowRedPoint(false, guildButton);
    }

    /// <summary>
    /// Toggles the "RedPoint(Clone)" child of each given object. The loop stops at the first object
    /// without that child, leaving any later objects unchanged.
    /// </summary>
    public void ShowRedPoint(bool isShow, params GameObject[] go)
    {
        if (go == null)
        {
            return;
        }
        for (int i = 0; i < go.Length; ++i)
        {
            Transform temp = go[i].transform.FindChild("RedPoint(Clone)");
            if (temp == null)
            {
                return;
            }

            temp.gameObject.SetActive(isShow);
        }

    }

    /// <summary>
    /// 停止播入背景的声音
    /// </summary>
    private void stopBackgroundSound()
    {
        // Stops the UI audio source; the checks below stop it again only when music is enabled and
        // a clip is set.
        GameMain.Instance.UIAudioSourceComp.Stop();

        if (!CAccountData.Instance.isSystem[(int)sysType.sysMUSIC])
        {
            return;
        }

        if (GameMain.Instance.UIAudioSourceComp.clip != null)
        {
            GameMain.Instance.UIAudioSourceComp.Stop();
        }
    }

    /// <summary>
    /// npc 对象生成，主角对象不生成
    /// 也并不是创建，而是重新激活对象
    /// </summary>
    /// <param name="character"></param>
    /// <param name="pos"></param>
    /// <param name="name"></param>
    public void OnInitCharacterLabel(CCityCharacter character, Vector3 pos, string name)
    {
        // Each character gets a single name label; a call for a character that already has one
        // returns at once.
        if (character.NameLable != null)
        {
            return;
        }

        // Projects a point one unit above the character to screen space. An x at or left of 0 is
        // clamped to 0 before the point is mapped through the UI camera.
        Vector3 temp = Camera.main.WorldToScreenPoint(pos + Vector3.up);

        if (temp.x <= 0)
        {
            temp = new Vector3(0, temp.y, temp.z);
        }

        UILabel clone = (UILabel)Instantiate(NameLblPrefab);

        clone.overflowMethod = UILabel.Overflow.ResizeFreely;

        clone.transform.parent = NPCNamesView.transform;
        clone.transform.localScale = Vector3.one;

        Vector3 newPos = GameMain.Instance.UI_Camera.ScreenToWorldPoint(temp);
        clone.transform.position = newPos;
        clone.text = StringX.GetStringX(name);
        clone.depth = 0;

        character.NameLable = clone.gameObject;

        // The label is named after the character's uiID under NPCNamesView.
        clone.transform.name = character.uiID.ToString();


        // The title texture uses the fixed 200x50 size (isUI false). The title text and offset
        // come from m_TitleinfoList when the title is known.
        ChangeCharacterTitle(clone.transform.FindChild("spt_title").GetComponentInChildren<UITexture>(), character.ucTitle, 0, false);

        if (GameConfig.Instance.m_TitleinfoList.ContainsKey(character.ucTitle))
        {
            clone.transform.Find("spt_title/Label").GetComponent<UILabel>().text = StringX.GetStringX(GameConfig.Instance.m_TitleinfoList[character.ucTitle].titleName);
            clone.transform.Find("spt_title/Label").GetComponent<UILabel>().transform.localPosition = GameConfig.Instance.m_TitleinfoList[character.ucTitle].Pos;
        }

        UISprite temps = clone.transform.FindChild("Bg").GetComponent<UISprite>();
        // The background and the outline colour apply only to objects on the NPC layer.
        temps.gameObject.SetActive(character.gameObject.layer == LayerMask.NameToLayer("NPC"));

        if (character.gameObject.layer == LayerMask.NameToLayer("NPC"))
        {
            clone.effectColor = new Color(0.0f, 100.0f / 255.0f, 1.0f);
        }
        clone = null;
    }

    /// <summary>
    /// Shows the animated title for id on spt: 0 hides it, and an unknown id logs an error and
    /// leaves it unchanged. The animation plays a 2-row by 8-column sheet at 10 fps at 200x50; UI
    /// titles are then made pixel-perfect, others are fixed at 200x50, and the depth is applied.
    /// </summary>
    public void ChangeCharacterTitle(UITexture spt, byte id, int depth = 0, bool isUI = true)
    {
        if (spt == null)
        {
            return;
        }
        if (id == 0)
        {
            spt.gameObject.SetActive(false);
            return;
        }
        if (!GameConfig.Instance.m_TitleinfoList.ContainsKey(id))
        {
            Debug.LogError("titleId is none" + id);
            return;
        }
        if (spt.GetComponent<TestFragmentAnim>() != null)
        {
            spt.GetComponent<TestFragmentAnim>().uiName = GameConfig.Instance.m_TitleinfoList[id].pictureID;
            spt.GetComponent<TestFragmentAnim>().fps = 10;
            spt.GetComponent<TestFragmentAnim>().rowCount = 2;
            spt.GetComponent<TestFragmentAnim>().columCount = 8;
            spt.GetComponent<TestFragmentAnim>().Init(200, 50);
        }

        if (isUI)
        { spt.MakePixelPerfect(); }
        else
        {
            spt.width = 200;
            spt.height = 50;
        }
        spt.depth = depth;
        spt.gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置称号
    /// </summary>
    public void SetTitleName()
    {
        // Only updates the title text and offset on the name prefab; the texture is set through
        // ChangeCharacterTitle in OnEnable.
        if (CAccountData.Instance.m_usCurTitleID != 0)
        {
            GameObject TilteSpt = NameLblPrefab.GetComponentInChildren<UITexture>().gameObject;
            TilteSpt.transform.Find("Label").GetComponent<UILabel>().text = StringX.GetStringX(GameConfig.Instance.m_TitleinfoList[CAccountData.Instance.m_usCurTitleID].titleName);
            TilteSpt.transform.Find("Label").GetComponent<UILabel>().transform.localPosition = GameConfig.Instance.m_TitleinfoList[CAccountData.Instance.m_usCurTitleID].Pos;
        }
    }

    /// <summary>
    /// NPC Name
    /// </summary>
    /// <param name="character"></param>
    /// <param name="pos"></param>
    /// <param name="name"></param>
    public void OnInitPetLabel(Pets pet, Vector3 pos, string name)
    {
        // The pet label is placed 100 screen pixels right of and 100 below the projected point
        // above the pet.
        int addPos = 100, minusPos = -100;
        if (pet.nameLabel != null)
        {
            return;
        }

        Vector3 temp = Camera.main.WorldToScreenPoint(pos + Vector3.up);

        temp = new Vector3(temp.x + addPos, temp.y + minusPos, temp.z);

        // All pets share one label. It is created from the name prefab with its UI2DSprite hidden
        // on first use; after that it is reactivated and moved.
        if (cloneItem == null)
        {
            cloneItem = (UILabel)Instantiate(NameLblPrefab);
            cloneItem.GetComponentInChildren<UI2DSprite>().gameObject.SetActive(false);
        }
        else
        {
            cloneItem.gameObject.SetActive(true);
        }

        cloneItem.overflowMethod = UILabel.Overflow.ResizeFreely;

        cloneItem.transform.parent = NPCNamesView.transform;
        cloneItem.transform.localScale = Vector3.one;

        if (pet.gameObject.layer == LayerMask.NameToLayer("NPC"))
        {
            cloneItem.color = npcNameColor;
        }

        Vector3 newPos = GameMain.Instance.UI_Camera.ScreenToWorldPoint(temp);
        cloneItem.transform.position = newPos;
        // Prefixes an NGUI colour tag to the name.
        cloneItem.text = "[ffde00]" + StringX.GetStringX(name);
        cloneItem.depth = 1;

        pet.nameLabel = cloneItem.gameObject;
        // Renamed to the pet's instance ID. Because the label is shared, it carries the ID of the
        // last pet passed in.
        cloneItem.transform.name = pet.GetInstanceID().ToString();

    }


    /// <summary>
    /// Creates a nickname sprite above the character, clamped at x 0 like the name label, and names
    /// it "nick" plus the character ID. ActiveNickItem and RemoveNickItem find it by that name.
    /// </summary>
    public void OnInitCharacterNickNameTitle(CCityCharacter character, Vector3 pos, string spriteName)
    {
        Vector3 temp;

        UISprite clone = (UISprite)Instantiate(tempSprite);
        clone.transform.parent = NPCNamesView.transform;
        clone.transform.localScale = Vector3.one;
        clone.atlas = IConManager.Instance.UIAtlas;
        clone.spriteName = spriteName;
        clone.MakePixelPerfect();
        temp = Camera.main.WorldToScreenPoint(pos + Vector3.up);

        if (temp.x <= 0)
        {
            temp = new Vector3(0, temp.y, temp.z);
        }

        Vector3 newPos = GameMain.Instance.UI_Camera.ScreenToWorldPoint(temp);
        clone.transform.position = newPos;
        clone.depth = 1;
        clone.transform.name = "nick" + character.uiID.ToString();
    }

    public void ActiveNickItem(bool flag, uint characterID)
    {
        // Shows or hides the nickname sprite made for this character ID, if one exists.
        Transform t = NPCNamesView.transform.Find("nick" + characterID);
        if (t != null)
        {
            t.gameObject.SetActive(flag);
        }
    }

    public void RemoveNickItem(uint characterID)
    {
        // Destroys that nickname sprite at once if it exists.
        Transform t = NPCNamesView.transform.Find("nick" + characterID);
        if (t != null)
        {
            DestroyImmediate(t.gameObject);
        }
    }

    public void ClearNickItem()
    {
    }

    /// <summary>
    /// 获取玩家自身基本信息
    /// </summary>
    private void LoadMainPlayerInfo()
    {
        // Without a hero config row, nothing in the header is filled.
        HeroInfo = GameConfig.Instance.GetHeroInfo(CAccountData.Instance.m_usRoleID);

        if (HeroInfo == null)
        {
            Debug.LogError("Not find HeroInfo ID : " + CAccountData.Instance.m_usRoleID);
            return;
        }
        playerIcon.atlas = IConManager.Instance.UIAtlas;
        playerIcon.spriteName = HeroInfo.PictureName;

        RefreshPlayerInfo();

        // The name text comes from resetName over the equipment and nickname; ResetNameColor sets
        // the plain NickName instead.
        playerName.text = CAccountData.Instance.resetName(CAccountData.Instance.m_EquipArray, CAccountData.Instance.m_stNickName);
    }

    public void ResetNameColor()
    {
        playerName.text = CAccountData.Instance.NickName;
    }

    public void RefreshPlayerInfo()
    {
        // First resets the top bar to gold, gem and stamina, then lets an open store, chapter,
        // limited lottery or arena window change which counters show. Later checks override
        // earlier ones.
        LoadPlayerInfo();
        accumulateLabel.transform.parent.gameObject.SetActive(false);
        goldLabel.transform.parent.gameObject.SetActive(true);
        gemLabel.transform.parent.gameObject.SetActive(true);
        strengthLabel.transform.parent.gameObject.SetActive(true);
        limitLotteryGemLabel.transform.parent.gameObject.SetActive(false);
        goldLabel.text = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold].ToString();
        gemLabel.text = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem].ToString();
        // Max stamina is the hero's usActivityMax plus 10 per VIP level; for example, 120 at VIP 3
        // shows as ".../150".
        strengthLabel.text = CAccountData.Instance.m_usActivityValue + "/" + (GameConfig.Instance.m_HeroInfoDic[CAccountData.Instance.m_usRoleID].usActivityMax + CAccountData.Instance.m_ucVIPLevel * 10);

        if (StoreWindow.Instance != null && StoreWindow.Instance.gameObject.activeInHierarchy)
        {
            // Each special shop shows its own currency in the accumulate slot with a matching
            // icon. Other shop types leave the slot hidden.
            switch (StoreWindow.Instance.shopType)
            {
                case eShopType.eST_GuildShop:
                    accumulateLabel.text = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity].ToString();
                    accumulateLabel.transform.parent.GetComponent<UISprite>().spriteName = "liveness";
                    accumulateLabel.transform.parent.gameObject.SetActive(true);
                    break;
                case eShopType.eST_CourageShop:
                    accumulateLabel.text = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_CourageShop].ToString();
                    accumulateLabel.transform.parent.GetComponent<UISprite>().spriteName = "yqzs";
                    accumulateLabel.transform.parent.gameObject.SetActive(true);
                    break;
                case eShopType.eST_ArenaPointShop:
                    accumulateLabel.text = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_ArenaPoints].ToString();
                    accumulateLabel.transform.parent.GetComponent<UISprite>().spriteName = "jifen";
                    accumulateLabel.transform.parent.gameObject.SetActive(true);
                    break;
                case eShopType.eST_ExpeditionShop:
                    accumulateLabel.text = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_DreamStone].ToString();
                    accumulateLabel.transform.parent.GetComponent<UISprite>().spriteName = "yzhb";
                    accumulateLabel.transform.parent.gameObject.SetActive(true);
                    break;
                case eShopType.eST_CrystalShop:
                    accumulateLabel.text = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Crystal].ToString();
                    accumulateLabel.transform.parent.GetComponent<UISprite>().spriteName = "crystal";
                    accumulateLabel.transform.parent.gameObject.SetActive(true);
                    break;
                case eShopType.eST_Feather:
                    accumulateLabel.text = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Feather].ToString();
                    accumulateLabel.transform.parent.GetComponent<UISprite>().spriteName = "feather";
                    accumulateLabel.transform.parent.gameObject.SetActive(true);
                    break;
            }
        }

        if (ChapterWindow.Instance != null && ChapterWindow.Instance.gameObject.activeInHierarchy)
        {
            // In the chapter view, gold and gem are hidden unless the book window is open and the
            // state is not the chapter state.
            if (CUIManager.Instance.UIState == eUIState.eUI_Chapter || BookWindow.Instance == null || !BookWindow.Instance.gameObject.activeInHierarchy)
            {
                goldLabel.transform.parent.gameObject.SetActive(false);
                gemLabel.transform.parent.gameObject.SetActive(false);
            }
        }

        if (LimitLotteryWindow.Instance != null && LimitLotteryWindow.Instance.gameObject.activeInHierarchy)
        {
            goldLabel.transform.parent.gameObject.SetActive(false);
            gemLabel.transform.parent.gameObject.SetActive(false);
            limitLotteryGemLabel.transform.parent.gameObject.SetActive(true);
            strengthLabel.transform.parent.gameObject.SetActive(false);
            limitLotteryGemLabel.text = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem].ToString();
        }

        if (AthleticsWindow.Instance != null && AthleticsWindow.Instance.gameObject.activeInHierarchy)
        {
            accumulateLabel.text = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_ArenaPoints].ToString();
            accumulateLabel.transform.parent.GetComponent<UISprite>().spriteName = "jifen";
            accumulateLabel.transform.parent.gameObject.SetActive(true);
        }
    }

    private void LoadPlayerInfo()
    {
        HeroInfo = GameConfig.Instance.GetHeroInfo(CAccountData.Instance.m_usRoleID);

        if (HeroInfo == null)
        {
            Debug.LogError("Hero is not found!" + CAccountData.Instance.m_usRoleID);
            return;
        }
        playerExpLabel.text = CAccountData.Instance.m_uiExp.ToString("f0") + "/" + HeroInfo.fLevelUpExp.ToString("f0");
        playerAttackLabel.text = CAccountData.Instance.GetCombatValue().ToString("f0");
        playerVipLevelLabel.text = CAccountData.Instance.m_ucVIPLevel.ToString();
        playerLevelLabel.text = CAccountData.Instance.m_ucLevel.ToString();
        // The slider is exp divided by the exp needed to level; for example, 450 of 1000 gives
        // 0.45. The value is cached in CUIManager for the detail view.
        playerExpSlider.value = ((float)CAccountData.Instance.m_uiExp / (float)HeroInfo.fLevelUpExp);
        //存储经验值（detail的界面用）
        CUIManager.Instance.cacheExpVal = playerExpSlider.value;
    }

    /// <summary>
    /// 打开角色详细信息
    /// </summary>
    /// <param name="go"></param>
    private void OnPlayerInfoEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_PlayerInfo;
    }

    private void OnPlayerVipButtonEvent(GameObject go)
    {
        // Switches to the pay state and, if PayWindow exists, shows the VIP function list for the
        // current VIP level.
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Pay;
        if (PayWindow.Instance != null)
        {
            PayWindow.Instance.ShowVIPFunItem(CAccountData.Instance.m_ucVIPLevel);
        }
    }

    /// <summary>
    /// 竞技场
    /// </summary>
    /// <param name="go"></param>
    /// 
    private void OnAthleticsButtonEvent(GameObject btn)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);

        // 显示寻路
        if (GameConfig.Instance.m_ClickHomeBtn.ContainsKey(eClickBtnMove.ArenaStart))
        {
			// Walks the main role to the configured arena point instead of changing the UI state.
			// Without that config entry, only the sound plays.
			Instance._eClickBtnMove = eClickBtnMove.ArenaStart;
			CCityManager.Instance.MainRole.Move(GameConfig.Instance.m_ClickHomeBtn[eClickBtnMove.ArenaStart]);
        }
    }

    /// <summary>
    /// 公会
    /// </summary>
    /// <param name="go"></param>
    private void OnGuildButtonEvent(GameObject go)
    {
        // Also called from Start for OpenHomeMenuID 17 and 18 with a null sender, which is not
        // read.
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_LayoutGuild;
    }

    /// <summary>
    /// 末日决战
    /// </summary>
    /// <param name="go"></param>
    private void OnLastDayButtonEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_LayoutLastDayBattle;
    }

    /// <summary>
    /// 符文槽
    /// </summary>
    private void OnRuneGrooveButtonEvent(GameObject go)
    {
        // Wired in Awake to RuneGrooveButton, a field that setDeleget does not assign.
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_RuneGroove;
    }

    /// <summary>
    /// 限时抽奖
    /// </summary>
    private void OnLimitLotteryButtonEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_LimitLottery;
    }

    /// <summary>
    /// 好友
    /// </summary>
    /// <param name="go"></param>
    private void onFriendButtonEvent(GameObject btn)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Friend;
    }

    /// <summary>
    /// 任务
    /// </summary>
    /// <param name="go"></param>
    private void OnTaskButtonEvent(GameObject btn)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Task;
    }

    /// <summary>
    /// 宠物
    /// </summary>
    /// <param name="go"></param>
    private void OnPetButtonEvent(GameObject btn)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Pet;
    }

    /// <summary>
    /// 宝藏
    /// </summary>
    /// <param name="go"></param>
    private void OnStoreButtonEvent(GameObject btn)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Storehouse;
    }

    /// <summary>
    /// 时装商城
    /// </summary>
    /// <param name="go"></param>
    public void OnFashionShopButtonEvent(GameObject btn)
    {
        // Guarded by isOpenBtn, which it clears after use, so it opens at most once until
        // isOpenBtn is set again.
        if (!isOpenBtn)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Fashion;
        FashionWindow.Instance.ShowNormal();
        isOpenBtn = false;
    }

    /// <summary>
    /// 背包
    /// </summary>
    /// <param name="go"></param>
    public void OnBagButtonEvent(GameObject btn)
    {
        if (!isOpenBtn)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Package;
        // Falls back to the role state when RoleWindow does not exist after the package state is
        // set.
        if (RoleWindow.Instance == null)
        { CUIManager.Instance.UIState = eUIState.eUI_Role; }

    }

    /// <summary>
    /// 技能
    /// </summary>
    /// <param name="go"></param>
    private void OnSkillButtonEvent(GameObject btn)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_SkillUp;
    }

    /// <summary>
    /// 战役
    /// </summary>
    /// <param name="go"></param>
    public void OnBattleButtonEvent(GameObject btn)
    {
        if (!isOpenBtn)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);

        // 显示寻路
        if (GameConfig.Instance.m_ClickHomeBtn.ContainsKey(eClickBtnMove.FightStart))
        {
			// Walks the main role to the configured FightStart point; nothing else happens when
			// that entry is missing.
			Instance._eClickBtnMove = eClickBtnMove.FightStart;
			CCityManager.Instance.MainRole.Move(GameConfig.Instance.m_ClickHomeBtn[eClickBtnMove.FightStart]);
        }
    }

    /// <summary>
    /// 试练
    /// </summary>
    private void OnIntensifyBarEvent(GameObject btn)
    {
        // Moves the role to the ChallengeStart point first; the sound plays afterwards, whether or
        // not the move happened.
        if (GameConfig.Instance.m_ClickHomeBtn.ContainsKey(eClickBtnMove.ChallengeStart))
        {
			Instance._eClickBtnMove = eClickBtnMove.ChallengeStart;
			CCityManager.Instance.MainRole.Move(GameConfig.Instance.m_ClickHomeBtn[eClickBtnMove.ChallengeStart]);
        }

        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
    }

    /// <summary>
    /// 显示战役下面的菜单
    /// </summary>
    private void showIntensify()
    {
        // Shows the lock menu layered above this window: the mask at +17, the lock root at +18 and
        // the challenge panel at +19.
        ActionLockRoot.gameObject.SetActive(true);

        ActionLockRoot.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 18;
        m_panChangell.depth = gameObject.GetComponent<UIPanel>().depth + 19;
        maskPanel.depth = gameObject.GetComponent<UIPanel>().depth + 17;
    }

    /// <summary>
    /// 跳转到Boss塔
    /// </summary>
    /// <param name="go"></param>
    private void OnBossTowerButtonEvent(GameObject btn)
    {
        // Also used for OpenHomeMenuID 6; the lock menu is hidden after the state switch.
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
		CUIManager.Instance.UIState = eUIState.eUI_BossTower;
	    ActionLockRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 金币世界
    /// </summary>
    /// <param name="go"></param>
    private void OnGoldLand(GameObject btn)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_GoldLand;
        ActionLockRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 挖矿系统
    /// </summary>
    /// <param name="go"></param>
    public void OnSecretAreaButtonEvent(GameObject btn)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Mining;
        ActionLockRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 灵界
    /// </summary>
    /// <param name="go"></param>
    public void OnFairylandButtonEvent(GameObject btn)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_PetMap;
        ActionLockRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 黑暗门
    /// </summary>
    /// <param name="go"></param>
    private void OnDarkDoorButtonEvent(GameObject btn)
    {
        // Shared by OpenHomeMenuID 11, 12 and 13 in Start.
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_DarkPortal;
        ActionLockRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 堕落巢穴
    /// </summary>
    /// <param name="go"></param>
    public void onFallenNestButtonEvent(GameObject go)
    {
        // Start calls this for OpenHomeMenuID 9 with bossTowerButton as the sender, which is not
        // read.
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_FallenNestInfo;
        ActionLockRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 排行
    /// </summary>
    /// <param name="go"></param>
    private void onRankingButtonEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Ranking;
    }

    /// <summary>
    /// 邮件
    /// </summary>
    /// <param name="go"></param>
    private void OnMailButtonEvent(GameObject btn)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Mail;
    }

    private void OnBigBossEvent(GameObject go)
    {
        // Plays the button sound only, with no state change.
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
    }

    private void OnChatButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Chat;
        // Switches to the chat state and then lets ChatWindow refresh its tab.
        ChatWindow.Instance.OnChangeTabEvent();
    }

    /// <summary>
    /// 黄金国度
    /// </summary>
    /// <param name="go"></param>
    private void onGoldLandButtonEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_GoldLand;
        ActionLockRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 金币关卡
    /// </summary>
    /// <param name="go"></param>
    private void onGoldInfoButtonEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_Gold;
        ActionLockRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 恶魔降临
    /// </summary>
    /// <param name="go"></param>
    private void OnDemonButtonEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        // Sets the demon as the current limited activity before switching to the limited activity
        // state.
        LimitActivityManage.Instance.CurrentActivity = LimitActivity.Demon;
        CUIManager.Instance.UIState = eUIState.eUI_LimitActivity;
        ActionLockRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 奖励活动
    /// </summary>
    /// <param name="go"></param>
    private void onRewardAcvityButtonEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_RewardActivity;
    }

    private void onFirstGiftButtonEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        CUIManager.Instance.UIState = eUIState.eUI_FirstGift;
    }

    private void OnDragCameraView(GameObject go, Vector2 delta)
    {
        // Vertical drag changes the pitch and horizontal drag changes the yaw, both scaled by
        // dragOffset. Pitch is clamped to -5..50 and yaw is unbounded. Example: pitch 48 with
        // delta.y -10 and offset 0.5 becomes 53 and is clamped to 50.
        GameMain.Instance.ErlaAngle.x -= delta.y * GameMain.Instance.dragOffset;

        if (GameMain.Instance.ErlaAngle.x >= 50)
        {
            GameMain.Instance.ErlaAngle.x = 50;
        }

        if (GameMain.Instance.ErlaAngle.x < -5)
        {
            GameMain.Instance.ErlaAngle.x = -5;
        }

        GameMain.Instance.ErlaAngle.y += delta.x * GameMain.Instance.dragOffset;
    }

    public void InitMaskUI(int collVal = -1)
    {
        // Places the mask 59 above CUIManager's current depth.
        maskPanel.depth = CUIManager.Instance.m_depth + 59;
    }

    public void RecoverMaskUI(bool collVal)
    {
        maskPanel.gameObject.SetActive(collVal);
    }

    /// <summary>
    /// 战斗力提升特效
    /// </summary>
    public void OnShowFightingUpEfffect(int nPlus = 0)
    {
        // Stores both effect coroutines, toggles the panel off and on, places it 100 above
        // CUIManager's depth, and starts the number animation.
        m_coroutine = RadomNumAni(nPlus);
        m_hideCoroutine = hideInvoke(2.0f);
        int nDepth = CUIManager.Instance.m_depth;
        fightingEffectPanel.SetActive(false);
        fightingEffectPanel.SetActive(true);
        fightingEffectPanel.GetComponent<UIPanel>().depth = nDepth + 100;
        StartCoroutine(m_coroutine);

    }

    /// <summary>
    /// 技能学习 技能升级 技能打书 等系统要提升战斗力
    /// </summary>
    public void StopFightShow(int nPlus)
    {
        // Stops whichever effect coroutines were last stored; the panel keeps its current
        // visibility.
        if (m_coroutine != null)
            StopCoroutine(m_coroutine);
        if (m_hideCoroutine != null)
            StopCoroutine(m_hideCoroutine);
    }

    private IEnumerator RadomNumAni(int nPlus)
    {
        UILabel labPlus = MGUtility.GetCompt<UILabel>(gameObject, "fightingEffectPanel/UIStretch/fightingLabel/PlusNum");
        labPlus.gameObject.SetActive(false);

        int nTimes = 0;
        int radInt = 0;
        // The random numbers have as many digits as the current combat value. For example, 12345
        // has 5 digits, so values fall from 10000 to 99998, since Random.Range's int upper bound
        // is exclusive.
        int trueFightNumLen = CAccountData.Instance.GetCombatValue().ToString().Length;

        int nfightStart = (int)(Math.Pow(10, trueFightNumLen - 1));
        int nfightEnd = (int)(Math.Pow(10, trueFightNumLen)) - 1;
        // Shows 0 and then random values for ten frames 0.035 s apart, about 0.35 s in total. The
        // real value with its signed change then shows for 0.65 s, and the panel hides 1.35 s
        // later.
        while (nTimes < 10)
        {
            fightingLabel.text = radInt.ToString();
            yield return new WaitForSeconds(0.035f);
            nTimes++;
            radInt = UnityEngine.Random.Range(nfightStart, nfightEnd);
        }
        bool isActive = ((nPlus != 0) ? true : false);
        labPlus.gameObject.SetActive(isActive);
        fightingLabel.text = CAccountData.Instance.GetCombatValue().ToString("f0");
        // Non-negative changes get a "+" prefix, while negative ones already carry "-". A change
        // of 0 keeps the label hidden.
        labPlus.text = nPlus >= 0 ? "+" + nPlus : nPlus.ToString();
        yield return new WaitForSeconds(0.65f);
        labPlus.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.35f);
        fightingEffectPanel.SetActive(false);
    }

    public IEnumerator hideInvoke(float time)
    {
        yield return new WaitForSeconds(time);
        fightingEffectPanel.SetActive(false);
    }

    private void ClearEvent()
    {
        // Detaches the top-bar and header handlers set in Awake and nulls those fields.
        UIEventListener.Get(playerInfoButton).onClick = null;
        UIEventListener.Get(playerVipButton).onClick = null;
        UIEventListener.Get(chatButton).onClick = null;
        UIEventListener.Get(CamereaDragViewObj).onDrag = null;
        UIEventListener.Get(AddGemButton).onClick = null;
        UIEventListener.Get(AddGemInLimitLotteryBtn).onClick = null;
        UIEventListener.Get(AddgoldButton).onClick = null;
        UIEventListener.Get(AddstrengthButton).onClick = null;

        playerInfoButton = null;
        playerVipButton = null;
        chatButton = null;
        CamereaDragViewObj = null;
        AddGemButton = null;
        AddGemInLimitLotteryBtn = null;
        AddgoldButton = null;
        AddstrengthButton = null;
    }

    private void ClearReference()
    {
        Instance = null;
    }

    private void OnDestroy()
    {
        // Clears pending friend applications in GameConfig, detaches handlers and clears the
        // static Instance.
        GameConfig.Instance.m_friendApply.Clear();
        ClearEvent();
        ClearReference();
        btnItemPre = null;
    }

	/// <summary>
	/// 限时购买是否已经弹出过
	/// </summary>
	/// <returns></returns>
	public bool LimitBuyHasBeenClick(int day, int HasBeenClick = 0)
	{
		// Per-day flag in PlayerPrefs, keyed by the player prefix plus the day. The first call
		// stores HasBeenClick and returns it as a bool; later calls store only a 1, so the flag
		// never goes back to 0. Example for day 3: a first call with 0 returns false, a call with
		// 1 stores it and returns true, and a later call with 0 still returns true.
		string keyString = MGUtility.GetPlayerPrefsKey("LimitBuyHasBeenClick") + day;
		if (!PlayerPrefs.HasKey(keyString))
		{
			PlayerPrefs.SetInt(keyString, HasBeenClick);
			return (HasBeenClick == 0) ? false : true;
		}
		else
		{
			if (HasBeenClick == 1)
			{
				PlayerPrefs.SetInt(keyString, HasBeenClick);
			}
		}

		return (PlayerPrefs.GetInt(keyString) == 0) ? false : true;
	}

    public bool FirstExecutePerDay(string key)
    {
        // Stores the day of the year under the player-prefixed key. It returns true when no value
        // is stored yet or the stored day differs from today, and false for repeat calls on the
        // same day value.
        key = MGUtility.GetPlayerPrefsKey(key);
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, GameGlobal.Now.DayOfYear);
            return true;
        }

        if (GameGlobal.Now.DayOfYear != PlayerPrefs.GetInt(key))
        {
            PlayerPrefs.SetInt(key, GameGlobal.Now.DayOfYear);
            return true;
        }

        return false;
    }

    public bool ShowCardReadPos()
    {
        // True only when there is at least one contract and none of them is equipped. An empty
        // map, or any equipped contract, gives false.
        bool isRead = false;

        foreach (KeyValuePair<ulong, CContractData> item in CAccountData.Instance.m_ContractMap)
        {
            if (ChangeCardDataManage.Instance.isEquip(item.Value))
            {
                isRead = false;
                break;
            }
            else
            {
                isRead = true;
            }
        }

        return isRead;

    }

    public bool CardStrongReadPos()
    {
        // True as soon as any contract is neither equipped nor locked; an empty map gives false.
        bool isRead = false;
        foreach (KeyValuePair<ulong, CContractData> item in CAccountData.Instance.m_ContractMap)
        {
            if (ChangeCardDataManage.Instance.isEquip(item.Value) || ChangeCardDataManage.Instance.isLock(item.Value))
            {
                isRead = false;
            }
            else
            {
                isRead = true;
                break;
            }
        }
        return isRead;
    }

    public void AddWorldChatCount(eChatFrom type, ushort count = 1)
    {
        switch (type)
        {
            case eChatFrom.eCF_Player:
                // A player message counts only when the chat window is closed or not on tab 2;
                // guild messages use tab 3. Counts cap at 99, so 95 plus 10 stays at 99.
                if (ChatWindow.Instance == null || !ChatWindow.Instance.gameObject.activeInHierarchy || ChatWindow.Instance.tabSelectIndex != 2)
                {
                    m_PlayerChatCount = (ushort)Mathf.Min(99, m_PlayerChatCount + count);
                }
                break;
            case eChatFrom.eCF_Guild:
                if (ChatWindow.Instance == null || !ChatWindow.Instance.gameObject.activeInHierarchy || ChatWindow.Instance.tabSelectIndex != 3)
                {
                    m_GuildChatCount = (ushort)Mathf.Min(99, m_GuildChatCount + count);
                }
                break;
        }

        // The label shows the capped sum (60 player plus 50 guild shows 99) and is hidden at zero.
        lblWorldChat.text = Mathf.Min(99, m_GuildChatCount + m_PlayerChatCount).ToString();
        lblWorldChat.gameObject.SetActive(m_GuildChatCount + m_PlayerChatCount > 0);

        // The chat button's red point is turned on by every call, even when neither count rose.
        ShowRedPoint(true, chatButton);

        // With the chat window open, each tab not in view gets its own red point and count.
        if (ChatWindow.Instance != null && ChatWindow.Instance.gameObject.activeInHierarchy)
        {
            if (ChatWindow.Instance.tabSelectIndex != 2)
            {
                ShowRedPoint(m_PlayerChatCount > 0, ChatWindow.Instance.m_TabDic[(byte)eChatFrom.eCF_Player].gameObject);
                ChatWindow.Instance.lblPriChat.text = m_PlayerChatCount.ToString();
            }
            if (ChatWindow.Instance.tabSelectIndex != 3)
            {
                ShowRedPoint(m_GuildChatCount > 0, ChatWindow.Instance.m_TabDic[(byte)eChatFrom.eCF_Guild].gameObject);
                ChatWindow.Instance.m_lbGuildChatCount.text = m_GuildChatCount.ToString();
            }
        }
    }

    public void clearWorldChatCount(eChatFrom type = eChatFrom.eCF_Max)
    {
        // Only eCF_Player and eCF_Guild reset a counter. The default eCF_Max just refreshes the
        // label and the chat button's red point from the current counts.
        switch (type)
        {
            case eChatFrom.eCF_Player:
                m_PlayerChatCount = 0;
                if (ChatWindow.Instance != null && ChatWindow.Instance.gameObject.activeInHierarchy)
                {
                    ShowRedPoint(m_PlayerChatCount > 0, ChatWindow.Instance.m_TabDic[(byte)eChatFrom.eCF_Player].gameObject);
                }
                break;
            case eChatFrom.eCF_Guild:
                m_GuildChatCount = 0;
                if (ChatWindow.Instance != null && ChatWindow.Instance.gameObject.activeInHierarchy)
                {
                    ShowRedPoint(m_GuildChatCount > 0, ChatWindow.Instance.m_TabDic[(byte)eChatFrom.eCF_Guild].gameObject);
                }
                break;
            default:
                break;
        }
        lblWorldChat.text = Mathf.Min(99, m_GuildChatCount + m_PlayerChatCount).ToString();
        lblWorldChat.gameObject.SetActive(m_GuildChatCount + m_PlayerChatCount > 0);

        ShowRedPoint(m_GuildChatCount + m_PlayerChatCount > 0, chatButton);
    }

    public bool OnRefreshFashion()
    {
        // True when the player's level reaches the lock level for the fashion UI state and
        // FashionUtility reports something to activate.
        return CAccountData.Instance.m_ucLevel >= GameConfig.Instance.GetLockLevel((byte)eUIState.eUI_Fashion)
            && FashionUtility.Instance.CanActivity();
    }

    public void ShowNickTitle()
    {
        // Pending new titles light the red point on the player icon and, when the player-info
        // window exists, on its nickname button. This method only turns them on.
        if (CUIManager.Instance.btNewTitleList.Count == 0)
        {
            return;
        }

        ShowRedPoint(true, playerIcon.gameObject);
        if (PlayerInfoWindow.Instance != null)
        {
            ShowRedPoint(true, PlayerInfoWindow.Instance.btn_nickButton);
        }
    }

    private void Update()
    {
        // The demon countdown is ticked every frame before the online-gift checks, so it runs even
        // when the gift button is missing.
        UpdateDemon();

        GameObject giftBtn = ActivityUtility.Instance.GetBtn(eRewardActivityType.eRAT_OnlineGift);
        if (giftBtn == null)
        {
            return;
        }
        // With every online gift claimed, the button is hidden on each frame.
        if (m_GetAll)
        {
            giftBtn.SetActive(false);
            return;
        }

        if (m_OnlineGiftCountDown == null)
        {
            return;
        }

        // While the countdown runs, a true result from its Update hides the red point; once it
        // stops running, the red point is shown.
        if (m_OnlineGiftCountDown.RUN)
        {
            if (m_OnlineGiftCountDown.Update())
            {
                ShowRedPoint(false, giftBtn);
            }
        }
        else
        {
            ShowRedPoint(true, giftBtn);
        }
    }

    private void UpdateDemon()
    {
       
        if (m_DemonCountDown == null)
        {
            return;
        }

        // When the countdown stops running, SetDemonLevel recomputes the phase and reloads the
        // countdown.
        if (m_DemonCountDown.RUN)
        {
            if (m_DemonCountDown.Update())      // 每1秒准时执行一次
            {
                DemonTimesLabel.text = m_DemonCountDown.FormatTime();
            }
        }
        else    // 倒计时结束
        {
            SetDemonLevel();
        }
    }

    private void SetOnlineGiftDate()
    {
        // Without any gift data the info is requested from the server; otherwise the countdown is
        // set from the local data.
        if (CAccountData.Instance.m_onlineGiftInfoDic.Count == 0)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ONLINE_GIFT_INFO);
            msg.SendMsgToServer();
        }
        else
        {
            // 在线礼包的倒计时
            SetOnlineGiftTime();
        }
    }

    public bool SetOnlineGiftTime()
    {
        // Recomputes the online gift state from scratch: the timer is dropped and m_GetAll is
        // assumed true until an unclaimed gift is found.
        m_OnlineGiftCountDown = null;
        m_GetAll = true;

        // 代表游戏运行到目前的一共运行时间
        int nNowTime = (int)(UnityEngine.Time.realtimeSinceStartup - CAccountData.Instance.m_OnlineGiftStartTime) + (int)CAccountData.Instance.GetTotalCountMap(eActionCountType.eACT_OnlineTime);
        // nNowTime is the seconds since the gift start time plus the stored total online time; for
        // example, 300 s this session plus 1500 stored gives 1800.
        GameObject btn = null;

        // 遍历可以领取的每一阶的礼包
        foreach (KeyValuePair<byte, COnlineGiftInfo> item in CAccountData.Instance.m_onlineGiftInfoDic)
        {
            // Only the first unclaimed gift in dictionary order matters. If its online time has
            // been reached, the button gets a red point and true is returned; otherwise the
            // countdown is set to the remaining seconds (for example, 2400 - 1800 = 600) and the
            // loop stops.
            if (!CAccountData.Instance.GetBonusState(eRewardActivityType.eRAT_OnlineGift, item.Key))
            {
                m_GetAll = false;
                if (item.Value.uiOnlineTime <= nNowTime)
                {
                    btn = ActivityUtility.Instance.GetBtn(eRewardActivityType.eRAT_OnlineGift);
                    if (btn == null)
                    {
                        return false;
                    }
                    ShowRedPoint(true, btn);
                    return true;
                }
                else
                {
                    COnlineGiftInfo info = item.Value;
                    float nTime = (int)info.uiOnlineTime - nNowTime;
                    if (m_OnlineGiftCountDown == null)
                    {
                        m_OnlineGiftCountDown = new CCalculagraph(true);
                    }

                    m_OnlineGiftCountDown.SetTime(nTime);
                }
                break;  // 只执行最近的时间
            }
            else
            {
                continue;
            }
        }
        return false;
    }

    private void SetDemonLevel(params object[] obj)
    {

        // Works out the world-boss phase from the current hour and the configured start hours,
        // checked in list order. Before the notice window it counts down to the notice, inside the
        // notice window it shows the button as ready, during the fight it counts down to the end,
        // and after the last start hour it closes.
        GameConfig.Instance.isOpenDeamActive = false;
        // Below the lock level of the limited activity UI, the button stays hidden and no
        // countdown is set.
        if (CAccountData.Instance.m_ucLevel < GameConfig.Instance.GetLockLevel((byte)eUIState.eUI_LimitActivity))
        {
            DemonButton.SetActive(false);
            return;
        }
        int nowHour = GameGlobal.Now.Hour;
        int nonMin = GameGlobal.Now.Minute;
        uint[] nCurWorldTime = new uint[GameConfig.Instance.m_worldBoss.m_startList.Count];

        for (int i = 0; i < GameConfig.Instance.m_worldBoss.m_startList.Count; ++i)
        {
            if (GameConfig.Instance.m_worldBoss.m_startList == null)
            {
                Debug.LogError("m_startList == null");
                return;
            }
            nCurWorldTime[i] = GameConfig.Instance.m_worldBoss.m_startList[i];

            if (nowHour == nCurWorldTime[i])
            {
                // The finish time is the start hour plus the duration minus one minute, at second
                // 59. Example: a duration of 1800 s gives liveMinute 29, so a 12 o'clock start
                // ends at 12:29:59, while 3600 s gives 12:59:59.
                int liveMinute = (int)(GameConfig.Instance.m_worldBoss.m_fDurationTime / 60.0f) - 1;
                int liveSecond = liveMinute % 60;
                int liveHour = liveMinute / 60;
                DateTime finishDemon = new DateTime(GameGlobal.Now.Year, GameGlobal.Now.Month, GameGlobal.Now.Day, (int)nCurWorldTime[i] + liveHour, liveSecond, 59);
                // Past the finish time the fight is over; a later start hour may still be near.
                if (GameGlobal.Now > finishDemon)
                {
                    m_DemonCountDown.SetTime(0);
                    LimitActivityManage.Instance.DemonActiveType = DemonType.DemonClose;
                    DemonButton.SetActive(false);
                    continue;
                }
                // Seconds left until the finish time, plus one.
                uint ntimeDemon = (uint)(finishDemon - GameGlobal.Now).TotalSeconds + 1;               
                         
                LimitActivityManage.Instance.DemonActiveType = DemonType.DemonStart;
                GameConfig.Instance.isOpenDeamActive = true;
                DemonButton.SetActive(true);
                m_DemonCountDown.SetTime(ntimeDemon);                                                  
                break;                
            }
            else if (nowHour < nCurWorldTime[i])
            { 
                                         
                // The notice window is the last m_fNoticeTime/60 minutes before the start hour.
                // Example: with notice 600 s and start hour 12, at 11:30 the minute 30 is below
                // 50, so the countdown runs to 11:50:01 with the button hidden.
                if (nonMin < 60 - (GameConfig.Instance.m_worldBoss.m_fNoticeTime / 60.0f))
                {
                    DateTime NextReadyDemon = new DateTime(GameGlobal.Now.Year, GameGlobal.Now.Month, GameGlobal.Now.Day, (int)nCurWorldTime[i] - 1, 60 - (int)(GameConfig.Instance.m_worldBoss.m_fNoticeTime / 60.0f), 1);
                    uint ntimeDemon2 = (uint)(NextReadyDemon - GameGlobal.Now).TotalSeconds;
                    m_DemonCountDown.SetTime(ntimeDemon2);
                    LimitActivityManage.Instance.DemonActiveType = DemonType.DemonClose;
                    DemonButton.SetActive(false);
                    break;
                }

                else if (nowHour == (nCurWorldTime[i] - 1) && nonMin >= 60 - (GameConfig.Instance.m_worldBoss.m_fNoticeTime / 60.0f))
                {
                    DateTime NextReadyDemon2 = new DateTime(GameGlobal.Now.Year, GameGlobal.Now.Month, GameGlobal.Now.Day, (int)nCurWorldTime[i], 0, 1);
                    uint ntimeDemon3 = (uint)(NextReadyDemon2 - GameGlobal.Now).TotalSeconds;
                    m_DemonCountDown.SetTime(ntimeDemon3);
                    LimitActivityManage.Instance.DemonActiveType = DemonType.DemonReady;
                    DemonButton.SetActive(true);
                    break;
                }
            }
            else if (nowHour > GameConfig.Instance.m_worldBoss.m_startList[GameConfig.Instance.m_worldBoss.m_startList.Count - 1])
            {
                m_DemonCountDown.SetTime(0);
                LimitActivityManage.Instance.DemonActiveType = DemonType.DemonClose;
                DemonButton.SetActive(false);
                break;
            }
        }
    }
}
