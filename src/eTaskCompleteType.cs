/// <summary>
/// Task completion kinds with explicit codes in separate ranges: eCT_ members 0 to 47,
/// eCT_TaskCompleteMax at 50, daily eNCT_ members 51 to 88, weekly 151 to 179, monthly 251 to 258,
/// eNCT_Liveness at 300, serial members 301 to 357, and ALL last. Because values are explicit, gaps
/// such as 48, 49 and 89 to 150 match no member, and moving a member leaves every number unchanged
/// except ALL's.
/// </summary>
public enum eTaskCompleteType
{
    eCT_LevelUP = 0,
    eCT_PassEctype = 1,
    eCT_PassAnyEctype = 2,
    eCT_BattleValue = 3,         //战斗力
    eCT_EquipLevelUp = 4,       //装备强化
    eCT_EquipQuality = 5,       //装备品级
    eCT_SkillLevelUp = 6,
    eCT_PlayArena = 7,
    eCT_PetStar = 8, 
    eCT_MonthlyCard = 9,
    eCT_SpiritWorld = 10,
    eCT_VIPReward = 11,
    eCT_DarkDoor = 12,
    eCT_BossTower = 13,
    eCT_Fam = 14,
    eCT_DailyPetSkill = 15,
    eCT_DailyPetLevelUp = 16,
    eCT_DailyEquipLvUpTimes = 17,
    eCT_FallenNest = 18,
    eCT_GoldenLand = 19,
    eCT_LotteryTimes = 20,
    eCT_GoldShop = 21,
    eCT_PetPill = 22,
    eCT_GoldHand = 23,    
    eCT_BossTowerLevelBonus = 24,
    eCT_WeeklyCard = 25,
    eCT_ForeverCard = 26,
    eCT_FashionSkin = 27,
    eCT_Liveness = 28,

    /// <summary>
    /// Continues the eCT_ run at 29, right after eCT_Liveness at 28, so every value from 0 to 47 is
    /// used.
    /// </summary>
    eCT_DailyEquipPromoteTimes = 29,
    eCT_DailySkillUpTimes = 30,
    eCT_DailyPetPromoteTimes =31,
    eCT_DailyProtectBase =32,
    eCT_DailyBigBoss = 33,
    eCT_DailyExpedition = 34,
    eCT_DailyLifeWell = 35,
    eCT_DailyTrap = 36,
    eCT_DailyBackHit = 37,
    eCT_DailySeniorEctype = 38,
    eCT_DailySendHeart = 39,
    eCT_DailyActivityBonus = 40,
    eCT_DailyTreeHarvest = 41,
    eCT_DailyRob = 42,
    eCT_DailyDonate = 43,
    eCT_PassSeniorEctype = 44,
    
    /// <summary>
    /// These three close the eCT_ range at 47; 48 and 49 stay unused before eCT_TaskCompleteMax.
    /// </summary>
    eCT_ToTalSendHeart = 45,
    eCT_TodayRecharge = 46,
    eCT_SeriesRecharge = 47,

    /// <summary>
    /// Sits at 50, above every eCT_ value but below all eNCT_ values, so it neither equals the 48
    /// eCT_ members nor bounds the enum.
    /// </summary>
    eCT_TaskCompleteMax = 50,

    /// <summary>
    /// Daily eNCT_ codes run 51 to 88 without gaps; nothing uses 89 to 150.
    /// </summary>
    eNCT_DailyArena = 51,//新增任务
    eNCT_DailyTreasure = 52,
    eNCT_DailyGuildOffer = 53,
    eNCT_DailyGuildBoss = 54,
    eNCT_DailyRollFromCity = 55,
    eNCT_DailyCityVote = 56,
    eNCT_DailyWorship = 57,
    eNCT_DailyConsume = 58,
    eNCT_DailyBreakfast = 59,
    eNCT_DailyLunch = 60,
    eNCT_DailyDinner = 61,
    eNCT_DailyEctype = 62,
    eNCT_DailySeniorEctype = 63,
    eNCT_DailyBossTower = 64,
    eNCT_DailySpiritWorld = 65,
    eNCT_DailyFallenNest = 66,
    eNCT_DailyDarkDoor = 67,
    eNCT_DailyGoldLand = 68,
    eNCT_DailyFam = 69,
    eNCT_DailySpideCave = 70,
    eNCT_DailyLifeWell = 71,
    eNCT_DailyProtect = 72,
    eNCT_DailyStormEye = 73,
    eNCT_DailyWorldBoss = 74,
    eNCT_DailySkyCity = 75,
    eNCT_DailyEquipLevelUp = 76,
    eNCT_DailyEquipPromote = 77,
    eNCT_DailyEquipRefine = 78,
    eNCT_DailyGemCompose = 79,
    eNCT_DailySkillUp = 80,
    eNCT_DailyPetSkill = 81,
    eNCT_DailySendHeart = 82,
    eNCT_DailyGuildWar = 83,
    eNCT_DailyBlood = 84,
    eNCT_DailyRob = 85,
    eNCT_DailyFashionChips = 86,
    eNCT_DailyEquipChips = 87,
    eNCT_DailyGoldGain = 88,



    
    /// <summary>
    /// Weekly codes start at 151, 100 above eNCT_DailyArena, but that offset does not carry on:
    /// eNCT_WeeklyEctype is 153 while eNCT_DailyEctype is 62.
    /// </summary>
    eNCT_WeeklyArena = 151,
    eNCT_WeeklyTaskOfDay = 152,
    eNCT_WeeklyEctype = 153,
    eNCT_WeeklySeniorEctype = 154,
    eNCT_WeeklyBossTower = 155,
    eNCT_WeeklySpiritWorld = 156,
    eNCT_WeeklyFallenNest = 157,
    eNCT_WeeklyDarkDoor = 158,
    eNCT_WeeklyGoldLand = 159,
    eNCT_WeeklyFam = 160,
    eNCT_WeeklySpideCave = 161,
    eNCT_WeeklyLifeWell = 162,
    eNCT_WeeklyProtect = 163,
    eNCT_WeeklyStormEye = 164,
    eNCT_WeeklyWorldBoss = 165,
    eNCT_WeeklySkyCity = 166,
    eNCT_WeeklyEquipLevelUp = 167,
    eNCT_WeeklyEquipPromote = 168,
    eNCT_WeeklyEquipRefine = 169,
    eNCT_WeeklyGemCompose = 170,
    eNCT_WeeklySkillUp = 171,
    eNCT_WeeklyPetSkill = 172,
    eNCT_WeeklySendHeart = 173,
    eNCT_WeeklyGuildWar = 174,
    eNCT_WeeklyBlood = 175,
    eNCT_WeeklyRob = 176,
    eNCT_WeeklyFashionChips = 177,
    eNCT_WeeklyEquipChips = 178,
    eNCT_WeeklyGoldGain = 179,
	
	/// <summary>
	/// Monthly codes occupy only 251 to 258.
	/// </summary>
	eNCT_MonthlyArena = 251,
    eNCT_MonthlyTaskOfDay = 252,
    eNCT_MonthlyTaskOfWeek = 253,
    eNCT_MonthlyEctype = 254,
    eNCT_MonthlySeniorEctype = 255,
    eNCT_MonthlyEquipChips = 256,
    eNCT_MonthlyGoldGain = 257,
	eNCT_MonthlyTrial = 258,
    
    /// <summary>
    /// Stands alone at 300 between the monthly and serial ranges, and is a different code from
    /// eCT_Liveness, which is 28.
    /// </summary>
    eNCT_Liveness = 300,
    
    /// <summary>
    /// Serial codes run 301 to 357 without gaps, and their names repeat daily ones at unrelated
    /// numbers, for example eNCT_SerialEctype 308 against eNCT_DailyEctype 62.
    /// </summary>
    eNCT_SerialArena = 301, //连续任务配置表id
    eNCT_SerialTreasure = 302,
    eNCT_SerialGuildOffer = 303,
    eNCT_SerialGuildBoss = 304,
    eNCT_SerialRollFromCity = 305,
    eNCT_SerialCityVote = 306,
    eNCT_SerialWorship = 307,
    eNCT_SerialEctype = 308,
    eNCT_SerialSeniorEctype = 309,
    eNCT_SerialBossTower = 310,
    eNCT_SerialSpiritWorld = 311,
    eNCT_SerialFallenNest = 312,
    eNCT_SerialDarkDoor = 313,
    eNCT_SerialGoldLand = 314,
    eNCT_SerialFam = 315,
    eNCT_SerialSpideCave = 316,
    eNCT_SerialLifeWell = 317,
    eNCT_SerialProtect = 318,
    eNCT_SerialStormEye = 319,
    eNCT_SerialWorldBoss = 320,
    eNCT_SerialSkyCity = 321,
    eNCT_SerialEquipLevelUp = 322,
    eNCT_SerialEquipPromote = 323,
    eNCT_SerialEquipRefine = 324,
    eNCT_SerialGemCompose = 325,
    eNCT_SerialSkillUp = 326,
    eNCT_SerialPetSkill = 327,
    eNCT_SerialSendHeart = 328,
    eNCT_SerialGuildWar = 329,
    eNCT_SerialBlood = 330,
    eNCT_SerialRob = 331,
    eNCT_SerialFashionChips = 332,
    eNCT_SerialEquipChips = 333,
    eNCT_SerialGoldGain = 334,
    eNCT_SerialPassEctype = 335,
    eNCT_SerialPassSeniorEctype = 336,
    eNCT_SerialArenaVitory = 337,
    eNCT_SerialArenaRank = 338,
    eNCT_SerialBossTowerLevel = 339,
    eNCT_SerialLastHit = 340,
    eNCT_SerialSkillLevel = 341,
    eNCT_SerialPets = 342,
    eNCT_SerialWings = 343,
    eNCT_SerialFashion = 344,
    eNCT_SerialFriend = 345,
    eNCT_SerialMagicCircle = 346,
    eNCT_SerialTitle = 347,
    eNCT_SerialArtifact = 348,
    eNCT_SerialArtifactLevel = 349,
    eNCT_SerialCreateGuild = 350,
    eNCT_SerialJoinGuild = 351,
    eNCT_SerialGuildLevel = 352,
    eNCT_SerialBloodPoint = 353,
    eNCT_SerialLevel = 354,
    eNCT_SerialBattleValue = 355,
    eNCT_SerialAttack = 356,
    eNCT_SerialDefend = 357,
    /// <summary>
    /// Has no explicit value, so it takes 358, one past eNCT_SerialDefend; a member added directly
    /// before it changes that value.
    /// </summary>
    ALL, // 刷新全部
}
