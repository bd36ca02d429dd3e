using UnityEngine;

/// <summary>
/// The hand poses of one figure group; each child carries a poserFingerPresetController, in pose
/// order (0 = init).
/// </summary>
public class poserHandPresetGroupController : MonoBehaviour {
	public int GetCount()
	{
		return transform.childCount;
	}

	public poserFingerPresetController GetHandPose(int _index)
	{
		return transform.GetChild(_index).GetComponent<poserFingerPresetController>();
	}
}
