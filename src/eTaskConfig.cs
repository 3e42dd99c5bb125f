/// <summary>
/// Eight task configuration keys, numbered explicitly 0 to 7 without gaps.
/// </summary>
public enum eTaskConfig
{
    eTaskType = 0,
    eName = 1,
    eRandom = 2,
    eGold = 3,
    eGem = 4,
    eCompleteReward = 5,
    eTotal = 6,
    eSort = 7
};
