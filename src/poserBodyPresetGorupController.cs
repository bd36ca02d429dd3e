/*
 * Holds a preset category's display data and its child pose objects; when no poses were assigned,
 * Start fills the list with every direct child of this transform in hierarchy order.
 */
using System.Collections.Generic;
using UnityEngine;

public class poserBodyPresetGorupController : MonoBehaviour {
	public string		categoryName;
	public int			categoryStringIndex;
	public string		iconName;
	public int			category;
	public bool			isAttachedProps = false;

	public List<GameObject> myChildrenPose = new List<GameObject>();


    // Use this for initialization
    void Start () {
        if(myChildrenPose.Count == 0)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                myChildrenPose.Add(transform.GetChild(i).gameObject);
            }
        }	
	}

	
}
