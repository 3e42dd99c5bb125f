/*
 * Holds small pet-screen widgets. Star switches one sprite between two names. PetAptBar and
 * PetAptitudeItem write an attribute's aptitude name, count and fill. PetAptitudeRoot builds one
 * aptitude bar for each of five attributes. It also shows the gold and material cost of a talent
 * upgrade and whether promotion is offered, and sends the talent-up and promote requests for the
 * pet open in PetWindow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
//宠物星级界面
public class Star : MonoBehaviour
{
    UISprite sptStar;

    /// <summary>
    /// The sprite is looked up on first use and cached; true gives "star0", false "star1".
    /// </summary>
    public void InitStar(bool bShow)
    {
        if (sptStar == null)
        {
            sptStar = GetComponent<UISprite>();
        }

        sptStar.spriteName = bShow ? "star0" : "star1";
    }
}

public class PetAptBar : MonoBehaviour
{
    public UILabel m_lbName;
    public UILabel m_lbCount;
    public UISprite m_spFillAmount;

    public void SetUI(eAttribute att, ushort have, ushort need)
    {
        m_lbName.text = Single<CUIManager>.Instance.propertyTextArray[(int)att] + Language.Get("Aptitude");
        m_lbCount.text = string.Format("{0}/{1}", have, need);
        // Fill is the have/need ratio, e.g. 30 of 60 fills half the bar.
        m_spFillAmount.fillAmount = (float)have / (float)need;
    }
}
public class PetAptitudeItem : MonoBehaviour
{
    public PetAttributeInfo m_PetAtt;
    public UILabel m_lbAptitudeName;
    public UILabel m_lbAptitudeCount;

    public void SetUI( eAttribute att,float value, ushort aptitude )
    {
        // The label text is the attribute name from propertyTextArray, indexed by the enum value,
        // followed by the localized "Aptitude" suffix.
        m_PetAtt.Init(att, value, false, false, false);
        m_lbAptitudeName.text = Single<CUIManager>.Instance.propertyTextArray[(int)att] + Language.Get("Aptitude");
        m_lbAptitudeCount.text = aptitude.ToString();
    }

}
public class PetAptitudeRoot : MonoBehaviour
{
    public GameObject m_prefab;
    public UIGrid m_grid;
    public AwardIcon m_iconGold;
    public AwardIcon m_iconMat;
    public GameObject m_btnDevelop;
    public GameObject m_rootUnfill;
    public GameObject m_btnPromote;
    private Dictionary<eAttribute, PetAptBar> m_ItemDic = new Dictionary<eAttribute, PetAptBar>();

    void Awake()
    {
        UIEventListener.Get(m_iconMat.gameObject).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            MGUtility.ShowMaterialOrigin(m_iconMat.usID);
        };

        UIEventListener.Get(m_btnDevelop).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // Each check is done on the client before sending: the pet data, its quality's
            // attribute row, enough gold and enough of the needed item. A failed check stops the
            // request, and a lack of gold or items shows a message.
            CPetData data = Single<CAccountData>.Instance.GetPetData(PetWindow.Instance.m_Info.usPetID);
            if (data == null)
            {
                return;
            }
            CPetAttribute att = Single<GameConfig>.Instance.GetPetAttribute(data.usPetID, data.btQuality);
            if (att == null)
            {
                return;
            }
            if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] < att.uiNeedGold)
            {
                MGUtility.Message(Language.Get("20261"));
                return;
            }
            if (Single<CAccountData>.Instance.GetItemCount(att.usNeedItemID) < att.usNeedItemCount)
            {
                MGUtility.Message(Language.Get("20205"));
                return;
            }
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_PET_TALENT_UP);
            msg.PushU16(PetWindow.Instance.m_Info.usPetID);
            msg.SendMsgToServer(true, 10f);
        };
        UIEventListener.Get(m_btnPromote).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            eLevelUpState state = PetDataManage.Instance.GetPromoteState(PetWindow.Instance.m_Info.usPetID);
            // At max level only a message is shown; the request goes only in the can state, and
            // any other state does nothing.
            if (state == eLevelUpState.maxLv)
            {
                MGUtility.Message(Language.Get("10139"));
            }
            else if (state == eLevelUpState.can)
            {
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_PET_PROMOTE);
                msg.PushU16(PetWindow.Instance.m_Info.usPetID);
                msg.SendMsgToServer(true, 10f);
            }
        };
    }

    /// <summary>
    /// Each attribute can be added only once, since Dictionary.Add throws on a repeat key.
    /// </summary>
    private void CreateAttributeItem(eAttribute type)
    {
        GameObject g = GameObject.Instantiate(m_prefab) as GameObject;
        MGUtility.Attach(m_grid.gameObject, g);
        m_ItemDic.Add(type, g.GetComponent<PetAptBar>());
    }

    public void SetUI()
    {
        CPetData data = Single<CAccountData>.Instance.GetPetData(PetWindow.Instance.m_Info.usPetID);
        if (data == null)
        {
            return;
        }
        CPetAttribute att = Single<GameConfig>.Instance.GetPetAttribute(data.usPetID, data.btQuality);
        if (att == null)
        {
            return;
        }
        // The five bars are built on the first call only, then reused and refreshed on later
        // calls.
        if (m_ItemDic.Count == 0)
        {
            CreateAttributeItem(eAttribute.eAT_MaxHealthPoint);
            CreateAttributeItem(eAttribute.eAT_Attack);
            CreateAttributeItem(eAttribute.eAT_Armor);
            CreateAttributeItem(eAttribute.eAT_CritValue);
            CreateAttributeItem(eAttribute.eAT_Block);
        }
        foreach (KeyValuePair<eAttribute, PetAptBar> pair in m_ItemDic)
        {
            // An attribute missing from either table shows 0 for that side.
            ushort max = att.MaxAptitudeDic.ContainsKey((byte)pair.Key) ? att.MaxAptitudeDic[(byte)pair.Key] : (ushort)0;
            pair.Value.SetUI(pair.Key, data.AptitudeDic.ContainsKey((byte)pair.Key) ? data.AptitudeDic[(byte)pair.Key] : (ushort)0, max);
        }
        eLevelUpState state = PetDataManage.Instance.GetPromoteState(PetWindow.Instance.m_Info.usPetID);
        // The promote button and the unfilled root are exact opposites: the button shows for can
        // or max level, the root for any other state.
        m_btnPromote.SetActive(state == eLevelUpState.can||state==eLevelUpState.maxLv);
        m_rootUnfill.SetActive(state!=eLevelUpState.can&&state!=eLevelUpState.maxLv);
        CItem gold = Single<GameConfig>.Instance.GetItemInfo(GameGlobal.goldItemID);
        if (gold == null)
        {
            return;
        }
        m_iconGold.InitICon(gold, false, false, att.uiNeedGold, null);
        CItem mat = Single<GameConfig>.Instance.GetItemInfo(att.usNeedItemID);
        if (mat == null)
        {
            return;
        }
        // The material icon gets count 0 and instead shows the colored have/need text from
        // GetItemNumWithColor.
        m_iconMat.InitICon(mat, false, false, 0, MGUtility.GetItemNumWithColor(att.usNeedItemID, att.usNeedItemCount, true));
        m_iconMat.canItem = true;
    }
        
}
