/// <summary>
/// 读评级BOSS表 (GradeBoss.txt), 按表中顺序放进 GameConfig.GradeBossDic.
/// </summary>
public class CGradeBossConfig
{
    public void LoadCGradeBossConfig(string text)
    {
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            // A new object per row, so rows never share fields.
            CGradeBoss gradeBoss = new CGradeBoss();
            gradeBoss.btID = csvReader[(int)eGradeBoss.eID].asByte();
            gradeBoss.usSceneID = csvReader[(int)eGradeBoss.eSceneID].asUShort();
            // Position cells put a comma between the vector components, as the UI position cell
            // does below.
            gradeBoss.vPos = csvReader[(int)eGradeBoss.ePos].asVector3(',');
            gradeBoss.strPic = csvReader[(int)eGradeBoss.ePic].asString();
            gradeBoss.btLevel = csvReader[(int)eGradeBoss.eLevel].asByte();
            gradeBoss.uiForce = csvReader[(int)eGradeBoss.eForce].asUInt();
            // The reward cell holds pairs split by '|', with '=' between key and value, for
            // example 101=2|205=1.
            gradeBoss.RewardDic = csvReader[(int)eGradeBoss.eRewardList].asUShort_UShortDic('|', '=');
            gradeBoss.uiMonsterID = csvReader[(int)eGradeBoss.eMonsterID].asUInt();
            gradeBoss.vUIPos = csvReader[(int)eGradeBoss.eUIPos].asVector3(',');
            gradeBoss.fUISize = csvReader[(int)eGradeBoss.eUISize].asFloat();
            // Added without a key, so nothing here rejects a repeated btID.
            Single<GameConfig>.Instance.GradeBossDic.Add(gradeBoss);
        }
    }
}
