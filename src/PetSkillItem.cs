/*
 * Rows for the pet skill panels. A skill book entry's use button hands the book to PetSkillRoot
 * and closes PetSkillSub. A skill icon shows a tooltip and can open the active-skill upgrade
 * panel. A passive-skill row toggles its slot index in PetSkillRoot.m_LockIDList. The lock row
 * uses a PetSkillItem for display and asks PetSkillSub to refresh its lock counter after each
 * toggle.
 */
using UnityEngine;
using System.Collections.Generic;


public class PetSkillBookItem : MonoBehaviour
{
    public AwardIcon m_Icon;
    public UILabel m_lbDes;
    public GameObject m_btnUse;
    public CItem m_Info;

    void Awake()
    {
        UIEventListener.Get(m_btnUse).onClick = (go) => { 
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            PetSkillRoot.Instance.SelectBook(m_Info);
            PetSkillSub.Instance.gameObject.SetActive(false);
        };
    }

    public void SetUI(CItem item)
    {
        m_Info = item;
        // The count shown on the icon is how many of this item the bag holds.
        m_Icon.InitICon(m_Info, true, false, (uint)CAccountData.Instance.GetItemCount(item.uiID));
        m_lbDes.text = m_Info.sIntroduction;
    }
}

public class PetSkillItem : MonoBehaviour
{
    public enum eType { 
        eActive,
        ePassive,
        eTalent,
    }

    public UILabel m_lbName;
    public UILabel m_lbLevel;
    public UISprite m_spIcon;
    public UISprite m_spQuality;
    public GameObject m_btnLvUp;
    public GameObject m_goLock;

    public CSkillInfo m_Info;

    void Awake()
    {
        UIEventListener.Get(m_spIcon.gameObject).onClick = (go) =>
        {
            GameMain.Instance.ShowTip(StringX.GetStringX(m_Info.Name), StringX.GetStringX(m_Info.Introduction), transform.position, gameObject.GetComponentInParent<UIPanel>().depth);
        };
        UIEventListener.Get(m_btnLvUp).onClick = (go) => {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            PetWindow.Instance.m_rootSubSkill.SetUI(PetSkillSub.eType.eActiveSkill);
        };
    }

    public void SetUI(ushort SkillID, eType type, bool showName, bool showLvUp, bool showLock = false)
    {
        // An id of 0 falls back to the skill of that kind in the current pet config from
        // PetWindow.
        if (SkillID == 0)
        {
            switch (type)
            {
                case eType.eActive: SkillID = PetWindow.Instance.m_Info.usActiveSkill; break;
                case eType.ePassive: SkillID = PetWindow.Instance.m_Info.usPassiveSkill; break;
                case eType.eTalent: SkillID = PetWindow.Instance.m_Info.usTalentSkill; break;
            }
        }
        var skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(SkillID);
        // Missing skill info leaves the previous display untouched.
        if (skillInfo == null) return;
        m_Info = skillInfo;
        m_lbName.text = StringX.GetStringX(m_Info.Name);
        m_lbLevel.text = m_Info.btLevel.ToString();
        m_spIcon.atlas = IConManager.Instance.UIAtlas;
        m_spIcon.spriteName = m_Info.PictureName;
        // Passive frames follow the skill's quality with a floor of 1, e.g. quality 0 gives
        // "skill_bg01" and quality 3 gives "skill_bg03"; active and talent skills use
        // "skill_bg06".
        m_spQuality.spriteName = "skill_bg0" + (type == eType.ePassive ? Mathf.Max(1, (int)Single<CSkillManager>.Instance.GetConfig(m_Info.usSkillID).m_Quality) : 6);
        m_lbLevel.gameObject.SetActive(type != eType.ePassive);
        m_lbName.gameObject.SetActive(showName);
        // The upgrade button appears only when showLvUp is set and IsPetType accepts the current
        // pet.
        m_btnLvUp.SetActive(showLvUp && PetDataManage.Instance.IsPetType(PetWindow.Instance.m_Info.usPetID));

        if (m_goLock != null)
        {
            m_goLock.SetActive(showLock);
        }
    }
}

public class PetSkillLockItem : MonoBehaviour
{
    public PetSkillItem m_SkillItem;
    public UILabel m_lbDes;
    public UISprite m_spBtnLock;
    public UILabel m_lbBtnLock;

    /// <summary>
    /// Slot index in the pet's usSkillArray, counting from 2, not the skill id; the lock list
    /// stores these indices.
    /// </summary>
    private byte m_SkillIndex;
    private ushort m_SkillID;

    void Awake()
    {
        UIEventListener.Get(m_spBtnLock.gameObject).onClick = (go) => {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (!PetSkillRoot.Instance.m_LockIDList.Contains(m_SkillIndex))
            {
                // Each lock needs one owned lock item: with 2 owned and 2 slots already locked, a
                // third lock is refused.
                if (CAccountData.Instance.GetItemCount(GameGlobal.PetLockItemID) <= PetSkillRoot.Instance.m_LockIDList.Count)
                {
                    MGUtility.Message(Language.Get(20262));
                    return;
                }
                // At most seven slots may be locked.
                if(PetSkillRoot.Instance.m_LockIDList.Count == 7)
                {
                    MGUtility.Message(Language.Get("LOCK_MAX"));
                    return;
                }
                PetSkillRoot.Instance.m_LockIDList.Add(m_SkillIndex);
                m_SkillItem.SetUI(m_SkillID, PetSkillItem.eType.ePassive, true, false, PetSkillRoot.Instance.m_LockIDList.Contains(m_SkillIndex));
            }
            else
            {
                PetSkillRoot.Instance.m_LockIDList.Remove(m_SkillIndex);
                m_SkillItem.SetUI(m_SkillID, PetSkillItem.eType.ePassive, true, false, PetSkillRoot.Instance.m_LockIDList.Contains(m_SkillIndex));
            }
            PetSkillSub.Instance.refreshLockCount();
        };
    }

    public void SetUI(ushort skillID, byte index)
    {
        // Index and id are stored before the skill lookup, so a click still toggles the right slot
        // even when the lookup fails.
        m_SkillIndex = index;
        m_SkillID = skillID;
        var skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(skillID);
        if (skillInfo == null) return;
        m_SkillItem.SetUI(skillID, PetSkillItem.eType.ePassive, true, false, PetSkillRoot.Instance.m_LockIDList.Contains(m_SkillIndex));
        m_lbDes.text = StringX.GetStringX(skillInfo.Introduction);
    }
}
