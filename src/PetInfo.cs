/*
 * Pet information panel loaded from Pet/PetInfo. InitUI caches the three action buttons with their
 * labels, the title, level and description labels, and the attribute and equipment grids, and
 * InitBtnEvent binds the three buttons' clicks. The constructor sets the pet shown, and PetId can
 * change it later.
 */
using UnityEngine;
/// <summary>
/// 宠物信息面板
/// </summary>
public class PetInfo : MBase
{
    GameObject m_BtnIntensify;
    GameObject m_BtnRest;
    GameObject m_BtnSell;
    UILabel m_LabelSell;
    UILabel m_LabelIntensify;
    UILabel m_LabelRest;
    UILabel m_Label;
    UILabel m_LabelPetLevel;
    UILabel m_LabelPetDesc;
    UIGrid m_PetEquipAttrGrid;
    UIGrid m_PetEquipGrid;

    /// <summary>
    /// Current pet id, written by the constructor and by the PetId setter.
    /// </summary>
    ushort petId;
    public ushort PetId
    {
        // Assigning a pet id calls Show() again so the panel is redisplayed for the new pet; the
        // property has no getter.
        set { petId = value; Show(); }
    }

    public PetInfo(ushort petId)
    {
        resPath = "Pet/PetInfo";
        this.petId = petId;
        Show();
    }

    protected override void InitUI()
    {
        m_BtnIntensify = m_ts.Find("Stretch/BtnIntensify").gameObject;
        m_BtnRest = m_ts.Find("Stretch/BtnRest").gameObject;
        m_BtnSell = m_ts.Find("Stretch/BtnSell").gameObject;
        m_LabelSell = m_ts.Find("Stretch/BtnSell/LabelSell").GetComponent<UILabel>();
        m_LabelIntensify = m_ts.Find("Stretch/BtnIntensify/LabelIntensify").GetComponent<UILabel>();
        m_LabelRest = m_ts.Find("Stretch/BtnRest/LabelRest").GetComponent<UILabel>();
        m_Label = m_ts.Find("Stretch/_TopTitleBar/_TopTitle/Label").GetComponent<UILabel>();
        m_LabelPetLevel = m_ts.Find("Stretch/LabelPetLevel").GetComponent<UILabel>();
        m_LabelPetDesc = m_ts.Find("Stretch/_Label/LabelPetDesc").GetComponent<UILabel>();
        m_PetEquipAttrGrid = m_ts.Find("Stretch/PetEquipAttrGrid").GetComponent<UIGrid>();
        m_PetEquipGrid = m_ts.Find("Stretch/PetEquipGrid").GetComponent<UIGrid>();
    }

    public override void OnEnable()
    {

    }

    protected override void InitBtnEvent()
    {
        UIEventListener.Get(m_BtnIntensify).onClick = onClickBtnIntensify;
        UIEventListener.Get(m_BtnRest).onClick = onClickBtnRest;
        UIEventListener.Get(m_BtnSell).onClick = onClickBtnSell;
    }

    void onClickBtnIntensify(GameObject go)
    {

    }

    void onClickBtnRest(GameObject go)
    {

    }

    void onClickBtnSell(GameObject go)
    {

    }
}
