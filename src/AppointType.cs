/// <summary>
/// 提示框(Templatenotice)的用途; 只有 CarryPet 会把文字写到提示标签上.
/// </summary>
public enum AppointType
{
    CarryPet,   //携带宠物
}
