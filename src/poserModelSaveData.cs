/*
 * Holds the saved state of one posed model as plain public fields. It stores the joint and
 * sub-joint vector lists, the model's position, rotation and scale, per-part scales, and the hair,
 * face, body, shoe and eye choices with their material indices. It also records the props held in
 * each hand with their local transforms, and per-hand finger vectors with their edited flags.
 * There are no methods. Initializers give unit scales, eye direction 4, physics hair on and index
 * 0 to fields that are not otherwise assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class poserModelSaveData
{
    public int _version;
    public int _uniqueID;
    public int _modelType;//not used

    public int countJoint;
    public int countSubJoint;

    public int leftHandIndex;
    public int rightHandIndex;

    public List<Vector3> myJointList = new List<Vector3>();
    public List<Vector3> mySubJoints = new List<Vector3>();

    public Vector3 myPosition;
    public Vector3 myRotation;

    /// <summary>
    /// Has no initializer, so it starts as Vector3.zero, unlike the part scales below, which start
    /// at Vector3.one.
    /// </summary>
    public Vector3 myScale;
    public Vector3 scaleLeftHand = Vector3.one;
    public Vector3 scaleRightHand = Vector3.one;
    public Vector3 scaleHead = Vector3.one;

    public int hairType;
    public int faceAcceType; //variable index

    public int LeftEye_Direction = 4;
    public int RightEye_Direction = 4;

    /// <summary>
    /// Paired with the category fields below to identify the prop held in each hand.
    /// </summary>
    public int EquipLeftHandPropIndex = 0;
    public int EquipRightHandPropIndex = 0;


    //자식 소켓에 붙은 경우 상대적 위치를 사용해야 하기 때문에 각각 다른 변수로 저장
    public Vector3 LeftHandProp_LocalPos;
    public Vector3 LeftHandProp_LocalScale;
    public Vector3 LeftHandProp_LocalRot;

    public Vector3 RightHandProp_LocalPos;
    public Vector3 RightHandProp_LocalScale;
    public Vector3 RightHandProp_LocalRot;
    public int EquipBody = 0; //variable index

    public bool TogglePhysicsHair = true;
    public int materialIndex;//variable index
    public int materialIndex_Hair;//variable index

    /// <summary>
    /// Feet use a single float scale rather than a vector, with a default of 1.
    /// </summary>
    public float scaleLeftFoot = 1;
    public float scaleRightFoot = 1;

    public int EquipLeftHandPropCategory = 0;
    public int EquipRightHandPropCategory = 0;
    public int LeftHandProp_Material = 0;
    public int RightHandProp_Material = 0;
    public int Glasses_Material = 0;
    public int LeftEye_Material = 0;
    public int RightEye_Material = 0;

    public int hairAcceType;//variable index
    public int hairAcceMaterial;


    public int shoeIndex = 0;
    public int shoeMaterial = 0;

    public bool isEditedLeftHand = false;
    public bool isEditedRightHand = false;

    /// <summary>
    /// Finger lists start empty rather than null.
    /// </summary>
    public List<Vector3> EditedLeftFingerList = new List<Vector3>();
    public List<Vector3> EditedRightFingerList = new List<Vector3>();


}
