/*
 * Lists start-pose choices for a model. OpenPopup records the model ID and initializes each child
 * element with its position, and a child click loads the model with that index and closes the
 * popup.
 */
using UnityEngine;

public class poserPopupStartPoseManager : MonoBehaviour
{
    public int modelID = 0;
    public StartPoseElementController[] myChild;
	// Use this for initialization
    void Start()
    {
    }

	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OnClickClose();
		}
	}

    public void OpenPopup(int _modelID)
    {

        modelID = _modelID;
        // When the inspector array is empty, the children are collected here; a filled array is
        // used as it is.
        if(myChild.Length == 0)
        {
            myChild=GetComponentsInChildren<StartPoseElementController>();
        }
        for (int i = 0; i < myChild.Length; ++i)
        {
            myChild[i].Init(this, _modelID, i);
        }
    }

    public void OnClickChild(int _index)
    {
        poserMainManager.instance.LoadNewModel(modelID, false, 0, _index, 1);

        gameObject.SetActive(false);
        poserMainManager.instance.ShowUnderMainMenu(true);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
		poserMainManager.instance.CloseStartingPosePopup ();
    }
}
