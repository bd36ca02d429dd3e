using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Eye placement templates. One child per figure type (in modelID order), each with two children
/// (0 = left eye, 1 = right eye), each with nine children: the 3x3 grid of directions, 4 the
/// centre. poserModelEyeController.SetDirection copies a template's local pose.
/// </summary>
public class poserModelEyeManager : MonoBehaviour {
	public List<GameObject> myModelEyeList = new List<GameObject>();

	// Use this for initialization
	void Start () {
		InitList();
	}

	private void InitList()
	{
		if (myModelEyeList.Count == 0)
		{
			for (int i = 0; i < this.transform.childCount; i++)
			{
				myModelEyeList.Add(transform.GetChild(i).gameObject);
			}
		}
	}

	public GameObject GetEyeTransform(int _modelID, int _side, int _pos)
	{
		InitList();
		return myModelEyeList[_modelID].transform.GetChild(_side).GetChild(_pos).gameObject;
	}
}
