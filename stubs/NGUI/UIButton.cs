// Stand-in for NGUI: a clickable button. Sprite and colours of its states only hold values. A click
// arrives as NGUI delivers it, the "OnClick" message sent to the button's object; the host sends
// none while the button is disabled.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>A disabled button ignores clicks.</summary>
	public bool isEnabled = true;

	public string normalSprite;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;
}
