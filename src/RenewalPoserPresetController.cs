/*
 * Snapshots a model's pose into plain public fields once, at Start, and then removes the live
 * skeleton. It asks the sibling poserModelController to fill a poserModelSaveData, copies the hand
 * indexes, transform, joint and sub-joint vectors, and both hand props' indexes, categories and
 * local transforms into its own fields, and records finger angles for each hand marked as edited.
 * isWorkDone guards the whole step, so an instance whose flag is already true keeps its stored
 * values and leaves its object alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class RenewalPoserPresetController : MonoBehaviour
{
	/// <summary>
	/// Becomes true once the capture in Start has run; a true value makes Start skip everything,
	/// including destroying the hip.
	/// </summary>
	public bool											isWorkDone						= false;
	public poserModelSaveData							myData;
	public int                                          leftHandIndex                                           ;
    public int                                          rightHandIndex                                          ;
    public Vector3                                      myPosition                                              ;
    public Vector3                                      myRotation                                              ;
    public Vector3                                      myScale                                                 ;
    public List<Vector3>                                myJointList                      = new List<Vector3> () ;
    public List<Vector3>                                mySubJoints                          = new List<Vector3> ();
    /// <summary>
    /// These stay empty unless the matching hand was edited; when filled, each holds 15 local Euler
    /// angles.
    /// </summary>
    public List<Vector3>                                myLeftFingerList                 = new List<Vector3> ();
    public List<Vector3>                                myRightFingerList                   = new List<Vector3> ();
    public int                                          EquipLeftHandPropIndex                                  ;
    public int                                          EquipRightHandPropIndex                                 ;
    public Vector3                                      LeftHandProp_LocalPos                                   ;
    public Vector3                                      LeftHandProp_LocalScale                                 ;
    public Vector3                                      LeftHandProp_LocalRot                                   ;

    public Vector3                                      RightHandProp_LocalPos                                  ;
    public Vector3                                      RightHandProp_LocalScale                                ;
    public Vector3                                      RightHandProp_LocalRot                                  ;
	public int											EquipLeftHandPropCategory                               = 0 ;
	public int											EquipRightHandPropCategory                              = 0 ;
	// Use this for initialization
	void Start ()
	{
		if ( !isWorkDone )
		{
    		poserModelController _myParent = GetComponent<poserModelController>();
    		// FillPresetData writes the whole snapshot into myData; apart from the finger angles,
    		// every value copied below comes from it.
    		_myParent.FillPresetData( out myData );
            leftHandIndex 			= myData.leftHandIndex;
            rightHandIndex 			= myData.rightHandIndex;
            myPosition 				= myData.myPosition;
            myRotation 				= myData.myRotation;
            myScale 				= myData.myScale;
            // Copying element by element puts the values into this component's own lists instead
            // of sharing myData's list objects.
            int		_myJointListCount			= myData.myJointList.Count;
            for( int i=0; i<_myJointListCount; i++ )
            {
            	myJointList.Add( myData.myJointList[i] );
            }
            int		_mySubJointsCount			= myData.mySubJoints.Count;
            for( int i=0; i<_mySubJointsCount; i++ )
            {
            	mySubJoints.Add( myData.mySubJoints[i] );
            }
            EquipLeftHandPropIndex 	= myData.EquipLeftHandPropIndex;
            EquipRightHandPropIndex = myData.EquipRightHandPropIndex;
            LeftHandProp_LocalPos 	= myData.LeftHandProp_LocalPos;
            LeftHandProp_LocalScale = myData.LeftHandProp_LocalScale;
            LeftHandProp_LocalRot 	= myData.LeftHandProp_LocalRot;

            RightHandProp_LocalPos 	= myData.RightHandProp_LocalPos;
            RightHandProp_LocalScale= myData.RightHandProp_LocalScale;
            RightHandProp_LocalRot 	= myData.RightHandProp_LocalRot;
            EquipLeftHandPropCategory = myData.EquipLeftHandPropCategory;
			EquipRightHandPropCategory = myData.EquipRightHandPropCategory;
			if ( _myParent.bEdited_LeftHand )
			{
				// Takes the current local Euler angles of the first 15 finger transforms, and only
				// when the left hand was edited.
				for( int i=0; i<15; i++ )
				{
					myLeftFingerList.Add( _myParent.myFingerList[i].transform.localEulerAngles );
				}
			}
			
			if ( _myParent.bEdited_RightHand )
			{
				for( int i=0; i<15; i++ )
				{
					// The +15 offset skips the left hand's block: i = 0 reads entry 15 and i = 14
					// reads entry 29.
					myRightFingerList.Add( _myParent.myFingerList[ i + 15 ].transform.localEulerAngles );
				}
			}
            
			// Destroys the parent's RootHip object only after every value has been copied;
			// isWorkDone then prevents a second capture.
			DestroyObject(_myParent.RootHip);
			isWorkDone = true;
		}
	}
}
