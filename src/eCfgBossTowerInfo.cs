/*
 * Eighteen fields from 0: scene and level, rewards for normal and sweep runs, display data, play
 * count, element type, names and a limit.
 */
using System;

public enum eCfgBossTowerInfo
{
    SceneID = 0,
    LevelID,
    Tower_Level,
    Type,
    Experience,
    Gold,
    RewardList,
    SweepExperience,
    SweepGold,
    SweepRewardList,
    BossDepict,
    PictureID,
    FighterValue,
    PlayCount,
    LevelBox,
    ElementType,
    LevelNames,
	Limit,
};
