// Stand-in for NGUI: the component on the interface camera that finds what the pointer is over.
// Nothing is ray-cast: the host clicks interface objects by name, so a touch is never over one.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The Camera of the scene's UICamera object.</summary>
	public static Camera mainCamera
	{
		get
		{
			UICamera cam = FindObjectOfType<UICamera>();
			return cam != null ? cam.GetComponent<Camera>() : null;
		}
	}

	/// <summary>True when the given screen position is over the interface.</summary>
	public static bool Raycast(Vector3 inPos)
	{
		return false;
	}
}
