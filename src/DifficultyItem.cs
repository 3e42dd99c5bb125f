/*
 * Difficulty button. The string overload draws the name, level and icon, and greys the icon when
 * the account level is below the required level. The sDiffuse overload also stores the info.
 * SetInfoCapacity wires a click that passes the stored info and this object back.
 */
using System;
using UnityEngine;

/// <summary>
/// 副本难度按钮：难度名、需要等级、图标，等级不足时置灰
/// </summary>
public class DifficultyItem : MonoBehaviour
{
    public UILabel m_lbName;
    public UILabel m_lbLevel;
    public UISprite m_spIcon;

    public sDiffuse m_Info;

    public void initDifficulty(string text, byte level, string iconName)
    {
        m_lbName.text = StringX.GetStringX(text);
        m_lbLevel.text = string.Format("LV.{0}", level);
        m_spIcon.spriteName = iconName;
        // A required level of 30 against account level 25 gives locked, while equal levels unlock.
        // The level label is shown only while locked.
        bool locked = level > Single<CAccountData>.Instance.m_ucLevel;
        m_lbLevel.gameObject.SetActive(locked);
        ColorEffect.changeGrey(m_spIcon, locked);
    }

    public void initDifficulty(sDiffuse info)
    {
        m_Info = info;
        initDifficulty(info.diffuseText, info.diffuseLevel, info.iconName);
    }

    /// <summary>
    /// 生命之井：点击时把难度和自身交给窗口
    /// </summary>
    public void SetInfoCapacity(sDiffuse info, Action<sDiffuse, GameObject> onClick)
    {
        initDifficulty(info);
        UIEventListener.Get(gameObject).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            onClick(m_Info, gameObject);
        };
    }
}
