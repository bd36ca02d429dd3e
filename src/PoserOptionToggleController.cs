using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A button that cycles through labelled choices and reports the chosen index to its parent popup.
/// </summary>
public class PoserOptionToggleController : MonoBehaviour {

	public UILabel labelText;
	public int myID;
	public int curElement = 0;
	public int maxElement = 0;
	public GameObject myParent = null;
	public bool isInit = false;
	public bool bLockOption = false;

	public List<string> myElementStrList = new List<string>();

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Init(GameObject _parent, int _id, string _title, int _count, int _cur, List<string> listElements, bool _isLockElement){
		if (myElementStrList.Count > 0) {
			myElementStrList.Clear ();
		}
		myID = _id;
		myParent = _parent;
		curElement = _cur;
		maxElement = _count;
		// The caller's list is copied, not stored, so a later Clear leaves it whole. _cur must be a
		// valid index into it.
		myElementStrList = new List<string>(listElements);
		labelText.text = myElementStrList [_cur];
		isInit = true;
		bLockOption = _isLockElement;
	}

	public void OnClickThis(){
		if (!isInit) {
			return;
		}
		if (maxElement <= 1) {
			return;
		}
		if (bLockOption) {
			return;
		}
		// Wraps back to the first choice after the last one.
		curElement ++;
		if (curElement >= maxElement) {
			curElement = 0;
		}
		
		labelText.text = myElementStrList[curElement];
		
		
		myParent.GetComponent<poserMainPopupController>().SetChangeOption_Toggle(myID, curElement);
	}
}
