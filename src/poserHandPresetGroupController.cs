using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hand poses of one figure group; each child carries a poserFingerPresetController, in pose
/// order (0 = init).
/// </summary>
public class poserHandPresetGroupController : MonoBehaviour {
	public List<poserFingerPresetController> myHandPoseList = new List<poserFingerPresetController>();

	// Use this for initialization
	void Start () {
		InitList();
	}

	/// <summary>
	/// Fills the list from the children when it is empty. The getters call it too, since they may
	/// be asked before Start has run.
	/// </summary>
	private void InitList()
	{
		if (myHandPoseList.Count == 0)
		{
			for (int i = 0; i < this.transform.childCount; i++)
			{
				myHandPoseList.Add(transform.GetChild(i).GetComponent<poserFingerPresetController>());
			}
		}
	}

	public int GetCount()
	{
		InitList();
		return myHandPoseList.Count;
	}

	public poserFingerPresetController GetHandPose(int _index)
	{
		InitList();
		return myHandPoseList[_index];
	}
}
