/*
 * Shows one magic array level as a preview row; Awake caches child widgets by name, so SetUI must
 * run after it.
 */
using UnityEngine;

public class MagicPreviewItem : MonoBehaviour
{
    UILabel m_lbName;
    UILabel m_lbTitle;
    GameObject m_goArrow;
    UITexture m_TexIcon;

    void Awake()
    {
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_lbTitle = MGUtility.GetCompt<UILabel>(gameObject, "lb_Title");
        m_goArrow = MGUtility.GetObj(gameObject, "sp_Arrow");
        m_TexIcon = MGUtility.GetCompt<UITexture>(gameObject, "Tex_Icon");
    }

    public void SetUI(CMagicArrayInfo info)
    {
        m_lbName.text = StringX.GetStringX(info.strName);
        m_lbTitle.text = StringX.GetStringX(info.strTitle);
        // The arrow is hidden on the last level, e.g. level 5 when the configuration holds 5
        // entries.
        m_goArrow.SetActive(info.btLevel == Single<GameConfig>.Instance.m_MagicArrayDic.Count ? false : true);
        m_TexIcon.mainTexture = Resources.Load("Texture/MagicArray" + info.btLevel) as Texture;
        // Greys the row when the account's level is below this one, then un-greys the arrow.
        ColorEffect.changeGrey(gameObject, Single<CAccountData>.Instance.m_MagicArrayLevel < info.btLevel);
        ColorEffect.changeGrey(m_goArrow, false);
    }
}
