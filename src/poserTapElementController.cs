/*
 * A tab used by several popups. It shows a selected or unselected background, and on click calls
 * the tab handler, with its index, on the popup component picked by myType. Init also sets the
 * title, while InitWithoutString leaves the label untouched. Type 5, the color popup, also
 * recolors the background, the button states and the title on every selection change.
 */
using UnityEngine;

public class PoserTapElementController : MonoBehaviour {
	
	public UISprite background;
    public UILabel labelTitle;
    public UIButton thisButton;

	public bool bSelected;
	public int myIndex;

	public GameObject myParent;
	private int myType = 0;

		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Init(GameObject _parent, string _title, int _index, bool _bSelect, int _type = 0){
       	labelTitle.text = _title;
		myIndex = _index;
		myParent = _parent;
		myType = _type;
        SetSelect(_bSelect);
	}

	public void InitWithoutString(GameObject _parent, int _index, bool _bSelect, int _type = 0){
		myIndex = _index;
		myParent = _parent;
		myType = _type;
		SetSelect(_bSelect);
	}
	
	public void SetSelect(bool _bToggle){
		if(!_bToggle){
			// Unselected uses background 02 and selected uses 01; the button's normal sprite
			// mirrors the choice so its resting state matches.
			background.spriteName = "Img_PoserUI_TabBackground_02";
		}else{
			background.spriteName = "Img_PoserUI_TabBackground_01";
		}

		thisButton.normalSprite = background.spriteName;

        // Only type 5 recolors. Selected gets an orange (255, 165, 0) background with a white
        // title; unselected gets a white background with a grey (184) title. Default, hover and
        // pressed colors all equal the background, so hovering or pressing shows no tint change.
        if(myType == 5) {
            if(_bToggle) {
                background.color = poserMainManager.instance.GetColor(255, 165, 0, 255);
                thisButton.defaultColor = background.color;
                thisButton.hover = background.color;
                thisButton.pressed = background.color;

                labelTitle.color = Color.white;
            }
            else {
                background.color = Color.white;
                thisButton.defaultColor = background.color;
                thisButton.hover = background.color;
                thisButton.pressed = background.color;

                labelTitle.color = poserMainManager.instance.GetColor(184,184,184,255);
            }

        }
    }

	public void RefreshThis(string _title){
		// Changes only the title text; selection and type are left as they are.
		labelTitle.text = _title;
	}

	public void OnClickThis(){
		// myType 0 to 6 each pick a different popup component on myParent, which must carry the
		// matching component. Any other value makes a click do nothing.
		if(myType == 0){
			myParent.GetComponent<poserModelPresetLoadPopupManager>().onClickTap(myIndex);
		}
		else if(myType == 1){
			myParent.GetComponent<poserHeadPropPopupManager>().onClickTap(myIndex);
		}
		else if(myType == 2){
			myParent.GetComponent<PoserMainPropPopupManager>().onClickTap(myIndex);
		}
		else if(myType == 3){
			myParent.GetComponent<PoserAnimationPresetPopup>().onClickTap(myIndex);
		}
		else if(myType == 4){
			myParent.GetComponent<PoserHandPoseAndPropPopupManager>().onClickTap(myIndex);
		}
		else if(myType == 5){ //Color Pop-Up
			myParent.GetComponent<PoserColorPickPopup>().OnClickTap(myIndex);
		}
		else if(myType == 6){ //Finger Edit...
			myParent.GetComponent<PoserFingerEditManager>().OnClickTap(myIndex);
		}
	}
}
