/*
 * Equipment slot view for a pet, loaded from the Pet/PetEquip resource, that keeps the given
 * equipment id and caches its add button, background, icon and inner sprite; InitBtnEvent binds
 * the add button's click.
 */
using UnityEngine;
/// <summary>
/// 宠物装备
/// </summary>
public class PetEquip : MBase
{
    GameObject m_Add;
    UISprite m_Bg;
    UISprite m_Icon;
    UISprite m_Sprite;

    ushort petEquipId;

    public PetEquip(ushort petEquipId)
    {
        resPath = "Pet/PetEquip";
        this.petEquipId = petEquipId;
        Show();
    }

    protected override void InitUI()
    {
        m_Add = m_ts.Find("Add").gameObject;
        m_Bg = m_ts.Find("Bg").GetComponent<UISprite>();
        m_Icon = m_ts.Find("Icon").GetComponent<UISprite>();
        m_Sprite = m_ts.Find("Add/Sprite").GetComponent<UISprite>();
    }

    public override void OnEnable()
    {

    }

    protected override void InitBtnEvent()
    {
        UIEventListener.Get(m_Add).onClick = onClickAdd;
    }

    void onClickAdd(GameObject go)
    {

    }
}
