/// <summary>
/// 提示文字的语言ID(Language.Get).
/// </summary>
public enum eLanguageType
{
    LT_CONTRACT_MATERIAL_WRONG = 11001,    //当前使用的契约卡不能作为材料
}
