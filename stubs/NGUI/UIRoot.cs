// Stand-in for NGUI: the root of the interface, scaling it to the screen; the sizes only hold values.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public bool fitWidth = false;
	public bool fitHeight = true;
	public int manualWidth = 1280;
	public int manualHeight = 720;
}
