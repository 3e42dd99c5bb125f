/// <summary>
/// 读宠物技能栏开启几率表（PetSkill.txt），按开启栏数填入 GameConfig.PetSkillDic。
/// </summary>
public class CPetSkillConfig
{
    /// <summary>
    /// One row per count of opened skill slots, each giving a single probability stored under that
    /// count.
    /// </summary>
    public void LoadCPetSkillConfig(string text)
    {
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            CPetSkillRate petSkillRate = new CPetSkillRate();
            // The count column is the key and is read as a byte, so it must lie in 0 to 255.
            byte number = csvReader[(int)ePetSkillConfig.eNumber].asByte();
            petSkillRate.fProbability = csvReader[(int)ePetSkillConfig.eProbability].asFloat();
            Single<GameConfig>.Instance.PetSkillDic.Add(number, petSkillRate);
        }
    }
}
