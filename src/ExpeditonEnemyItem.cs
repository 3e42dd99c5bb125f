/*
 * Shows one fighter's name and health in an expedition battle: Init sets the name label, fills the
 * health bar with current over max HP, and shows the death marker once HP reaches zero.
 */
using UnityEngine;

/// <summary>
/// 远征战斗中一名角色的头像栏：名字和血量，每帧由 GameWindow 刷新
/// </summary>
public class ExpeditonEnemyItem : MonoBehaviour
{
    public UILabel m_lbName;
    public UISprite m_spHp;
    public GameObject m_goDie;

    public void Init(CFighter fighter, string name)
    {
        m_lbName.text = StringX.GetStringX(name);
        // A max HP of zero gives an empty bar rather than dividing by zero; for example 30 of 120
        // HP gives 0.25.
        m_spHp.fillAmount = fighter.HP.Max == 0 ? 0 : (float)fighter.HP.Value / fighter.HP.Max;
        m_goDie.SetActive(fighter.HP.Value <= 0);
    }
}
