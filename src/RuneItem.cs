/*
 * Drives one rune slot widget: a lock label with the unlock level, a plus mark for an empty slot,
 * and the inlaid rune's picture. UpdateInfo sets the slot up from groove config and the player's
 * level; UpdateByIndex later swaps the picture when a rune is put on or taken off. A click on an
 * empty slot opens the inlay panel with this slot's index and type. A click on a filled slot opens
 * the select view with an unload action for the rune.
 */
using UnityEngine;

public class RuneItem : MonoBehaviour
{
    GameObject m_obj;
    /// <summary>
    /// 解锁等级
    /// </summary>
    UILabel m_UnlockLevel;
    /// <summary>
    /// 未镶嵌
    /// </summary>
    UISprite m_jia;
    /// <summary>
    /// 符文图片
    /// </summary>
    UISprite m_runePic;

    /// <summary>
    /// Each slot's Awake overwrites this, so it refers to the last slot awakened.
    /// </summary>
    public static RuneItem Instance;
    /// <summary>
    /// 下标值
    /// </summary>
    int m_index;
    int m_type;
    /// <summary>
    /// 符文IDc
    /// </summary>
    public ushort EnchantGemId;

    void Awake()
    {
        m_obj = gameObject;
        Instance = this;
        // The three child widgets are looked up by name, so the prefab must contain "UnlockLevel",
        // "jia" and "RunePic".
        m_UnlockLevel = MGUtility.GetCompt<UILabel>(m_obj, "UnlockLevel");
        m_jia = MGUtility.GetCompt<UISprite>(m_obj, "jia");
        m_runePic = MGUtility.GetCompt<UISprite>(m_obj, "RunePic");
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <param name="unlockLevel"></param>
    public void UpdateInfo(uint type, uint index, uint unlockLevel,int itemId = 0)
    {
        // Starts from the empty-slot look: lock label hidden, plus shown, picture hidden.
        Clear();
        EnchantGemId = (ushort)itemId;
        int playerLevel = Single<CAccountData>.Instance.m_ucLevel;
        // If the player's level is below unlockLevel, the slot shows the level text, hides the
        // plus, and turns off its collider, so OnClick cannot fire. For example, a level 10 player
        // sees a level 20 slot as locked.
        if (playerLevel < unlockLevel)
        {
            NGUITools.SetActive(m_UnlockLevel.gameObject, true);
            m_UnlockLevel.text = string.Format(Language.Get("20269"),unlockLevel);
            NGUITools.SetActive(m_jia.gameObject, false);
            gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            gameObject.GetComponent<BoxCollider>().enabled = true;
            // An unlocked slot with a nonzero itemId shows that rune's picture. If the item has no
            // config entry, the picture stays visible with its old sprite.
            if (itemId != 0)
            {
                CItem cItem = Single<GameConfig>.Instance.GetItemInfo((ushort)itemId);
                NGUITools.SetActive(m_jia.gameObject, false);
                NGUITools.SetActive(m_runePic.gameObject, true);
                if (cItem != null)
                {
                    m_runePic.spriteName = cItem.PictureName;
                }
            }
        }
        m_index = (int)index;
        m_type = (int)type;
    }

    /// <summary>
    /// 根据下标刷新
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="bPutOn"></param>
    public void UpdateByIndex(int itemId, bool bPutOn)
    {
        // An itemId of 0 leaves the slot as it is in both directions.
        if(itemId != 0)
        {
            if (bPutOn)
            {
                EnchantGemId = (ushort)itemId;
                CItem cItem = Single<GameConfig>.Instance.GetItemInfo((ushort)itemId);
                NGUITools.SetActive(m_jia.gameObject, false);
                NGUITools.SetActive(m_runePic.gameObject, true);
                if (cItem != null)
                {
                    m_runePic.spriteName = cItem.PictureName;
                }
            }
            else
            {
                // Taking a rune off clears the stored id and returns the slot to the plus mark.
                EnchantGemId = 0;
                NGUITools.SetActive(m_jia.gameObject, true);
                NGUITools.SetActive(m_runePic.gameObject, false);
            }
        }
    }

    void Clear()
    {
        NGUITools.SetActive(m_UnlockLevel.gameObject, false);
        NGUITools.SetActive(m_jia.gameObject, true);
        NGUITools.SetActive(m_runePic.gameObject, false);
    }

    void OnClick()
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

        if (RuneGrooveWindow.Instance != null)
        {
            // An empty slot hands its index and type to the inlay panel and opens it.
            if (EnchantGemId == 0)
            {
                RuneGrooveWindow.Instance.playerEnchantRuneSubWindow.selectEnchantRuneIndex = m_index;
                RuneGrooveWindow.Instance.playerEnchantRuneSubWindow.runeType = m_type;
                RuneGrooveWindow.Instance.playerEnchantRuneSubWindow.Active(true);
            }
            else
            {
                // A filled slot passes its index and rune id to the select view, and records the
                // id on the UI manager. If the rune has no item config, it logs an error and opens
                // nothing.
                RuneGrooveWindow.Instance.SelectEquipView.selectEnchantBeadIndex = m_index;
                RuneGrooveWindow.Instance.SelectEquipView.selectEnchantBeadId = EnchantGemId;
                RuneGrooveWindow.Instance.SelectEquipView.EquipType = eEquip.eEquip_Rune;
                Single<CUIManager>.Instance.m_SelectItemId = EnchantGemId;
                var itemInfo = Single<GameConfig>.Instance.GetItemInfo(EnchantGemId);
                if (itemInfo == null)
                {
                    Debug.LogError(" Load  enchantGem  Error not find ID: " + EnchantGemId);
                    return;
                }
                RuneGrooveWindow.Instance.SelectEquipView.OnSelectEnchantBeadEvent(itemInfo.PictureName, itemInfo, true, Single<CUIManager>.Instance.localText(1220), RuneGrooveWindow.Instance.SelectEquipView.OnUnloadButtonEvent);
            }
        }
    }
}
