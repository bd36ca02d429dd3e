// Stand-in for NGUI: a widget showing a text; text and font only hold values.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public Font trueTypeFont;
}
