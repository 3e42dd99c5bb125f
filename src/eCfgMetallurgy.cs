/// <summary>
/// Values count up from ID as 0 to RewardIcon as 5.
/// </summary>
public enum eCfgMetallurgy
{
	ID,
	Type,
	Icon,
	CoinReward,
	ItemReward,
	RewardIcon
}
