// Stand-in for NGUI: a clickable button. Sprite and colours of its states only hold values.
// A click arrives as NGUI delivers it: the "OnClick" message sent to the button's object; an
// enabled button then runs its onClick list (the scene's wiring to the app's handler).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>A disabled button ignores clicks.</summary>
	public bool isEnabled = true;

	public string normalSprite;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;

	public void OnClick()
	{
		if (isEnabled && enabled) EventDelegate.Execute(onClick);
	}
}
