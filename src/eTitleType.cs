/// <summary>
/// Title kinds starting at 1, so 0 matches none; implicit values continue from 2, making
/// eTT_CompleteMax 17, one past eTT_City.
/// </summary>
public enum eTitleType
{
    eTT_Chapter=1,
    eTT_CommunicationMaster = 2,
    eTT_Summoner,
    eTT_Mercenary,
    eTT_FashionMaster,
    eTT_BossKiller,
    eTT_ArenaMaster,
    eTT_BattleMaster,
    eTT_LevelMaster,
    eTT_SkillMaster,
    eTT_CombatValue,
    eTT_Level,
    eTT_EquipMaster,
    eTT_ThreeCards,
    eTT_ActiveTitle,
    eTT_City,
    eTT_CompleteMax,
}
