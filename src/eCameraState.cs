/// <summary>
/// Six camera states numbered 0 to 5, from normal to victory.
/// </summary>
public enum eCameraState
{
	eCS_Normal = 0,
	eCS_HaveTarget,
	eCS_ActingSkill,
	eCS_ThirdPersonal,
	eCS_Follow,
	eCS_Victory,
}
