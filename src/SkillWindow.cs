/*
 * Drives the skill upgrade panel. Each time the window is enabled it fills up to five SkillICon
 * slots from the account's skill list, selects slot 0 and shows its details. Slots are indexed by
 * the skill's btIndex minus one, and skillIndex records the selected slot that both upgrade
 * buttons act on. Each button runs the same checks (level, next skill, material, upgradability,
 * gold) before sending a request to the server. Fresh applies the server's result: it rewrites the
 * slot, reselects it, plays the effect when the ID changed and rebuilds SkillDataStore,
 * OldSkillDataStore and SkillDic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能界面
/// </summary>
public class SkillWindow : BaseWindow
{
    /// <summary>
    /// Assigned in Awake and null until the window first wakes.
    /// </summary>
    public static SkillWindow Instance { get; private set; }
    public GameObject CloseButton;
    public GameObject skillUpSucceed;

    public GameObject selectSkillObj;
    public GameObject InstanceOntBtn;

    public UILabel selectSkillNameLabel;
    public UILabel skillLevelLabel;
    public UILabel CurrentSkillLevelInfoLabel;
    public UILabel NextSkillLevelInfoLabel;

    public UICost costGold;

    public UILabel m_lbNeedLevel;

    /// <summary>
    /// Fresh reads entries 0 to 3 unconditionally and OnEnable reads entry 0, so those entries must
    /// be assigned.
    /// </summary>
    public SkillICon[] SkillIconArray = new SkillICon[5] { null, null, null, null, null };

    private Vector3 cacheSkillTablePos;
    private int tabSelectIndex;
    /// <summary>
    /// Taken from the ButtonIndex of the selected slot in OnSelectSkillEvent. Both buttons and the
    /// request packets use it, and it starts at 0.
    /// </summary>
    private int skillIndex;
    /// <summary>
    /// Both arrays hold the skills in slots 0 to 3. SetSkillStore reorders only SkillDataStore,
    /// while OldSkillDataStore stays in slot order. Fresh compares a new ID against
    /// OldSkillDataStore to decide whether to play the upgrade effect.
    /// </summary>
    CSkillInfo[] SkillDataStore = new CSkillInfo[4];
    CSkillInfo[] OldSkillDataStore = new CSkillInfo[4];
    Dictionary<ushort, ushort> SkillDic = new Dictionary<ushort, ushort>();//老技能Id 和新技能Id
    /// <summary>
    /// Raised when a gold upgrade is sent, and lowered 1.2 seconds after Fresh starts the effect
    /// timer.
    /// </summary>
    private bool skillUpdateFlag = false;

    // Awake is called before every Start
    void Awake()
    {
        Instance = this;
        base.Awake(false);

        // ChangeSpt receives CloseButton by ref, so the listener is attached afterwards to
        // whatever object the field then holds.
        IConManager.Instance.ChangeSpt("return", ref CloseButton);
        UIEventListener.Get(CloseButton).onClick = OnCloseButtonEvent;

        UIEventListener.Get(costGold.gameObject).onClick = OnClickGoldCostButton;

        UIEventListener.Get(InstanceOntBtn.gameObject).onClick = OnClickInstanceOneBtn;
    }

    /// <summary>
    /// The order matters. InitSkillInfo fills the slots, OnSelectSkillEvent needs the info in slot
    /// 0, and SetSkillStore sorts the store built by the same pass.
    /// </summary>
    private void OnEnable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }

        InitSkillInfo();
        OnSelectSkillEvent(SkillIconArray[0]);
        RefreshPlayerInfo();
        SetSkillStore();
    }

    public void RefreshPlayerInfo()
    {
        HomeWindow.Instance.RefreshPlayerInfo();
    }

    /// <summary>
    /// Skills whose info fails to load are logged and skipped, and a btIndex outside 1 to 5 is
    /// ignored. A slot is marked upgradable only if the player's level reaches btNeedLv and
    /// usLevelupSkill is nonzero: level 10 against a btNeedLv of 12 gives false.
    /// </summary>
    private void InitSkillInfo()
    {
        //字典清空
        SkillDic.Clear();
        for (int i = 0; i < CAccountData.Instance.m_SkillArray.Count; i++)
        {
            ushort SkillId = CAccountData.Instance.m_SkillArray[i];
            CSkillInfo Skillinfo = CSkillManager.Instance.GetSkillInfo(SkillId);
            if (Skillinfo == null)
            {
                Debug.LogError(" Load SKill Info Error Id :" + SkillId);
                continue;
            }

            if (Skillinfo.btIndex <= SkillIconArray.Length && Skillinfo.btIndex > 0)
            {
                SkillIconArray[Skillinfo.btIndex - 1].gameObject.SetActive(true);

                SkillIconArray[Skillinfo.btIndex - 1].skillInfo = Skillinfo;

                SkillIconArray[Skillinfo.btIndex - 1].ButtonIndex = (byte)(Skillinfo.btIndex - 1);

                SkillIconArray[Skillinfo.btIndex - 1].ActiveSkillUp(CAccountData.Instance.m_ucLevel < Skillinfo.btNeedLv
                                                                    || Skillinfo.usLevelupSkill == 0 ? false : true);

                SkillIconArray[Skillinfo.btIndex - 1].SetSkillName(Skillinfo.Name);

                SkillIconArray[Skillinfo.btIndex - 1].SetSkillLevel(Skillinfo.btLevel);
                //添加技能
                if (Skillinfo.btIndex <= SkillDataStore.Length)
                {
                    // Only btIndex 1 to 4 enters the stores, so slot 5 is shown but not tracked.
                    // Both stores start out holding the same info.
                    SkillDataStore[Skillinfo.btIndex - 1] = Skillinfo;
                    OldSkillDataStore[Skillinfo.btIndex - 1] = Skillinfo;
                }
                SkillIconArray[Skillinfo.btIndex - 1].SetSkillIcon(Skillinfo.PictureName);
                SkillIconArray[Skillinfo.btIndex - 1].SetSkillQuality((byte)CSkillManager.Instance.GetConfig(Skillinfo.usSkillID).m_Quality);
            }
        }
        //将所有技能技能ID当Key储存
        for (int j = 0; j < 4; j++)
        {
            // Each filled slot maps its skill ID to itself here, because both stores hold the same
            // info at this point.
            if (OldSkillDataStore[j] != null && SkillDataStore[j] != null)
                AddSkillDic(OldSkillDataStore[j].usSkillID, SkillDataStore[j].usSkillID);
        }
    }

    /// <summary>
    /// Moves the shared highlight under the chosen slot. Toggling it off and on makes its
    /// components run OnDisable and OnEnable again.
    /// </summary>
    public void OnSelectSkillEvent(SkillICon skillBar)
    {
        selectSkillObj.transform.parent = skillBar.gameObject.transform;
        selectSkillObj.transform.localPosition = Vector3.zero;
        selectSkillObj.transform.localScale = Vector3.one;
        selectSkillObj.SetActive(false);
        selectSkillObj.SetActive(true);
        // A slot without info gets the "skill0" sprite, and the details and skillIndex are left
        // unchanged.
        if (skillBar.skillInfo == null)
        {
            Debug.LogError(" Select Skill Button Error ");
            skillBar.gameObject.SetActive(true);
            skillBar.SetSkillIcon("skill0");
            return;
        }

        // NeedMP is used as a material item ID and iGem as the count of it required, which is how
        // both upgrade buttons check them.
        costGold.SetActive(!skillBar.IsUpable, skillBar.skillInfo.iGold, (uint)skillBar.skillInfo.iGem, skillBar.skillInfo.NeedMP);

        // The one-key button is offered only for skills that need no material.
        InstanceOntBtn.SetActive(skillBar.skillInfo.NeedMP == 0);

        selectSkillNameLabel.text = StringX.GetStringX(skillBar.skillInfo.Name);
        // 解锁条件
        m_lbNeedLevel.text = (CAccountData.Instance.m_ucLevel < skillBar.skillInfo.btNeedLv ? "[F90101]" : "[FFFFFF]") + Language.Get("20199") + skillBar.skillInfo.btNeedLv;

        CurrentSkillLevelInfoLabel.text = StringX.GetStringX(skillBar.skillInfo.Introduction);

        // When a next level exists, its introduction is shown, or nothing if that info fails to
        // load. At the last level a fixed localized text is shown instead.
        if (skillBar.skillInfo.usLevelupSkill != 0)
        {
            skillBar.ActiveSkillUp(true);
            skillBar.ActiveSkillUp(CAccountData.Instance.m_ucLevel >= skillBar.skillInfo.btNeedLv ? true : false);
            CSkillInfo NextSkillInfo = CSkillManager.Instance.GetSkillInfo(skillBar.skillInfo.usLevelupSkill);
            if (NextSkillInfo != null)
                NextSkillLevelInfoLabel.text = StringX.GetStringX(NextSkillInfo.Introduction);
            else
                NextSkillLevelInfoLabel.text = string.Empty;
        }
        else
        {
            NextSkillLevelInfoLabel.text = CUIManager.Instance.localText(1840);
        }
        // A ButtonIndex of 255 keeps skillIndex on the previous slot.
        if (skillBar.ButtonIndex != 255)
        {
            skillIndex = skillBar.ButtonIndex;
        }

        // A level-0 skill gets a different caption from a learned one.
        costGold.SetBtnName(skillBar.skillInfo.btLevel == 0 ? Language.Get(10975) : Language.Get(10144));
        costGold.ShowMaterialInfo(skillBar.skillInfo.NeedMP != 0);
    }
    /// <summary>
    /// 一键升级
    /// </summary>
    /// <param name="obj">Object.</param>
    public void OnClickInstanceOneBtn(GameObject obj)
    {
        if (SkillIconArray[skillIndex].skillInfo.btLevel == 0 && CAccountData.Instance.m_ucLevel < SkillIconArray[skillIndex].skillInfo.btNeedLv)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(CUIManager.Instance.localText(1841));
            return;
        }
        if (SkillIconArray[skillIndex].skillInfo.usLevelupSkill == 0)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(CUIManager.Instance.localText(1840));
            return;
        }

        if (SkillIconArray[skillIndex].skillInfo.NeedMP != 0)
        {
            if (!CAccountData.Instance.m_ItemMap.ContainsKey(SkillIconArray[skillIndex].skillInfo.NeedMP))
            {
                MGUtility.Message(Language.Get(20205));
                return;
            }
            if (CAccountData.Instance.m_ItemMap[SkillIconArray[skillIndex].skillInfo.NeedMP] < (uint)SkillIconArray[skillIndex].skillInfo.iGem)
            {
                MGUtility.Message(Language.Get(20205));
                return;
            }
        }

        if (!SkillIconArray[skillIndex].IsUpable)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(CUIManager.Instance.localText(1842, SkillIconArray[skillIndex].skillInfo.btNeedLv));
        }
        else
        {
            if (CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] < costGold.m_value)
            {
                CUIManager.Instance.UIState = eUIState.eUI_Topup;
                if (TopupWindow.Instance != null)
                    TopupWindow.Instance.show(eBuyCountType.eBCT_Gold);
            }
            else
                OnClickOneBtnLevelUp();
        }
    }
    /// <summary>
    /// The request carries only the skill ID and leaves skillUpdateFlag unchanged.
    /// </summary>
    private void OnClickOneBtnLevelUp()
    {
        LevelMusicManager.instance.PlayMusic((int)eMusic.eMusic_SkillUpButton, false, MusicTag.button);
        CMsgPacket message = new CMsgPacket(eServerPrivate.MSG_MBC_REQ_ONEKEY_SKILLUP);
        message.PushU16(SkillIconArray[skillIndex].skillInfo.usSkillID);
        message.SendMsgToServer(true);
    }

    /// <summary>
    /// 一键升级面板关闭
    /// </summary>
    private void OnClickCloseOneBtnLevelUp()
    {
        for (int i = 0; i < SkillDataStore.Length; i++)
        {
            SkillDataStore[i] = OldSkillDataStore[i];
            Debug.Log("name = " + SkillDataStore[i].Name + " level = " + SkillDataStore[i].btLevel);
        }
        //强制更新技能 Id
        for (int c = 0; c < SkillDic.Count; c++)
        {
            AddSkillDic(OldSkillDataStore[c].usSkillID, SkillDataStore[c].usSkillID);
        }
    }
    /// <summary>
    /// 技能排序
    /// </summary>
    private void SetSkillStore()
    {
        // The range is SkillDic.Count, which is the number of filled slots 0 to 3 with distinct
        // IDs.
        for (int i = 0; i < SkillDic.Count; i++)
        {
            for (int j = 0; j < SkillDic.Count - i - 1; j++)
            {
                if (SkillDataStore[j] == null || SkillDataStore[j + 1] == null)
                {
                    return;
                }
                if (SkillDataStore[j].btLevel > SkillDataStore[j + 1].btLevel)
                {
                    t = SkillDataStore[j];
                    SkillDataStore[j] = SkillDataStore[j + 1];
                    SkillDataStore[j + 1] = t;
                }
            }
        }
        for (int i = 0; i < SkillDic.Count; i++)
        {
            for (int j = 0; j < SkillDic.Count - i - 1; j++)
            {
                if (SkillDataStore[j] == null || SkillDataStore[j + 1] == null)
                {
                    return;
                }
                if (SkillDataStore[j].btLevel == SkillDataStore[j + 1].btLevel)
                {
                    if (SkillDataStore[j].btIndex > SkillDataStore[j + 1].btIndex)
                    {
                        t = SkillDataStore[j];
                        SkillDataStore[j] = SkillDataStore[j + 1];
                        SkillDataStore[j + 1] = t;
                    }

                }
            }
        }
    }
    //技能Dic相关 用于更新    
    void AddSkillDic(ushort k, ushort ID)
    {
        if (SkillDic.ContainsKey(k))
        {
            SkillDic[k] = ID;
        }
        else
        {
            SkillDic.Add(k, ID);
        }
    }
    void DeleteSkillDic()
    {
        for (int i = 0; i < SkillDic.Count; i++)
        {
            SkillDic.Clear();
        }
    }
    /// <summary>
    /// Swap temporary for SetSkillStore.
    /// </summary>
    CSkillInfo t;
    uint LevelUpSkillCoin = 0;
    bool upgrade;

    /// <summary>
    /// Runs the same checks in the same order as the one-key button. When gold meets or exceeds
    /// costGold.m_value (500 against a cost of 500 passes), it plays the sound and sends a single
    /// upgrade. Otherwise it opens the gold top-up.
    /// </summary>
    public void OnClickGoldCostButton(GameObject obj) //单次升级
    {
        if (SkillIconArray[skillIndex].skillInfo.btLevel == 0
            && CAccountData.Instance.m_ucLevel < SkillIconArray[skillIndex].skillInfo.btNeedLv)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(CUIManager.Instance.localText(1841));
            return;
        }
        if (SkillIconArray[skillIndex].skillInfo.usLevelupSkill == 0)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(CUIManager.Instance.localText(1840));
            return;
        }


        if (SkillIconArray[skillIndex].skillInfo.NeedMP != 0)
        {
            if (!CAccountData.Instance.m_ItemMap.ContainsKey(SkillIconArray[skillIndex].skillInfo.NeedMP))
            {
                MGUtility.Message(Language.Get(20205));
                return;
            }
            if (CAccountData.Instance.m_ItemMap[SkillIconArray[skillIndex].skillInfo.NeedMP] < (uint)SkillIconArray[skillIndex].skillInfo.iGem)
            {
                MGUtility.Message(Language.Get(20205));
                return;
            }
        }

        if (!SkillIconArray[skillIndex].IsUpable)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(CUIManager.Instance.localText(1842, SkillIconArray[skillIndex].skillInfo.btNeedLv));
        }
        else
        {

            if (CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] >= costGold.m_value)
            {
                LevelMusicManager.instance.PlayMusic((int)eMusic.eMusic_SkillUpButton, false, MusicTag.button);
                OnUseGoldSkillLevelUpServer();
            }

            else
            {

                CUIManager.Instance.UIState = eUIState.eUI_Topup;
                if (TopupWindow.Instance != null)
                    TopupWindow.Instance.show(eBuyCountType.eBCT_Gold);
            }
        }
    }
    /// <summary>
    /// 技能是否可以升级
    /// </summary>
    /// <returns><c>true</c> if this instance is skill level up; otherwise, <c>false</c>.</returns>
    bool IsSkillLevelUp()
    {
        return false;
    }
    /// <summary>
    /// 金币升级
    /// </summary>
    private void OnUseGoldSkillLevelUpServer()
    {

        CMsgPacket msgPacket = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_SKILL_LEVELUP);
        msgPacket.PushU16(SkillIconArray[skillIndex].skillInfo.usSkillID);
        msgPacket.PushU8(1);
        msgPacket.PushU8((byte)skillIndex);
        msgPacket.SendMsgToServer(true);
        skillUpdateFlag = true;
    }
    private void OnUseGemSkillLevelUpServer()
    {
        CMsgPacket msgPacket = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_SKILL_LEVELUP);
        msgPacket.PushU8(0);
        msgPacket.PushU16(SkillIconArray[skillIndex].skillInfo.usSkillID);
        msgPacket.PushU8((byte)skillIndex);
        msgPacket.SendMsgToServer(true);
    }
    /// <summary>
    /// 刷新界面
    /// </summary>
    public void Fresh(byte skillTmpIndex, ushort InsertSkillID, uint goldNum, uint gemNum)
    {
        RefreshPlayerInfo();

        CSkillConfig skillConfig = CSkillManager.Instance.GetConfig(InsertSkillID);
        CSkillInfo skillInfo = CSkillManager.Instance.GetSkillInfo(InsertSkillID);

        if (skillConfig == null || skillInfo == null)
        {
            return;
        }
        //不存在技能下级
        if (skillInfo.usLevelupSkill == 0)
        {
            SkillIconArray[skillTmpIndex].ActiveSkillUp(false);
        }
        else
        {
            SkillIconArray[skillTmpIndex].ActiveSkillUp(true);
        }


        SkillIconArray[skillTmpIndex].gameObject.SetActive(true);
        SkillIconArray[skillTmpIndex].skillInfo = skillInfo;

        // Common skills keep their current icon.
        if (!skillConfig.IsCommonSkill)
        {
            SkillIconArray[skillTmpIndex].SetSkillIcon(skillInfo.PictureName);
        }

        SkillIconArray[skillTmpIndex].SetSkillQuality((byte)CSkillManager.Instance.GetConfig(skillInfo.usSkillID).m_Quality);
        SkillIconArray[skillTmpIndex].SetSkillName(skillInfo.Name);
        SkillIconArray[skillTmpIndex].SetSkillLevel(skillInfo.btLevel);
        OnSelectSkillEvent(SkillIconArray[skillTmpIndex]);

        // Cancels a pending timer from an earlier upgrade, so the 1.2-second window restarts from
        // this result.
        if (IsInvoking("OnSkillUpSuccessEffectsFinished"))
        {
            CancelInvoke("OnSkillUpSuccessEffectsFinished");
        }

        // This comparison must run before the loop below overwrites OldSkillDataStore with the new
        // info.
        SkillIconArray[skillTmpIndex].SetSkillLevelUpEffect(InsertSkillID != OldSkillDataStore[skillTmpIndex].usSkillID);
        if (HomeWindow.Instance != null)
            HomeWindow.Instance.RefreshPlayerInfo();



        OnSkillUpSuccessEffects();

        //清除Store 和 Dic
        DeleteSkillDic();
        //重新加入
        for (int i = 0; i < 4; i++)
        {
            // Refills both stores from slots 0 to 3 in slot order, with each ID mapped to itself
            // as after InitSkillInfo. SkillDataStore is not sorted again here.
            SkillDataStore[i] = SkillIconArray[i].skillInfo;
            OldSkillDataStore[i] = SkillIconArray[i].skillInfo;
            if (OldSkillDataStore[i] != null)
                AddSkillDic(OldSkillDataStore[i].usSkillID, OldSkillDataStore[i].usSkillID);
        }


    }

    /// <summary>
    /// Invoke and IsInvoking find the method by its name string, so renaming it means changing both
    /// strings.
    /// </summary>
    private void OnSkillUpSuccessEffects()
    {
        Invoke("OnSkillUpSuccessEffectsFinished", 1.2f);
    }

    private void OnSkillUpSuccessEffectsFinished()
    {
        skillUpdateFlag = false;
    }

    private void OnSkillUpSuccessEffectsFinished(TweenAlpha comp)
    {
        Destroy(comp);
    }

    /// <summary>
    /// Refreshes the home window's upgrade indicator, and the strongView of a visible BookWindow,
    /// before hiding.
    /// </summary>
    private void OnCloseButtonEvent(GameObject obj)
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OnRefreshSkillCanLevelUp();
        }
        if (BookWindow.Instance != null && BookWindow.Instance.gameObject.activeSelf)
        {
            BookWindow.Instance.strongView.SetInfo();
        }
        LevelMusicManager.instance.PlayMusic((int)eMusic.eMusic_Cancel, false, MusicTag.button);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Detaches the close and cost click handlers when the window is destroyed.
    /// </summary>
    void ClearReference()
    {
        UIEventListener.Get(CloseButton).onClick = null;

        UIEventListener.Get(costGold.gameObject).onClick = null;

    }

    // OnDestroy is called by MonoBehaviour when the scene unloads and this object is destroyed
    void OnDestroy()
    {
        ClearReference();
    }
}
