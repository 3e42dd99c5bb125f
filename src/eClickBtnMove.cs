/// <summary>
/// Implicit values, from None at 0 to NpcEctype at 5.
/// </summary>
public enum eClickBtnMove
{
	None,
	FightStart,
	ArenaStart,
	ChallengeStart,
	Npc,//跑到NPC处的某个坐标
	NpcEctype,//跑到某个有NPC的副本
}
