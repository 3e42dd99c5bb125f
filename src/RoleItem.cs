/*
 * Labels a role on the select screen. A role with a nickname shows that name with its level; a
 * role without one shows its hero type name, and the level label is hidden.
 */
using UnityEngine;

/// <summary>
/// 选角界面角色头顶的名字和等级；新建角色显示职业名
/// </summary>
public class RoleItem : MonoBehaviour
{
    public UILabel m_lbName;
    public UILabel m_lbLevel;

    public void SetUI(CRoleIntroduction info)
    {
        bool have = !string.IsNullOrEmpty(info.NickName);
        m_lbName.text = have ? info.NickName : StringX.GetStringX(info.heroType);
        m_lbLevel.gameObject.SetActive(have);
        m_lbLevel.text = string.Format("LV.{0}", info.ucLevel);
    }
}
