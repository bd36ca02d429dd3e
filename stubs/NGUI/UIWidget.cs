// Stand-in for NGUI: the base of every drawn element. Size, colour and anchors only hold values;
// nothing is laid out or drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	/// <summary>
	/// One side's anchor: a point on the target (relative, 0 to 1) plus pixels (absolute). A value
	/// type, so that a copy made by Instantiate has anchors of its own.
	/// </summary>
	public struct AnchorPoint
	{
		public float relative;
		public int absolute;
	}

	public AnchorPoint leftAnchor;
	public AnchorPoint rightAnchor;
	public AnchorPoint topAnchor;
	public AnchorPoint bottomAnchor;

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

	/// <summary>Re-applies the anchors; layout is not rebuilt, so the values stay as set.</summary>
	public void ResetAndUpdateAnchors()
	{
	}

	/// <summary>Fits the size to the art in pixels; there is no art, so the size stays.</summary>
	public virtual void MakePixelPerfect()
	{
	}
}
