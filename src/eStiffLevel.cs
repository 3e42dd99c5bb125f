/// <summary>
/// Values are spaced by hundreds and eSL_Pabody jumps to 800, so comparisons by magnitude rank
/// stiffness strength.
/// </summary>
public enum eStiffLevel 
{
	eSL_None = 0,		// 无硬直
	eSL_Freeze = 100,	// 冻结(单体1，群体之前的概率，定时，再次攻击解除)
	eSL_Stun = 200,		// 眩晕(群体对单体依然有效，定时，再次攻击解除)
	eSL_Float = 300,	// 浮空(群体对单体还有效)
	eSL_Flied = 400,	// 击飞(落地后，转倒地状态，定时，再次攻击解除)
	eSL_Pabody = 800,	// 击飞僵硬(落地后，转倒地状态，持续时间，再次攻击解除)
}
