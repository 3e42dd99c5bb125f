/// <summary>
/// The eight passive locks take 2 to 9, so ePS_Mining is 10.
/// </summary>
enum ePetState
{
	ePS_Idle, //状态无关的
	ePS_Fighting, //出战的
	ePassiveLock1, //关联出战的精灵的被动技能一
	ePassiveLock2, //关联出战的精灵的被动技能二
	ePassiveLock3, //关联出战的精灵的被动技能三
	ePassiveLock4, //关联出战的精灵的被动技能四
	ePassiveLock5, //关联出战的精灵的被动技能五
	ePassiveLock6, //关联出战的精灵的被动技能六
	ePassiveLock7, //关联出战的精灵的被动技能七
	ePassiveLock8, //关联出战的精灵的被动技能八
    ePS_Mining, //挖掘中的
    IsAdvanced, //已进阶
}
