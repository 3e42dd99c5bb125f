/// <summary>
/// Twenty-six action locks numbered 0 to 25, covering movement, combat states, visual effects, the
/// camera and auto-fight; eAL_Max is 26, the count.
/// </summary>
public enum eActionLock
{
	eAL_Move = 0,
	eAL_Through,
	eAL_Rotate,
	eAL_Attack,
	eAL_BeAttack,
	eAL_Floating,
	eAL_Protect,
	eAL_AI_Input,
	eAL_SpecialSkill,
	eAL_ChangeAlpha,
	eAL_ChangeColor,
	eAL_HidingState,
	eAL_HeroTransform,
	eAL_Ice,
	eAL_Poison,
	eAL_Fossil,
	eAL_Firing,
	eAL_CameraLock,
	eAL_WeakState,
	eAL_SemiAutoFight,
	eAL_AutoFight,
	eAL_Endure,
	eAL_ATField,
	eAL_Fall,
	eAL_Magic,
	eAL_AIBreak,
	eAL_Max
}
