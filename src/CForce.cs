/// <summary>
/// 战力提示表（Force.txt）的一行：某类关卡在玩家战力低于推荐战力多少时先弹出提示。
/// CForceConfig 按 eForce 的列填入 GameConfig.ForcrDic（键为关卡类型）。
/// </summary>
public class CForce
{
    public uint uiForceDiff;            //战力差
    public float fForceDiffRate;        //战力差占推荐战力的比例

    /// <summary>
    /// 玩家战力低于推荐战力 value，且差值达到战力差或比例达到战力差比例时为真（需要提示）。
    /// </summary>
    public bool IsMeet(uint value)
    {
        uint combat = Single<CAccountData>.Instance.GetCombatValue();
        if (combat >= value)
        {
            return false;
        }
        uint diff = value - combat;
        return diff >= uiForceDiff || (float)diff / value >= fForceDiffRate;
    }
}
