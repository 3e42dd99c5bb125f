/// <summary>
/// 保底计数的来源; 值是这次打的次数 (CLottery.SetTriggerCount 的 count).
/// </summary>
public enum eLotteryObtainType
{
    eLO_RuneScrambled = 1,  // 符文争夺扫荡一次
}
