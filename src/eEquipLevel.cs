/// <summary>
/// Twenty-one implicit values, from eItemID at 0 to eDecomItem at 20; declaration order fixes every
/// number.
/// </summary>
public enum eEquipLevel
{
	eItemID,
	eLevel,
	eMainAttribute,
	eViceAttribute,
	eNeedLevelGold,
	eNeedThroughGold,
	eNeedLevelItem,
	eNeedThrough,
	ePartType,
	eSuit,
	eThrough,
	eBase,
	eAddition,
	elimit,
	eNeedRefineGold,
	eNeedRefineItem,
	eSort,
	eDecompositionRate,
	eLockMat,
	eDecomGold,
	eDecomItem,
}
