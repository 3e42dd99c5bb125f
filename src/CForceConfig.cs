/// <summary>
/// 读战力提示表（Force.txt），填入 GameConfig.ForcrDic（键为关卡类型）。
/// </summary>
public class CForceConfig
{
    public void LoadCForceConfig(string text)
    {
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            // Each eForce value, cast to int, picks the column, so the enum order must follow the
            // table's column order.
            byte sceneType = csvReader[(int)eForce.eSceneType].asByte();
            CForce force = new CForce();
            force.uiForceDiff = csvReader[(int)eForce.eForceDiff].asUInt();
            force.fForceDiffRate = csvReader[(int)eForce.eForceDiffRate].asFloat();
            // Keyed by scene type, so each type may appear in one row only.
            Single<GameConfig>.Instance.ForcrDic.Add(sceneType, force);
        }
    }
}
