/*
 * Shows one pet skill slot; skillInfo and skillIndex must be set before InitUI. InitUI(ushort)
 * records the current pet id, fills the icon, name and level from skillInfo, and styles the slot
 * by skillIndex. It greys the icon when the pet has no skill in that slot and updates the level-up
 * marker. The CSkillInfo overloads swap in new skill data and recheck the marker. Clicking the
 * icon shows the skill tooltip only when the current pet is not in the account's pet dictionary.
 */
using System;
using UnityEngine;

public class PetSkillItemBar : MonoBehaviour
{
    public UISprite sptSuper;
    public UISprite petSkillSprite;
    public UILabel petSkillLevelLabel;
    public UILabel petSkillNameLabel; 
    public GameObject petSkillEffectObj;

    public int skillIndex;
    public CSkillInfo skillInfo;
    public ushort petId;
    public ushort skillID;
    public byte skillState;
    public GameObject go_CanLevelUp;
    ushort usCurPetID;

    void Awake()
    {
        UIEventListener.Get(petSkillSprite.gameObject).onClick = OnSelectPetSkillEvent;
    }

    public void InitUI(ushort CurPetID = 0)
    {
        usCurPetID = CurPetID;
        petSkillSprite.atlas = IConManager.Instance.UIAtlas;
        petSkillSprite.spriteName = skillInfo.PictureName;
        petSkillNameLabel.text = StringX.GetStringX(skillInfo.Name);
        petSkillLevelLabel.text = "   Lv" + skillInfo.btLevel;

        // Slot 0 is drawn 1.1 times larger with the super frame hidden. Slot 3 hides this object's
        // own sprite and shows the super frame at normal scale. Other slots show their own sprite
        // at normal scale.
        if (skillIndex == 0)
        {
            sptSuper.gameObject.SetActive(false);
            sptSuper.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
            petSkillSprite.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        }
        else
        {
            gameObject.GetComponent<UISprite>().enabled = true;
            petSkillSprite.transform.localScale = Vector3.one;
            if (skillIndex == 3)
            {
                gameObject.GetComponent<UISprite>().enabled = false;
                sptSuper.transform.localScale = Vector3.one;
                sptSuper.gameObject.SetActive(true);
            }
        }
        // SetPetSkillType reads the usCurPetID field rather than its argument, so it depends on
        // the assignment at the top of this method.
        SetPetSkillType(usCurPetID);
        if (!Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(usCurPetID))
        {
            return;
        }
        CPetData data = Single<CAccountData>.Instance.m_PetDataDic[usCurPetID];
        // A zero skill id in this slot means the pet has no skill there, so the icon is greyed; a
        // non-zero id leaves the grey state as it was.
        if(data.usSkillArray[skillIndex] == 0)
        {
            ColorEffect.changeGrey(petSkillSprite, data.usSkillArray[skillIndex] == 0);
        }
        JudgeCanLevelUp();
    }

    public void SetPetSkillType(ushort CurPetID)
    {
        petSkillLevelLabel.gameObject.SetActive(Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(usCurPetID));
        petSkillNameLabel.gameObject.SetActive(Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(usCurPetID));
    }

    public void JudgeCanLevelUp()
    {
        // The marker shows only when every condition holds: the pet is owned, its level reaches
        // btNeedLv, a next-level skill exists, the account holds at least iGem of item 101, gold
        // covers iGold, and skillState is non-zero.
        if (!Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(usCurPetID) || Single<CAccountData>.Instance.m_PetDataDic[usCurPetID].btLevel < skillInfo.btNeedLv || skillInfo.usLevelupSkill == 0 || !Single<CAccountData>.Instance.m_ItemMap.ContainsKey((ushort)101) || Single<CAccountData>.Instance.m_ItemMap[(ushort)101] < skillInfo.iGem || Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] < skillInfo.iGold || skillState == 0)
        {
            go_CanLevelUp.SetActive(false);
        }
        else
        {
            go_CanLevelUp.SetActive(true);
        }
    }

    public void ActiveSkillEffect(bool flag)
    {
        petSkillEffectObj.SetActive(flag);
        if (flag)
        {
            // Invoke hides the effect object 0.8 seconds later, and the method name string must
            // match for it to run.
            Invoke("OnSkillEffectFinished", 0.8f);
        }
    }
    void OnSkillEffectFinished()
    {
        petSkillEffectObj.SetActive(false);
    }
    public void InitUI(CSkillInfo data)
    {
        petSkillSprite.atlas = IConManager.Instance.UIAtlas;
        petSkillSprite.spriteName = data.PictureName;
        // Unlike the other overload, this one uses the Name field without a StringX lookup and
        // leaves usCurPetID unchanged.
        petSkillLevelLabel.text = data.Name + "   Lv" + data.btLevel;
        JudgeCanLevelUp();
    }
    public void RefreshUI(CSkillInfo data)
    {
        // Storing the data first makes JudgeCanLevelUp check the new skill's costs and level
        // requirement.
        skillInfo = data;
        InitUI(data);
    }

    void OnDestroy()
    {
        UIEventListener.Get(petSkillSprite.gameObject).onPress = null;
    }

    void OnSelectPetSkillEvent(GameObject go)
    {
        if (!Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(usCurPetID))
        {
            string strTip = StringX.GetStringX(skillInfo.Introduction);
            GameMain.Instance.ShowTip(skillInfo.Name, strTip, base.transform.position, this.gameObject.GetComponentInParent<UIPanel>().depth, true);
        }
        else
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        }
    }
}
