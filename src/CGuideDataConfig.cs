/// <summary>
/// 读新手剧情英雄表 (GuideData.txt), 填入 GameConfig.GuideDataDic (键为职业).
/// </summary>
public class CGuideDataConfig
{
    public void LoadCGuideDataConfig(string text)
    {
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            // A new object per row, so heroes never share lists.
            CGuideData guideData = new CGuideData();
            guideData.btHeroType = csvReader[(int)eGuideData.eHeroType].asByte();
            guideData.btLevel = csvReader[(int)eGuideData.eLevel].asByte();
            // Equipment and skill cells list IDs split by '|'; for example, 3001|3002 gives two
            // IDs in that order.
            guideData.EquipArray = csvReader[(int)eGuideData.eEquip].asUShortList('|');
            guideData.usFashion = csvReader[(int)eGuideData.eFashion].asUShort();
            guideData.usWing = csvReader[(int)eGuideData.eWing].asUShort();
            guideData.SkillArray = csvReader[(int)eGuideData.eSkill].asUShortList('|');
            guideData.usArtifact = csvReader[(int)eGuideData.eArtifact].asUShort();
            guideData.usHeroID = csvReader[(int)eGuideData.eHero].asUShort();
            // Keyed by btHeroType from the same row, so each hero type may appear in one row only,
            // and loading twice repeats every key.
            Single<GameConfig>.Instance.GuideDataDic.Add(guideData.btHeroType, guideData);
        }
    }
}
