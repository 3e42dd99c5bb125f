/// <summary>
/// 读竞技场挑战表（ArenaChallenge.txt）到 GameConfig.arenaChallenge：开放等级取表中的值，
/// 清除冷却的钻石按行、每行内按“|”依次排列。
/// </summary>
public class CArenaChallengeConfig
{
    public void LoadCArenaChallengeConfig(string text)
    {
        CArenaChallenge arenaChallenge = Single<GameConfig>.Instance.arenaChallenge;
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            // Every row overwrites LevelLock, so the value from the last row wins.
            arenaChallenge.LevelLock = csvReader[(int)eArenaChallenge.eLevelLock].asByte();
            // Costs are appended in file order; the list is never cleared here, so loading twice
            // appends the costs again.
            arenaChallenge.ClearCDList.AddRange(csvReader[(int)eArenaChallenge.eClearCD].asUShortList('|'));
        }
    }
}
