/*
 * Writes one equipment attribute line into the UILabel on the same object. The label is cached on
 * first use, and the text comes from EquipUtility.GetAttDes.
 */
using UnityEngine;

public class EquipAttributeItem : MonoBehaviour
{

    private UILabel m_lbAtt;

    public void SetUI(eEquipArrtType type, CEquipData data, eAttribute att = 0)
    {
        if (m_lbAtt == null)
        {
            m_lbAtt = gameObject.GetComponent<UILabel>();
        }
        m_lbAtt.text = Single<EquipUtility>.Instance.GetAttDes(type, data, att);
    }
}
