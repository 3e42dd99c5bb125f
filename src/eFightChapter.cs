/// <summary>
/// Two implicit values: PlunderNumber is 0 and EnergyRatio is 1.
/// </summary>
public enum eFightChapter
{
	PlunderNumber ,
	EnergyRatio ,
}
