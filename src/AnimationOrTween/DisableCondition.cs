using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the tweened object when the tween has finished.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Sign matches Direction: -1 reverse, 1 forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
