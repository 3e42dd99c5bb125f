/// <summary>
/// Five reward fields from 0: two limits, gold, gem and an item list.
/// </summary>
public enum eArenaReward
{
	Limit1 = 0,
	Limit2,
	Gold,
	Gem,
	ItemList
}
