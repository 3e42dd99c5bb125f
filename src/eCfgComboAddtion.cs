/// <summary>
/// Four fields from 0: combo min, combo max, addition and introduction text.
/// </summary>
public enum eCfgComboAddtion
{
    ComboMin = 0,
    ComboMax,              
    Addition_Combo,
    Introduction,
}
