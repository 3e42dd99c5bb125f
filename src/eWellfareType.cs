/// <summary>
/// eWT_Max stays last as the count.
/// </summary>
public enum eWellfareType
{
    eWT_Coin = 0,               // 金币
    eWT_Suppress,               // 收服值
    eWT_BattleValue,            // 战斗力
    eWT_Contribution,           // 军团贡献值
    eWT_Max
}
