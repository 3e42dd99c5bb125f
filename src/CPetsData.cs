/// <summary>
/// 一只出战宠物的数据：宠物ID、等级、主人等级和技能栏，加载城镇宠物模型时交给 Pets 组件。
/// </summary>
public class CPetsData
{
    public ushort usPetID;
    public byte btPetLv;
    public byte ucMasterLv;
    public ushort[] PetSkillArray = new ushort[(int)ePetSkill.ePS_MAX];
}
