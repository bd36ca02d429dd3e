/*
 * Shows a yes/no message popup, reports the answer to poserMainManager with the index it was
 * opened with, then hides itself.
 */
using UnityEngine;

public class poserPopupController : MonoBehaviour
{
    public int curIndex=-1;

    public UILabel labelTitle;
    public UILabel labelDesc;
    public UILabel labelYes;
    public UILabel labelNo;

    public int popupType;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		// Pressing Escape while the popup is active counts as No.
		if(Input.GetKeyUp(KeyCode.Escape))
        {
            OnClickNo();
        }
	}

    public void InitPopup(int _curPopupIndex, string _title, string _desc,int _popupType)
    {
        gameObject.SetActive(true);

        // The caller's index is handed back unchanged in both answers, which is how the main
        // manager knows which question was answered.
        curIndex = _curPopupIndex;

        labelTitle.text = _title;
        labelDesc.text = _desc;

        popupType = _popupType;
    }

    public void OnClickYes()
    {
        poserMainManager.instance.OnPopupMessageYes(curIndex);

        gameObject.SetActive(false);
    }

    public void OnClickNo()
    {
        poserMainManager.instance.OnPopupMessageNo(curIndex);

        gameObject.SetActive(false);
    }
}
