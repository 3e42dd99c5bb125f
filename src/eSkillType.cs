/*
 * Serializable skill kinds with explicit values; 10 is skipped, so eST_SKILLMAX is 11, two above
 * eST_GUILDSKILL.
 */
using System;

[Serializable]
public enum eSkillType
{
    eST_ACTIVESKILL = 0,
    eST_ACTIVESKILL1 = 1,
    eST_ACTIVESKILL2 = 2,
    eST_ACTIVESKILL3 = 3,
    eST_ACTIVESKILL4 = 4,
    eST_TRANSFORMSKILL = 5,
    eST_DODGESKILL = 6,    //闪避
    eST_TRANSFORMULT = 7,
    eST_ARTIFACTSKILL = 8,
    eST_GUILDSKILL = 9,
    eST_SKILLMAX = 11,
}
