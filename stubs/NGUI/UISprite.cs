// Stand-in for NGUI: a widget showing a sprite of an atlas, named by spriteName.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;
}
