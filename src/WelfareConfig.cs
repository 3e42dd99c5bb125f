/// <summary>
/// 读公会福利表 (Welfare.txt), 填入 GameConfig.m_WelfareDic (键为福利类型).
/// </summary>
public class WelfareConfig
{
    /// <summary>
    /// Each row becomes one Welfare keyed by its type. The byte is cast to eWellfareType unchecked,
    /// so unknown numbers are stored as is, and a repeated type reaches Add twice with one key.
    /// </summary>
    public void LoadWelfareConfig(string text)
    {
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            Welfare welfare = new Welfare();
            welfare.Type = (eWellfareType)csvReader[(int)eWelfare.eType].asByte();
            welfare.Title = csvReader[(int)eWelfare.eTitle].asString();
            welfare.Content = csvReader[(int)eWelfare.eContent].asString();
            welfare.Icon = csvReader[(int)eWelfare.eIcon].asString();
            Single<GameConfig>.Instance.m_WelfareDic.Add(welfare.Type, welfare);
        }
    }
}
