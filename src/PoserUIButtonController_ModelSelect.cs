/*
 * A model-selection button that reports its own index to the parent popup when clicked, and keeps
 * a lock overlay in step with its lock flag.
 */
using UnityEngine;

public class PoserUIButtonController_ModelSelect: MonoBehaviour {

	public UILabel labelModelName;
	public UISprite spritePortrait;

	public int myIndex;
	public poserLoadModelPopupController myParent;

	public UISprite spriteLocked;
	public UISprite spriteProOnly;

	public bool isLock = false;
	public bool isProOnly = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onClickThis(){
		// myIndex lets the parent tell which entry was picked.
		myParent.SelectModel(myIndex);
	}

	public void SetLock(bool _isOn){
		// The flag and the overlay's visibility are always set together.
		isLock = _isOn;
		spriteLocked.gameObject.SetActive(_isOn);
	}


}
