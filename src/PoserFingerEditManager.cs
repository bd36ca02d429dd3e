using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finger editor, opened from the hand popup on one hand of one figure. Its tabs pick a finger
/// (0 thumb .. 4 pinky) and a segment (5..7), and hand that joint to the joint panel, whose
/// sliders turn it (one undo entry per drag). Finger joints of that hand can also be tapped, since
/// the manager is in finger edit mode. Accept marks the hand as edited when a finger moved, so the
/// project saves its finger rotations; cancel puts the fingers and the undo history back as they
/// were on opening. Both end in poserMainManager.CloseHandEditMode, which brings the hand popup
/// back.
/// </summary>
public class PoserFingerEditManager : MonoBehaviour {
    public UIGrid gridTap;

    static readonly string[] fingerNames = { "Thumb", "Index", "Middle", "Ring", "Pinky" };

    List<PoserTapElementController> myTapList = new List<PoserTapElementController>();

    poserModelController targetModel;
    int curHandSide = 0;
    int curFinger = 0;
    int curSegment = 0;

    /// <summary>
    /// The 15 finger rotations of the edited hand when the editor opened.
    /// </summary>
    Quaternion[] prevFingerRotation = new Quaternion[15];
    List<poserMainManager.poserWorkHistoryData> prevHistory;
    int prevHistoryCursor;

    /// <summary>
    /// Opens the editor on one hand (0 left, 1 right). The hand pose index is the popup's highlighted
    /// slot, which may be a pose that was not applied (locked or Pro only), so the editor starts
    /// from the figure's fingers.
    /// </summary>
    public void SetTargetFingerInfo(int _handPoseIndex, int _handSide, int _uniqueID)
    {
        targetModel = poserMainManager.instance.GetModelController(_uniqueID);

        curHandSide = _handSide;
        prevHistory = new List<poserMainManager.poserWorkHistoryData>(poserMainManager.instance.myWorkHitoryList);
        prevHistoryCursor = poserMainManager.instance.curHistoryCursor;

        // myFingerList holds the left hand at 0..14 and the right hand at 15..29.
        for (int i = 0; i < 15; i++)
        {
            prevFingerRotation[i] = targetModel.myFingerList[curHandSide * 15 + i].transform.localRotation;
        }

        gameObject.SetActive(true);
        poserMainManager.instance.SetFingerEditMode(true);

        if (myTapList.Count == 0)
        {
            GameObject loadFrame = Resources.Load("PoseTabElement") as GameObject;
            for (int i = 0; i < fingerNames.Length + 3; i++)
            {
                GameObject obj = NGUITools.AddChild(gridTap.gameObject, loadFrame);
                string title = i < fingerNames.Length ? fingerNames[i] : (i - fingerNames.Length + 1).ToString();
                obj.GetComponent<PoserTapElementController>().Init(gameObject, title, i, false, 6);
                myTapList.Add(obj.GetComponent<PoserTapElementController>());
            }
            gridTap.Reposition();
        }

        curFinger = 0;
        curSegment = 0;
        OnClickTap(0);
    }

    public void OnClickTap(int _index)
    {
        if (_index < fingerNames.Length)
        {
            curFinger = _index;
        }
        else
        {
            curSegment = _index - fingerNames.Length;
        }

        for (int i = 0; i < myTapList.Count; i++)
        {
            myTapList[i].SetSelect(i == curFinger || i == curSegment + fingerNames.Length);
        }

        SelectFingerJoint();
    }

    /// <summary>
    /// Gives the joint panel the chosen joint, which also takes its rotation as the baseline for
    /// the next undo entry.
    /// </summary>
    void SelectFingerJoint()
    {
        string key = string.Format("{0}{1}{2}", curHandSide == 0 ? "LeftHand" : "RightHand", fingerNames[curFinger], curSegment + 1);
        for (int i = 0; i < targetModel.myFingerList.Count; i++)
        {
            GameObject joint = targetModel.myFingerList[i];
            if (joint.name.Contains(key))
            {
                poserMainManager.instance.mainJointController.SetData(targetModel.uniqueID, key, joint, null, null, 0f, null, Vector3.up);
                return;
            }
        }
    }

    public void OnClickAccept()
    {
        for (int i = 0; i < 15; i++)
        {
            if (targetModel.myFingerList[curHandSide * 15 + i].transform.localRotation != prevFingerRotation[i])
            {
                if (curHandSide == 0)
                {
                    targetModel.bEdited_LeftHand = true;
                }
                else
                {
                    targetModel.bEdited_RightHand = true;
                }
                break;
            }
        }

        Close();
    }

    public void OnClickCancel()
    {
        for (int i = 0; i < 15; i++)
        {
            targetModel.myFingerList[curHandSide * 15 + i].transform.localRotation = prevFingerRotation[i];
        }

        poserMainManager.instance.myWorkHitoryList = prevHistory;
        poserMainManager.instance.curHistoryCursor = prevHistoryCursor;

        Close();
    }

    void Close()
    {
        poserMainManager.instance.mainJointController.SetHideAll();
        gameObject.SetActive(false);
        poserMainManager.instance.CloseHandEditMode();
    }
}
