using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Enum used to specify the direction of the tween.
	/// </summary>

	[DoNotObfuscateNGUI]
	public enum Direction
	{
		/// <summary>
		/// The sign gives the direction, and 0 means toggle.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Enum used to specify what to do when the tweening animation has finished playing.
	/// </summary>

	[DoNotObfuscateNGUI]
	public enum DisableCondition
	{
		/// <summary>
		/// Signs mirror Direction: -1 disables after Reverse and 1 after Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Enum used to specify what to do when the tweening animation is enabled.
	/// </summary>

	[DoNotObfuscateNGUI]
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Enum used to specify what to do after the tweening animation finishes playing.
	/// </summary>

	[DoNotObfuscateNGUI]
	public enum Trigger
	{
		/// <summary>
		/// Explicit values, so reordering members keeps their numbers.
		/// </summary>
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
