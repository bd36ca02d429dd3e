/*
 * Holds four integer anchor values for left, right, top and bottom, set either through the
 * four-argument constructor or later through Set.
 */
using UnityEngine;

public class AnchorOrig
{
	public int leftAnchor = 0;
	public int rightAnchor = 0;
	public int topAnchor = 0;
	public int bottomAnchor = 0;

	public AnchorOrig ()
	{
	}

	public AnchorOrig (int left, int right, int top, int bottom)
	{
		leftAnchor = left;
		rightAnchor = right;
		topAnchor = top;
		bottomAnchor = bottom;
	}

	public void Set(int left, int right, int top, int bottom)
	{
		leftAnchor = left;
		rightAnchor = right;
		topAnchor = top;
		bottomAnchor = bottom;
	}
}
