/*
 * Shows one equipment slot with icon, quality frame, enhancement and level labels, gem sockets and
 * a quality effect, and shows the item tooltip on click. SetEquipCellSpriteName does the filling
 * and needs itemInfo and m_equip assigned beforehand. With isLook set it stops after the visuals
 * and skips red points and gems. Red points and gem icons also need HomeWindow.Instance, and the
 * gem row reads the account's current role.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
public class PlayerEquipCellItem : MonoBehaviour
{
    public CItem itemInfo;
    public UISprite spt_equipLevel;
    
    public UISprite EquipSprite;
    public UISprite EquipQuality;
    public UILabel equipNameFlagLabel;
    public UILabel EquipLevelLabel;
    public UILabel EquipLevelRefineLabel;

    public bool isFashionableData = false;
    public byte fashionableType=0;
    public CEquipData m_equip;
    /// <summary>
    /// Set by SetEquipCellSpriteName; true marks a view-only slot where clicks play no sound.
    /// </summary>
    public bool m_isLook = false;
    private bool isShowDesc=false;
    [Header("装备详细信息")]
    public GameObject equipChildRoot;
    public UISprite spt_bg;
    public UILabel lbl_name;
    public UILabel lbl_desc;
    /// <summary>
    /// Effects are matched to qualities by object name, not by array position.
    /// </summary>
    public GameObject[] qualityEffectArray=new GameObject[4];

    /// <summary>
    /// Indexed in parallel with m_equip.GemArray, so it must be at least as long.
    /// </summary>
    public UISprite[] sp_DiamondArray = new UISprite[4];
    //装备图片名字
    public void SetEquipCellSpriteName(string name,bool isLook=false)
    {
        m_isLook = isLook;
        EquipSprite.gameObject.SetActive(true);
        this.EquipSprite.atlas = IConManager.Instance.ItemAtlas;
        this.EquipSprite.spriteName = name;

        if (m_isLook)
        {
            this.EquipQuality.spriteName = "quality" + itemInfo.btQuality;
        }
        else
        {
            this.EquipQuality.spriteName = "quality" + itemInfo.btQuality;
        }
        

        if (EquipLevelRefineLabel != null)
            EquipLevelRefineLabel.text = string.Empty;

        if (EquipLevelLabel != null)
        {
            EquipLevelLabel.gameObject.SetActive(true);
            // Enhancement 3 shows "+3"; 0 shows nothing.
            if (m_equip.ucEquipLevel > 0)
            {
                EquipLevelLabel.text = string.Format("+{0}", m_equip.ucEquipLevel);
            }
            else
            {
                EquipLevelLabel.text = string.Empty;
            }
        }

        EquipQuality.gameObject.SetActive(true);

        if (spt_equipLevel != null)
        {
            spt_equipLevel.fillAmount = 0;
        }

        if (equipNameFlagLabel != null)
        {
            equipNameFlagLabel.gameObject.SetActive(true);
            equipNameFlagLabel.fontSize = 18;
            // An item of level 12 shows "LV12".
            equipNameFlagLabel.text = "LV" + itemInfo.btLevel;
        }

        ActiveQualityEffect(itemInfo.btTmpQuality);

        if (m_isLook)
            return;
        // Red points are set only when the home window exists.
        if (HomeWindow.Instance != null)
            SetEquipRedPoint();

        //表明是装备
        if (HomeWindow.Instance!=null && itemInfo.btType <= (byte) eEquip.eEquip_Weapon)
        {
            SetGemIcon();
        }

        
    }

    private void SetGemIcon()
    {
        string icon = string.Empty;
        CHeroInfo role = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        // The shown socket count is the smaller of the item's and the role's holes: 3 item holes
        // and 2 role holes give 2 sockets.
        int num = itemInfo.btHoleNum < role.ucHoleNum? itemInfo.btHoleNum : role.ucHoleNum;
        
        for (int i = 0; i < num ; i++)
        {
            // An empty socket uses the placeholder sprite, a known gem uses its tiny icon, and an
            // unknown id leaves the socket blank and logs an error.
            if (m_equip.GemArray[i] == 0)
            {
                icon = "baoshi_bg";
            }
            else if (Single<GameConfig>.Instance.m_inlayGemMap.ContainsKey(m_equip.GemArray[i]))
            {
                icon = Single<GameConfig>.Instance.m_inlayGemMap[m_equip.GemArray[i]].strTinyIcons;
            }
            else
            {
                icon = string.Empty;
                Debug.LogError("====================gemIdNotFound:" + m_equip.GemArray[i]);
            }
            sp_DiamondArray[i].spriteName = icon;
        }
        // Slots past the shown count are blanked up to the gem array length.
        for (int i = num; i < m_equip.GemArray.Length; i++)
        {
            sp_DiamondArray[i].spriteName = string.Empty;
        }
    }

    private void SetGemRedPoint()
    { }

    private void ActiveQualityEffect(byte val)
    {
        // Only qualities above purple change the effects; for lower values the effects keep
        // whatever state they had.
        if (val > (byte)eItemQuality.IQ_PURPLE)
        {
            for (int i = 0; i < qualityEffectArray.Length; i++)
            {
                if (qualityEffectArray[i] != null)
                {
                    // Only the child named "qualityEffect" plus the value stays active; value 5
                    // keeps "qualityEffect5".
                    qualityEffectArray[i].SetActive(qualityEffectArray[i].name == "qualityEffect" + val);
                }
            }
        }
    }

    void OnClick()
    {
        // The tooltip shows even for view-only slots; the sound needs a slot that is not view-only
        // and has an item.
        showDesc();
        if (m_isLook)
        {
            return;
        }
        if (itemInfo == null)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
    }
    /// <summary>
    /// Only plays the button sound, and only when the slot is not view-only.
    /// </summary>
    public void SetCurrentEquip()
    {
        if (m_isLook)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

        if (itemInfo == null)
        {
            return;
        }
    }


    public void showDesc()
    {
        //隐藏描述的根节点为空的时候
        if (equipChildRoot == null)
        {
            // A slot without equipChildRoot never shows a tooltip.
            return;
        }
        if (itemInfo == null)
        {
            Debug.LogError("itemInfo is none:" + itemInfo);
            return;
        }
        

        string s =  MGUtility.GetItemTips(itemInfo, m_equip);

        // The tip is shown at the parent UIPanel's depth and then repositioned; a panel must exist
        // above this object, or reading depth throws.
        GameMain.Instance.ShowTip(itemInfo.sName, s, new Vector3(0, 0, 0), this.gameObject.GetComponentInParent<UIPanel>().depth, true);            

        GameMain.Instance.ResetTipPosition();
    }

    /// <summary>
    /// 刷新 宝石数据
    /// </summary>
    private void OnRefreshEnchantBeadData(CEquipData data, ref string s)
    {
        // Builds one line per non-zero gem attribute. It skips empty sockets, unknown gem ids,
        // zero values and the fire, ice and light enhancement and resist attributes. The result
        // replaces s.
        StringBuilder descBuilder = new StringBuilder();
        for (int i = 0; i < data.GemArray.Length; i++)
        {
            if (data.GemArray[i] == 0)
            {
                continue;
            }
            CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(data.GemArray[i]);
            if (itemInfo == null)
            {
                Debug.LogWarning(" On Load EnchantBead Error  Item  not find ID:" + data.GemArray[i]);
                continue;
            }
            foreach (KeyValuePair<eAttribute, float> item in Single<GameConfig>.Instance.GetGemAttributeDic(itemInfo.uiID))
            {
                if (item.Value == 0)
                {
                    continue;
                }
                if (item.Key == eAttribute.eAT_FireEnhancement
                    || item.Key == eAttribute.eAT_FireResist
                    || item.Key == eAttribute.eAT_IceEnhancement
                    || item.Key == eAttribute.eAT_IceResist
                    || item.Key == eAttribute.eAT_LightEnhancement
                    || item.Key == eAttribute.eAT_LightResist)
                {
                    continue;
                }

                string str = MGUtility.GetAttributeStr(item.Value, item.Key);
                // The label comes from propertyTextArray, indexed by the attribute's enum value.
                descBuilder.Append("[FFFFFF]" + Single<CUIManager>.Instance.propertyTextArray[(int)item.Key]
                        + "　[7fff00]+" + str + "[-] \r\n");
            }
        }
        s = descBuilder.ToString();
    }

    void OnDestroy()
    {        
        for (int i = 0; i < qualityEffectArray.Length; i++)
        {
            // The effect objects are destroyed with this slot rather than left behind.
            Destroy(qualityEffectArray[i]);
        }
        System.Array.Clear(qualityEffectArray, 0, qualityEffectArray.Length);
        qualityEffectArray = null;
    }

    void Update()
    {
        if (equipChildRoot == null)
        {
            return;
        }
    }

    public void SetEquipRedPoint()
    {
        // Cleared first so the dot reflects only the current checks.
        HomeWindow.Instance.ShowRedPoint(false, base.gameObject);

        // Checks level-up, then refine, then stage-up; the first that passes shows the dot.
        if (HomeWindow.Instance.EquipLevelUp(itemInfo.btType))
        {
            HomeWindow.Instance.ShowRedPoint(true, base.gameObject);
        }
        else if (HomeWindow.Instance.EquipRefineUp(itemInfo.btType))
        {
            HomeWindow.Instance.ShowRedPoint(true, base.gameObject);
        }
        else if (HomeWindow.Instance.EquipStageUp(itemInfo.btType))
        {
            HomeWindow.Instance.ShowRedPoint(true, base.gameObject);
        }
        else
        {
            return;
        }
    }

}
