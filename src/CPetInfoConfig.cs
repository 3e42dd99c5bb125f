/// <summary>
/// 读宠物表（PetInfo.txt），填入 GameConfig.PetInfoDic（键为宠物ID）。
/// </summary>
public class CPetInfoConfig
{
    /// <summary>
    /// Reads every data row and adds one CPetInfo per row; nothing is cleared first.
    /// </summary>
    public void LoadCPetInfoConfig(string text)
    {
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            CPetInfo petInfo = new CPetInfo();
            petInfo.usPetID = csvReader[(int)ePetInfo.ePetID].asUShort();
            petInfo.strPetName = csvReader[(int)ePetInfo.ePetName].asString();
            petInfo.usModelID = csvReader[(int)ePetInfo.eModleID].asUShort();
            petInfo.btStar = csvReader[(int)ePetInfo.eStar].asByte();
            petInfo.usActiveSkill = csvReader[(int)ePetInfo.eActiveSkill].asUShort();
            petInfo.usTalentSkill = csvReader[(int)ePetInfo.eTalentSkill].asUShort();
            petInfo.usPassiveSkill = csvReader[(int)ePetInfo.ePassiveSkill].asUShort();
            // Quality has no column of its own and copies the star value, e.g. a 3-star pet gets
            // btQuality 3.
            petInfo.btQuality = petInfo.btStar;
            petInfo.usAIID = csvReader[(int)ePetInfo.eAIID].asUShort();
            petInfo.fUISize = csvReader[(int)ePetInfo.eUISize].asFloat();
            // Position and rotation cells hold three comma-separated numbers, e.g. "0,1.5,0".
            petInfo.vecUIPos = csvReader[(int)ePetInfo.eUIPos].asVector3(',');
            petInfo.vecUIRotation = csvReader[(int)ePetInfo.eUIRotation].asVector3(',');
            // With the cell "1|2|0|10", level 2 needs 1·8 + 2·4 + 0·2 + 10 = 26.
            petInfo.fExpArray = csvReader[(int)ePetInfo.eExp].asFloatArray('|');
            Single<GameConfig>.Instance.PetInfoDic.Add(petInfo.usPetID, petInfo);
        }
    }
}
