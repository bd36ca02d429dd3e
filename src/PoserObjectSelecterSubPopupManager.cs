/*
 * Shows one of two submenus at a time. The main manager's undo group is hidden while a submenu is
 * open and shown again when it closes.
 */
using UnityEngine;

public class PoserObjectSelecterSubPopupManager : MonoBehaviour {

	public GameObject menuForModel;
	public GameObject menuForProp;

	

	private int curSelectedType = 0; // 0 = none, 1 = model, 2 = prop, 3 = hair, 4 = clothes
	private int curSelectedUniqueID = -1;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void onOpenSubMenu(int _type, int _uniqueID = -1){
		// Closing first ensures only one menu is active. Type 0 opens the model menu, and any
		// other type opens the prop menu.
		onClickCloseSubMenu ();
		if (_type == 0) {
			menuForModel.SetActive (true);
		}else{
			menuForProp.SetActive (true);
		}
		poserMainManager.instance.VisibleUndoGroup (false);
	}

	public void onClickCloseSubMenu(){
		if (menuForModel.activeSelf) {
			menuForModel.SetActive (false);
		}
		if (menuForProp.activeSelf) {
			menuForProp.SetActive (false);
		}
		poserMainManager.instance.VisibleUndoGroup (true);
	}
}
