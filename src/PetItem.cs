/*
 * Drives one pet entry in the pet list. SetInfo fills the icon, quality frame, grey state and
 * state markers from game config, account data and PetDataManage. A click plays the button sound
 * and passes this entry to PetWindow. ShowRedPoint asks HomeWindow to mark the entry when any
 * upgrade is available.
 */
using System;
using UnityEngine;

public class PetItem : MonoBehaviour
{
    public UISprite m_spIcon;

    public UISprite m_spQuality;

    public GameObject m_goEffect;

    public GameObject m_goState;

    public CPetInfo m_Info;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = (go) => 
        {
			LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            PetWindow.Instance.OnSelectPet(this); 
        };
    }

    public void SetInfo(ushort id)
    {
        CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(id);
        // The two config lookups return before anything changes. A missing account record for a
        // pet-type id returns later, after m_Info and the icon are already set.
        if (petInfo == null)
        {
            return;
        }
        CItem item = Single<GameConfig>.Instance.GetItemInfo(id);
        if (item == null)
        {
            return;
        }
        m_Info = petInfo;
        m_spIcon.atlas = IConManager.Instance.ItemAtlas;
        m_spIcon.spriteName = item.PictureName;
        CPetData data = null;
        if (PetDataManage.Instance.IsPetType(id))
        {
            data = Single<CAccountData>.Instance.GetPetData(id);
            if (data == null)
            {
                return;
            }
        }
        // For the quality sprite name, a non-pet-type id uses the item's quality, and a pet-type
        // id uses the owned pet's quality times ten plus one, so quality 3 gives "quality31".
        m_spQuality.spriteName = "quality" + ((!PetDataManage.Instance.IsPetType(id)) ? item.btQuality : (data.btQuality * 10 + 1));
        eItemState petState = PetDataManage.Instance.GetPetState(id);
        ColorEffect.changeGrey(m_spIcon, !PetDataManage.Instance.IsPetType(m_Info.usPetID));
        m_goState.SetActive(petState == eItemState.use);
        m_goEffect.SetActive(petState == eItemState.CanActivate);
        // The object name is the id plus an offset for each state. Id 5 becomes "100005" in use,
        // "1000005" when activated and "10000005" when it cannot be activated, and stays "5" when
        // it can be activated.
        uint petTempId = (uint)id;
        switch (petState)
        {
            case eItemState.CanActivate:
                break;

            case eItemState.use:
                {
                    petTempId += 100000u;
                    break;
                }
            case eItemState.activate:
                {
                    petTempId += 1000000u;
                    break;
                }
            case eItemState.CanNotActicate:
                {
                    petTempId += 10000000u;
                    break;
                }
        }
        gameObject.name = petTempId.ToString();
    }

    public void ShowRedPoint()
    {
        // The red point shows if the pet can be activated, or if star-up, promotion or skill
        // level-up reports can.
        HomeWindow.Instance.ShowRedPoint(PetDataManage.Instance.GetPetState(m_Info.usPetID) == eItemState.CanActivate
            || PetDataManage.Instance.GetStarUpState(m_Info.usPetID) == eLevelUpState.can
            || PetDataManage.Instance.GetPromoteState(m_Info.usPetID) == eLevelUpState.can
            || PetDataManage.Instance.GetSkillLvUpState(m_Info.usPetID) == eLevelUpState.can, gameObject);
    }
}
