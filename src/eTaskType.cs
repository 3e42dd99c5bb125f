// eTaskType：在TaskUI部分任务的细分
public enum eTaskType
{
    /// <summary>
    /// Values are explicit, from 0 to 5.
    /// </summary>
    e_Normal = 0,
    eTT_ChainTask = 1, // 连续任务
    eTT_ActivityTask = 2, //活动任务
    eTT_DailyTask = 3,
    eTT_WeeklyTask = 4,
    eTT_MonthlyTask = 5,
    eTT_BranchTask = 6, // 支线任务
    KILL_CERTAIN_MONSTERS = 7, // 剧情任务: 击杀指定怪物
}
