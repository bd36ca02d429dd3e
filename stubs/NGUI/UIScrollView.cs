// Stand-in for NGUI: a scrolled area. Scrolling is not computed.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}
