// Stand-in for NGUI: the helper calls of NGUITools that the app uses.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Instantiates the prefab under the parent, with local position zero, no local rotation,
	/// local scale one and the parent's layer, and returns the copy.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
