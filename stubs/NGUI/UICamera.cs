// Stand-in for NGUI: the component on the interface camera that finds what the pointer is over.
// Nothing is ray-cast: the host says which interface object the pointer is over.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// For the host: the interface object under the pointer (null: the pointer is over no
	/// interface, the default).
	/// </summary>
	public static GameObject hoveredObject;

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
		return hoveredObject != null;
	}
}
