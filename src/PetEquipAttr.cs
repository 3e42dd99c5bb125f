/*
 * Attribute list for pet equipment: the dictionary given to the constructor is kept and, on each
 * OnEnable, turned into one label per entry under the UIGrid on the resource root.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宠物装备属性
/// </summary>
public class PetEquipAttr : MBase
{
    UIGrid m_PetEquipAttr;

    Dictionary<eAttribute, float> attrDic;
    IAttribute attrFunc;
    public PetEquipAttr(Dictionary<eAttribute, float> attrDic)
    {
        resPath = "Pet/EquipAttr";
        this.attrDic = attrDic;
        attrFunc = BackFactory.attribute;
        Show();
    }

    protected override void InitUI()
    {
        m_PetEquipAttr = m_ts.GetComponent<UIGrid>();
    }

    public override void OnEnable()
    {
        foreach (KeyValuePair<eAttribute, float> kv in attrDic)
        {
            LabelAttrM attr = new LabelAttrM();
            TransformX.SetDefParent(attr.CacheTransform, m_PetEquipAttr.transform);
            // Text comes from the shared attribute formatter for each key/value pair, and the
            // label size is fixed at 20.
            attr.SetLabel(attrFunc.GetAttrAll(kv.Key, kv.Value));
            attr.SetLabelSize(20);
        }
    }

    protected override void InitBtnEvent()
    {

    }
}
