/*
 * Drives the pet skill page for the current pet in PetWindow. It shows the active, talent and
 * passive skills, keeps which passive slots are locked in m_LockIDList, and holds the book picked
 * through PetSkillSub. SetUI rebuilds the lock list from the pet's saved state bits. Lock rows in
 * PetSkillSub then edit that same list, the learn check here reads it, and PetSkillSub's lock
 * button sends it. Pets that IsPetType rejects show their config skills and no book area.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetSkillRoot : MonoBehaviour
{
    public static PetSkillRoot Instance;

    public PetSkillItem m_ActiveSkill;
    public PetSkillItem m_TalentSkill;
    public UIGrid m_gridPassiveSkill;
    public GameObject m_btnLock;
    public GameObject m_rootBook;
    public UISprite m_spBookIcon;
    public GameObject m_goBookDefault;
    public GameObject m_btnRemoveBook;
    public GameObject m_btnLearn;
    public GameObject m_prePetSkillItem;
    public UISprite m_spBookQuality;

    public List<PetSkillItem> m_PetSkillList = new List<PetSkillItem>();
    public CItem m_SelectBook;
    /// <summary>
    /// Locked slot indices into usSkillArray, counting from 2; SetUI clears and reloads them.
    /// </summary>
    public List<byte> m_LockIDList = new List<byte>();
    private string m_strDefaultBook = "add_bg";

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(m_btnLearn).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (m_SelectBook == null)
            {
                return;
            }
            var petData = CAccountData.Instance.GetPetData(PetWindow.Instance.m_Info.usPetID);
            if (petData == null)
            {
                return;
            }
            var skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(m_SelectBook.usSkillId);
            if (skillInfo == null)
            {
                return;
            }
            var skillConfig = Single<CSkillManager>.Instance.GetConfig(m_SelectBook.usSkillId);
            if (skillConfig == null)
            {
                return;
            }
            // Passive skills start at index 2; slot 0 holds the active skill and slot 1 the
            // talent, as SetUI reads them.
            for (int i = 2; i < petData.usSkillArray.Length; i++)
            {
                if (petData.usSkillArray[i] != 0)
                {
                    var petSkillInfo = Single<CSkillManager>.Instance.GetSkillInfo(petData.usSkillArray[i]);
                    if (petSkillInfo == null)
                    {
                        continue;
                    }
                    var petSkillConfig = Single<CSkillManager>.Instance.GetConfig(petData.usSkillArray[i]);
                    if (petSkillConfig == null)
                    {
                        continue;
                    }
                    // Only a passive sharing the book skill's btIndex is compared: equal quality
                    // or a better existing one blocks learning, and so does a lock on that slot.
                    if (petSkillInfo.btIndex == skillInfo.btIndex)
                    {
                        if (petSkillConfig.m_Quality == skillConfig.m_Quality)
                        {
                            MGUtility.Message(Language.Get("PassiveSkill_Tips1"));
                            return;
                        }
                        if (petSkillConfig.m_Quality > skillConfig.m_Quality)
                        {
                            MGUtility.Message(Language.Get("PassiveSkill_Tips2"));
                            return;
                        }
                        if (m_LockIDList.Contains((byte)i))
                        {
                            MGUtility.Message(string.Format(Language.Get("PassiveSkill_Tips3"), petSkillInfo.Name));
                            return;
                        }
                    }
                }
            }
            // Locks in use must be covered by owned lock items; with 3 locked and 2 owned the
            // request is refused with a message naming the item.
            if (m_LockIDList.Count > CAccountData.Instance.GetItemCount(GameGlobal.PetLockItemID))
            {
                var itemConfig = Single<GameConfig>.Instance.GetItemInfo(GameGlobal.PetLockItemID);
                if (itemConfig == null)
                {
                    return;
                }
                MGUtility.Message(string.Format(Language.Get(1380), itemConfig.sName));
                return;
            }
            CMsgPacket pkt = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHANGE_PET_PASSIVE_SKILL);
            // The request carries the book's item id, then the pet id.
            pkt.PushU16(m_SelectBook.uiID);
            pkt.PushU16(PetWindow.Instance.m_Info.usPetID);
            pkt.SendMsgToServer();
        };
        UIEventListener.Get(m_btnLock).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            PetWindow.Instance.m_rootSubSkill.SetUI(PetSkillSub.eType.ePassiveSkill);
        };
        UIEventListener.Get(m_btnRemoveBook).onClick = (go) => {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            RemoveBook();
        };
        UIEventListener.Get(m_spBookQuality.gameObject).onClick = (go) => {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            PetWindow.Instance.m_rootSubSkill.SetUI(PetSkillSub.eType.eBook);
        };
    }

    public void SetUI()
    {
        m_LockIDList.Clear();
        // The index is kept after the loop so the count of filled passive slots can be derived
        // from it.
        int i = 2;
        if (PetDataManage.Instance.IsPetType(PetWindow.Instance.m_Info.usPetID))
        {
            var petData = CAccountData.Instance.GetPetData(PetWindow.Instance.m_Info.usPetID);
            if (petData == null)
            {
                return;
            }
            m_ActiveSkill.SetUI(petData.usSkillArray[0], PetSkillItem.eType.eActive, false, true);
            m_TalentSkill.SetUI(petData.usSkillArray[1], PetSkillItem.eType.eTalent, false, false);
            // Reads passives until the first empty slot, reusing row i-2 or creating it.
            for (; i < petData.usSkillArray.Length; i++)
            {
                if (petData.usSkillArray[i] == 0)
                {
                    break;
                }
                if (m_PetSkillList.Count <= i - 2)
                {
                    var item = Instantiate(m_prePetSkillItem) as GameObject;
                    MGUtility.Attach(m_gridPassiveSkill.gameObject, item);
                    m_PetSkillList.Add(item.GetComponent<PetSkillItem>());
                }
                m_PetSkillList[i - 2].gameObject.SetActive(true);
                // Bit i of uiState marks slot i as locked, so a set bit 3 locks the second
                // passive.
                bool isLock = GameGlobal.BitIsOn(petData.uiState, (ushort)i);
                if (isLock)
                {
                    m_LockIDList.Add((byte)i);
                }
                m_PetSkillList[i - 2].SetUI(petData.usSkillArray[i], PetSkillItem.eType.ePassive, false, false, isLock);
            }
            // Example: skills in slots 2 and 3 end the loop at i = 4, so i becomes 2 and rows 2
            // onward are hidden.
            i -= 2;
            for (; i < m_PetSkillList.Count; i++)
            {
                m_PetSkillList[i].gameObject.SetActive(false);
            }
        }
        else
        {
            m_ActiveSkill.SetUI(PetWindow.Instance.m_Info.usActiveSkill, PetSkillItem.eType.eActive, false, true);
            m_TalentSkill.SetUI(PetWindow.Instance.m_Info.usTalentSkill, PetSkillItem.eType.eTalent, false, false);
            // Config pets have a single passive, so one row is ensured and the rest hidden.
            if (m_PetSkillList.Count < 1)
            {
                var item = Instantiate(m_prePetSkillItem) as GameObject;
                MGUtility.Attach(m_gridPassiveSkill.gameObject, item);
                m_PetSkillList.Add(item.GetComponent<PetSkillItem>());
            }
            m_PetSkillList[0].gameObject.SetActive(true);
            m_PetSkillList[0].SetUI(PetWindow.Instance.m_Info.usPassiveSkill, PetSkillItem.eType.ePassive, false, false);
            i = 1;
            for (; i < m_PetSkillList.Count; i++)
            {
                m_PetSkillList[i].gameObject.SetActive(false);
            }
        }
        m_gridPassiveSkill.Reposition();
        m_rootBook.SetActive(PetDataManage.Instance.IsPetType(PetWindow.Instance.m_Info.usPetID));
        // Any chosen book is cleared each time the page is rebuilt.
        RemoveBook();
        // The active skill gets a red point when PetDataManage reports its level-up state as can.
        HomeWindow.Instance.ShowRedPoint(PetDataManage.Instance.GetSkillLvUpState(PetWindow.Instance.m_Info.usPetID) == eLevelUpState.can, m_ActiveSkill.gameObject);
    }

    private void RemoveBook()
    {
        // Resets the book area to its empty look, forgets the book and greys the learn button.
        m_spBookQuality.spriteName = "quality1";
        m_goBookDefault.gameObject.SetActive(true);
        m_spBookIcon.gameObject.SetActive(false);
        m_SelectBook = null;
        ColorEffect.changeGrey(m_btnLearn, true);
        m_btnRemoveBook.SetActive(false);
    }

    public void SelectBook(CItem book)
    {
        // Shows the book with its quality frame and enables the learn button; the learn handler
        // makes the real checks when clicked.
        m_SelectBook = book;
        m_spBookQuality.spriteName = "quality" + m_SelectBook.btQuality;
        m_spBookIcon.atlas = IConManager.Instance.ItemAtlas;
        m_spBookIcon.spriteName = m_SelectBook.PictureName;
        m_goBookDefault.gameObject.SetActive(false);
        m_spBookIcon.gameObject.SetActive(true);
        ColorEffect.changeGrey(m_btnLearn, false);
        m_btnRemoveBook.SetActive(true);
    }
}
