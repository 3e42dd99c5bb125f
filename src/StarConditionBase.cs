/*
 * Holds one level star condition and its parameters, and turns it into text or a met flag. GetDesc
 * formats the language entry named after the condition with the parameters. Refresh reads the
 * current fight's statistics from the scene manager and the player fighter, stores the result in
 * bMeet and returns it. StarConditionController counts bMeet across a level's conditions, so
 * Refresh must run before the count is taken.
 */
using UnityEngine;

/// <summary>
/// 关卡的一个星级条件(StarCondition.txt): 类型和参数; Refresh 按本场战斗的统计判断是否达成.
/// 描述文字取语言表里以条件名(eSC_ ...)为键的文字, 参数依次填入 {0}, {1}.
/// </summary>
public class StarConditionBase
{
    public eStarCondition eType;
    public ushort[] Params;
    /// <summary>
    /// Holds the result of the last Refresh. It stays false until Refresh has run.
    /// </summary>
    public bool bMeet;

    public StarConditionBase(eStarCondition type, ushort[] param)
    {
        eType = type;
        Params = param;
    }

    public string GetDesc()
    {
        // The ushort parameters are boxed into an object array so string.Format receives them as
        // separate arguments.
        object[] args = new object[Params.Length];
        for (int i = 0; i < Params.Length; i++)
        {
            args[i] = Params[i];
        }
        // 指定怪物的条件第一个参数显示怪物名字
        if ((eType == eStarCondition.eSC_KillAssigned || eType == eStarCondition.eSC_BackstabAssigned || eType == eStarCondition.eSC_DownAssigned) && Params.Length > 0)
        {
            CMonsterInfo monster = Single<GameConfig>.Instance.GetMonsterInfo(Params[0]);
            if (monster != null)
            {
                args[0] = StringX.GetStringX(monster.Name);
            }
        }
        // The format key is the enum name itself, such as "eSC_Minute". The language table
        // therefore needs an entry for every condition name.
        return string.Format(Language.Get(eType.ToString()), args);
    }

    /// <summary>
    /// 按本场战斗的统计判断是否达成
    /// </summary>
    public bool Refresh()
    {
        CSceneManager scene = Single<CSceneManager>.Instance;
        CFighter player = Single<CFighterManager>.Instance.Player;
        // A fight that has not ended, meaning fFightEndTime is 0 or less, is measured up to now.
        // For example, start 10 and Time.time 70 give a fight time of 60.
        float fEndTime = scene.fFightEndTime > 0f ? scene.fFightEndTime : Time.time;
        float fFightTime = fEndTime - scene.fFightStartTime;
        // Missing parameters read as 0, so a condition with no parameters compares against 0.
        ushort p0 = Params.Length > 0 ? Params[0] : (ushort)0;
        ushort p1 = Params.Length > 1 ? Params[1] : (ushort)0;
        switch (eType)
        {
            case eStarCondition.eSC_Live:
                bMeet = player != null && player.HP.Value > 0;
                break;
            case eStarCondition.eSC_Minute:
                // p0 is in minutes. With p0 = 1 the limit is 60 seconds, and a 60-second fight
                // still counts as met.
                bMeet = fFightTime <= p0 * 60f;
                break;
            case eStarCondition.eSC_IntervalTime:
                // Here p0 is compared directly with seconds, unlike eSC_Minute.
                bMeet = fFightTime <= p0;
                break;
            case eStarCondition.eSC_HpPercent:
                // HP.Percent is scaled to 0–100 before the comparison. For example, 0.45 becomes
                // 45, which meets p0 = 40.
                bMeet = player != null && player.HP.Percent * 100f >= p0;
                break;
            case eStarCondition.eSC_HitCount:
                // This is met when the player was hit at most p0 times.
                bMeet = scene.uiPlayerHit <= p0;
                break;
            case eStarCondition.eSC_NotSkillHit:
                {
                    ushort usCount;
                    // If skill p0 never hit, TryGetValue leaves usCount at 0, so the condition is
                    // met.
                    scene.skillHit.TryGetValue(p0, out usCount);
                    bMeet = usCount <= p1;
                }
                break;
            case eStarCondition.eSC_KillAssigned:
                // The kill count for monster p0 must reach p1. For example, p0 = 101 with p1 = 5
                // needs five kills of that monster.
                bMeet = scene.GetKillMonsterCount(p0) >= p1;
                break;
            case eStarCondition.eSC_BackstabCount:
                bMeet = scene.backstabCount >= p0;
                break;
            case eStarCondition.eSC_BackstabAssigned:
                bMeet = scene.GetBackStabKillCount(p0) >= p1;
                break;
            case eStarCondition.eSC_DownAssigned:
                bMeet = scene.GetDownAssignedCount(p0) >= p1;
                break;
            case eStarCondition.eSC_DoubleHit:
                bMeet = player != null && player.Combo.usMaxCombo >= p0;
                break;
            case eStarCondition.eSC_Pet:
                // The Count check is needed because TrueForAll returns true on an empty list. A
                // player without pets would otherwise meet the condition.
                bMeet = player != null && player.m_TestPet.Count > 0 && player.m_TestPet.TrueForAll(delegate(CFighter pet) { return pet.HP.Value > 0; });
                break;
            case eStarCondition.eSC_Ice:
                // This is met when the accumulated fIceTime does not exceed p0.
                bMeet = scene.fIceTime <= p0;
                break;
            case eStarCondition.eSC_GetStar:
            case eStarCondition.eSC_GetStar1:
                // These two conditions are always met.
                bMeet = true;
                break;
            default:
                // eSC_Skill0 .. eSC_Skill9: 用第几个技能击杀的数量
                bMeet = scene.GetSkillKillCount((ushort)(eType - eStarCondition.eSC_Skill0)) >= p1;
                break;
        }
        return bMeet;
    }
}
