/// <summary>
/// 世界BOSS(恶魔降临)奖励的种类.
/// </summary>
public enum DemonAwardType
{
    FirstAward,     //首杀奖励
    LastAward,      //最后一击奖励
    PrtakeAward,    //参与奖励
}
