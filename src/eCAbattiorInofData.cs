public enum  eCAbattiorInofData
{
    /// <summary>
    /// Column order of the sky city config.
    /// </summary>
    eStartTime = 0,             //开始时间
    eEndTime,                   //结束时间
    eCount,                     //挑战次数
    eRewardDate,                //奖励发放日期
    eRewardTime,                //奖励发放时间
    eResetDate,                 //排名重置日期
    eResetTime,                 //排名重置时间
    eVictoryPoints,             //胜利得分
    eMaxWinningPoints,          //最大胜利得分
    eMaxEndWinningPoints,       //最大终结胜利得分
    eMatchingTime,              //匹配时间
    eMatchingScroce,            //匹配战力
    eFailurePoints,             //挑战失败时得分
    eCompensationPoints,        //补偿得分
    /// <summary>
    /// Last column, index 14.
    /// </summary>
    eLevelLock,            //天空之城级别解锁等级
}
