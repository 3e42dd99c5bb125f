/*
 * Pop-up panel with three modes chosen by SetUI: upgrading the current pet's active skill, locking
 * passive slots, and picking a passive skill book from the bag. Each mode reuses pooled rows and
 * hides extras, reading the pet id from PetWindow. Lock rows edit PetSkillRoot.m_LockIDList, and
 * the lock button sends that list. Book rows hand a book to PetSkillRoot. The upgrade and lock
 * buttons close the panel after sending.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宠物技能的子面板：主动技能升级、被动技能锁定、选择技能书
/// </summary>
public class PetSkillSub : MonoBehaviour
{
    public enum eType
    {
        eActiveSkill,
        ePassiveSkill,
        eBook,
    }

    public static PetSkillSub Instance
    {
        get;
        private set;
    }

    public GameObject m_btnClose;

    [Header("主动技能升级")]
    public GameObject m_rootActive;
    public PetSkillItem m_CurSkill;
    public PetSkillItem m_NextSkill;
    public UILabel m_lbCost;
    public GameObject m_btnLvUp;

    [Header("被动技能锁定")]
    public GameObject m_rootPassive;
    public UIGrid m_gridLock;
    public GameObject m_preLockItem;
    public UILabel m_lbLockCount;
    public GameObject m_btnLock;

    [Header("技能书")]
    public GameObject m_rootBook;
    public UIGrid m_gridBook;
    public GameObject m_preBookItem;

    private List<PetSkillLockItem> m_LockItemList = new List<PetSkillLockItem>();
    private List<PetSkillBookItem> m_BookItemList = new List<PetSkillBookItem>();

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(m_btnClose).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            gameObject.SetActive(false);
        };
        UIEventListener.Get(m_btnLvUp).onClick = OnBtnLvUpClick;
        UIEventListener.Get(m_btnLock).onClick = OnBtnLockClick;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void SetUI(eType type)
    {
        // Set before the object is activated, so the static points to this panel as soon as it is
        // shown.
        Instance = this;
        gameObject.SetActive(true);
        m_rootActive.SetActive(type == eType.eActiveSkill);
        m_rootPassive.SetActive(type == eType.ePassiveSkill);
        m_rootBook.SetActive(type == eType.eBook);
        switch (type)
        {
            case eType.eActiveSkill:
                SetActiveUI();
                break;
            case eType.ePassiveSkill:
                SetPassiveUI();
                break;
            case eType.eBook:
                SetBookUI();
                break;
        }
    }

    /// <summary>
    /// 锁定数/拥有的锁定道具数
    /// </summary>
    public void refreshLockCount()
    {
        // Example: two locked slots with three lock items owned shows "2/3".
        m_lbLockCount.text = string.Format("{0}/{1}", PetSkillRoot.Instance.m_LockIDList.Count, Single<CAccountData>.Instance.GetItemCount(GameGlobal.PetLockItemID));
    }

    /// <summary>
    /// 当前和下一级主动技能，升级消耗
    /// </summary>
    private void SetActiveUI()
    {
        CPetData data = Single<CAccountData>.Instance.GetPetData(PetWindow.Instance.m_Info.usPetID);
        if (data == null)
        {
            return;
        }
        CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(data.usSkillArray[0]);
        if (skillInfo == null)
        {
            return;
        }
        m_CurSkill.SetUI(skillInfo.usSkillID, PetSkillItem.eType.eActive, true, false);
        // The next-level skill is shown only when the current skill names one.
        m_NextSkill.gameObject.SetActive(skillInfo.usLevelupSkill != 0);
        if (skillInfo.usLevelupSkill != 0)
        {
            m_NextSkill.SetUI(skillInfo.usLevelupSkill, PetSkillItem.eType.eActive, true, false);
        }
        // The cost shows gold and the required item with its amount, each formatted with colour by
        // MGUtility.
        m_lbCost.text = string.Format("{0}  {1}", MGUtility.GetCoinNumWithColor(CAccountData.eCoinType.eCT_Gold, skillInfo.iGold, true), MGUtility.GetItemNumWithColor(skillInfo.NeedMP, (ushort)skillInfo.iGem, true));
        // The button is greyed unless PetDataManage reports the level-up state as can.
        ColorEffect.changeGrey(m_btnLvUp, PetDataManage.Instance.GetSkillLvUpState(data.usPetID) != eLevelUpState.can);
    }

    /// <summary>
    /// 每个被动技能一行，可锁定
    /// </summary>
    private void SetPassiveUI()
    {
        CPetData data = Single<CAccountData>.Instance.GetPetData(PetWindow.Instance.m_Info.usPetID);
        if (data == null)
        {
            return;
        }
        int count = 0;
        // 被动技能从第 2 格开始
        for (int i = 2; i < data.usSkillArray.Length && data.usSkillArray[i] != 0; i++)
        {
            if (count >= m_LockItemList.Count)
            {
                GameObject go = Instantiate(m_preLockItem) as GameObject;
                MGUtility.Attach(m_gridLock.gameObject, go);
                m_LockItemList.Add(go.GetComponent<PetSkillLockItem>());
            }
            m_LockItemList[count].gameObject.SetActive(true);
            // The slot index i is passed along, so lock toggles use the same indices that
            // PetSkillRoot.SetUI reads from uiState.
            m_LockItemList[count].SetUI(data.usSkillArray[i], (byte)i);
            count++;
        }
        // Rows left from a pet with more passives are hidden, not destroyed.
        for (; count < m_LockItemList.Count; count++)
        {
            m_LockItemList[count].gameObject.SetActive(false);
        }
        m_gridLock.Reposition();
        refreshLockCount();
    }

    /// <summary>
    /// 背包里的宠物技能书
    /// </summary>
    private void SetBookUI()
    {
        int count = 0;
        foreach (KeyValuePair<ushort, ushort> pair in Single<CAccountData>.Instance.m_ItemMap)
        {
            CItem item = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
            // Keeps only passive skill books with a nonzero count in the bag.
            if (item == null || item.btType != (byte)eEquip.ePet_PassiveSkillBook || pair.Value == 0)
            {
                continue;
            }
            if (count >= m_BookItemList.Count)
            {
                GameObject go = Instantiate(m_preBookItem) as GameObject;
                MGUtility.Attach(m_gridBook.gameObject, go);
                m_BookItemList.Add(go.GetComponent<PetSkillBookItem>());
            }
            m_BookItemList[count].gameObject.SetActive(true);
            m_BookItemList[count].SetUI(item);
            count++;
        }
        for (; count < m_BookItemList.Count; count++)
        {
            m_BookItemList[count].gameObject.SetActive(false);
        }
        m_gridBook.Reposition();
    }

    private void OnBtnLvUpClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The state is checked again on click, and the request carries only the pet id.
        if (PetDataManage.Instance.GetSkillLvUpState(PetWindow.Instance.m_Info.usPetID) != eLevelUpState.can)
        {
            return;
        }
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_PET_CHANGESKILL);
        msg.PushU16(PetWindow.Instance.m_Info.usPetID);
        msg.SendMsgToServer();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 保存锁定的被动技能格
    /// </summary>
    private void OnBtnLockClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_LOCK_PET_PASSIVE_SKILL);
        msg.PushU16(PetWindow.Instance.m_Info.usPetID);
        // Sends every locked slot index; until then locks live only in PetSkillRoot.m_LockIDList,
        // which PetSkillRoot.SetUI rebuilds from uiState.
        msg.PushList<byte>(PetSkillRoot.Instance.m_LockIDList);
        msg.SendMsgToServer();
        gameObject.SetActive(false);
    }
}
