/*
 * Keeps an eye's chosen direction and material indexes for later reading; SetDirection copies a
 * reference object's local position and rotation, and SetMaterial swaps the mesh material.
 */
using UnityEngine;

public class poserModelEyeController : MonoBehaviour
{
	public int			myMaterial					= 0;
	public int			myEyePosition				= 4;

	// Use this for initialization
	void Start () {
		
	}
	
	public void SetDirection(GameObject _orgData, int _positionIndex)
	{
		myEyePosition = _positionIndex;
		transform.localPosition = _orgData.transform.localPosition;
		transform.localRotation = _orgData.transform.localRotation;
	}

	public int GetDirection()
	{
		return myEyePosition;
	}
	public void SetMaterial(Material _newMaterial, int _index)
	{
		GetComponent<MeshRenderer>().material = _newMaterial;
		myMaterial = _index;
	}

	public int GetMaterialIndex()
	{
		return myMaterial;
	}
}
