using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the tween was disabled, and now it was requested to play.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Values 0 to 2 are explicit.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
