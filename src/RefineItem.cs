/*
 * One random-attribute row of the refine screen with a lock toggle. m_btState is 0 for unlocked
 * and 1 for locked, and SetUI resets it to unlocked. Each change redraws the row's label and
 * sprite, then asks Equip_Refine to update its lock display.
 */
using UnityEngine;

public class RefineItem : MonoBehaviour
{
    public byte m_btState;
    public eAttribute m_Attribute;

    CEquipData m_Data;
    EquipAttributeItem m_AttItem;
    UILabel m_lbState;
    UISprite m_spBtnLock;

    void Awake()
    {
        m_AttItem = MGUtility.GetCompt<EquipAttributeItem>(this.gameObject, "EquipAttributeItem");

        m_lbState = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_State");
        m_spBtnLock = MGUtility.GetCompt<UISprite>(this.gameObject, "sp_State");
        UIEventListener.Get(m_spBtnLock.gameObject).onClick = OnBtnLockClick;
    }

    public void SetUI(CEquipData data, eAttribute att)
    {
        m_Data = data;
        m_btState = 0;
        m_Attribute = att;
        m_AttItem.SetUI(eEquipArrtType.Random, data, att);

        SetStateUI();
    }

    void SetStateUI()
    {
        m_lbState.text = string.Format("{0}【{1}】", m_btState == 0 ? "[ff6161]" : "[ffda10]", m_btState == 0 ? Language.Get("UNLOCK") : Language.Get("LOCK"));
        m_spBtnLock.spriteName = m_btState == 0 ? "sd_yjs" : "sd_wjs";
    }


    void OnBtnLockClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Unlocking needs no checks.
        if (m_btState == 1)
        {
            m_btState = 0;
            SetStateUI();
            Equip_Refine.Instance.SetLockUI();
            return;
        }
        byte btCost = Equip_Refine.Instance.GetLockCount();
        // Refuses a new lock when the current lock count is at least the random-attribute count
        // minus one: with 4 attributes and 3 locks, 3 >= 3 blocks it.
        if (btCost >= m_Data.RandomAttribute.Count - 1)
        {
            MGUtility.Message(Language.Get("LOCK_MAX"));
            return;
        }
        CEquipLevel e = Single<GameConfig>.Instance.GetEquipLevelInfo(m_Data.usEquipID, m_Data.ucEquipLevel);
        if (e == null)
        {
            return;
        }
        CRefineInfo info = null;
        // CanRefine is asked about a refine with one more lock than now; only the lockMat result
        // blocks the lock.
        eRefineState state = Single<EquipUtility>.Instance.CanRefine(ref info, (byte)(btCost + 1), e);
        switch (state)
        {
            case eRefineState.lockMat:
                MGUtility.Message(Language.Get("LACK_LOCK_MAT"));
                return;
        }
        m_btState = 1;
        SetStateUI();
        Equip_Refine.Instance.SetLockUI();
    }
}
