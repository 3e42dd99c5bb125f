//---------------------------Config enum---------------------------//
public enum eCfgSpiritWorldInfo
{
	/// <summary>
	/// Implicit values run from ID at 0 up to BuyCount at 13.
	/// </summary>
	ID,
	SceneID,
	Pos,
	MapIcon,
	Level,
	Force,
	Activity,
	SweepRewardList,
	Count,
	SceneText,
	Call,
	ElementType,
	Show,
	BuyCount
}
