/// <summary>
/// Links a combo range from min to max to a float bonus and tip text.
/// </summary>
public struct SComboAddtion
{
    public ushort usComboMin;
    public ushort usComboMax;        
    public float fAddtion;
    public string sComboTips;
}
