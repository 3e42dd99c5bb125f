/// <summary>
/// Twenty-eight consecutive fields from 0: identity, model position and rotation, skill and unlock
/// parameters, compose data, eleven eAT_ stat fields at 12 to 22, then introduction, level cap,
/// attribute, task and display status.
/// </summary>
public enum eCfgArtifact
{
    ID = 0,
    Icon,
    Name,
    ModelID,
    Pos,
    Rot,
    SkillID,
    UnlockType,
    Param1,
    Param2,
    ComposeLevel,
    ComposeMaterial,
    eAT_MaxHealthPoint,
    eAT_Attack,
    eAT_Armor,
    eAT_CritValue,
    eAT_Tenacity,
    eAT_IgnoreArmorValue,
    eAT_Block,
    eAT_CritDamage,
    eAT_CritResist,
    eAT_DamageRate,
    eAT_DamageReduction,
    Introduction,
    LevelCap,
    attribute,
    taskID,
    DisplayStatus
}
