/*
 * One entry in the pet list, loaded from Pet/PetItem and holding a pet id; InitBtnEvent binds its
 * add button and a click on the whole entry.
 */
using UnityEngine;

/// <summary>
/// 宠物条目模型
/// </summary>
public class PetItem2 : MBase
{
    GameObject m_Add;
    UISprite m_Icon;
    UISprite m_Bg;
    UISprite m_Sprite;
    UILabel m_Label;

    ushort petId;

    public PetItem2(ushort petId)
    {
        resPath = "Pet/PetItem";
        this.petId = petId;
        Show();
    }

    protected override void InitUI()
    {
        m_Add = m_ts.Find("Add").gameObject;
        m_Label = m_ts.Find("Icon/Label").GetComponent<UILabel>();
        m_Icon = m_ts.Find("Icon").GetComponent<UISprite>();
        m_Bg = m_ts.Find("Bg").GetComponent<UISprite>();
        m_Sprite = m_ts.Find("Add/Sprite").GetComponent<UISprite>();
    }

    public override void OnEnable()
    {
        
    }

    protected override void InitBtnEvent()
    {
        UIEventListener.Get(m_Add).onClick = onClickAdd;
        UIEventListener.Get(m_ts.gameObject).onClick = onClickGo;
    }

    void onClickAdd(GameObject go)
    {
        
    }

    void onClickGo(GameObject go)
    {
        // Clicking the entry asks the open pet window to show this pet's details, and nothing
        // happens when that window does not exist.
        if (UI_PetWindow.Instance != null)
            UI_PetWindow.Instance.ShowSelectPetInfo(petId);
    }
}
