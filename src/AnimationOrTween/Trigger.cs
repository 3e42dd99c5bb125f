/*
 * Event notification kinds, valued implicitly 0 to 13 in declaration order, so reordering members
 * changes their numbers.
 */
using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Event notification type.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
