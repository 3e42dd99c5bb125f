/// <summary>
/// Values 0 to 5 follow declaration order; defended comes after defend.
/// </summary>
public enum eDeclareWar
{
search, // 正在寻找
ready, // 准备完毕
attack, // 攻方
defend, // 守方
defended, // 防守方
none, // 无宣战
}
