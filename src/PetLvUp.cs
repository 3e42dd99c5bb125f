/*
 * Builds and drives the pet feeding window and the pet rows it shares with the battle selection
 * window. PetLvUp fills one PetLvItem row per owned pet and three material slots. It keeps the
 * chosen pet, material and count in public fields. Clicking a row in feeding mode writes the pet
 * id into PetLvUp and moves its highlight. In battle mode a click toggles the pet in PetGoBattle
 * instead. SendMsgToServer checks the stored choice against account data before sending the feed
 * request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One pet row used by two windows: when m_iType is 0 it shows fighting strength and toggles battle
/// selection through PetGoBattle, and for any other value it shows experience progress and picks
/// the pet for feeding in PetLvUp.
/// </summary>
public class PetLvItem : BaseWindow {

    public UILabel m_nameText;
    public UILabel m_expText;
    //等级
    public UILabel m_lvText;
    //图片
    public UISprite m_icon;
    //底框
    public UISprite m_iconBg;
    //等级底框
    public UISprite m_lvSpr;
    //星级显示
    public UISprite[] m_star = new UISprite[5];
    public UISprite m_expSpr;

    ushort m_usPetId;

    /// <summary>
    /// Each row's Awake overwrites this, so it points to the most recently awakened row;
    /// PetLvUp.SendMsgToServer only checks that some row exists.
    /// </summary>
    public static PetLvItem Instance { get; private set; }

    //options　0:PetGoBattle其他的是PetLvUp
    public GameObject OnclickObj;

    //选中
    public UISprite m_choisSpr;
    private int m_iType;
    /// <summary>
    /// Tracks whether this pet is in CAccountData.currentPetID; SetPetItem sets it from that list
    /// and battle-mode clicks flip it.
    /// </summary>
    bool m_bIsChoise;

    CPetInfo pPet;
    CPetData m_pPetData;


    void Start() {
    }

    void Awake() {
        Instance = this;

        UIEventListener.Get(OnclickObj).onClick = (_go) =>
        {
            //选择出战
            if (m_iType == 0)
            {
                if ((PetGoBattle.Instance == null))
                {
                    return;
                }

                PetGoBattle.Instance.m_usPetID = m_usPetId;
                // The icon is placed using the selection state from before this click, and the
                // state flips just below.
                PetGoBattle.Instance.SetSelectPetIcon(OnclickObj.transform, m_bIsChoise);
                if (m_bIsChoise)
                {
                    PetGoBattle.Instance.SubPetAndSendMessage(m_usPetId);
                    m_bIsChoise = false;
                }
                else
                {
                    // A pet is added only while fewer than two are selected, so clicking a third
                    // unselected row changes nothing.
                    if (CAccountData.Instance.currentPetID.Count < 2)
                    {
                        PetGoBattle.Instance.AddPetAndSendMessage(m_usPetId);
                        m_bIsChoise = true;
                    }
                }
            }   //选择喂食
            else
            {
                if (PetLvUp.Instance == null)
                {
                    return;
                }

                PetLvUp.Instance.m_usPetID = m_usPetId;
                PetLvUp.Instance.SetSelectPetIcon(OnclickObj.transform);
            }
        };
    }

    void OnEnable() {
        // Hides the highlight whenever the row is shown again; SetPetItem turns it back on for
        // pets already chosen for battle.
        m_choisSpr.gameObject.SetActive(false);
    }



    void Update() {
    }

    void GetPetIdOnClick(GameObject go) {
        PetLvUp.Instance.m_usPetID = m_usPetId;
        PetLvUp.Instance.SetSelectPetIcon(go.transform);
    }

    /// <summary>
    /// When no item config exists for petID, this logs and returns after clearing the highlight,
    /// leaving the older labels and icon in place.
    /// </summary>
    public void SetPetItem(CPetData petData, int iType, ushort petID) {
        m_choisSpr.gameObject.SetActive(false);

        m_iType = iType;
        m_pPetData = petData;
        pPet = Single<GameConfig>.Instance.GetPetInfo(petID);
        m_usPetId = petID;
        CItem m_itemInfo = Single<GameConfig>.Instance.GetItemInfo(petID);

        if (m_itemInfo == null)
        {
            Debug.LogError("item id is none" + petID);
            return;
        }
        m_icon.atlas = IConManager.Instance.ItemAtlas;
        m_icon.spriteName = m_itemInfo.PictureName;
        //等级
        m_lvText.text = petData.btLevel.ToString();
        //名称
        m_nameText.text = StringX.GetStringX(pPet.strPetName);
        //底框
        int quality = petData.btQuality;
        //重生Quality不同
        m_iconBg.spriteName = "quality" + (PetDataManage.Instance.IsPetType(petID) ? (petData.btQuality * 10 + 1) : m_itemInfo.btQuality);
        //星级
        for (int i = 0; i < m_star.Length; i++)
        {
            // Above five stars the count wraps: btStar 7 gives (7-1)%5 = 1, so slots 0 and 1 use
            // "star2" and slots 2 to 4 use "star0". With btStar 3, slots 0 to 2 use "star0" and 3
            // to 4 use "star1".
            if (pPet.btStar > m_star.Length)
            {
                //宠物重生星级超过5个星时
                if (i > ((pPet.btStar - 1) % 5))
                {
                    m_star[i].spriteName = "star0";
                }
                else
                {
                    m_star[i].spriteName = "star2";
                }
            }
            else if (i >= pPet.btStar)
            {
                m_star[i].spriteName = "star1";
            }
            else
            {
                m_star[i].spriteName = "star0";
            }
        }
        // Battle mode shows fighting strength instead of experience and pre-selects pets already
        // in the battle list.
        if (iType == 0)
        {
            m_expText.text = Language.Get(1760) + MGUtility.GetFightAbility(PetDataManage.Instance.GetPetAttribute(petID));
            if (CAccountData.Instance.currentPetID.Contains(petID))
            {
                m_bIsChoise = true;
                m_choisSpr.gameObject.SetActive(true);
            }
        }
        else
        {
            uint levelExp = this.GetLevelUpNeedExp(petID);
            // GetLevelUpNeedExp returns 0 when the pet config or account entry is missing, and
            // this branch also keeps the division below from using zero.
            if(levelExp == 0)
            {
                m_expSpr.fillAmount = 0;
                m_expText.text = "0";
            }
            else
            {
                m_expText.text = Language.Get("10183") + ": " + petData.uiExp + " / " + levelExp;
                // Example: 50 experience toward a 200 requirement fills the bar to 0.25.
                m_expSpr.fillAmount = (float)petData.uiExp / (float)levelExp;          //宠物经验
            }
           
        }
    }

    /// <summary>
    /// Returns false without pet config, or when the pet's level has reached the player's level
    /// m_ucLevel.
    /// </summary>
    public bool PetCanLvUp()
    {
        if (pPet == null)
        {
            return false;
        }
        if (m_pPetData.btLevel >= CAccountData.Instance.m_ucLevel)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Finds the config and the owned pet's level; a missing entry or level 0 gives 0, otherwise
    /// the config's fExpArray formula is evaluated at the next level, e.g. a level-9 pet asks for
    /// the level-10 value.
    /// </summary>
    public uint GetLevelUpNeedExp(ushort usPetID)
    {
        //获得当前宠物
        CPetInfo pets = Single<GameConfig>.Instance.GetPetInfo(usPetID);
        if (pets == null)
        {
            Debug.LogError("PetsProperties is null ,PetID:" + usPetID);
            return 0;
        }
        //获取宠物当前等级
        CPetData pet;
        byte btwenge = 0;
        if (CAccountData.Instance.m_PetDataDic.TryGetValue(usPetID, out pet))
            btwenge = pet.btLevel;
        //没有该宠物，返回0
        if (btwenge == 0)
        {
            return 0;
        }
        //计算升级所需要的经验
        uint needexp = (uint)MGUtility.GetFormulaResult(pets.fExpArray, (uint)(pet == null ? 1 : pet.btLevel + 1));
        return needexp;
    }
}


/// <summary>
/// Feeding window: a pet row sets m_usPetID, a material sets m_usPetCLID and m_usPetCLCount, and
/// SendMsgToServer sends these three values.
/// </summary>
public class PetLvUp : BaseWindow {

    //标题
    public UILabel m_titleText;
    //描述
    public UILabel m_introductionText;
    //关闭按钮
    public GameObject m_closeBtn;
    //宠物容器
    public UIScrollView m_scrollViewPet;
    public GameObject m_gridPet;
    //材料容器
    public UIScrollView m_scrollViewCL;
    public GameObject m_gridCL;
    //宠物界面
    public GameObject m_petLvItem;
    //图标
    public GameObject m_selectPet;
    //灰显示
    public Shader m_shader;
    public Shader m_grayShader;

    private int m_iPetShowCount;
    public ushort m_usPetID;
    public ushort m_usPetCLID;
    public ushort m_usPetCLCount;
    //材料物品
    public GameObject[] m_cailiaoObj = new GameObject[3];
    //宠物数据容器
    List<PetLvItem> m_petLvItemList = new List<PetLvItem>();
    Dictionary<ushort, CPetData> m_petDataDic = new Dictionary<ushort, CPetData>();
    Dictionary<ushort, CPetData> m_petDataDicNew = new Dictionary<ushort, CPetData>();
    List<CItem> m_itemList = new List<CItem>();
    public static PetLvUp Instance { get; private set; }


    void Awake() {
        // Instance is set before base.Awake runs.
        Instance = this;
        base.Awake();

        UIEventListener.Get(m_closeBtn).onClick = OncloseClick;

        // Collects every item config of type 34; their order, and so the slot order, follows the
        // dictionary's enumeration.
        foreach (KeyValuePair<ushort, CItem> kvp in Single<GameConfig>.Instance.m_CItemDic)
        {
            if (kvp.Value.btType == 34)
            {
                m_itemList.Add(kvp.Value);
            }
        }
        // Slots are filled only when exactly three such items exist, matching the three entries of
        // m_cailiaoObj.
        if (m_itemList.Count != 3)
        {
            return;
        }
        for (int i = 0; i < m_itemList.Count; i++)
        {
            m_cailiaoObj[i].GetComponent<PetCailiaoItem>().SetData(m_itemList[i], 0);
        }
    }

    void OnEnable() {
        //将选择变为＝0
        m_usPetID = 0;
        m_usPetCLID = 0;
        m_selectPet.SetActive(false);
        m_gridPet.GetComponent<UIGrid>().Reposition();
        m_scrollViewPet.ResetPosition();
    }

    void Start() {
    }
    //更新宠物数据序列
    public void UpDatePet(ref int count) {
        if (CAccountData.Instance.m_PetDataDic == null)
        {
            return;
        }
        m_petDataDic = CAccountData.Instance.m_PetDataDic;
        foreach (KeyValuePair<ushort, CPetData> a in m_petDataDic)
        {
            if (count >= m_petLvItemList.Count)
            {
                // A row is created only when none exists at this index; a new row is filled here
                // and again just below.
                GameObject m_petLvItemObj = UnityEngine.Object.Instantiate(m_petLvItem) as GameObject;
                MGUtility.Attach(m_gridPet, m_petLvItemObj);
                m_petLvItemObj.GetComponent<PetLvItem>().SetPetItem(a.Value, 1, a.Key);
                m_petLvItemList.Add(m_petLvItemObj.GetComponent<PetLvItem>());

            }
            m_petLvItemList[count].gameObject.SetActive(true);
            m_petLvItemList[count].SetPetItem(a.Value, 1, a.Key);

            count++;
        }
        m_gridPet.GetComponent<UIGrid>().Reposition();
        m_scrollViewPet.ResetPosition();

        if (CAccountData.Instance == null)
        {
            return;
        }
        if (CAccountData.Instance.m_ItemMap == null)
        {
            return;
        }
        // Every slot is first reset to a count of 0, so materials no longer in the bag show zero.
        for (int i = 0; i < m_itemList.Count; i++)
        {
            m_cailiaoObj[i].GetComponent<PetCailiaoItem>().SetData(m_itemList[i], 0);
        }
        foreach (KeyValuePair<ushort, ushort> kvp in CAccountData.Instance.m_ItemMap)
        {
            CItem itemInfo = new CItem();
            if (CAccountData.Instance.m_ItemMap.ContainsKey(kvp.Key))
            {
                itemInfo = Single<GameConfig>.Instance.GetItemInfo(kvp.Key);
                // Only type-34 items found in m_itemList receive their owned count, in the slot
                // given by the item's index in m_itemList.
                if (itemInfo.btType == 34 && m_itemList.Contains(itemInfo))
                {
                    m_cailiaoObj[m_itemList.IndexOf(itemInfo)].GetComponent<PetCailiaoItem>().SetItemData(itemInfo, kvp.Value);
                }
            }
        }
    }

    //刷新宠物
    public void RefreshPet(ref int count)
    {
        // Rebuilds the rows the same way as UpDatePet but leaves the material slots alone.
        if (CAccountData.Instance.m_PetDataDic == null)
        {
            return;
        }
        m_petDataDic = CAccountData.Instance.m_PetDataDic;
        foreach (KeyValuePair<ushort, CPetData> a in m_petDataDic)
        {
            if (count >= m_petLvItemList.Count)
            {
                GameObject m_petLvItemObj = UnityEngine.Object.Instantiate(m_petLvItem) as GameObject;
                MGUtility.Attach(m_gridPet, m_petLvItemObj);
                m_petLvItemObj.GetComponent<PetLvItem>().SetPetItem(a.Value, 1, a.Key);
                m_petLvItemList.Add(m_petLvItemObj.GetComponent<PetLvItem>());
            }
            m_petLvItemList[count].gameObject.SetActive(true);
            m_petLvItemList[count].SetPetItem(a.Value, 1, a.Key);

            count++;
        }
        m_gridPet.GetComponent<UIGrid>().Reposition();
        m_scrollViewPet.ResetPosition();
    }

    //宠物材料
    public void UpdatePetCL(ushort itemId)
    {
    }

    //选中图标
    public void SetSelectPetIcon(Transform transform) {
        m_selectPet.SetActive(true);
        // One shared highlight object is moved onto the clicked row's world position.
        m_selectPet.transform.position = transform.position;
    }

    public void SendMsgToServer()
    {
        // Needs a chosen pet, a chosen material and a count of at least one.
        if (m_usPetCLID == 0 || m_usPetID == 0 || m_usPetCLCount < 1)
        {
            return;
        }
        if (PetLvItem.Instance == null)
        {
            return;
        }
        // Level cap check runs on the data of the pet in m_usPetID.
        CPetData selectedPetData;
        // Stops when the pet has no config, is not owned, or is already at the player's level, the
        // same level cap that PetCanLvUp uses.
        if (Single<GameConfig>.Instance.GetPetInfo(m_usPetID) == null
            || !CAccountData.Instance.m_PetDataDic.TryGetValue(m_usPetID, out selectedPetData)
            || selectedPetData.btLevel >= CAccountData.Instance.m_ucLevel)
        {
            return;
        }
        // Only the presence of the material in the bag is checked, not whether it covers
        // m_usPetCLCount.
        if(!CAccountData.Instance.m_ItemMap.ContainsKey(m_usPetCLID))
        {
            return;
        }
        CMsgPacket msgToServer = new CMsgPacket(eServerPrivate.MSG_BM_REQ_USE_PETPILL);
        // Fields go out as 16-bit values in this order: pet id, material id, count.
        msgToServer.PushU16(m_usPetID);
        msgToServer.PushU16(m_usPetCLID);
        msgToServer.PushU16(m_usPetCLCount);
        msgToServer.SendMsgToServer();
    }

    void Update() {
    }

    void OncloseClick(GameObject obj) {
        this.gameObject.SetActive(false);
    }

    void OnDestroy() {
        // Removes the close handler and clears Instance so the static stops pointing at the
        // destroyed window.
        ClearEvent();
        ClearReference();
    }

    private void ClearEvent() {
        UIEventListener.Get(m_closeBtn).onClick = null;
    }

    private void ClearReference() {
        Instance = null;
    }

    public override void refresh() {
        base.refresh();
    }
}
