using UnityEngine;

/// <summary>
/// Eye placement templates. One child per figure type (in modelID order), each with two children
/// (0 = left eye, 1 = right eye), each with nine children: the 3x3 grid of directions, 4 the
/// centre. poserModelEyeController.SetDirection copies a template's local pose.
/// </summary>
public class poserModelEyeManager : MonoBehaviour {
	public GameObject GetEyeTransform(int _modelID, int _side, int _pos)
	{
		return transform.GetChild(_modelID).GetChild(_side).GetChild(_pos).gameObject;
	}
}
