using System.Collections.Generic;
using UnityEngine;
using DigitalRubyShared;
using TheNext;

/// <summary>
/// Sits on the root of every figure. Owns the figure's joints, its hand, head, eye and shoe parts,
/// and turns the figure's state into a poserModelSaveData and back.
/// </summary>
public class poserModelController : MonoBehaviour
{
	public int							uniqueID;
	public int							modelID;
	public int							EquipedDressID;
	public bool							isVisible				= true;

	/// <summary>
	/// The "Rot_Hips" object. Every posable joint below it is a "Rot_X" object whose direct child
	/// "X" is the real bone.
	/// </summary>
	public GameObject					RootHip;
	public List<GameObject>				myJointsList			= new List<GameObject>();
	public List<GameObject>				mySubJointList			= new List<GameObject>();
	public List<GameObject>				myChildJointList		= new List<GameObject>();
	public List<GameObject>				myFingerList			= new List<GameObject>();

	public poserModelHeadController		myHeadController;
	public PoserModelHandController		myLeftHandController;
	public PoserModelHandController		myRightHandController;
	public poserModelEyeController		leftEye;
	public poserModelEyeController		rightEye;
	public SkinnedMeshRenderer			myBodyMesh;

	/// <summary>
	/// One part per pickable body piece.
	/// </summary>
	public List<PoserHighlightController>	myHighlightList		= new List<PoserHighlightController>();

	public int							curLeftHandPose			= 0;
	public int							curRightHandPose		= 0;
	public bool							bEdited_LeftHand		= false;
	public bool							bEdited_RightHand		= false;

	public int							materialIndex			= 0;
	public int							materialIndex_Hair		= 0;
	public int							materialIndex_Glasses	= 0;
	public int							EquipHairAcceMaterial	= 0;

	public int							EquipHairType			= 0;
	public int							EquipAcceType			= 0;
	public int							EquipHairAcceType		= 0;

	public bool							isInitPhysicalCollider	= false;
	public List<PhysicalBoneCollider>	myPhysicalBoneCollider	= new List<PhysicalBoneCollider>();

	public int							myShoeIndex				= 0;
	public int							myShoeMaterialIndex		= 0;
	public ShoeController				myShoe;

	/// <summary>
	/// Share of the main joint's Y rotation that its twist joint follows.
	/// </summary>
	public float						subJointForceValue		= 0.6666f;

	private int							curVisibleMode			= 0;
	private bool						isHairPhysics			= true;
	private int							curSelectedPartsIndex	= -1;

	/// <summary>
	/// Rest pose of one "Rot_" joint and of its real bone, taken at Awake.
	/// </summary>
	private class JointRest
	{
		public GameObject	joint;
		public GameObject	real;
		public Quaternion	rotation;
		public Vector3		position;
		public Vector3		scale;
		public Quaternion	realRotation;
		public Vector3		realPosition;
	}
	// Main joints first, then sub joints, then fingers.
	private List<JointRest>				myRestList				= new List<JointRest>();

	/// <summary>
	/// The joint lists are built here, so they exist before any other component's Start reads
	/// them.
	/// </summary>
	void Awake()
	{
		Init_Joint();
	}

	private void Init_Joint()
	{
		myJointsList.Clear();
		mySubJointList.Clear();
		myFingerList.Clear();
		myChildJointList.Clear();
		myRestList.Clear();

		// The hip comes first, so index 0 lines up with the shoe's joint list.
		myJointsList.Add(RootHip);
		FindAllChild(RootHip);

		for (int i = 0; i < myJointsList.Count; i++)
		{
			myChildJointList.Add(FindRealJoint(myJointsList[i]));
		}

		AddRest(myJointsList);
		AddRest(mySubJointList);
		AddRest(myFingerList);
	}

	private void AddRest(List<GameObject> _list)
	{
		for (int i = 0; i < _list.Count; i++)
		{
			JointRest rest = new JointRest();
			rest.joint = _list[i];
			rest.real = FindRealJoint(_list[i]);
			rest.rotation = _list[i].transform.localRotation;
			rest.position = _list[i].transform.localPosition;
			rest.scale = _list[i].transform.localScale;
			if (rest.real != null)
			{
				rest.realRotation = rest.real.transform.localRotation;
				rest.realPosition = rest.real.transform.localPosition;
			}
			myRestList.Add(rest);
		}
	}

	/// <summary>
	/// Depth first, the same walk as ShoeController and PoserModelPresetController: fingers and
	/// twist joints get their own lists, every other "Rot_" joint goes to the main list.
	/// </summary>
	private void FindAllChild(GameObject _parent)
	{
		for (int i = 0; i < _parent.transform.childCount; i++)
		{
			GameObject child = _parent.transform.GetChild(i).gameObject;
			if (child.name.Contains("Rot_"))
			{
				if (CheckName_Finger(child.name))
				{
					myFingerList.Add(child);
				}
				else if (CheckName_SubJoint(child.name))
				{
					mySubJointList.Add(child);
				}
				else
				{
					myJointsList.Add(child);
				}
			}
			FindAllChild(child);
		}
	}

	private bool CheckName_Finger(string _name)
	{
		return _name.Contains("HandIndex") || _name.Contains("HandMiddle") || _name.Contains("HandRing")
			|| _name.Contains("HandPinky") || _name.Contains("HandThumb");
	}

	private bool CheckName_SubJoint(string _name)
	{
		return _name.Contains("ArmTwist") || _name.Contains("HandTwist") || _name.Contains("UpLegTwist");
	}

	/// <summary>
	/// "Rot_X" gives its direct child named "X", or null.
	/// </summary>
	private GameObject FindRealJoint(GameObject _joint)
	{
		string targetStr = _joint.name.Substring(4);
		for (int i = 0; i < _joint.transform.childCount; i++)
		{
			if (_joint.transform.GetChild(i).name == targetStr)
			{
				return _joint.transform.GetChild(i).gameObject;
			}
		}
		return null;
	}

	public void SetID(int _modelType, int _uniqueID, int _dressID)
	{
		modelID = _modelType;
		uniqueID = _uniqueID;
		EquipedDressID = _dressID;
	}

	/// <summary>
	/// The caller destroys the GameObject itself.
	/// </summary>
	public void RemoveMe()
	{
		GetComponent<FingersPanRotateScaleScript>().DestroyThis();
	}

	#region Joint lookup
	private GameObject FindJoint(List<GameObject> _list, string _name)
	{
		for (int i = 0; i < _list.Count; i++)
		{
			if (_list[i].name == _name)
			{
				return _list[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Finds a main joint or a finger joint, which are all the joints a selection can return.
	/// </summary>
	public GameObject GetJointAtName(string _name)
	{
		GameObject joint = FindJoint(myJointsList, _name);
		if (joint == null)
		{
			joint = FindJoint(myFingerList, _name);
		}
		return joint;
	}

	/// <summary>
	/// An empty name (no sub joint was recorded) gives null. Toes are main joints but serve as the
	/// feet's sub joints, so the main list is searched too.
	/// </summary>
	public GameObject GetSubJointAtName(string _name)
	{
		if (string.IsNullOrEmpty(_name))
		{
			return null;
		}
		GameObject joint = FindJoint(mySubJointList, _name);
		if (joint == null)
		{
			joint = FindJoint(myJointsList, _name);
		}
		return joint;
	}

	private GameObject FindJointContains(string _part)
	{
		for (int i = 0; i < myJointsList.Count; i++)
		{
			if (myJointsList[i].name.Contains(_part))
			{
				return myJointsList[i];
			}
		}
		return null;
	}

	// 0 = left, 1 = right.
	public GameObject GetForeArm(int _handSide)
	{
		return FindJointContains(_handSide == 0 ? "LeftForeArm" : "RightForeArm");
	}

	public GameObject GetToeJoint(int _side)
	{
		return FindJointContains(_side == 0 ? "LeftToe" : "RightToe");
	}

	public float GetFootScale(int _side)
	{
		return myJointsList[_side == 0 ? (int)FootIndex.LeftFoot : (int)FootIndex.RightFoot].transform.localScale.x;
	}

	private void SetFootScale(int _side, float _scale)
	{
		myJointsList[_side == 0 ? (int)FootIndex.LeftFoot : (int)FootIndex.RightFoot].transform.localScale = new Vector3(_scale, _scale, _scale);
	}

	/// <summary>
	/// World height of the lowest bone.
	/// </summary>
	public float GetLowestParts()
	{
		float lowest = myChildJointList[0].transform.position.y;
		for (int i = 1; i < myChildJointList.Count; i++)
		{
			if (myChildJointList[i].transform.position.y < lowest)
			{
				lowest = myChildJointList[i].transform.position.y;
			}
		}
		return lowest;
	}

	private PoserModelHandController GetHandController(int _side)
	{
		return _side == 0 ? myLeftHandController : myRightHandController;
	}

	private poserModelEyeController GetEye(int _side)
	{
		return _side == 0 ? leftEye : rightEye;
	}
	#endregion

	#region Selection and highlight
	public void SelectAll(bool _bOn)
	{
		for (int i = 0; i < myHighlightList.Count; i++)
		{
			myHighlightList[i].ShowHighlightMesh(_bOn);
		}
		if (!_bOn && myShoe != null)
		{
			myShoe.DeselectShoe();
		}
	}

	/// <summary>
	/// Shows only the part of the selected joint.
	/// </summary>
	public void ShowJointHighlight()
	{
		for (int i = 0; i < myHighlightList.Count; i++)
		{
			myHighlightList[i].ShowHighlightMesh(myHighlightList[i].myPartsIndex == curSelectedPartsIndex);
		}
	}

	public void RefreshHighlightMesh()
	{
		for (int i = 0; i < myHighlightList.Count; i++)
		{
			myHighlightList[i].RefreshColliderMesh();
		}
	}

	/// <summary>
	/// A part index names a main joint (0 .. myJointsList.Count - 1) or, after those, a finger.
	/// </summary>
	private GameObject GetPartsJoint(int _partsIndex)
	{
		if (_partsIndex < myJointsList.Count)
		{
			return myJointsList[_partsIndex];
		}
		return myFingerList[_partsIndex - myJointsList.Count];
	}

	public void SetSelectJoint(int _partsIndex)
	{
		curSelectedPartsIndex = _partsIndex;
		ShowJointHighlight();
	}

	public string GetJointName(int _partsIndex)
	{
		return GetPartsJoint(_partsIndex).name;
	}

	public string GetSelectedJointName()
	{
		return GetSelectedJoint().name.Substring(4);
	}

	public GameObject GetSelectedJoint()
	{
		return GetPartsJoint(curSelectedPartsIndex);
	}

	/// <summary>
	/// The twist joint of "Rot_X" is "Rot_XTwist" (arm, up leg, hand), else null.
	/// </summary>
	public GameObject GetSelectedSubJoint()
	{
		return FindJoint(mySubJointList, GetSelectedJoint().name + "Twist");
	}

	/// <summary>
	/// Left and right joints mirror each other by name; a joint on the middle has no mirror.
	/// </summary>
	private string GetMirrorName(string _name)
	{
		if (_name.Contains("Left"))
		{
			return _name.Replace("Left", "Right");
		}
		if (_name.Contains("Right"))
		{
			return _name.Replace("Right", "Left");
		}
		return null;
	}

	public GameObject GetSelectedMirrorJoint()
	{
		string mirrorName = GetMirrorName(GetSelectedJoint().name);
		if (mirrorName == null)
		{
			return null;
		}
		return GetJointAtName(mirrorName);
	}

	public GameObject GetSelectedMirrorSubJoint()
	{
		GameObject mirror = GetSelectedMirrorJoint();
		if (mirror == null)
		{
			return null;
		}
		return FindJoint(mySubJointList, mirror.name + "Twist");
	}

	public float GetSubJointForceValue()
	{
		if (GetSelectedSubJoint() == null)
		{
			return 0f;
		}
		return subJointForceValue;
	}

	public void SetSelectShoe(bool _bOn, int _side)
	{
		if (myShoe != null)
		{
			myShoe.SetSelectShoe(_bOn, _side);
		}
	}
	#endregion

	#region Pose
	public void SetDefaultPose()
	{
		for (int i = 0; i < myRestList.Count; i++)
		{
			JointRest rest = myRestList[i];
			rest.joint.transform.localRotation = rest.rotation;
			rest.joint.transform.localPosition = rest.position;
			rest.joint.transform.localScale = rest.scale;
			if (rest.real != null)
			{
				rest.real.transform.localRotation = rest.realRotation;
				rest.real.transform.localPosition = rest.realPosition;
			}
		}
		curLeftHandPose = 0;
		curRightHandPose = 0;
		bEdited_LeftHand = false;
		bEdited_RightHand = false;

		RefreshHighlightMesh();
	}

	/// <summary>
	/// The mirror of PoserJointSliderController.OnClickMirrorJoint: x and w negated. Applying it
	/// twice gives the same numbers back.
	/// </summary>
	private Quaternion MirrorRotation(Quaternion _rot)
	{
		return new Quaternion(_rot.x * -1.0f, _rot.y, _rot.z, _rot.w * -1.0f);
	}

	/// <summary>
	/// Left and right swap their mirrored rotations and their scales; joints on the middle are
	/// mirrored in place. Its own inverse, so undo and redo both call it again.
	/// </summary>
	public void SetMirrorPose()
	{
		MirrorJointList(myJointsList);
		MirrorJointList(mySubJointList);
		MirrorJointList(myFingerList);

		int tempPose = curLeftHandPose;
		curLeftHandPose = curRightHandPose;
		curRightHandPose = tempPose;

		bool tempEdited = bEdited_LeftHand;
		bEdited_LeftHand = bEdited_RightHand;
		bEdited_RightHand = tempEdited;

		RefreshHighlightMesh();
	}

	private void MirrorJointList(List<GameObject> _list)
	{
		for (int i = 0; i < _list.Count; i++)
		{
			Transform joint = _list[i].transform;
			// Each pair is handled once, from its left joint.
			if (joint.name.Contains("Right"))
			{
				continue;
			}

			GameObject mirror = null;
			if (joint.name.Contains("Left"))
			{
				mirror = FindJoint(_list, GetMirrorName(joint.name));
			}

			if (mirror == null)
			{
				joint.localRotation = MirrorRotation(joint.localRotation);
			}
			else
			{
				Quaternion tempRot = joint.localRotation;
				Vector3 tempScale = joint.localScale;
				joint.localRotation = MirrorRotation(mirror.transform.localRotation);
				joint.localScale = mirror.transform.localScale;
				mirror.transform.localRotation = MirrorRotation(tempRot);
				mirror.transform.localScale = tempScale;
			}
		}
	}

	public void SetHandPresetLeft(int _index)
	{
		curLeftHandPose = _index;
		bEdited_LeftHand = false;
		ApplyHandPreset(0, _index);
	}

	public void SetHandPresetRight(int _index)
	{
		curRightHandPose = _index;
		bEdited_RightHand = false;
		ApplyHandPreset(1, _index);
	}

	/// <summary>
	/// Presets hold left-hand rotations; the right hand (fingers 15 to 29) takes them mirrored.
	/// </summary>
	private void ApplyHandPreset(int _side, int _index)
	{
		poserFingerPresetController preset = poserMainManager.instance.GetHandPosePreset(modelID, _index);
		for (int i = 0; i < 15 && i < preset.myLeftFingerJoints_Rot.Count; i++)
		{
			Transform finger = myFingerList[i + _side * 15].transform;
			finger.localEulerAngles = preset.myLeftFingerJoints_Rot[i];
			if (_side == 1)
			{
				finger.localRotation = MirrorRotation(finger.localRotation);
			}
		}
	}

	/// <summary>
	/// Finger rotations edited by hand win over the preset, so this comes after it.
	/// </summary>
	private void ApplyEditedFingers(int _side, bool _isEdited, List<Vector3> _fingers)
	{
		if (!_isEdited)
		{
			return;
		}
		for (int i = 0; i < 15 && i < _fingers.Count; i++)
		{
			myFingerList[i + _side * 15].transform.localEulerAngles = _fingers[i];
		}
		if (_side == 0)
		{
			bEdited_LeftHand = true;
		}
		else
		{
			bEdited_RightHand = true;
		}
	}

	/// <summary>
	/// Saves of another figure type may hold more or fewer joints; only the common ones are set.
	/// </summary>
	private void ApplyJointRotations(List<Vector3> _joints, List<Vector3> _subJoints)
	{
		for (int i = 0; i < myJointsList.Count && i < _joints.Count; i++)
		{
			myJointsList[i].transform.localEulerAngles = _joints[i];
		}
		for (int i = 0; i < mySubJointList.Count && i < _subJoints.Count; i++)
		{
			mySubJointList[i].transform.localEulerAngles = _subJoints[i];
		}
	}

	/// <summary>
	/// Before the Animator plays, the joints go back to rest so the clip is not added on top of
	/// the pose (the caller has already taken its snapshot). The shoe then follows the real bones.
	/// </summary>
	public void SetStartAnim()
	{
		int count = myJointsList.Count + mySubJointList.Count;
		for (int i = 0; i < count; i++)
		{
			myRestList[i].joint.transform.localRotation = myRestList[i].rotation;
		}
		if (myShoe != null)
		{
			myShoe.isAnimMode = true;
		}
	}

	/// <summary>
	/// Folds the frame the Animator left on the real bones into the "Rot_" joints and puts the
	/// real bones back to rest, so the shown pose becomes an editable one.
	/// </summary>
	public void CalculateAnim()
	{
		for (int i = 0; i < myRestList.Count; i++)
		{
			JointRest rest = myRestList[i];
			if (rest.real == null)
			{
				continue;
			}
			Transform joint = rest.joint.transform;
			Transform real = rest.real.transform;

			Quaternion newRot = joint.localRotation * real.localRotation * Quaternion.Inverse(rest.realRotation);
			joint.localPosition = joint.localPosition
				+ joint.localRotation * Vector3.Scale(joint.localScale, real.localPosition)
				- newRot * Vector3.Scale(joint.localScale, rest.realPosition);
			joint.localRotation = newRot;

			real.localRotation = rest.realRotation;
			real.localPosition = rest.realPosition;
		}
		if (myShoe != null)
		{
			myShoe.isAnimMode = false;
		}

		RefreshHighlightMesh();
	}
	#endregion

	#region Save data
	/// <summary>
	/// The pose part that presets and full snapshots share.
	/// </summary>
	private void FillPoseData(poserModelSaveData _data)
	{
		_data._modelType = modelID;
		_data.countJoint = myJointsList.Count;
		_data.countSubJoint = mySubJointList.Count;
		_data.leftHandIndex = curLeftHandPose;
		_data.rightHandIndex = curRightHandPose;

		_data.myPosition = transform.position;
		_data.myRotation = transform.eulerAngles;
		_data.myScale = transform.localScale;

		for (int i = 0; i < myJointsList.Count; i++)
		{
			_data.myJointList.Add(myJointsList[i].transform.localEulerAngles);
		}
		for (int i = 0; i < mySubJointList.Count; i++)
		{
			_data.mySubJoints.Add(mySubJointList[i].transform.localEulerAngles);
		}

		_data.EquipLeftHandPropIndex = myLeftHandController.curPropIndex;
		_data.EquipLeftHandPropCategory = myLeftHandController.curCategory;
		_data.LeftHandProp_LocalPos = myLeftHandController.getPropPos();
		_data.LeftHandProp_LocalScale = myLeftHandController.getPropScale();
		_data.LeftHandProp_LocalRot = myLeftHandController.getPropRot();
		_data.LeftHandProp_Material = myLeftHandController.curPropMaterialIndex;

		_data.EquipRightHandPropIndex = myRightHandController.curPropIndex;
		_data.EquipRightHandPropCategory = myRightHandController.curCategory;
		_data.RightHandProp_LocalPos = myRightHandController.getPropPos();
		_data.RightHandProp_LocalScale = myRightHandController.getPropScale();
		_data.RightHandProp_LocalRot = myRightHandController.getPropRot();
		_data.RightHandProp_Material = myRightHandController.curPropMaterialIndex;

		// Finger rotations are kept only for hands edited away from their preset.
		_data.isEditedLeftHand = bEdited_LeftHand;
		_data.isEditedRightHand = bEdited_RightHand;
		for (int i = 0; i < 15; i++)
		{
			if (bEdited_LeftHand)
			{
				_data.EditedLeftFingerList.Add(myFingerList[i].transform.localEulerAngles);
			}
			if (bEdited_RightHand)
			{
				_data.EditedRightFingerList.Add(myFingerList[i + 15].transform.localEulerAngles);
			}
		}
	}

	public void FillPresetData(out poserModelSaveData _data)
	{
		_data = new poserModelSaveData();
		FillPoseData(_data);
	}

	/// <summary>
	/// A full snapshot. _modelType and EquipBody are filled because delete-undo and copy-redo
	/// rebuild the figure from them.
	/// </summary>
	public void FillModelData(out poserModelSaveData _data)
	{
		_data = new poserModelSaveData();
		FillPoseData(_data);

		_data._uniqueID = uniqueID;
		_data.EquipBody = EquipedDressID;

		_data.scaleLeftHand = myLeftHandController.transform.localScale;
		_data.scaleRightHand = myRightHandController.transform.localScale;
		_data.scaleHead = myHeadController.transform.localScale;
		_data.scaleLeftFoot = GetFootScale(0);
		_data.scaleRightFoot = GetFootScale(1);

		_data.hairType = EquipHairType;
		_data.faceAcceType = EquipAcceType;
		_data.hairAcceType = EquipHairAcceType;
		_data.TogglePhysicsHair = isHairPhysics;

		_data.LeftEye_Direction = leftEye.GetDirection();
		_data.RightEye_Direction = rightEye.GetDirection();
		_data.LeftEye_Material = leftEye.GetMaterialIndex();
		_data.RightEye_Material = rightEye.GetMaterialIndex();

		_data.materialIndex = materialIndex;
		_data.materialIndex_Hair = materialIndex_Hair;
		_data.Glasses_Material = materialIndex_Glasses;
		_data.hairAcceMaterial = EquipHairAcceMaterial;

		_data.shoeIndex = myShoeIndex;
		_data.shoeMaterial = myShoeMaterialIndex;
	}

	/// <summary>
	/// Applies a snapshot. The figure type, the dress and the unique ID stay as they are; the
	/// callers handle those. _isApplyTransform also places the figure.
	/// </summary>
	public void CopyModelInfo(poserModelSaveData _data, bool _isApplyTransform)
	{
		if (_isApplyTransform)
		{
			transform.position = _data.myPosition;
			transform.eulerAngles = _data.myRotation;
			transform.localScale = _data.myScale;
		}

		ApplyJointRotations(_data.myJointList, _data.mySubJoints);

		myLeftHandController.transform.localScale = _data.scaleLeftHand;
		myRightHandController.transform.localScale = _data.scaleRightHand;
		myHeadController.transform.localScale = _data.scaleHead;
		SetFootScale(0, _data.scaleLeftFoot);
		SetFootScale(1, _data.scaleRightFoot);

		SetHandPresetLeft(_data.leftHandIndex);
		SetHandPresetRight(_data.rightHandIndex);
		ApplyEditedFingers(0, _data.isEditedLeftHand, _data.EditedLeftFingerList);
		ApplyEditedFingers(1, _data.isEditedRightHand, _data.EditedRightFingerList);

		// Colours come before the props that read them.
		SetMaterial(_data.materialIndex);
		ChangeMaterialHair(_data.materialIndex_Hair);
		ChangeMaterialGlasses(_data.Glasses_Material);
		ChangeMaterialHairAcce(_data.hairAcceMaterial);
		SetHairPhysics(_data.TogglePhysicsHair);

		if (EquipHairType != _data.hairType)
		{
			SetHairProp(_data.hairType);
		}
		if (EquipAcceType != _data.faceAcceType)
		{
			SetGlassesProp(_data.faceAcceType);
		}
		if (EquipHairAcceType != _data.hairAcceType)
		{
			SetHairAcceProp(_data.hairAcceType);
		}

		SetEyeDirection(0, _data.LeftEye_Direction);
		SetEyeDirection(1, _data.RightEye_Direction);
		ChangeMaterialEye(0, _data.LeftEye_Material);
		ChangeMaterialEye(1, _data.RightEye_Material);

		SetHandPropData(0, _data.EquipLeftHandPropCategory, _data.EquipLeftHandPropIndex,
			_data.LeftHandProp_LocalPos, _data.LeftHandProp_LocalScale, _data.LeftHandProp_LocalRot);
		myLeftHandController.setMaterial(_data.LeftHandProp_Material);
		SetHandPropData(1, _data.EquipRightHandPropCategory, _data.EquipRightHandPropIndex,
			_data.RightHandProp_LocalPos, _data.RightHandProp_LocalScale, _data.RightHandProp_LocalRot);
		myRightHandController.setMaterial(_data.RightHandProp_Material);

		if (myShoeIndex != _data.shoeIndex)
		{
			SetChangeShoe(_data.shoeIndex);
		}
		SetChangeShoeMaterial(_data.shoeMaterial);

		RefreshHighlightMesh();
	}

	/// <summary>
	/// Copies from a live figure that is about to be replaced. The pose (joints, fingers, hand
	/// poses, joint scales), the hair colour and the hair-physics toggle always come along, as every
	/// caller keeps them; _isCopyHeadProps adds hair, glasses and hair accessory (a dress swap keeps
	/// them, a type change does not), _isCopyHandProps the hand props (the dress swap), and
	/// _isCopyHeadPropColors the colours of glasses and hair accessory (the undo of a type change
	/// sets those two itself).
	/// </summary>
	public void CopyModelInfo(poserModelController _src, bool _isCopyHeadProps, bool _isCopyHandProps, bool _isCopyHeadPropColors)
	{
		SetHairPhysics(_src.GetHairPhysicsToggle());
		ChangeMaterialHair(_src.materialIndex_Hair);

		if (_isCopyHeadProps)
		{
			SetHairProp(_src.EquipHairType);
			SetGlassesProp(_src.EquipAcceType);
			SetHairAcceProp(_src.EquipHairAcceType);
		}

		if (_isCopyHeadPropColors)
		{
			ChangeMaterialGlasses(_src.materialIndex_Glasses);
			ChangeMaterialHairAcce(_src.EquipHairAcceMaterial);
		}

		if (_isCopyHandProps)
		{
			for (int side = 0; side < 2; side++)
			{
				PoserModelHandController srcHand = _src.GetHandController(side);
				SetHandPropData(side, srcHand.curCategory, srcHand.curPropIndex, srcHand.getPropPos(), srcHand.getPropScale(), srcHand.getPropRot());
				GetHandController(side).setMaterial(srcHand.curPropMaterialIndex);
			}
		}

		CopyJointList(myJointsList, _src.myJointsList);
		CopyJointList(mySubJointList, _src.mySubJointList);
		CopyJointList(myFingerList, _src.myFingerList);

		curLeftHandPose = _src.curLeftHandPose;
		curRightHandPose = _src.curRightHandPose;
		bEdited_LeftHand = _src.bEdited_LeftHand;
		bEdited_RightHand = _src.bEdited_RightHand;

		RefreshHighlightMesh();
	}

	private void CopyJointList(List<GameObject> _dest, List<GameObject> _src)
	{
		for (int i = 0; i < _dest.Count && i < _src.Count; i++)
		{
			_dest[i].transform.localRotation = _src[i].transform.localRotation;
			_dest[i].transform.localScale = _src[i].transform.localScale;
		}
	}

	/// <summary>
	/// Applies a body or start pose from the preset's stored fields. _isApplyTransform also places
	/// the figure where the preset was; _isAttachProps equips the preset's hand props.
	/// </summary>
	public void CopyModelPreset(RenewalPoserPresetController _preset, bool _isApplyTransform, bool _isAttachProps)
	{
		if (_isApplyTransform)
		{
			transform.position = _preset.myPosition;
			transform.eulerAngles = _preset.myRotation;
			transform.localScale = _preset.myScale;
		}

		ApplyJointRotations(_preset.myJointList, _preset.mySubJoints);

		SetHandPresetLeft(_preset.leftHandIndex);
		SetHandPresetRight(_preset.rightHandIndex);
		// The finger lists are filled only for hands the preset's author edited.
		ApplyEditedFingers(0, _preset.myLeftFingerList.Count > 0, _preset.myLeftFingerList);
		ApplyEditedFingers(1, _preset.myRightFingerList.Count > 0, _preset.myRightFingerList);

		if (_isAttachProps)
		{
			SetHandPropData(0, _preset.EquipLeftHandPropCategory, _preset.EquipLeftHandPropIndex,
				_preset.LeftHandProp_LocalPos, _preset.LeftHandProp_LocalScale, _preset.LeftHandProp_LocalRot);
			SetHandPropData(1, _preset.EquipRightHandPropCategory, _preset.EquipRightHandPropIndex,
				_preset.RightHandProp_LocalPos, _preset.RightHandProp_LocalScale, _preset.RightHandProp_LocalRot);
		}

		RefreshHighlightMesh();
	}
	#endregion

	#region Hand props
	/// <summary>
	/// Argument order of the wired caller poserMainManager.SetHandProp. An index of 0 or less
	/// empties the hand.
	/// </summary>
	public void SetEquipProp(int _side, int _category, int _index)
	{
		GetHandController(_side).setChangeHandProp(uniqueID, _category, _index, gameObject);
	}

	private void SetHandPropData(int _side, int _category, int _index, Vector3 _pos, Vector3 _scale, Vector3 _rot)
	{
		SetEquipProp(_side, _category, _index);
		GetHandController(_side).setTransform(_pos, _scale, _rot);
	}

	public void ChangeMaterialHandProp(int _side, int _index)
	{
		GetHandController(_side).setMaterial(_index);
	}

	public int curMaterialHandProp(int _side)
	{
		return GetHandController(_side).GetPropMaterialIndex();
	}
	#endregion

	#region Materials
	public void SetMaterial(int _index)
	{
		materialIndex = _index;
		ApplyBodyMaterial();
	}

	/// <summary>
	/// 0 shows the colours, 1 half grey, 2 grey (the shader's _MainTexGray).
	/// </summary>
	public void ChangeVisibleMode(int _mode)
	{
		curVisibleMode = _mode;
		ApplyBodyMaterial();
	}

	private void ApplyBodyMaterial()
	{
		Material bodyMaterial = poserMainManager.instance.GetModelMaterial(materialIndex);
		myBodyMesh.material = bodyMaterial;
		myBodyMesh.material.SetFloat("_MainTexGray", curVisibleMode * 0.5f);

		myHeadController.SetHeadMaterial(bodyMaterial);
		if (myHeadController.HeadMeshRenderer != null)
		{
			myHeadController.HeadMeshRenderer.material.SetFloat("_MainTexGray", curVisibleMode * 0.5f);
		}
	}

	public void ChangeMaterialHair(int _index)
	{
		materialIndex_Hair = _index;
		myHeadController.ChangeHairColor(_index);
	}

	public void ChangeMaterialGlasses(int _index)
	{
		materialIndex_Glasses = _index;
		myHeadController.ChangeGlassesColor(_index);
	}

	public void ChangeMaterialHairAcce(int _index)
	{
		EquipHairAcceMaterial = _index;
		myHeadController.ChangeHairAcceColor(_index);
	}

	public void ChangeMaterialEye(int _side, int _index)
	{
		GetEye(_side).SetMaterial(poserMainManager.instance.GetEyeMaterial(_index), _index);
	}

	public int GetEyeMaterial(int _side)
	{
		return GetEye(_side).GetMaterialIndex();
	}
	#endregion

	#region Eyes
	/// <summary>
	/// _dir is a cell of the 3x3 grid, 4 the centre; the eye copies the manager's template for it.
	/// </summary>
	public void SetEyeDirection(int _side, int _dir)
	{
		GetEye(_side).SetDirection(poserMainManager.instance.GetEyeTransform(modelID, _side, _dir), _dir);
	}

	public int GetEyeDirection(int _side)
	{
		return GetEye(_side).GetDirection();
	}
	#endregion

	#region Head props
	// Hair sets follow the figure groups of poserMainManager.GetBaseModelIndex and the hair icons.
	private static readonly string[] hairGroupName = { "Male_Standard", "Female_Standard", "Male_Shorty", "Female_Shorty",
		"Tiny", "Male_Superhero", "Female_Superhero", "Male_Bigman" };

	/// <summary>
	/// Index 0 (or a missing prefab) gives null, an empty slot.
	/// </summary>
	private GameObject LoadProp(string _path, int _index)
	{
		if (_index <= 0)
		{
			return null;
		}
		Object prefab = Resources.Load(string.Format("{0}{1:00}", _path, _index));
		if (prefab == null)
		{
			return null;
		}
		return GameObject.Instantiate(prefab) as GameObject;
	}

	public void SetHairProp(int _index)
	{
		EquipHairType = _index;
		string path = "Props/prefab_Props_Hair_" + hairGroupName[poserMainManager.instance.GetBaseModelIndex(modelID)] + "_";
		myHeadController.AttachHair(this, LoadProp(path, _index));
	}

	public void SetGlassesProp(int _index)
	{
		EquipAcceType = _index;
		myHeadController.AttachFaceAcce1(LoadProp("Props/prefab_Props_Glasses_", _index));
		// AttachFaceAcce1 does not colour the new glasses.
		myHeadController.ChangeGlassesColor(materialIndex_Glasses);
	}

	public void SetHairAcceProp(int _index)
	{
		EquipHairAcceType = _index;
		GameObject newAcce = LoadProp("Props/prefab_Props_HairAcce_", _index);
		Transform reposition = null;
		if (newAcce != null)
		{
			reposition = poserMainManager.instance.GetModelHairAcceTransformInfo(modelID);
		}
		myHeadController.AttachHairAcce(newAcce, reposition, EquipHairAcceMaterial);
	}

	public void SetHairPhysics(bool _bOn)
	{
		isHairPhysics = _bOn;
		myHeadController.TogglePhysics(_bOn);
	}

	/// <summary>
	/// Newly attached hair starts in this state.
	/// </summary>
	public bool GetHairPhysicsToggle()
	{
		return isHairPhysics;
	}
	#endregion

	#region Shoes
	/// <summary>
	/// Replaces the shoe. It hangs under the figure's root and copies the legs' joints every
	/// LateUpdate. Index 0 takes the shoe off.
	/// </summary>
	public void SetChangeShoe(int _index)
	{
		if (myShoe != null)
		{
			Object.DestroyObject(myShoe.gameObject);
		}
		myShoe = null;
		myShoeIndex = _index;

		GameObject newShoe = LoadProp("Props/prefab_Props_Shoe_", _index);
		if (newShoe == null)
		{
			return;
		}
		newShoe.transform.parent = transform;
		newShoe.transform.localPosition = Vector3.zero;
		newShoe.transform.localEulerAngles = Vector3.zero;
		newShoe.transform.localScale = Vector3.one;

		myShoe = newShoe.GetComponent<ShoeController>();
		myShoe.InitParent(this);
		// The shoe's Start has not run yet; its material calls need the renderer now.
		if (myShoe.myRenderer == null)
		{
			myShoe.myRenderer = newShoe.GetComponentInChildren<SkinnedMeshRenderer>();
		}
		myShoe.SetMaterial(myShoeMaterialIndex);
	}

	public void SetChangeShoeMaterial(int _index)
	{
		myShoeMaterialIndex = _index;
		if (myShoe != null)
		{
			myShoe.SetMaterial(_index);
		}
	}
	#endregion
}
