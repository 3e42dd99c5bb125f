/*
 * One icon slot for a material item or a pet. In the level-up list (SetItemData), holding a press
 * counts time in Update. Each full second of holding runs SendMsg, which levels the selected pet's
 * local data, uses up items and refreshes PetLvUp. On release, OnPress turns the hold time into a
 * use count and sends it through PetLvUp.SendMsgToServer. In the battle lineup
 * (SetActivityPetBattle), m_bIsGoBattleUI is set, so a release does not send.
 */
using UnityEngine;

public class PetCailiaoItem : MonoBehaviour
{
    public UISprite m_icon;
    public UISprite m_iconBg;
    public UILabel m_numText;
    public UILabel m_addExpText;
    public GameObject clickObj;
    public GameObject m_maskObj;
    public ushort m_itemId;
    private bool m_bIsGoBattleUI = false;
    private bool isPress = false;

    private float m_fUseCount;
    private int m_usItemNum;
    private uint m_uiUseItemNum;
    public CItem pitem = new CItem();
    private float time;
    private uint m_iItemExpCount;
    private uint m_iItemExp;

    /// <summary>
    /// Shows the icon masked with blank texts. pitem and m_uiUseItemNum are not set here.
    /// </summary>
    public void SetData(CItem item, ushort num)
    {

        m_usItemNum = num;
        m_itemId = item.uiID;
        m_icon.atlas = IConManager.Instance.ItemAtlas;
        m_icon.spriteName = item.PictureName;
        m_iconBg.spriteName = "quality" + item.btQuality; ;
        m_maskObj.SetActive(true);
        m_numText.text = string.Empty;
        m_addExpText.text = string.Empty;
    }
    public void SetItemData(CItem item, ushort num)
    {
        pitem = item;
        // The mask is hidden for a nonzero count; a zero count leaves it as it was.
        if (num != 0)
        {
            m_maskObj.SetActive(false);
        }
        m_icon.atlas = IConManager.Instance.ItemAtlas;
        m_icon.spriteName = item.PictureName;
        m_iconBg.spriteName = "quality" + item.btQuality;
        m_numText.text = num.ToString();
        m_usItemNum = num;
        // Keeps the starting count, which OnPress reports if the hold uses up every item.
        m_uiUseItemNum = num;
        m_addExpText.text = "+" + item.usGetActivityValue.ToString();
        m_iItemExp = item.usGetActivityValue;

    }
    public void SetPetData(CItem item)
    {
        if (item == null)
        {
            this.m_icon.spriteName = string.Empty; return;
        }
        this.m_icon.atlas = IConManager.Instance.ItemAtlas;
        this.m_icon.spriteName = item.PictureName;
        this.m_iconBg.spriteName = "quality" + item.btQuality;
        this.m_numText.text = string.Empty;
        this.m_addExpText.text = string.Empty;
    }
    void Awake()
    {

    }
    void Start()
    {

    }

    void Update()
    {
        // m_fUseCount tracks the whole hold, while time tracks only the part since the last level
        // step.
        if (isPress && m_usItemNum > 0)
        {
            m_fUseCount += Time.deltaTime * 1;
            time += Time.deltaTime * 1;
            SendMsg();
        }
    }
    private void SendMsg()
    {
        // Truncation means a step fires only once a full second has built up, and time is then
        // reset to 0.
        ushort addvalue = (ushort)time;
        if (addvalue >= 1)
        {
            // The exp budget for one step is three items' worth.
            m_iItemExpCount = m_iItemExp * 3;
            uint levelUpNeedExp = GetLevelUpNeedExp(PetLvUp.Instance.m_usPetID);
            CPetData petdata = null;
            if (Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(PetLvUp.Instance.m_usPetID, out petdata))
            {
                GetLevel(petdata, PetLvUp.Instance.m_usPetID);
                int count = 0;
                PetLvUp.Instance.RefreshPet(ref count);
            }
            time = 0;
        }
    }
    /// <summary>
    /// Each pass reads the need for the next level, raises the level, uses up 3 items and doubles
    /// the need. It repeats while the doubled need fits the budget. For example, item exp 100 gives
    /// a budget of 300. A need of 120 doubles to 240, so the loop continues. A need of 160 at the
    /// new level doubles to 320, so it stops after two levels and 6 items.
    /// </summary>
    private void GetLevel(CPetData petdata, ushort usPetID)
    {
        uint uitemp = 0;
        do
        {
            uitemp = GetLevelUpNeedExp(usPetID);
            // Stops before raising the level once the pet's level already exceeds the account
            // level.
            if (petdata.btLevel > Single<CAccountData>.Instance.m_ucLevel)
            {
                return;
            }
            petdata.btLevel += 1;
            uitemp = uitemp + uitemp;
            m_usItemNum -= 3;
            // m_usItemNum is an int and can go below zero here; the label then shows 0 and the
            // loop ends.
            if (m_usItemNum <= 0)
            {
                m_numText.text = "0";
                return;
            }
            m_numText.text = m_usItemNum.ToString();
        } while (uitemp <= m_iItemExpCount);
    }
    /// <summary>
    /// Returns 0 when config is missing, the pet is not owned or its level is 0. Otherwise it
    /// evaluates the exp curve at level + 1; for example, level 4 gives the value at 5.
    /// </summary>
    public uint GetLevelUpNeedExp(ushort usPetID)
    {
        CPetInfo info = Single<GameConfig>.Instance.GetPetInfo((ushort)usPetID);
        if (info == null)
        {
            Debug.LogError("PetsProperties is null ,PetID:" + usPetID); return 0;
        }
        CPetData data;
        byte level = 0;
        if (Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(usPetID, out data))
        {
            level = data.btLevel;
        }
        if (level == 0)
        {
            return 0;
        }
        uint result = (uint)MGUtility.GetFormulaResult(info.fExpArray, (uint)(data == null ? 1 : data.btLevel + 1));
        return result;
    }
    public void SetActivityPetBattle(CItem item, int i)
    {
        m_bIsGoBattleUI = true;
        m_maskObj.SetActive(false);
        // A null item shows an empty lineup slot.
        if (item == null)
        {
            m_icon.atlas = m_iconBg.atlas;
            m_icon.spriteName = "black";
            m_iconBg.spriteName = "pet_bg1";
            return;
        }

        CPetData data;
        if (Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(item.uiID, out data))
        {
            m_icon.atlas = IConManager.Instance.ItemAtlas;
            m_icon.spriteName = item.PictureName;
            // Owned pets use quality*10+1 for the background; for example, quality 3 gives
            // "quality31".
            m_iconBg.spriteName = "quality" + (PetDataManage.Instance.IsPetType(item.uiID) ? data.btQuality * 10 + 1 : item.btQuality);
        }
        else
        {
            m_icon.atlas = m_iconBg.atlas;
            m_icon.spriteName = "black";
            m_iconBg.spriteName = "pet_bg1";
        }
    }

    void OnPress(bool isDown)
    {
        isPress = isDown;
        if (PetLvUp.Instance == null)
        {
            return;
        }
        // Each new press restarts the hold timer.
        if (isPress == true)
        {
            m_fUseCount = 0;
        }
        else
        {
            //提升宠物经验
            if (m_fUseCount > 0 && m_fUseCount < 2)
            {
                PetLvUp.Instance.m_usPetCLCount = 1;
            }
            else if (m_fUseCount > 2)
            {
                PetLvUp.Instance.m_usPetCLCount = (ushort)(m_fUseCount / 0.5f);
            }
            if (m_usItemNum <= 0)
            {
                PetLvUp.Instance.m_usPetCLCount = (ushort)m_uiUseItemNum;
            }
            // Lineup slots never send a level-up request.
            if (m_bIsGoBattleUI == true) { return; }
            PetLvUp.Instance.m_usPetCLID = pitem.uiID;
            PetLvUp.Instance.SendMsgToServer();
        }
    }
}
