/// <summary>
/// Main, material and sell cards, numbered 0, 1 and 2.
/// </summary>
public enum StrongCardType
{
    MainCard = 0,
    MaterialCard,
    SellCard
}
