using System;

/// <summary>
/// Serializable, so the implicit values 0 to 3 must keep their order.
/// </summary>
[Serializable]
public enum e_PetState
{
	e_None,			//未激活
	e_Own,			//已拥有
	e_Compound,		//可合成
	e_NotCompound,	//未激活但碎片达到要求
}
