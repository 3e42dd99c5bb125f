/*
 * Drives the magic-array screen, which has two pages: an activation page while the account's array
 * level is 0, and a tier and skill page after activation. Awake caches the widgets, wires every
 * button and builds one skill item and one preview item per configured record. OnEnable resets the
 * model cache and preview panel, then Show picks a page. Button handlers check eligibility through
 * MagicArrayUtility and send CMsgPacket requests, and the public Refresh methods rebuild the
 * affected parts when called. m_bCanClick is shared with the skill items and gates input while
 * level-up effects play.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicArrayWindow : BaseWindow
{
    /// <summary>
    /// 当前魔阵信息，如果玩家没有魔阵则为默认1阶，若有魔阵则为当前等级
    /// </summary>
    CMagicArrayInfo m_MagicArrayInfo;

    /// <summary>
    /// 点亮动画
    /// </summary>
    GameObject m_stretchActivate;

    /// <summary>
    /// 点亮动画
    /// </summary>
    GameObject m_stretchXActivate;

    /// <summary>
    /// 未激活
    /// </summary>
    GameObject m_stretchUnactivate;

    /// <summary>
    /// 未激活
    /// </summary>
    GameObject m_stretchXUnactivate;

    /// <summary>
    /// 返回
    /// </summary>
    GameObject m_btnClose;

    /// <summary>
    /// 战斗力
    /// </summary>
    UILabel m_lbFightability;

    /// <summary>
    /// 属性Grid
    /// </summary>
    UIGrid m_gridAttribute;

    /// <summary>
    /// 魔阵名字
    /// </summary>
    UILabel m_lbName;

    /// <summary>
    /// 预览
    /// </summary>
    UISprite m_spBtnPreview;

    /// <summary>
    /// 升阶按钮
    /// </summary>
    GameObject m_btnAdvance;

    /// <summary>
    /// 升阶按钮挡板
    /// </summary>
    GameObject m_btnAdvanceSpace;

    /// <summary>
    /// 升级进度
    /// </summary>
    UISprite m_spAdvanceProcess;
    UILabel m_lbAdvanceProcess;
    AwardIcon m_iconAdvanceMet;

    /// <summary>
    /// 强化
    /// </summary>
    UILabel m_lbPreview;
    AwardIcon m_iconIntensify;

    /// <summary>
    /// 强化进度
    /// </summary>
    GameObject m_btnIntensifySpace;

    /// <summary>
    /// 强化按钮,可以进度
    /// </summary>
    UISprite m_spIntensifyProcess;
    UILabel m_lbIntensifyProcess;
    UILabel m_lbIntensifyMetNum;

    /// <summary>
    /// 技能
    /// </summary>
    Dictionary<byte, MagicArraySkillItem> m_SkillObjDic = new Dictionary<byte, MagicArraySkillItem>();
    UIGrid m_gridSkill;
    UILabel m_lbSkillDes;
    CMagicArraySkillInfo m_SkillInfo;

    #region 升阶页面
    /// <summary>
    /// 升级特效
    /// </summary>
    GameObject m_effectLvUp;

    /// <summary>
    /// 技能选中特效
    /// </summary>
    GameObject m_effectSelect;

    /// <summary>
    /// 提示(未解锁还需多少级升阶)
    /// </summary>
    UILabel m_lbTip;

    /// <summary>
    /// 需要飞仙阶级
    /// </summary>
    UILabel m_lbNeedArrayLv;

    /// <summary>
    /// 魔阵简介
    /// </summary>
    UILabel m_lbArrayDes;

    /// <summary>
    /// 升阶按钮
    /// </summary>
    GameObject m_btnAdvanceArray;

    /// <summary>
    /// 属性
    /// </summary>
    private Dictionary<eAttribute, PetAttributeInfo> m_AttObjDic = new Dictionary<eAttribute, PetAttributeInfo>();
    #endregion

    #region 未激活页面
    /// <summary>
    /// 激活按钮
    /// </summary>
    GameObject m_btnActivate;

    /// <summary>
    /// 点击区域关闭
    /// </summary>
    GameObject m_btnCloseUnactivateWindow;

    /// <summary>
    /// 魔阵的名字
    /// </summary>
    UILabel m_lbUnactivateName;

    /// <summary>
    /// 魔阵的描述
    /// </summary>
    UILabel m_lbUnactivateDes;

    Animation m_aniChain;
    #endregion

    #region 预览页面
    /// <summary>
    /// 预览界面
    /// </summary>
    GameObject m_panelPreview;

    /// <summary>
    /// 滚动区
    /// </summary>
    UIScrollView m_svPreview;

    /// <summary>
    /// 预览Grid
    /// </summary>
    UIGrid m_gridPreview;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    GameObject m_btnClosePreview;

    Dictionary<byte, MagicPreviewItem> m_PreviewObjDic = new Dictionary<byte, MagicPreviewItem>();
    #endregion

    GameObject m_goModel;
    /// <summary>
    /// Set in Awake. Skill items reach the window through this field.
    /// </summary>
    public static MagicArrayWindow Instance;

    private bool m_bLevelUp = false;
    /// <summary>
    /// Public so MagicArraySkillItem can read and clear it. It is false until Show or InitData sets
    /// it true.
    /// </summary>
    public bool m_bCanClick = false;
    /// <summary>
    /// Filled in Awake from the first tier's material item.
    /// </summary>
    private uint m_uiGetExpPerPill = 0;

    private void Awake()
    {
        // base.Awake(false) runs before Instance is set and before any lookup.
        base.Awake(false);
        Instance = this;

        m_stretchActivate = MGUtility.GetObj(this.gameObject, "UIStretch");
        m_stretchUnactivate = MGUtility.GetObj(this.gameObject, "UIStretch_Unactivate");
        m_stretchXActivate = MGUtility.GetObj(this.gameObject, "UIStretchX");
        m_stretchXUnactivate = MGUtility.GetObj(this.gameObject, "UIStretchX_Unactivate");

        m_btnClose = MGUtility.GetObj(this.gameObject, "btn_Close");
        // Passed by ref, so the call works on the field itself.
        IConManager.Instance.ChangeSpt("return", ref m_btnClose);

        m_lbFightability = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/lb_FightAbility");
        m_gridAttribute = MGUtility.GetCompt<UIGrid>(this.gameObject, "UIStretchX/lb_Attribute/Grid_Attribute");
        m_lbName = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/TopTitleBar/Title/Label");
        m_spBtnPreview = MGUtility.GetCompt<UISprite>(this.gameObject, "UIStretchX/btn_Preview");

        m_btnAdvanceSpace = MGUtility.GetObj(this.gameObject, "UIStretchX/sp_AdvanceProcess/btn_AdvanceSpace");
        m_btnAdvance = MGUtility.GetObj(this.gameObject, "UIStretchX/sp_AdvanceProcess/btn_Advance");
        m_spAdvanceProcess = MGUtility.GetCompt<UISprite>(this.gameObject, "UIStretchX/sp_AdvanceProcess");
        m_lbAdvanceProcess = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/sp_AdvanceProcess/lb_AdvanceProcess");
        m_iconAdvanceMet = MGUtility.GetCompt<AwardIcon>(this.gameObject, "UIStretchX/sp_AdvanceProcess/AwardIcon");

        m_btnIntensifySpace = MGUtility.GetObj(this.gameObject, "UIStretchX/sp_IntensifyProcess/btn_IntensifySpace");
        m_iconIntensify = MGUtility.GetCompt<AwardIcon>(this.gameObject, "UIStretchX/sp_IntensifyProcess/AwardIcon");
        m_spIntensifyProcess = MGUtility.GetCompt<UISprite>(this.gameObject, "UIStretchX/sp_IntensifyProcess");
        m_lbIntensifyProcess = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/sp_IntensifyProcess/lb_IntensifyProcess");
        m_lbIntensifyMetNum = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/sp_IntensifyProcess/lb_IntensifyMetNum");
        m_lbPreview = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/btn_Preview/lb_Preview");
        m_gridSkill = MGUtility.GetCompt<UIGrid>(this.gameObject, "UIStretchX/Grid_Skill");
        m_lbSkillDes = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/lb_SkillDes");

        m_effectLvUp = MGUtility.GetObj(this.gameObject, "UIStretchX/effect_LvUp");
        m_effectSelect = MGUtility.GetObj(this.gameObject, "UIStretchX/Keep_UI_xuanze02");
        UISprite spLvUp = MGUtility.GetCompt<UISprite>(m_effectLvUp, "Fire_UI_chenggong/Fire_UI_chenggong/Sprite");
        IConManager.Instance.ChangeSpt("jjcg", ref spLvUp);
        m_lbTip = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/lb_Tip");
        m_lbNeedArrayLv = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/sp_AdvanceProcess/lb_NeedArrayLv");
        m_lbArrayDes = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretchX/lb_ArrayDes");
        m_btnAdvanceArray = MGUtility.GetObj(this.gameObject, "UIStretchX/btn_AdvanceArray");

        // These lookups search under the unactivated container rather than the window root, so
        // names like btn_Close resolve to that page's own widgets.
        m_btnActivate = MGUtility.GetObj(m_stretchXUnactivate, "btn_Activate");
        m_btnCloseUnactivateWindow = MGUtility.GetObj(m_stretchXUnactivate, "btn_Close");
        m_lbUnactivateName = MGUtility.GetCompt<UILabel>(m_stretchXUnactivate, "TopTitleBar/Title/Label");
        m_lbUnactivateDes = MGUtility.GetCompt<UILabel>(m_stretchXUnactivate, "lb_Des");
        m_aniChain = MGUtility.GetCompt<Animation>(m_stretchXUnactivate, "suolian");

        m_panelPreview = MGUtility.GetObj(this.gameObject, "UIStretchX/Panel_Preview");
        // The scroll view is looked up from the root, not under UIStretchX like the preview panel,
        // and the two are always shown and hidden together.
        m_svPreview = MGUtility.GetCompt<UIScrollView>(this.gameObject, "sv_Preview");
        m_gridPreview = MGUtility.GetCompt<UIGrid>(this.gameObject, "sv_Preview/UIStretchX/Grid_preview");
        m_btnClosePreview = MGUtility.GetObj(this.gameObject, "UIStretchX/Panel_Preview/btn_Close");

        UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;
        UIEventListener.Get(m_spBtnPreview.gameObject).onClick = OnBtnPreviewClick;
        UIEventListener.Get(m_btnIntensifySpace).onClick = OnBtnIntensifySpaceClick;
        UIEventListener.Get(m_btnAdvanceSpace).onClick = OnBtnAdvanceSpaceClick;
        UIEventListener.Get(m_btnAdvance).onClick = OnBtnAdvanceClick;
        UIEventListener.Get(m_btnCloseUnactivateWindow).onClick = OnBtnCloseClick;
        UIEventListener.Get(m_btnActivate).onClick = OnBtnActivateClick;
        // The advance-array button triggers tier intensify, not skill advance. Skill advance goes
        // through m_btnAdvance.
        UIEventListener.Get(m_btnAdvanceArray).onClick = OnBtnIntensifyClick;
        UIEventListener.Get(m_btnClosePreview).onClick = OnBtnClosePreviewClick;

        // Fills m_AttObjDic by ref, and SetArrayUI later looks up attribute cells in it.
        AttributeUtility.CreateAttributeCell(m_gridAttribute, false, ref m_AttObjDic);
        CreateSkillCell();
        CreatePreviewCell();

        // Only the first tier in enumeration order is read, because of the break below. Its
        // material item's usGetActivityValue becomes the experience per pill.
        foreach (var magicInfoItem in Single<GameConfig>.Instance.m_MagicArrayDic)
        {
            CItem pill = Single<GameConfig>.Instance.GetItemInfo(magicInfoItem.Value.usMaterialID);
            if (pill != null)
                m_uiGetExpPerPill = pill.usGetActivityValue;
            break;
        }
    }

    #region 创建
    /// <summary>
    /// 创建技能图标
    /// </summary>
    void CreateSkillCell()
    {
        GameObject prefab = Resources.Load("MagicArraySkillItem") as GameObject;

        foreach (var skillItem in GameConfig.Instance.m_MagicArraySkillDic)
        {
            GameObject go = Instantiate(prefab) as GameObject;
            MGUtility.Attach(m_gridSkill.gameObject, go);
            // Skill items are keyed by skill id. A duplicate key would make Dictionary.Add throw,
            // and SetSkillUI and RefreshSkillUI find items through this map.
            m_SkillObjDic.Add(skillItem.Key, go.GetComponent<MagicArraySkillItem>());
            go.GetComponent<MagicArraySkillItem>().SetUI(skillItem.Value);
        }
    }

    /// <summary>
    /// 创建预览
    /// </summary>
    void CreatePreviewCell()
    {
        GameObject prefab = Resources.Load("MagicPreviewItem") as GameObject;

        foreach (var magicInfoItem in GameConfig.Instance.m_MagicArrayDic)
        {
            GameObject go = Instantiate(prefab) as GameObject;
            MGUtility.Attach(m_gridPreview.gameObject, go);
            // Keyed by tier level, but RefreshArrayUI finds preview items by child order, not
            // through this map.
            m_PreviewObjDic.Add(magicInfoItem.Key, go.GetComponent<MagicPreviewItem>());
            go.GetComponent<MagicPreviewItem>().SetUI(magicInfoItem.Value);
        }
    }
    #endregion

    void OnEnable()
    {
        // 0xff never matches a real level, so the first ShowModel call after the window opens
        // always reloads the model. OnDisable has just destroyed it.
        curMagicLevel = 0xff;
        m_svPreview.gameObject.SetActive(false);
        m_panelPreview.SetActive(false);
        Show();
    }

    void OnDisable()
    {
        // m_goModel is set only once the asynchronous load callback has run.
        if (m_goModel != null)
            Single<BundleManager>.Instance.DestoryObject(m_goModel);
        m_goModel = null;
    }

    void OnDestroy()
    {
        // The dictionaries are nulled after clearing, so no method that uses them may run after
        // OnDestroy.
        foreach (var item in m_SkillObjDic)
        {
            DestroyImmediate(item.Value.gameObject);
        }
        m_SkillObjDic.Clear();
        m_SkillObjDic = null;

        foreach (var item in m_AttObjDic)
        {
            DestroyImmediate(item.Value.gameObject);
        }
        m_AttObjDic.Clear();
        m_AttObjDic = null;

        foreach (var item in m_PreviewObjDic)
        {
            DestroyImmediate(item.Value.gameObject);
        }
        m_PreviewObjDic.Clear();
        m_PreviewObjDic = null;
    }

    private void Show()
    {
        // Level 0 means the array is not activated. Only the activation page is shown, and the
        // close button is hidden, so the player leaves through that page's own close button.
        if (Single<CAccountData>.Instance.m_MagicArrayLevel == 0)
        {
            //没有激活
            m_bCanClick = true;
            m_btnClose.SetActive(false);
            m_stretchActivate.SetActive(false);
            m_stretchXActivate.SetActive(false);
            m_stretchUnactivate.SetActive(true);
            m_stretchXUnactivate.SetActive(true);

            // Only the first configured tier is shown, because of the break. It provides the name,
            // the description and the model on the activation page.
            foreach (var item in Single<GameConfig>.Instance.m_MagicArrayDic)
            {
                m_lbUnactivateName.text = StringX.GetStringX(item.Value.strName);
                m_lbUnactivateDes.text = StringX.GetStringX(item.Value.strDes);
                m_aniChain.Play("Attack");
                //设置模型
                ShowModel(item.Value.btLevel);
                break;
            }
        }
        else
        {
            //有魔阵
            m_btnClose.SetActive(true);
            m_stretchActivate.SetActive(true);
            m_stretchXActivate.SetActive(true);
            m_stretchUnactivate.SetActive(false);
            m_stretchXUnactivate.SetActive(false);

            // Runs only on the activated page. HomeWindow.Instance must exist at this point.
            HomeWindow.Instance.InitMaskUI(1);

            InitData();
            SetSkillItemUI();

            // Selects the first configured skill, so m_SkillInfo is non-null before RefreshSkillUI
            // or the advance buttons can use it.
            foreach (var skill in GameConfig.Instance.m_MagicArraySkillDic)
            {
                SetSkillUI(skill.Value);
                break;
            }
        }
    }

    public void InitData()
    {
        //存储玩家魔阵已有的属性
        CMagicArrayInfo magicArray = GameConfig.Instance.GetMagicArrayInfo(Single<CAccountData>.Instance.m_MagicArrayLevel == 0 ? (byte)1 : Single<CAccountData>.Instance.m_MagicArrayLevel);
        if (magicArray == null) return;
        m_MagicArrayInfo = magicArray;
        //UI设置
        SetArrayUI(magicArray);

        m_bLevelUp = false;
        // Re-enables input, so calling this also ends any click block that was in place.
        m_bCanClick = true;
        m_lbPreview.text = Language.Get("10726");
        m_spBtnPreview.spriteName = "anniu04";
    }

    private void SetArrayUI(CMagicArrayInfo info)
    {
        m_lbName.text = StringX.GetStringX(info.strName);
        m_lbArrayDes.text =StringX.GetStringX(info.strDes);
        m_lbFightability.text = MGUtility.GetFightAbility(info.AttributeDic).ToString();
        AttributeUtility.SetAttributeUI(m_AttObjDic, info.AttributeDic,false);
        m_gridAttribute.Reposition();
        m_lbIntensifyProcess.text = Single<CAccountData>.Instance.m_MagicArrayExp.ToString();
        // A tier with uiExp 0 shows a full bar. Otherwise, for example, 40 experience against
        // uiExp 100 fills 0.4.
        m_spIntensifyProcess.fillAmount = info.uiExp == 0 ? 1 : (float)Single<CAccountData>.Instance.m_MagicArrayExp / (float)info.uiExp;
        m_lbIntensifyMetNum.text = MGUtility.GetItemNumWithColor(info.usMaterialID, info.usMaterialNum);
        CItem item = Single<GameConfig>.Instance.GetItemInfo(info.usMaterialID);
        // If the material item config is missing, the icon and the model are not updated.
        if (item == null) return;
        m_iconIntensify.InitICon(item, false, false);
        //显示模型
        ShowModel(info.btLevel);
    }

    /// <summary>
    /// 设置已选中技能的属性和加成
    /// </summary>
    public void SetSkillUI(CMagicArraySkillInfo info)
    {
        // m_SkillInfo is stored before the key check, so it changes even when no item exists for
        // the skill.
        m_SkillInfo = info;
        if (!m_SkillObjDic.ContainsKey(info.btID)) return;
        m_effectSelect.transform.position = m_SkillObjDic[info.btID].transform.position;
        // Looks for the player skill whose btIndex equals btEnhanceIndex. If none matches,
        // m_lbSkillDes keeps its previous text.
        for (int i = 0; i < Single<CAccountData>.Instance.m_SkillArray.Count; i++)
        {
            ushort skillID = Single<CAccountData>.Instance.m_SkillArray[i];
            CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(skillID);
            if (skillInfo == null) continue;
            if (skillInfo.btIndex == info.btEnhanceIndex)
            {
                // The format arguments are the boosted skill's name and the enhance value as a
                // percentage, so 0.15 becomes 15.
                m_lbSkillDes.text = "[00]aaaaaaaaaa[--]" + string.Format(StringX.GetStringX(info.strDes), StringX.GetStringX(skillInfo.Name), 100f * Single<MagicArrayUtility>.Instance.GetSkillEnhanceNum(info));
                break;
            }
        }

        //进阶条
        if (Single<CAccountData>.Instance.m_MagicArraySkillDic.ContainsKey(info.btID))
        {
            m_spAdvanceProcess.gameObject.SetActive(true);
            m_lbTip.gameObject.SetActive(false);

            CItem item = Single<GameConfig>.Instance.GetItemInfo(info.usMetiralID);
            if (item == null) return;
            m_iconAdvanceMet.InitICon(item, false, false);
            // Owned material over the amount needed at the current level. For example, 3 owned
            // with 6 needed fills 0.5, and more than needed gives a value above 1.
            m_spAdvanceProcess.fillAmount = (float)Single<CAccountData>.Instance.GetItemCount(info.usMetiralID) / Single<MagicArrayUtility>.Instance.GetSkillMetiralNum(info);
            m_lbAdvanceProcess.text = MGUtility.GetItemNumWithColor(info.usMetiralID, Single<MagicArrayUtility>.Instance.GetSkillMetiralNum(info));
            // Shows this tier's cap for the skill, or 0 when the tier has no entry for it.
            m_lbNeedArrayLv.text = string.Format(Language.Get("10843"), m_MagicArrayInfo.MaxSkillLvDic.ContainsKey(info.btID) ? m_MagicArrayInfo.MaxSkillLvDic[info.btID] : 0);
        }
        else
        {
            m_spAdvanceProcess.gameObject.SetActive(false);
            m_lbTip.gameObject.SetActive(true);
            // An unlock level of 0 selects a fixed text. Otherwise the text is formatted with the
            // unlock level.
            m_lbTip.text = info.btUnlockLevel == 0 ? Language.Get("10063") : string.Format(Language.Get("10739"), info.btUnlockLevel);
        }
    }

    /// <summary>
    /// 设置技能Item的UI
    /// </summary>
    private void SetSkillItemUI()
    {
        // Only learned skills are refreshed. Items for unlearned skills keep the state
        // CreateSkillCell gave them.
        foreach (var item in Single<CAccountData>.Instance.m_MagicArraySkillDic)
        {
            if (m_SkillObjDic.ContainsKey(item.Key))
            {
                CMagicArraySkillInfo magicArraySkillInfo = GameConfig.Instance.GetMagicArraySkillInfo(item.Key);
                if (magicArraySkillInfo == null) continue;
                m_SkillObjDic[item.Key].SetUI(magicArraySkillInfo);
            }
        }
    }

    byte curMagicLevel = 0xff;
    /// <summary>
    /// An id of 0 is ignored. A new model is requested only when id differs from curMagicLevel.
    /// </summary>
    private void ShowModel(byte id)
    {
        if (id == 0) return;
        if (curMagicLevel != id)
        {
            // Stores the account's array level, not id. On the activation page it becomes 0, so
            // the next call with a nonzero id reloads.
            curMagicLevel = Single<CAccountData>.Instance.m_MagicArrayLevel;
            if (null != m_goModel)
            {
                Single<BundleManager>.Instance.DestoryObject(m_goModel);
            }
            CMagicArrayInfo arryInfo = GameConfig.Instance.GetMagicArrayInfo(id);

            BundleManager.PartObject part = new BundleManager.PartObject();
            // The bundle name is "P" followed by strEffectName. OnBtnCloseClick also parses
            // strEffectName as a number.
            part.AddMain("P" + arryInfo.strEffectName);
            Single<BundleManager>.Instance.CreateObject(part, CreateMagicModel);
        }
    }

    /// <summary>
    /// 创建魔阵模型
    /// </summary>
    private void CreateMagicModel(GameObject go, CBundleBase bundleBase)
    {
        go.transform.eulerAngles = new Vector3(90, 0, 0);
        GameMain.Instance.OnChangeModelLayer(go, "Stop");
        // Saved so OnDisable and the next ShowModel can destroy the model.
        m_goModel = go;
    }

    /// <summary>
    /// 技能升阶后刷新界面
    /// </summary>
    public void RefreshSkillUI()
    {
        // Uses the skill chosen last through SetSkillUI, and returns if no item exists for it.
        if (!m_SkillObjDic.ContainsKey(m_SkillInfo.btID))
            return;
        m_SkillObjDic[m_SkillInfo.btID].RefreshLvUp(m_SkillInfo);
        SetSkillUI(m_SkillInfo);
        HomeWindow.Instance.OnRefreshMagicArray();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void RefreshArrayUI(bool lvUp)
    {
        // InitData runs first and sets m_bCanClick true, so the block below comes after it and
        // lasts the full 2 seconds.
        InitData();
        if (lvUp)
        {
            m_effectLvUp.gameObject.SetActive(true);
            LevelMusicManager.instance.PlayMusic(2, false, MusicTag.button);
            m_bCanClick = false;
            Single<CTimeDelayerManager>.Instance.SetTimeDelayer(2, delegate(object[] par)
            {
                m_effectLvUp.gameObject.SetActive(false);
                m_bCanClick = true;
            });

            // Children are matched by position: the child at index i gets tier i+1, and indexes
            // with no such tier are skipped.
            MagicPreviewItem[] tObj = m_gridPreview.GetComponentsInChildren<MagicPreviewItem>(true);
            for (int i=0;i < tObj.Length;i++)
            {
                if (!GameConfig.Instance.m_MagicArrayDic.ContainsKey((byte)(i + 1)))
                {
                    continue;
                }
                tObj[i].SetUI(GameConfig.Instance.m_MagicArrayDic[(byte)(i + 1)]);
            }
        }
        HomeWindow.Instance.OnRefreshMagicArray();
    }

    /// <summary>
    /// 学习，飞仙丹吞噬后刷新
    /// </summary>
    public void RefreshAllSkillUI()
    {
        SetSkillItemUI();
        SetSkillUI(m_SkillInfo);
        HomeWindow.Instance.OnRefreshMagicArray();
    }

    /// <summary>
    /// 激活完成后刷新UI
    /// </summary>
    public void RefreshActivate()
    {
        // After activation the account level is nonzero, so Show switches to the tier and skill
        // page.
        Show();
        HomeWindow.Instance.OnRefreshMagicArray();
        Single<NoviceGuide>.Instance.Resume();
    }

    #region 按钮事件
    private void OnBtnCloseClick(GameObject go)
    {
        if (!m_bCanClick) return;
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
        if (Single<CAccountData>.Instance.m_MagicArrayLevel != 0)
        {
            CMagicArrayInfo arryInfo = GameConfig.Instance.GetMagicArrayInfo(Single<CAccountData>.Instance.m_MagicArrayLevel);
            // ushort.Parse throws if strEffectName is not a number in the ushort range.
            ushort tMagicID = ushort.Parse(arryInfo.strEffectName);
            Single<CCityManager>.Instance.MainRole.ChangeMagic(tMagicID);
        }
    }

    /// <summary>
    /// The click sound plays before the gate, so it also plays while input is blocked.
    /// </summary>
    private void OnBtnClosePreviewClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (!m_bCanClick) return;
        m_svPreview.gameObject.SetActive(false);
        m_panelPreview.SetActive(false);
    }

    private void OnBtnPreviewClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (!m_bCanClick) return;
        m_svPreview.gameObject.SetActive(true);
        m_panelPreview.SetActive(true);
        m_gridPreview.Reposition();
        m_svPreview.ResetPosition();
    }

    void OnBtnIntensifyClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (!m_bCanClick) return;
        // Passes use 0, so all owned material counts. None does not match any case, so nothing
        // happens.
        eMagicState state =  Single<MagicArrayUtility>.Instance.ArrayCanIntensify(m_MagicArrayInfo, 0);
        switch (state)
        {
            case eMagicState.Can:
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_MAGIC_UPGRADE);
                msg.PushU16(m_MagicArrayInfo.usMaterialID);
                // The request carries the tier's material id and the configured amount. The client
                // does not change counts locally.
                msg.PushU16(m_MagicArrayInfo.usMaterialNum);
                msg.SendMsgToServer(true);
                break;
            case eMagicState.MaxLevel:
                MGUtility.Message(Language.Get("1382"));
                break;
            case eMagicState.Metiral:
                MGUtility.Message(Language.Get("20205"));
                break;
        }
    }

    /// <summary>
    /// 强化进度的按钮
    /// </summary>
    void OnBtnIntensifySpaceClick(GameObject go)
    {
        if (!m_bCanClick) return;
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // This opens the source of the current tier's intensify material.
        MGUtility.ShowMaterialOrigin(m_MagicArrayInfo.usMaterialID);
    }

    void OnBtnAdvanceSpaceClick(GameObject go)
    {
        if (!m_bCanClick) return;
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        MGUtility.ShowMaterialOrigin(m_SkillInfo.usMetiralID);
    }

    void OnBtnAdvanceClick(GameObject go)
    {
        if (!m_bCanClick) return;
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // default covers None and Level, which both show the same message.
        eMagicState state = Single<MagicArrayUtility>.Instance.SkillCanAdvance(m_SkillInfo);
        switch (state)
        {
            case eMagicState.Can:
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_MARK_LEVELUP);
                msg.PushU8(m_SkillInfo.btID);
                msg.SendMsgToServer(true);
                break;
            case eMagicState.Metiral:
                MGUtility.Message(Language.Get("20205"));
                break;
            case eMagicState.MaxLevel:
                MGUtility.Message(Language.Get("1382"));
                break;
            default:
                MGUtility.Message(Language.Get("10740"));
                break;
        }
    }

    /// <summary>
    /// 激活按钮
    /// </summary>
    void OnBtnActivateClick(GameObject go)
    {
        // Unlike the other handlers, this one does not check m_bCanClick. The request carries no
        // payload beyond its message id.
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ACTIVE_MAGIC);
        msg.SendMsgToServer(true);
    }
    #endregion
}
