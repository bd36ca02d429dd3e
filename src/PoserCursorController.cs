/*
 * Keeps a ground marker under a followed object. Each frame the marker takes the object's x and z
 * at y = 0, faces along its horizontal heading and copies its local scale; SetCursor picks the
 * object and hides the marker when given null.
 */
using UnityEngine;

public class PoserCursorController : MonoBehaviour
{
    public GameObject myParent;
    public GameObject myCursor;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (myParent != null)
        {
            myCursor.transform.position = new Vector3(myParent.transform.position.x, 0, myParent.transform.position.z);
			Vector3 forward = myParent.transform.forward;
			forward.y = 0;
            // An object pointing straight up or down has zero heading after flattening, so the
            // marker keeps its last facing.
            if (forward != Vector3.zero)
            {
                myCursor.transform.forward = forward;
            }
			myCursor.transform.localScale = myParent.transform.localScale;
        }
	}

    public void SetCursor(GameObject _parent)
    {
        myParent = _parent;
        if (_parent == null)
        {
            myCursor.SetActive(false);
        }
        else
        {
            myCursor.SetActive(true);
        }
    }
}
