	/// <summary>
	/// Keeps ordinary pet experience (0) apart from culture experience (1).
	/// </summary>
	public enum PetExpType
	{
		Pet_Exp = 0,
		Pet_CultureExp = 1
	};
