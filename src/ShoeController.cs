/*
 * Drives a shoe mesh's skeleton so it follows a poserModelController. On its first Start it finds
 * the child whose name contains Rot_Hips, walks the hierarchy depth-first collecting Rot_ joints
 * (names containing RightUpLegTwist or LeftUpLegTwist go to a separate sub-joint list), then
 * records each joint's child named like it without the first four characters as a real joint. In
 * every LateUpdate with a parent set, it copies local transforms index by index from the parent's
 * matching lists and applies the parent's foot scales, so both hierarchies must be collected in
 * the same order. It also tints or grays the two shoe materials for selection and material choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShoeController : MonoBehaviour
{
	public					GameObject						myHip;
	public 					List<GameObject>				myJointList			= new List<GameObject>();
	public 					List<GameObject>				mySubJointList		= new List<GameObject>();
	public 					List<GameObject>				myRealJointList		= new List<GameObject>();
	public poserModelController		parentModel;
	public SkinnedMeshRenderer		myRenderer;
	public bool						isAnimMode;
	/// <summary>
	/// Becomes true after the first Start; if it is already true, joint lookup and renderer fetch
	/// are skipped and the lists are used as stored.
	/// </summary>
	public bool						isDonePrefab		= false;
	public GameObject[]				parentJointGroup;
	public bool						isReverseLeftRight;
	private float					footLeftScale		= 1.0f;
	private float					footRightScale		= 1.0f;
	void Start ()
	{
		if ( !isDonePrefab )
		{
			Init_Joint();
			myRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
		}
		isDonePrefab = true;
	}

	public void InitParent(poserModelController _parent)
	{
		parentModel = _parent;
	}

	/// <summary>
	/// Must run before LateUpdate reaches RefreshJoint, which indexes these lists by position; if
	/// no direct child contains Rot_Hips, myHip keeps its earlier value.
	/// </summary>
	public void Init_Joint()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).name.Contains("Rot_Hips"))
			{
				myHip = transform.GetChild(i).gameObject;
				break;
			}
		}

		// The hip is added first, so it sits at index 0 and pairs with the parent's first joint.
		myJointList.Add(myHip);
		FindAllChild(myHip);
		FindRealJoint();
	}

	void LateUpdate()
	{
		// Both modes copy joints and sub-joints, animation mode also copies the real joints, and
		// nothing happens while there is no parent.
		if (isAnimMode)
		{
			if (parentModel != null)
			{
				RefreshJoint(true);
            }
		}
		else
		{
			if (parentModel != null)
			{
				RefreshJoint(false);
			}
		}
	}

	/// <summary>
	/// Copies by index, so each of the parent's lists must be at least as long as this shoe's
	/// matching list and ordered the same way.
	/// </summary>
	void RefreshJoint(bool _isAnim)
    {
		int		_CntMyJointList = myJointList.Count;
		for(int i=0; i<_CntMyJointList; i++)
		{
			myJointList[i].transform.localRotation	= parentModel.myJointsList[i].transform.localRotation;
			myJointList[i].transform.localPosition	= parentModel.myJointsList[i].transform.localPosition;
		}
		int		_CntMySubJointList = mySubJointList.Count;
		for(int i=0; i<_CntMySubJointList; i++)
		{
			mySubJointList[i].transform.localRotation	= parentModel.mySubJointList[i].transform.localRotation;
		}
		// Only in animation mode are the real joints' local position and rotation taken from the
		// parent's myChildJointList.
		if ( _isAnim )
		{
			int		_CntMyRealList = myRealJointList.Count;
	        for (int i = 0; i < _CntMyRealList; i++)
	        {
				myRealJointList[i].transform.localPosition = parentModel.myChildJointList[i].transform.localPosition;
				myRealJointList[i].transform.localRotation = parentModel.myChildJointList[i].transform.localRotation;
	        }
		}

		// Foot scales are read every frame from the parent (0 for left, 1 for right) and applied
		// uniformly on all three axes of joints 3 and 7.
		footLeftScale = parentModel.GetFootScale(0);
		footRightScale = parentModel.GetFootScale(1);

		myJointList[(int)FootIndex.LeftFoot].transform.localScale = new Vector3( footLeftScale, footLeftScale, footLeftScale );
		myJointList[(int)FootIndex.RightFoot].transform.localScale = new Vector3( footRightScale, footRightScale, footRightScale );
	}

	/// <summary>
	/// Children are visited in order and each is classified before its descendants, so a joint
	/// always comes before the joints below it; children without Rot_ are not added but are still
	/// searched.
	/// </summary>
	public void FindAllChild(GameObject _parent)
	{
		if (_parent.transform.childCount <= 0)
			return;

		for (int i = 0; i < _parent.transform.childCount; i++)
		{
			if (_parent.transform.GetChild(i).name.Contains("Rot_"))
			{
				if (CheckName_SubJoint(_parent.transform.GetChild(i).name))
				{
					mySubJointList.Add(_parent.transform.GetChild(i).gameObject);
				}
				else
				{
					myJointList.Add(_parent.transform.GetChild(i).gameObject);
				}
			}

			FindAllChild(_parent.transform.GetChild(i).gameObject);
		}
	}

	public bool CheckName_SubJoint(string _originalString)
	{
		if (_originalString.Contains("RightUpLegTwist"))
			return true;

		if (_originalString.Contains("LeftUpLegTwist"))
			return true;

		return false;
	}

	public void FindRealJoint()
	{
		int		_CntMyJointList = myJointList.Count;
		for(int i=0; i<_CntMyJointList; i++)
		{
			// Drops the first four characters, so a joint named Rot_LeftFoot looks for a direct
			// child named exactly LeftFoot.
			string targetStr = myJointList[i].name.Substring(4);
			int		_CntTransform = myJointList[i].transform.childCount;
			for(int j=0; j<_CntTransform; j++)
			{
				if ( myJointList[i].transform.GetChild( j ).name == targetStr )
				{
					myRealJointList.Add( myJointList[i].transform.GetChild( j ).gameObject );
				}
			}
		}
	}

	/// <summary>
	/// Renderer.materials gives this renderer its own material instances, so resetting both slots
	/// to white affects only this shoe.
	/// </summary>
	public void DeselectShoe()
	{
		myRenderer.materials[ 0 ].SetColor( "_Color", Color.white );
		myRenderer.materials[ 1 ].SetColor( "_Color", Color.white );
	}
	
	/// <summary>
	/// Material 0 belongs to side 0 unless isReverseLeftRight is set; with the flag set, _side 1
	/// tints material 0 and _side 0 tints material 1, and turning off uses white.
	/// </summary>
	public void SetSelectShoe(bool _isOn, int _side)
	{
		int _sideNumber = 0;
		if (isReverseLeftRight)
			_sideNumber = 1;
        
		// Selection tint built from 0-255 channel values scaled into Unity's 0-1 colour range.
		Color _curColor = new Color(21f / 255f, 255f / 255f, 236f / 255f);
		if(!_isOn)
			_curColor = Color.white;

		if (_side == _sideNumber)
		{
			myRenderer.materials[ 0 ].SetColor( "_Color", _curColor );
        }
		else
		{
			myRenderer.materials[1].SetColor("_Color", _curColor);
		}
    }

	/// <summary>
	/// Index 0 sets _MainTexGray to 1 on both materials, and any other index sets it to 0.
	/// </summary>
	public void SetMaterial(int _index)
    {
		if ( _index == 0 )
		{
			myRenderer.materials[ 0 ].SetFloat( "_MainTexGray", 1.0f );
			myRenderer.materials[1].SetFloat("_MainTexGray", 1.0f);
		}
		else
		{
			myRenderer.materials[ 0 ].SetFloat( "_MainTexGray", 0.0f );
			myRenderer.materials[1].SetFloat("_MainTexGray", 0.0f);
		}
	}
}
