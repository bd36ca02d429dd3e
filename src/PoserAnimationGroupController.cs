using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One animation pack, one tab of the animation popup. Each child carries a PoserAnimController
/// whose animName is the name of a clip (and state) of the pack's controller, anim.
/// </summary>
public class PoserAnimationGroupController : MonoBehaviour {
    public int categoryStringIndex;
    /// <summary>
    /// Slot sprite name with a {0} for the clip name (PoserUIHandElementConroller.InitAnim).
    /// </summary>
    public string iconName;
    public RuntimeAnimatorController anim;

    public List<PoserAnimController> myChildrenPose = new List<PoserAnimController>();


    // Use this for initialization
    void Start () {
        if (myChildrenPose.Count == 0)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                PoserAnimController clip = transform.GetChild(i).GetComponent<PoserAnimController>();
                if (clip != null)
                {
                    myChildrenPose.Add(clip);
                }
            }
        }
    }
}
