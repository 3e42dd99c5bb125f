using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction in which to play the tween.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction; Toggle is 0.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
