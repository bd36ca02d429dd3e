/*
 * Collects the left-hand finger joints below Rot_Hip and records each joint's local position and
 * Euler rotation in two lists parallel to myLeftFingerJoints. Start runs Init, which does nothing
 * when SuccessfulExport is set. The search is depth-first, so the list order follows the order of
 * the joints in the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;


public class poserFingerPresetController : MonoBehaviour
{
    public GameObject Rot_Hip;
    public List<GameObject> myLeftFingerJoints = new List<GameObject>();
    public List<Vector3> myLeftFingerJoints_Pos = new List<Vector3>();
    public List<Vector3> myLeftFingerJoints_Rot = new List<Vector3>();

    public bool SuccessfulExport;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    public void Init()
    {
        // The lists are appended to without clearing, so each call adds one entry per joint found.
        if (!SuccessfulExport)
        {
            FindAllChild(Rot_Hip);
            for (int i = 0; i < myLeftFingerJoints.Count; i++)
            {
                Vector3 posTemp = myLeftFingerJoints[i].transform.localPosition;
                Vector3 rotTemp = myLeftFingerJoints[i].transform.localEulerAngles;
                myLeftFingerJoints_Pos.Add(posTemp);
                myLeftFingerJoints_Rot.Add(rotTemp);
            }
        }
    }

    /// <summary>
    /// Substring test against fifteen left-hand joint names, three per finger. For example,
    /// "Rot_LeftHandThumb2" returns true and "Rot_RightHandThumb2" returns false.
    /// </summary>
    public bool CheckName_Finger(string _originalString)
    {
        if (_originalString.Contains("LeftHandIndex1"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandIndex2"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandIndex3"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandMiddle1"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandMiddle2"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandMiddle3"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandPinky1"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandPinky2"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandPinky3"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandRing1"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandRing2"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandRing3"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandThumb1"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandThumb2"))
        {
            return true;
        }
        else if (_originalString.Contains("LeftHandThumb3"))
        {
            return true;
        }
        return false;
    }

    public void FindAllChild(GameObject _parent)
    {
        if (_parent.transform.childCount <= 0)
        {
            return;
        }
        // A child is kept only when its name contains both "Rot_" and a finger name. The search
        // descends into every child, matched or not, and never tests _parent itself.
        for (int i = 0; i < _parent.transform.childCount; i++)
        {
            if (_parent.transform.GetChild(i).name.Contains("Rot_"))
            {
                if (CheckName_Finger(_parent.transform.GetChild(i).name))
                {
                    myLeftFingerJoints.Add(_parent.transform.GetChild(i).gameObject);
                }
            }
            FindAllChild(_parent.transform.GetChild(i).gameObject);
        }
    }
}
