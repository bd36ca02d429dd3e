/*
 * Copies the finger pose of one model onto another at start. Both hierarchies are searched
 * depth-first for the fifteen left-hand finger joints, and each target joint takes the local
 * rotation of the source joint at the same list position.
 */
using UnityEngine;
using System.Collections.Generic;

public class poserHandDuplicateManager : MonoBehaviour
{
    public GameObject sourceModelObject;
    public GameObject targetModelObject;

    public List<GameObject> listSourceJoints = new List<GameObject>();
    public List<GameObject> listTargetJoints = new List<GameObject>();

    // Use this for initialization
    void Start ()
    {
        FindAllFinger(sourceModelObject, listSourceJoints);
        FindAllFinger(targetModelObject, listTargetJoints);

        // Joints are paired by position, so both models need the same joint order, and the target
        // needs at least as many joints as the source.
        for (int i = 0; i < listSourceJoints.Count; i++)
        {
            listTargetJoints[i].transform.localRotation = listSourceJoints[i].transform.localRotation;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void FindAllFinger(GameObject _parent, List<GameObject> myList)
    {
        if (_parent.transform.childCount <= 0)
        {
            return;
        }
        for (int i = 0; i < _parent.transform.childCount; i++)
        {
            // Names are matched by substring, so any joint whose name contains one of these
            // fifteen names is kept, and the search continues below each match.
            if (_parent.transform.GetChild(i).name.Contains("Rot_LeftHandIndex1") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandMiddle1") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandPinky1") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandRing1") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandThumb1")
                || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandIndex2") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandMiddle2") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandPinky2") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandRing2") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandThumb2")
                || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandIndex3") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandMiddle3") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandPinky3") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandRing3") || _parent.transform.GetChild(i).name.Contains("Rot_LeftHandThumb3"))
            {
                myList.Add(_parent.transform.GetChild(i).gameObject);
            }
            FindAllFinger(_parent.transform.GetChild(i).gameObject, myList);
        }
    }
}
