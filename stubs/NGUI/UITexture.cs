// Stand-in for NGUI: a widget showing a texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
