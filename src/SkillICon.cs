/*
 * Shows one skill button with its icon, border, name, level and upgrade marker, and forwards
 * clicks to the skill window. The unlock effect depends on skillInfo, which must be set before
 * ActiveSkillUp is called.
 */
using UnityEngine;

public class SkillICon : MonoBehaviour
{

    public UISprite SkillIconSprite;

    public UISprite skillBorder;

    public GameObject SkillUpIConObj;

    public UILabel SkillNameLebel;

    public UILabel SkillLevelLabel;

    public CSkillInfo skillInfo;

    public GameObject m_effectUnlock;

    public GameObject skillUpSucceed;

    /// <summary>
    /// Mirrors the visibility of the upgrade marker, as set by ActiveSkillUp.
    /// </summary>
    public bool IsUpable = true;

    public int ButtonIndex = 255;

    void Awake()
    {
    }

    public void ActiveSkillUp(bool val)
    {
        SkillUpIConObj.SetActive(val);
        IsUpable = val;
        // The unlock effect shows only for a skill still at level 0 that can currently be
        // upgraded.
        m_effectUnlock.SetActive(skillInfo.btLevel == 0 && val);
    }

    /// <summary>
    /// 设置技能名字
    /// </summary>
    /// <param name="skillName"></param>
    public void SetSkillName(string skillName)
    {
        SkillNameLebel.text = StringX.GetStringX(skillName);
    }

    public void SetSkillLevelUpEffect(bool active)
    {
        // Each child particle system is stopped and replayed so the effect restarts from the
        // beginning. Passing false changes nothing.
        if (active)
        {
            for (int i = 0; i < skillUpSucceed.transform.childCount; i++)
            {
                skillUpSucceed.transform.GetChild(i).GetComponent<ParticleSystem>().Stop();
                skillUpSucceed.transform.GetChild(i).GetComponent<ParticleSystem>().Play();
            }
        }
    }

    /// <summary>
    /// 设置技能等级
    /// </summary>
    /// <param name="level"></param>
    public void SetSkillLevel(byte level)
    {
        // Shows the level as, for example, "Lv.5".
        SkillLevelLabel.text = "Lv." + level;
    }

    /// <summary>
    /// 设置技能ICON
    /// </summary>
    /// <param name="spriteName"></param>
    public void SetSkillIcon(string spriteName)
    {
        SkillIconSprite.atlas = IConManager.Instance.UIAtlas;
        SkillIconSprite.spriteName = spriteName;
        // The sprite is resized to the native size of the new image.
        SkillIconSprite.MakePixelPerfect();
    }

    public void SetSkillQuality(byte id)
    {
        // The border sprite name is built from the quality number; for example, id 3 gives
        // "skill_bg03".
        skillBorder.spriteName = "skill_bg0" + id;
    }
    void OnClick()
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (SkillWindow.Instance != null)
        {
            // Passes this icon itself, so the skill window can read its skillInfo and settings.
            SkillWindow.Instance.OnSelectSkillEvent(this);
        }
    }

    void OnDestroy()
    {

    }
}
