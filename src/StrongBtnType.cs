/// <summary>
/// Three buttons, hero, fashion and pet, numbered 0 to 2.
/// </summary>
public enum StrongBtnType
{
    HeroBtn = 0,
    FashionBtn,
    PetBtn
}
