/*
 * Sorts a rig's rotation joints under Rot_Hip into three lists: finger joints, twist joints and
 * the remaining main joints, with Rot_Hip first. Init clears the lists and walks the hierarchy
 * depth-first. In debug mode, Init runs on Start. The other fields record which body types a
 * preset fits and the pose chosen for each hand.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoserModelPresetController : MonoBehaviour {

	public int presetVersion = 101; // structure version // 1.0.1

	public enum presetModelCategory{
		Basic = 0,
		Normal = 1,
		Sports= 2,
		Couple = 3,
	};

	public int presetIndex = 1; // structure index

	public bool isComp_Male_Standard = true;
	public bool isComp_Male_Shoty = true;
	public bool isComp_Male_Nendoroid = true;
	public bool isComp_Female_Standard = true;
	public bool isComp_Female_Shoty = true;
	public bool isComp_Female_Nendoroid = true;

	public bool bCompatibilityModel_Male_Nendoroid = true;
	public bool bCompatibilityModel_Female_Nendoroid = true;

	public int HandPoseLeft = 0; // 0 = init , 1 = grab , 2 = pinch , 3 = open
	public int HandPoseRight = 0; // 0 = init , 1 = grab , 2 = pinch , 3 = open
	private int oldHandLeft = -1;
	private int oldHandRight = -1;

	public bool debugMode = false;
	
	public GameObject Rot_Hip;
	

	/// <summary>
	/// Filled in depth-first pre-order from Rot_Hip, following child index order.
	/// </summary>
	public List<GameObject> myJoints = new List<GameObject>();
	public List<GameObject> myTwistJoints = new List<GameObject>();
	public List<GameObject> myFingerJoints = new List<GameObject>();
	

	// Use this for initialization
	void Start () {
		if (debugMode) {
			Init ();
		}
	}

	// Update is called once per frame
	void Update () {
		if (debugMode) {
		}
	}

	public void Init(){
		if (myJoints.Count != 0) {
			myJoints.Clear ();
		}
		myTwistJoints.Clear ();
		myFingerJoints.Clear ();
		// Rot_Hip is added before the walk so it stays at index 0. The walk adds only descendants.
		myJoints.Add (Rot_Hip);
		FindAllChild (Rot_Hip);
	}

	/// <summary>
	/// Matching is by substring, so any name containing one of these words counts as a finger, for
	/// example Rot_LeftHandIndex1.
	/// </summary>
	public bool CheckName_Finger(string _originalString){
		if (_originalString.Contains ("HandIndex")) {
			return true;
		}
		if (_originalString.Contains ("HandMiddle")) {
			return true;
		}
		if (_originalString.Contains ("HandPinky")) {
			return true;
		}
		if (_originalString.Contains ("HandRing")) {
			return true;
		}
		if (_originalString.Contains ("HandThumb")) {
			return true;
		}
		return false;
	}

	public bool CheckName_SubJoint(string _originalString){
		if (_originalString.Contains ("RightArmTwist")) {
			return true;
		}
		if (_originalString.Contains ("RightHandTwist")) {
			return true;
		}
		if (_originalString.Contains ("RightUpLegTwist")) {
			return true;
		}
		if (_originalString.Contains ("LeftArmTwist")) {
			return true;
		}
		if (_originalString.Contains ("LeftHandTwist")) {
			return true;
		}
		if (_originalString.Contains ("LeftUpLegTwist")) {
			return true;
		}
		return false;
	}
	
	public void FindAllChild(GameObject _parent){
		if (_parent.transform.childCount <= 0)
				return;
		for (int i = 0; i < _parent.transform.childCount; i++) {
			// Only children whose names contain Rot_ are listed. The finger test wins over the
			// twist test. The recursion below still visits every child, so Rot_ joints under nodes
			// with other names are found too.
			if(_parent.transform.GetChild (i).name.Contains ("Rot_")){
				if (CheckName_Finger(_parent.transform.GetChild (i).name)) {
					myFingerJoints.Add (_parent.transform.GetChild (i).gameObject);
				} else if (CheckName_SubJoint(_parent.transform.GetChild (i).name)) {
					myTwistJoints.Add(_parent.transform.GetChild (i).gameObject);
				} else {
					myJoints.Add (_parent.transform.GetChild (i).gameObject);
				}
			}
			FindAllChild(_parent.transform.GetChild (i).gameObject);
		}
	}


}
