/*
 * Runs the artifact screen. Awake finds every widget, wires the click handlers and builds one grid
 * item per listed artifact. OnEnable re-sorts and refreshes those items, then selects an artifact.
 * OnSelect is the central path: it stores m_Info, loads or reuses the model, and redraws state,
 * red dots, energy and forge data before moving the selection marker onto the item. Click handlers
 * check a state from ArtifactUtility and either show a message or send a request packet. The
 * public Refresh methods play an effect and redraw panels, most of them after a timed delay.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 神器界面
/// </summary>
public class ArtifactWindow : BaseWindow
{
	/// <summary>
	/// Set in Awake. LoadGodCallBack reads Instance.gameObject to drop models that finish loading
	/// after the window was hidden.
	/// </summary>
	public static ArtifactWindow Instance;
	private GameObject m_btnClose;
	private GameObject m_btnIllustrate;//说明
	private GameObject m_btnSkillLvUp;//技能升级
	private GameObject m_btnArtifactLvUp;//等级升级
	private UISprite m_spBtnUse;//幻化和使用状态信息
	private UISprite m_spBtnAwake;//激活状态信息
	private UISprite m_spActivateSkillIcon;//技能图标
	private GameObject m_goUsing;//神兵使用状态
	/// <summary>
	/// Filled by InitData. Star j is lit when j + 1 is at most the forge level, so a forge level of
	/// 2 lights stars 0 and 1 only.
	/// </summary>
	public Star[] starArray;//星星数组
	private UILabel m_lbName;//神兵名称
	private UILabel m_lbActivateSkillName;//技能名称
	private UILabel m_lbNeedLevel;//需要神位等级
	private UILabel m_lbActivateSkillLevel;//技能级别
	private UILabel m_lbTotalEnergyNum;//拥有神值总量
	private UILabel m_lbNeedEnergy;//当前技能需要神值
	private UILabel m_lbHaveEnergy;//当前拥有神值
	private GameObject m_panelIllustrate;//说明面板
	private GameObject m_btnCloseIllustrate;//关闭说明面包
	private UILabel m_lbActivateSkillDes;//当前技能说明
	private UILabel m_lbNextSkillDes;//下一级技能说明
	private UITexture m_texCameraView;//展示相机
	public GameObject effect;//特效
	private GameObject m_btnForge;//锻造
	private GameObject m_btnReset;//重置
	//1级和等级强化
	private GameObject m_rootDevelop;
	private GameObject m_rootSkill;
	private GameObject m_rootLevel;
	private UISprite m_btnSkill;
	private UISprite m_btnLevel;
	/// <summary>
	/// 神器排序组件
	/// </summary>
	private UIGrid m_gridArtifact;
	/// <summary>
	/// Opened by OnClickForge and given fresh data by RefreshForge and RefreshAdva through
	/// Init(m_Info, selectData).
	/// </summary>
	private ArtifacFunc ForgeRoot;
	private ArtifactReset ResetRoot;
	/// <summary>
	/// 选中特效
	/// </summary>
	private GameObject m_goSelect;
	/// <summary>
	/// 幻化
	/// </summary>
	private GameObject m_effectActivate;
	private GameObject m_effectBG;
	/// <summary>
	/// 神兵激活按钮下特效，未激活状态
	/// </summary>
	private GameObject m_effectBtnActivate;
	/// <summary>
	/// 神器技能觉醒特效
	/// </summary>
	private GameObject m_effectSkillAwake;
	/// <summary>
	/// 神兵升级特效
	/// </summary>
	private GameObject m_effectLevelUp;
	/// <summary>
	/// 神兵滚动区域
	/// </summary>
	private UIScrollView m_svArtifact;
	/// <summary>
	/// 神兵链带动画
	/// </summary>
	private Animation m_aniChain;
	/// <summary>
	/// 神兵名称动画
	/// </summary>
	private Animator m_aniTitle;
	private GameObject m_btnCloseDevelop;
	/// <summary>
	/// 神兵激活界面的锻造按钮
	/// </summary>
	private GameObject m_btnDevelop;
	/// <summary>
	/// These three items have awake() called in Awake before any SetUI call reaches them.
	/// </summary>
	private ArtifactItem m_CurLvItem;
	private ArtifactItem m_NextLvItem;
	private ArtifactItem m_MainLvItem;
	/// <summary>
	/// 已经激活
	/// </summary>
	private GameObject m_rootActivate;
	/// <summary>
	/// 尚未激活
	/// </summary>
	private GameObject m_rootUnActivate;
	/// <summary>
	/// 获得神值
	/// </summary>
	private GameObject m_btnGetEnergy;
	/// <summary>
	/// 随机产生神值说明
	/// </summary>
	private UILabel m_lbIllustrate;
	/// <summary>
	/// 神兵激活材料图标
	/// </summary>
	private AwardIcon m_iconMat;
	private UISprite m_spSkillIcon;
	private UISprite qhcg;
	/// <summary>
	/// Assigned only in OnSelect. Most methods below dereference it, so they assume an artifact has
	/// already been selected.
	/// </summary>
	public CArtifactInfo m_Info;//当前显示的神兵信息；
	/// <summary>
	/// The model now on show. LoadModel hides it before showing another, and LoadGodCallBack
	/// replaces it when a load for the current selection completes.
	/// </summary>
	private GameObject m_goModel;//当前显示的模型
	/// <summary>
	/// 存储显示过的模型
	/// </summary>
	private Dictionary<ushort, GameObject> m_ModelDic = new Dictionary<ushort, GameObject>();
	/// <summary>
	/// 存储神兵Item
	/// </summary>
	private Dictionary<ushort, ArtifactItem> m_ArtifactObjDic = new Dictionary<ushort, ArtifactItem>();
	/// <summary>
	/// 神兵数据
	/// </summary>
	private CArtifactData selectData = null;
	/// <summary>
	/// Starts on the skill tab, but OnBtnDevelopClick always switches to eLevel before opening the
	/// develop panel.
	/// </summary>
	private eTab m_eTab = eTab.eSkill;
	/// <summary>
	/// 排位界面
	/// </summary>
	[HideInInspector]
	public RobRankWindow m_rank;
	private GameObject m_btnRank;
	/// <summary>
	/// 战报界面
	/// </summary>
	[HideInInspector]
	public RobInfoWindow m_fightTaskBox;
	private GameObject m_btnRobInfo;
	/// <summary>
	/// Order matters here: widgets are looked up first, then handlers are attached, then grid items
	/// are built, because the item loops need m_gridArtifact.
	/// </summary>
	private void Awake()
	{
		base.Awake(false);
		Instance = this;
		m_btnGetEnergy = MGUtility.GetObj(gameObject, "UIStretchX/Root_Activate/btn_GetEnergy");
		m_btnClose = MGUtility.GetObj(gameObject, "btn_Close");
		IConManager.Instance.ChangeSpt("return",ref m_btnClose);
		m_btnIllustrate = MGUtility.GetObj(gameObject, "UIStretchX/btn_illustrate");
		m_btnSkillLvUp = MGUtility.GetObj(gameObject, "UIStretchX/Root_Develop/Root_Skill/btn_LevelUp");
		m_btnArtifactLvUp = MGUtility.GetObj(gameObject, "UIStretchX/Root_Develop/Root_Weapon/btn_LevelUp");
		m_spBtnUse = MGUtility.GetCompt<UISprite>(gameObject, "UIStretchX/Root_Activate/btn_Use");
		m_spBtnAwake = MGUtility.GetCompt<UISprite>(gameObject, "UIStretchX/Root_UnActivate/btn_Awake");
		m_btnForge = MGUtility.GetObj(gameObject, "UIStretchX/Root_Activate/btn_Forge");
		m_btnReset = MGUtility.GetObj(gameObject, "UIStretchX/Root_Activate/btn_Reset");
		ForgeRoot = MGUtility.GetCompt<ArtifacFunc>(gameObject, "Forge");
		ResetRoot = MGUtility.GetCompt<ArtifactReset>(gameObject,"Reset");
		m_spActivateSkillIcon = MGUtility.GetCompt<UISprite>(gameObject, "UIStretchX/Root_Develop/Root_Skill/sp_Icon");
		m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/TopTitleBar/Title/Label");
		m_lbNeedLevel = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Root_Develop/lb_NeedLevel");
		m_lbActivateSkillLevel = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Root_Develop/Root_Skill/lb_Level");
		m_lbTotalEnergyNum = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/lb_TotalEnergyNum");
		m_lbNeedEnergy = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Root_Develop/lb_NeedEnergy");
		m_lbHaveEnergy = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Root_Develop/lb_HaveEnergy");
		m_goUsing = MGUtility.GetObj(gameObject, "UIStretchX/Root_Activate/sp_Using");
		IConManager.Instance.ChangeSpt("Button_yzb", ref m_goUsing);
		m_panelIllustrate = MGUtility.GetObj(gameObject, "UIStretchX/Panel_Illustrate");
		m_btnCloseIllustrate = MGUtility.GetObj(gameObject, "UIStretchX/Panel_Illustrate/btn_Close");
		m_lbActivateSkillName = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Root_Develop/Root_Skill/lb_Name");
		m_lbNextSkillDes = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Root_Develop/Root_Skill/lb_NextDes");
		m_lbActivateSkillDes = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Root_Develop/Root_Skill/lb_Des");
		m_texCameraView = MGUtility.GetCompt<UITexture>(gameObject, "UIStretchX/CameraView");
		m_rootDevelop = MGUtility.GetObj(gameObject, "UIStretchX/Root_Develop");
		// The develop panel stays hidden until OnBtnDevelopClick opens it.
		m_rootDevelop.SetActive(false);
		m_rootLevel = MGUtility.GetObj(gameObject,"UIStretchX/Root_Develop/Root_Weapon");
		m_rootSkill = MGUtility.GetObj(gameObject,"UIStretchX/Root_Develop/Root_Skill");
		m_btnSkill = MGUtility.GetCompt<UISprite>(gameObject,"UIStretchX/Root_Develop/btn_Skill");
		m_btnLevel = MGUtility.GetCompt<UISprite>(gameObject,"UIStretchX/Root_Develop/btn_Level");
		m_gridArtifact = MGUtility.GetCompt<UIGrid>(gameObject, "ScrollView/StretchX/Grid");
		m_goSelect = MGUtility.GetObj(gameObject, "UIStretchX/sp_Select");
		m_effectActivate = MGUtility.GetObj(gameObject, "UIStretchX/Fire_UI_mojing");
		m_effectBG = MGUtility.GetObj(gameObject, "UIStretchX/Keep_UI_shenqi");
		m_effectBtnActivate = MGUtility.GetObj(gameObject, "UIStretchX/Root_UnActivate/btn_Awake/Keep_UI_jihuo");
		m_effectSkillAwake = MGUtility.GetObj(gameObject, "UIStretchX/Fire_UI_chenggong");
		m_effectLevelUp = MGUtility.GetObj(gameObject, "UIStretchX/Fire_UI_shengjichenggong");
		m_svArtifact = MGUtility.GetCompt<UIScrollView>(gameObject, "ScrollView");
		m_aniChain = MGUtility.GetCompt<Animation>(gameObject, "UIStretchX/suolian");
		m_aniTitle = MGUtility.GetCompt<Animator>(gameObject, "UIStretchX/TopTitleBar/Title");
		m_rank = MGUtility.GetCompt<RobRankWindow>(gameObject, "Rank");
		m_btnRank = MGUtility.GetObj(gameObject, "UIStretchX/btn_Rank");
		m_fightTaskBox = MGUtility.GetCompt<RobInfoWindow>(gameObject, "UI_FightingReport");
		m_btnRobInfo = MGUtility.GetObj(gameObject, "UIStretchX/btn_RobInfo");
		m_fightTaskBox.gameObject.SetActive(false);
		m_btnCloseDevelop = MGUtility.GetObj(gameObject, "UIStretchX/Root_Develop/btn_Close");
		m_btnDevelop = MGUtility.GetObj(gameObject, "UIStretchX/Root_Activate/btn_Develop");
		m_CurLvItem = MGUtility.GetCompt<ArtifactItem>(gameObject, "UIStretchX/Root_Develop/Root_Weapon/CurLevelItem");
		m_CurLvItem.awake();
		m_NextLvItem = MGUtility.GetCompt<ArtifactItem>(gameObject, "UIStretchX/Root_Develop/Root_Weapon/NextLevelItem"); 
		m_NextLvItem.awake();
		m_MainLvItem = MGUtility.GetCompt<ArtifactItem>(gameObject, "UIStretchX/MainLevelItem");
		m_MainLvItem.awake();
		m_rootActivate = MGUtility.GetObj(gameObject,"UIStretchX/Root_Activate");
		m_rootUnActivate = MGUtility.GetObj(gameObject,"UIStretchX/Root_UnActivate");
		m_lbIllustrate = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Panel_Illustrate/lb_Illustrate");
		m_iconMat = MGUtility.GetCompt<AwardIcon>(gameObject, "UIStretchX/Root_UnActivate/AwardIcon");
		m_spSkillIcon = MGUtility.GetCompt<UISprite>(gameObject,"UIStretchX/Root_UnActivate/sp_SkillIcon");
		UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;
		UIEventListener.Get(m_btnIllustrate).onClick = onbtnIllustrateClick;
		UIEventListener.Get(m_btnSkillLvUp).onClick = onBtnSkillLvUpClick;
		UIEventListener.Get(m_spBtnUse.gameObject).onClick = onBtnUseClick;
		UIEventListener.Get(m_spBtnAwake.gameObject).onClick = onBtnAwakeClick;
		UIEventListener.Get(m_btnCloseIllustrate).onClick = OnBtnCloseIllustrateClick;
		UIEventListener.Get(m_btnArtifactLvUp).onClick = OnBtnArtifactLvUpClick;
		UIEventListener.Get(m_btnSkill.gameObject).onClick = OnBtnSkillClick;
		UIEventListener.Get(m_btnLevel.gameObject).onClick = OnBtnLevelClick;
		UIEventListener.Get(m_btnRank).onClick = OnBtnRobRank;
		UIEventListener.Get(m_btnRobInfo).onClick = OnBntRobInfo;
		UIEventListener.Get(m_btnCloseDevelop).onClick = OnBtnCloseDevelopClick;
		UIEventListener.Get(m_btnDevelop).onClick = OnBtnDevelopClick;
		UIEventListener.Get(m_btnGetEnergy).onClick = onBtnGetEnergyClick;
		UIEventListener.Get(m_spSkillIcon.gameObject).onClick = OnSkillIconClick;
		UIEventListener.Get(m_iconMat.gameObject).onClick = OnGetMatClick;
		UIEventListener.Get(m_btnForge.gameObject).onClick = OnClickForge;
		UIEventListener.Get(m_btnReset.gameObject).onClick = OnClickReset;
        // Maps a part id to the id of the owned artifact for that part. Dictionary.Add throws on a
        // repeated key, so each owned artifact needs a distinct usPartId.
        Dictionary<ushort, ushort> weaponDic = new Dictionary<ushort, ushort>();
        foreach (KeyValuePair<ushort, CArtifactData> kvp in Single<CAccountData>.Instance.m_ArtifactDataDic)
		{
			// Every owned id is expected to exist in the config, because info is dereferenced
			// right away.
			CArtifactInfo info = Single<GameConfig>.Instance.GetArtifactInfo(kvp.Key); ;
            weaponDic.Add(info.usPartId, kvp.Key);
		}
		// The item prefab is loaded once and instantiated for every entry in both loops below.
		GameObject go = Resources.Load("ArtifactItem") as GameObject;
		foreach (KeyValuePair<ushort, CArtifactInfo> kvp in Single<GameConfig>.Instance.m_ArtifactDic)
		{
			// Config entries with btDisplayStatus 0 get no item. Neither does any entry whose part
			// is already owned; that part is shown only through its owned artifact in the next
			// loop. For example, if ids 201 to 205 share part 3 and 205 is owned, only 205 gets an
			// item.
			if (kvp.Value.btDisplayStatus == 0) continue;
			if (weaponDic.ContainsKey(kvp.Value.usPartId)) continue;
			GameObject itemObj = Instantiate(go) as GameObject;
			MGUtility.Attach(m_gridArtifact.gameObject, itemObj);
			ArtifactItem item = itemObj.GetComponent<ArtifactItem>();
			item.awake();
			m_ArtifactObjDic.Add(kvp.Key, item);
		}
        // Owned artifacts always get an item here, even when their config display status is 0. The
        // item is keyed by the artifact id (kvp.Value), not the part id.
        foreach (KeyValuePair<ushort, ushort> kvp in weaponDic)
        {
            GameObject itemObj = Instantiate(go) as GameObject;
            MGUtility.Attach(m_gridArtifact.gameObject, itemObj);
            ArtifactItem item = itemObj.GetComponent<ArtifactItem>();
            item.awake();
            m_ArtifactObjDic.Add(kvp.Value, item);
        }
        // The grid orders its children through this comparer on GameObject names, which Sort()
        // rewrites before each reposition.
        m_gridArtifact.onCustomSort = new System.Comparison<Transform>(new SortByGameObjName().Compare);
        // Needs the public effect field to be assigned, since the sprite is looked up under it.
        qhcg=MGUtility.GetCompt<UISprite>(effect,"UIStretch/Texture/Sprite");
	}
    public void ShowEffect(bool isForge)
    {
        // Swaps the banner sprite by forge or non-forge mode, shows the effect, and hides it again
        // through a timed delay of 1.
        if (effect)
        {
            IConManager.Instance.ChangeSpt(isForge ? "qhcg" : "jjcg", ref qhcg);
            effect.gameObject.SetActive(true);
            Single<CTimeDelayerManager>.Instance.SetTimeDelayer(1, (object[] obj) =>
            {
                effect.gameObject.SetActive(false);
            });
        }
    }
	private void OnClickReset(GameObject go)
	{
		// selectData comes from InitData. The reset button is shown only when the forge entry
		// exists and has a nonzero usResetId, so this check repeats that rule.
		LevelMusicManager.instance.PlayMusic(0);
		CArtifactForge artifactForge = Single<GameConfig>.Instance.GetArtifactForge(selectData.usId , selectData.ucForgeLevel);
		if (artifactForge.usResetId != 0)
		{
			ResetRoot.gameObject.SetActive(true);
			
			ResetRoot.Init(m_Info,selectData);
		}
		else
		{
			Debug.Log("不能重置");
		}
	}
	
	private void OnClickForge(GameObject go)
	{
		// Forge is offered only for ids that GameConfig marks as forgeable, matching the
		// visibility rule for m_btnForge in InitData.
		LevelMusicManager.instance.PlayMusic(0);
		if (Single<GameConfig>.Instance.IsArtifactForge(selectData.usId))
		{
			ForgeRoot.gameObject.SetActive(true);
			ForgeRoot.Init(m_Info,selectData);
		}
		else
		{
			Debug.Log("不能锻造");
		}
	}

	void OnEnable()
	{
		// Sort runs before SetItemUI and the first-child lookup, so item names and grid order
		// reflect the current states.
		HomeWindow.Instance.InitMaskUI(-1);
		Sort();
		// Detaches the selection marker from whatever item held it. OnSelect parents it to the new
		// item.
		m_goSelect.transform.parent = m_gridArtifact.transform.parent;
		SetItemUI();
		// A nonzero account m_ArtifactId is selected directly. Otherwise the first grid child is
		// selected. If the config lookup fails, or the grid is empty, m_Info keeps its previous
		// value.
		if (Single<CAccountData>.Instance.m_ArtifactId != 0)
		{
			CArtifactInfo info = Single<GameConfig>.Instance.GetArtifactInfo(Single<CAccountData>.Instance.m_ArtifactId);
			if (info != null)
			{
				OnSelect(info);
			}
		}
		else
		{
			if (m_ArtifactObjDic.Count != 0)
			{
				OnSelect(m_gridArtifact.GetChild(0).GetComponent<ArtifactItem>().m_ItemInfo);
			}
		}
		// Resets the scroll view to its origin each time the window opens.
		m_svArtifact.transform.localPosition = Vector3.zero;
	}

	void OnDisable()
	{
		// Every cached model is released when the window hides, so each artifact's model is loaded
		// again on the next selection after reopening.
		foreach (KeyValuePair<ushort, GameObject> kvp in m_ModelDic)
		{
			Single<BundleManager>.Instance.DestoryObject(kvp.Value);
		}
		m_ModelDic.Clear();
	}

	void OnDestroy()
	{
		// Item objects are owned by this window and destroyed along with it. The dictionary is
		// then nulled.
		foreach (KeyValuePair<ushort, ArtifactItem> kvp in m_ArtifactObjDic)
		{
			DestroyImmediate(kvp.Value.gameObject);
		}
		m_ArtifactObjDic.Clear();
		m_ArtifactObjDic = null;
	}

	void Update()
	{
		// Polls the flag every frame and rewrites both energy labels while it is set. The flag is
		// never cleared in this class.
		if (Single<ArtifactUtility>.Instance.m_bUpdateEnergy)
		{
			m_lbTotalEnergyNum.text = Single<CAccountData>.Instance.ArtifactEnergy.ToString();
			m_lbHaveEnergy.text = Single<CAccountData>.Instance.ArtifactEnergy.ToString();
		}
	}
	/// <summary>
	/// 选择神兵
	/// </summary>
	/// <param name="info"></param>
	public void OnSelect(CArtifactInfo info)
	{
		// Every panel refresh below reads m_Info, so it is assigned first.
		m_Info = info;
		m_lbName.text = StringX.GetStringX(m_Info.strName);
		//名称动画重新播放
		m_aniTitle.Play(m_aniTitle.runtimeAnimatorController.name, -1, 0);
		//加载模型
		LoadModel();
		//设置状态
		SetStateUI();
		//设置标识
		SetRedPointUI();
		//设置锻造值信息
		SetCurrentUI();
		//初始化数据
		InitData();
		// The selected id must have an item in m_ArtifactObjDic, or the indexer throws. The marker
		// is then centred on that item.
		m_goSelect.transform.parent = m_ArtifactObjDic[m_Info.usID].transform;
		m_goSelect.transform.localPosition = Vector3.zero;
	}
	private void InitData()
	{
		// Returns early for both unactivated states and leaves selectData as it was. The forge and
		// reset buttons sit under m_rootActivate, which SetStateUI hides in those states.
		eItemState state = Single<ArtifactUtility>.Instance.GetUseState(m_Info);
		if (state == eItemState.CanNotActicate || state == eItemState.CanActivate)
		{
			//未激活不用初始化数据
			return;
		}
		selectData = Single<CAccountData>.Instance.GetArtifactData(m_Info.usID);
		if(selectData == null)
		{
			m_btnForge.gameObject.SetActive(false);
			m_btnReset.gameObject.SetActive(false);
		}
		else
		{
			// j indexes the array and k is the 1-based star number compared with the forge level.
			for (int j = 0,k=1; j < starArray.Length ; j++,k++)
			{
                starArray[j].InitStar(k <= selectData.ucForgeLevel);
			}
			m_btnForge.gameObject.SetActive(Single<GameConfig>.Instance.IsArtifactForge(m_Info.usID));
			CArtifactForge artifactForge = Single<GameConfig>.Instance.GetArtifactForge(selectData.usId, selectData.ucForgeLevel);
            // The reset button needs an existing forge entry for the current forge level with a
            // nonzero usResetId.
            m_btnReset.gameObject.SetActive(artifactForge != null && artifactForge.usResetId != 0);
		}
	}
	/// <summary>
	/// 排序
	/// </summary>
	private void Sort()
	{
		// Each item is named state * 100000 + id. For example, id 1203 in a state with byte value
		// 2 becomes 201203. ushort ids stay below 65536, so each state gets its own range. Ids
		// with no config entry get int.MaxValue.
		foreach (KeyValuePair<ushort, ArtifactItem> kvp in m_ArtifactObjDic)
		{
			CArtifactInfo info = Single<GameConfig>.Instance.GetArtifactInfo(kvp.Key);
			if (info == null)
			{
				kvp.Value.name = int.MaxValue.ToString();
				continue;
			}
			eItemState state = Single<ArtifactUtility>.Instance.GetUseState(info);
			kvp.Value.name = (kvp.Key + (byte)state * 100000).ToString();
		}
		// The scroll view and grid are reset after renaming so the grid re-orders with the new
		// names.
		m_svArtifact.ResetPosition();
		m_gridArtifact.Reposition();
	}
	/// <summary>
	/// 神兵类型升级
	/// </summary>
	private void SetLevelUI()
	{
		// Unowned artifacts report level 0 here; the Max clamp shows them at level 1. The same
		// clamp is used in SetItemUI and SetCurrentUI.
		byte lv = (byte)Mathf.Max(1, Single<CAccountData>.Instance.GetArtifactLevel(m_Info.usID));
		eLevelUpState state = Single<ArtifactUtility>.Instance.GetArtifactLvUpState(m_Info);
		// The required level and energy come from the artifact's formula arrays evaluated at the
		// current level.
		m_lbNeedLevel.text = string.Format("{0}{1}", Language.Get("NEED_LEVEL"), (int)MGUtility.GetFormulaResult(m_Info.fLevelArr, lv));
		// The gradient is applied only when the upgrade state is eLevelUpState.level.
		m_lbNeedLevel.applyGradient = state == eLevelUpState.level;
		m_lbNeedEnergy.text = ((int)MGUtility.GetFormulaResult(m_Info.fEnergyArr, lv)).ToString();
		m_CurLvItem.SetUI(m_Info, lv);
		// The next level is capped at btMaxLv. At max level 10, both items show level 10.
		byte nextLevel = (byte)Mathf.Min(m_Info.btMaxLv, lv + 1);
		m_NextLvItem.SetUI(m_Info, nextLevel);
	}
	/// <summary>
	/// 技能升级ui
	/// </summary>
	private void SetSkillUI()
	{
		//当前那级技能
		CSkillInfo skill = Single<ArtifactUtility>.Instance.GetRealSkill(m_Info);
		// Gives up when there is no current skill, which leaves the previous text in place.
		// m_lbNeedLevel and m_lbNeedEnergy are shared with SetLevelUI, so the last tab drawn
		// decides their text.
		if (skill == null)
		{
			return;
		}
		m_spActivateSkillIcon.atlas = IConManager.Instance.UIAtlas;
		m_spActivateSkillIcon.spriteName = skill.PictureName;
		m_lbActivateSkillName.text = StringX.GetStringX(skill.Name);
		m_lbActivateSkillLevel.text = skill.btLevel.ToString();
		m_lbActivateSkillDes.text = StringX.GetStringX(skill.Introduction);
		eLevelUpState state = Single<ArtifactUtility>.Instance.GetSkillLvUpState(m_Info);
        m_lbNeedLevel.text = string.Format("{0}{1}", Language.Get("10749"), skill.btNeedLv);
		// Here the gradient covers both the level state and the none state.
		m_lbNeedLevel.applyGradient = state == eLevelUpState.level || state == eLevelUpState.none;
		m_lbNeedEnergy.text = skill.iGem.ToString();
		//下一等级技能成数据
		CSkillInfo next = Single<CSkillManager>.Instance.GetSkillInfo(skill.usLevelupSkill);
        // When the skill has no next level, the current introduction is shown in the next-level
        // slot.
        m_lbNextSkillDes.text = next == null ? StringX.GetStringX(skill.Introduction) : StringX.GetStringX(next.Introduction);
	}
	/// <summary>
	/// 设置未激活界面
	/// </summary>
	private void SetUnactivateUI()
	{
		//显示材料
		CItem weapon = Single<GameConfig>.Instance.GetItemInfo(m_Info.usID);
		// The artifact must also exist as an item config entry, even though only the material is
		// drawn.
		if (weapon == null)
		{
			return;
		}
		ushort matSmeltId = 0, matSmeltNum = 0, matEquipId = 0;
		// GetMaterialInfo fills the three ids through ref. The icon shows the matEquipId item with
		// a count label built from matSmeltNum.
		MGUtility.GetMaterialInfo(m_Info.usID, ref matSmeltId, ref matSmeltNum, ref matEquipId);
		CItem item = Single<GameConfig>.Instance.GetItemInfo(matEquipId);
		if (item == null)
		{
			return;
		}
		m_iconMat.InitICon(item, false, false, 0, MGUtility.GetItemNumWithColor(matEquipId, matSmeltNum, false));
	}
	/// <summary>
	/// 设置item
	/// </summary>
	private void SetItemUI()
	{
		// Refreshes every grid item from config and account level. Ids without a config entry are
		// skipped.
		foreach (KeyValuePair<ushort, ArtifactItem> kvp in m_ArtifactObjDic)
		{
			byte lv = (byte)Mathf.Max(1, Single<CAccountData>.Instance.GetArtifactLevel(kvp.Key));
			CArtifactInfo info = Single<GameConfig>.Instance.GetArtifactInfo(kvp.Key);
			if (info == null)
				continue;
			kvp.Value.SetUI(info, lv);
		}
	}
	/// <summary>
	/// 设置状态
	/// </summary>
	private void SetStateUI()
	{
		//获取状态
		eItemState state = Single<ArtifactUtility>.Instance.GetUseState(m_Info);
		//激活与未激活状态
		if (state == eItemState.CanNotActicate || state == eItemState.CanActivate)
		{
			// Both unactivated states swap in the unactivated root and draw its material icon.
			// Every other state shows the activated root.
			m_rootUnActivate.SetActive(true);
			m_rootActivate.SetActive(false);
			SetUnactivateUI();
		}
		else
		{
			m_rootUnActivate.SetActive(false);
			m_rootActivate.SetActive(true);
		}
		//详细内容
		m_effectBtnActivate.SetActive(state == eItemState.CanActivate);
		m_goUsing.SetActive(state == eItemState.use);
		// The awake button sprite depends on whether activation is currently possible.
		m_spBtnAwake.spriteName = state == eItemState.CanActivate ? "anniu07" : "anniu03";
		m_spBtnUse.gameObject.SetActive(state != eItemState.use);
		// The background effect is shown only for artifacts the account holds data for.
		m_effectBG.SetActive(Single<CAccountData>.Instance.m_ArtifactDataDic.ContainsKey(m_Info.usID));
		//神兵链带
		m_aniChain.gameObject.SetActive(state == eItemState.CanNotActicate || state == eItemState.CanActivate);
		m_aniChain.Play("Attack");
		// The model view is tinted black only when the artifact cannot yet be activated.
		m_texCameraView.color = state == eItemState.CanNotActicate ? Color.black : Color.white;
	}
	/// <summary>
	/// 设置切换状态
	/// </summary>
	private void SetTabUI()
	{
		// Shows the root of the current tab and marks its tab button with the selected sprite.
		m_rootLevel.SetActive(m_eTab == eTab.eLevel);
		m_rootSkill.SetActive(m_eTab == eTab.eSkill);
		m_btnLevel.spriteName = m_eTab == eTab.eLevel ? "Tab01" : "Tab02";
		m_btnSkill.spriteName = m_eTab == eTab.eSkill ? "Tab01" : "Tab02";
	}
	/// <summary>
	/// 设置所有基础信息
	/// </summary>
	private void SetCurrentUI()
	{
		//神值
		m_lbTotalEnergyNum.text = Single<CAccountData>.Instance.ArtifactEnergy.ToString();
		m_lbHaveEnergy.text = Single<CAccountData>.Instance.ArtifactEnergy.ToString();
		//当前使用的技能
		CSkillInfo skill = Single<ArtifactUtility>.Instance.GetRealSkill(m_Info);
		// Without a skill, both the skill icon and m_MainLvItem keep their previous display.
		if (skill == null)
		{
			return;
		}
		m_spSkillIcon.spriteName = skill.PictureName;
		m_spSkillIcon.atlas = IConManager.Instance.UIAtlas;
        //神位
		byte lv = (byte)Mathf.Max(1, Single<CAccountData>.Instance.GetArtifactLevel(m_Info.usID));
		m_MainLvItem.SetUI(m_Info,lv);
	}
	/// <summary>
	/// 设置前线按钮
	/// </summary>
	public void SetRedPointUI()
	{
		// The develop button carries a dot when either the level upgrade or the skill upgrade is
		// possible.
		bool isLvUp = Single<ArtifactUtility>.Instance.GetArtifactLvUpState(m_Info) == eLevelUpState.can;
		bool isSkillLvUp = Single<ArtifactUtility>.Instance.GetSkillLvUpState(m_Info) == eLevelUpState.can;
		HomeWindow.Instance.ShowRedPoint(isLvUp, m_btnLevel.gameObject);
		HomeWindow.Instance.ShowRedPoint(isSkillLvUp, m_btnSkill.gameObject);
		HomeWindow.Instance.ShowRedPoint(isLvUp || isSkillLvUp, m_btnDevelop);
	}
	/// <summary>
	/// Hides the current model, then either shows the cached model for the selected id or starts an
	/// asynchronous load. The previous model stays hidden until the load callback runs.
	/// </summary>
	private void LoadModel()
	{
		if (m_goModel != null)
		{
			m_goModel.SetActive(false);
		}
		if (m_ModelDic.ContainsKey(m_Info.usID))
		{
			m_goModel = m_ModelDic[m_Info.usID];
			m_goModel.SetActive(true);
			return;
		}
		BundleManager.PartObject part = new BundleManager.PartObject(new CPosBundle
		{
			usId = m_Info.usID,
			position =m_Info.Pos,
			rotation  =m_Info.Rot,
			scale = Vector3.one
		});
		// The bundle is named "W" followed by the model id, and is placed with the config position
		// and rotation at unit scale.
		part.AddMain("W" + m_Info.usModelId);
		part.StartLoading(LoadGodCallBack);
	}

	/// <summary>
	/// The load finishes later, so the callback checks that the window is still open and the id is
	/// not yet cached before keeping the object.
	/// </summary>
	private void LoadGodCallBack(GameObject go, CBundleBase bundleBase)
	{
		if (!Instance.gameObject.activeSelf)
		{
			Single<BundleManager>.Instance.DestoryObject(go);
			return;
		}
		CPosBundle posInfo = bundleBase as CPosBundle;
		if (m_ModelDic.ContainsKey(posInfo.usId))
		{
			Single<BundleManager>.Instance.DestoryObject(go);
			return;
		}
		GameMain.Instance.OnChangeModelLayer(go, "Stop");
		go.transform.localScale = posInfo.scale;
		go.transform.localPosition = posInfo.position;
		go.transform.localEulerAngles = posInfo.rotation;
		// Each id is cached only once; a later load of the same id is destroyed above.
		m_ModelDic.Add(posInfo.usId, go);
		// A model that finishes after the user selected another artifact is kept in the cache but
		// hidden.
		if (m_Info == null || posInfo.usId != m_Info.usID)
		{
			go.SetActive(false);
			return;
		}
		m_goModel = go;
	}
	/// <summary>
	/// 刷新神器等级
	/// </summary>
	public void RefreshArtifactLevel()
	{
		// Shows the level-up effect, then after a delay of 1 hides it and redraws the level tab,
		// the main info and every grid item.
		m_effectLevelUp.SetActive(true);
		LevelMusicManager.instance.PlayMusic(3);
		Single<CTimeDelayerManager>.Instance.SetTimeDelayer(1, (object[] par) =>
		{
			m_effectLevelUp.SetActive(false);
			SetLevelUI();
			SetCurrentUI();
			SetItemUI();
		});
	}
	/// <summary>
	/// 激活神兵
	/// </summary>
	public void RefreshActivate()
	{
		// After a delay of 1.5, redraws state, red dots, items and forge data. It then forces the
		// activated layout whatever GetUseState returns, updates the home red dot and resumes the
		// guide.
		m_effectActivate.SetActive(true);
		LevelMusicManager.instance.PlayMusic(3);
		Single<CTimeDelayerManager>.Instance.SetTimeDelayer(1.5f, (object[] par) =>
		{
			m_effectActivate.SetActive(false);
			SetStateUI();
			SetRedPointUI();
			SetItemUI();
			InitData();
			m_rootUnActivate.SetActive(false);
			m_rootActivate.SetActive(true);
			HomeWindow.Instance.OnRefreshArtifaceRedPoint();
			Single<NoviceGuide>.Instance.Resume();
		});
	}
	/// <summary>
	/// 刷新神器技能
	/// </summary>
	public void RefreshSkillLevel()
	{
		// Redraws the skill tab, main info and items after a delay of 1.5, once the awake effect
		// has played.
		m_effectSkillAwake.SetActive(true);
		LevelMusicManager.instance.PlayMusic(2);
		Single<CTimeDelayerManager>.Instance.SetTimeDelayer(1.5f, (object[] par) =>
		{
			m_effectSkillAwake.SetActive(false);
			SetSkillUI();
			SetCurrentUI();
			SetItemUI();
		});
	}
	/// <summary>
	/// 幻化激活
	/// </summary>
	public void RefreshUseArtifact()
	{
		//初始化技能的星星
		InitData();
		// Runs without a delay. Sort runs last because the use state feeds into each item's sort
		// name.
		SetStateUI();
		Sort();
	}
	/// <summary>
	/// Reloads the account data for the selected id before OnSelect redraws, and returns early when
	/// it is missing. ForgeRoot then receives the new data.
	/// </summary>
	public void RefreshForge()
	{
		selectData = Single<CAccountData>.Instance.GetArtifactData(m_Info.usID);
		if (selectData == null)
		{
			Debug.LogError("Error" + m_Info.usID);
			return;
		}
		//当前锻造信息
		OnSelect(m_Info);
		SetCurrentUI();
		SetItemUI();
		InitData();
		ForgeRoot.Init(m_Info, selectData);
	}
	
	/// <summary>
	/// 刷新神器升阶
	/// </summary>
	/// <param name="oldId"></param>
	/// <param name="newId"></param>
	public void RefreshAdva(ushort oldId, ushort newId)
	{
		// The marker is moved out of the old item first, so it is not destroyed along with that
		// item.
		if (m_ArtifactObjDic.ContainsKey(oldId))
		{
			m_goSelect.transform.parent = m_gridArtifact.transform.parent;
			DestroyImmediate(m_ArtifactObjDic[oldId].gameObject);
			m_ArtifactObjDic.Remove(oldId);
		}
		// The new item is added only if newId is in the config. newId must also not already be in
		// m_ArtifactObjDic, or Add throws.
		if (Single<GameConfig>.Instance.m_ArtifactDic.ContainsKey(newId))
		{
			GameObject go = Resources.Load("ArtifactItem") as GameObject;
			GameObject itemObj = Instantiate(go) as GameObject;
			MGUtility.Attach(m_gridArtifact.gameObject, itemObj);
			ArtifactItem item = itemObj.GetComponent<ArtifactItem>();
			item.awake();
			m_ArtifactObjDic.Add(newId, item);
		}
		Sort();
		// The config indexer throws if newId is absent, so the selection assumes newId is a
		// configured artifact.
		OnSelect(Single<GameConfig>.Instance.m_ArtifactDic[newId]);
		SetCurrentUI();
		SetItemUI();
		InitData();
		selectData = Single<CAccountData>.Instance.GetArtifactData(m_Info.usID);
		if (selectData == null)
		{
			Debug.LogError("Error" + m_Info.usID);
			return;
		}
		ForgeRoot.Init(m_Info, selectData);
	}
	/// <summary>
	/// 点击图标获取材料
	/// </summary>
	/// <param name="go"></param>
	private void OnGetMatClick(GameObject go)
	{
		// Looks up the selected artifact's materials and opens the origin view for one of the
		// returned ids.
		LevelMusicManager.instance.PlayMusic(0);
		ushort smeltMatId = 0, matSmeltNum = 0, matEquipId = 0;
		MGUtility.GetMaterialInfo(m_Info.usID, ref matEquipId, ref smeltMatId, ref matSmeltNum);
		MGUtility.ShowMaterialOrigin(matSmeltNum);
	}
	/// <summary>
	/// 点击神兵图标显示Tip
	/// </summary>
	/// <param name="go"></param>
	private void OnSkillIconClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0);
		// The tip is placed at the icon and uses the depth of its parent panel.
		CSkillInfo skill = Single<ArtifactUtility>.Instance.GetRealSkill(m_Info);
		if (skill == null)
		{
			return;
		}
		GameMain.Instance.ShowTip(
			skill.Name,
			StringX.GetStringX(skill.Introduction),
			go.transform.position,
			go.GetComponentInParent<UIPanel>().depth, true);
	}
	/// <summary>
	/// 单击获取神值
	/// </summary>
	/// <param name="go"></param>
	private void onBtnGetEnergyClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0);
		// With no artifact set on the account, a message is shown and nothing is opened.
		if (Single<CAccountData>.Instance.m_ArtifactId == 0)
		{
			MGUtility.Message(Language.Get("10888"));
			return;
		}
		// The plunder level of the first chapter, where opponents give artifact energy.
		PlunderDataManage.Instance.OpenRobItem(1, Single<CAccountData>.Instance.m_ArtifactId);
		// The flag is set after opening the plunder view. OnBtnCloseClick clears it.
		Single<CAccountData>.Instance.FromGodWeapon = true;
	}
	/// <summary>
	/// 单击关闭按钮
	/// </summary>
	/// <param name="go"></param>
	private void OnBtnCloseClick(GameObject go)
	{
		// Hiding the window triggers OnDisable, which releases cached models. The main role is
		// then given the model of the account's artifact, if one is set.
		LevelMusicManager.instance.PlayMusic(1);
		gameObject.SetActive(false);
		Single<CAccountData>.Instance.FromGodWeapon = false;
		if (Single<CAccountData>.Instance.m_ArtifactId != 0)
		{
			ushort artId = Single<GameConfig>.Instance.GetArtifactModelId(Single<CAccountData>.Instance.m_ArtifactId);
			Single<CCityManager>.Instance.MainRole.ChangeArtifact(artId);
		}
	}
	/// <summary>
	/// 单击神位升级按钮
	/// </summary>
	/// <param name="go"></param>
	private void OnBtnArtifactLvUpClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0);
		// Every blocking state returns with its own message. Any other state falls through and
		// sends the upgrade request for the selected id.
		eLevelUpState state = Single<ArtifactUtility>.Instance.GetArtifactLvUpState(m_Info);
		switch (state)
		{
			case eLevelUpState.maxLv:
				MGUtility.Message(Language.Get("1382"));
				return;
			case eLevelUpState.level:
				MGUtility.Message(Language.Get("1426"));
				return;
			case eLevelUpState.material:
				MGUtility.Message(Language.Get("10858"));
				return;
			case eLevelUpState.none:
				MGUtility.Message(Language.Get("20155"));
				return;
		}
		CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_UPGRADE_ARTIFACT);
		packet.PushU16(m_Info.usID);
		packet.SendMsgToServer(true, 10);
	}
	/// <summary>
	/// 单击关闭说明界面
	/// </summary>
	/// <param name="go"></param>
	private void OnBtnCloseIllustrateClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(1);
		m_panelIllustrate.SetActive(false);
	}
	/// <summary>
	/// 单击说明按钮
	/// </summary>
	/// <param name="go"></param>
	private void onbtnIllustrateClick(GameObject go)
	{
		// Falls back to the level-1 energy entry when the max-level entry is missing. usTime / 60
		// is integer division, so 3600 becomes 60 and 150 becomes 2. Energy shows as 0 when the
		// account has no artifact.
		LevelMusicManager.instance.PlayMusic(0);
		m_panelIllustrate.SetActive(true);
		byte maxLv = Single<ArtifactUtility>.Instance.GetMaxLevel();
		CArtifactEnergyInfo infoE = Single<GameConfig>.Instance.GetArtifactEnergyInfo(maxLv);
		if (infoE == null)
		{
			infoE = Single<GameConfig>.Instance.GetArtifactEnergyInfo(1);
			if (infoE == null)
			{
				return;
			}
		}
		m_lbIllustrate.text = string.Format(Language.Get("10774"), infoE.usTime / 60, Single<CAccountData>.Instance.m_ArtifactId == 0 ? 0 : infoE.usEnergy);
	}

	/// <summary>
	/// 单击技能升级按钮
	/// </summary>
	/// <param name="go"></param>
	private void onBtnSkillLvUpClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0);
		// Same checks as the level upgrade, with its own message for the none state. The packet
		// then carries the artifact id followed by the current skill id, in push order.
		eLevelUpState state = Single<ArtifactUtility>.Instance.GetSkillLvUpState(m_Info);
		switch (state)
		{
			case eLevelUpState.maxLv:
				MGUtility.Message(Language.Get("1382"));
				return;
			case eLevelUpState.level:
				MGUtility.Message(Language.Get("1426"));
				return;
			case eLevelUpState.material:
				MGUtility.Message(Language.Get("10858"));
				return;
			case eLevelUpState.none:
				MGUtility.Message(Language.Get("1841"));
				return;
		}
		CSkillInfo skill = Single<ArtifactUtility>.Instance.GetRealSkill(m_Info);
		if (skill == null)
		{
			return;
		}
		CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ARTIFACT_SKILL_UPGRADE);
		packet.PushU16(m_Info.usID);
		packet.PushU16(skill.usSkillID);
		packet.SendMsgToServer(true, 10);
	}
	/// <summary>
	/// 单击激活按钮
	/// </summary>
	/// <param name="go"></param>
	private void onBtnAwakeClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0);
		// Only CanActivate sends the activation request. CanNotActicate shows a message, and every
		// other state does nothing.
		eItemState state = Single<ArtifactUtility>.Instance.GetUseState(m_Info);
		switch (state)
		{
			case eItemState.CanActivate:
				CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ACTIVE_ARTIFACT);
				msg.PushU16(m_Info.usID);
				msg.SendMsgToServer(true, 10);
				break;
			case eItemState.CanNotActicate:
				MGUtility.Message(Language.Get("20205"));
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// 单击幻化按钮
	/// </summary>
	/// <param name="go"></param>
	private void onBtnUseClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0);
		// The use request is sent only from the activate state. In the use state the button itself
		// is hidden by SetStateUI.
		eItemState state = Single<ArtifactUtility>.Instance.GetUseState(m_Info);
		switch (state)
		{
			case eItemState.activate:
				CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHANGE_ARTIFACT);
				msg.PushU16(m_Info.usID);
				msg.SendMsgToServer(true, 10);
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// 单击技能按钮
	/// </summary>
	/// <param name="go"></param>
	private void OnBtnSkillClick(GameObject go)
	{
		// The skill panel is filled before SetTabUI reveals it.
		LevelMusicManager.instance.PlayMusic(0);
		m_eTab = eTab.eSkill;
		SetSkillUI();
		SetTabUI();
	}
	/// <summary>
	/// 单击等级按钮
	/// </summary>
	/// <param name="go"></param>
	private void OnBtnLevelClick(GameObject go)
	{
		// Mirrors OnBtnSkillClick for the level tab.
		LevelMusicManager.instance.PlayMusic(0);
		m_eTab = eTab.eLevel;
		SetLevelUI();
		SetTabUI();
	}
	/// <summary>
	/// Shows the rank window found under "Rank" in Awake.
	/// </summary>
	private void OnBtnRobRank(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0);
		m_rank.gameObject.SetActive(true);
	}
	/// <summary>
	/// Shows the fight report box that Awake hid.
	/// </summary>
	private void OnBntRobInfo(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0);
		m_fightTaskBox.gameObject.SetActive(true);
	}
	/// <summary>
	/// Hides the develop panel without changing m_eTab.
	/// </summary>
	private void OnBtnCloseDevelopClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0);
		m_rootDevelop.SetActive(false);
	}
	private void OnBtnDevelopClick(GameObject go)
	{
		// Always opens the develop panel on the level tab.
		LevelMusicManager.instance.PlayMusic(0);
		m_eTab = eTab.eLevel;
		SetTabUI();
		SetLevelUI();
		m_rootDevelop.SetActive(true);
	}
	/// <summary>
	/// The develop panel tab currently shown. SetTabUI maps each value to its root and button
	/// sprite.
	/// </summary>
	enum eTab
	{
		eSkill,
		eLevel,
	}

	/// <summary>
	/// Hides the reset panel that OnClickReset opened.
	/// </summary>
	internal void CloseReset()
	{
		ResetRoot.gameObject.SetActive(false);
	}
}
