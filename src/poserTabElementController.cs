/*
 * A selectable entry in a selector list that forwards clicks and double-clicks, with its category
 * and uniqueID, to the parent selector. It swaps its icon between focused and unfocused sprites:
 * category 0 uses model sprites numbered by model type, and any other category uses object
 * sprites. A separate check toggle shows or hides its own sprite on each click.
 */
using UnityEngine;

public class poserTabElementController : MonoBehaviour {

	public PoserUISelectorController myParent;
	public UISprite myIcon;


	public int Category;
	public int myModelType = 0; //0 : Humanoid, 1 : Quadruped
	public int uniqueID; //Bundle 내에서의 아이디... Info에 들어감...  (탭이 다를 경우, 자식 List 번호 재지정)

	public bool isFocused; //조작 중...

	public UISprite toggleOnOffSprite;
	public bool isChecked;


	// Use this for initialization
	void Awake () {
		// Cached in Awake so Init and SetFocus, which may run before Start, can already use the
		// icon.
		myIcon = this.GetComponent<UISprite>();
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init(PoserUISelectorController _parent, int _category, int _type, int _uniqueID){
		Category = _category;
		myParent = _parent;
		myModelType = _type;
		uniqueID = _uniqueID;

		// Init always leaves the element unfocused.
		SetFocus(false);
	}

//해당 엘리먼트를 눌렀을 경우
	public void OnDoubleClick(){
		myParent.OnDoubleClickElement(Category, uniqueID);
	}

	public void OnClickThis(){
		myParent.OnClickElement(Category, uniqueID);
	}

	private void SetFocusModel(){
		if(isFocused){
			// Focused uses number type*2+2 and unfocused type*2+3, padded to two digits: type 0
			// gives 02 and 03, and type 1 gives 04 and 05.
			myIcon.spriteName = string.Format("Img_PoserUI_Icon_ModelSelected{0:00}", myModelType*2 + 2);
			myIcon.MakePixelPerfect();
			// The button's normal sprite is set to match, so the button's resting state shows the
			// same sprite as the icon.
			GetComponent<UIButton>().normalSprite = string.Format("Img_PoserUI_Icon_ModelSelected{0:00}", myModelType*2 + 2);
		}else{
			myIcon.spriteName = string.Format("Img_PoserUI_Icon_ModelSelected{0:00}", myModelType*2 + 3);
			myIcon.MakePixelPerfect();
			GetComponent<UIButton>().normalSprite = string.Format("Img_PoserUI_Icon_ModelSelected{0:00}", myModelType*2 + 3);
		}
	}

	private void SetFocusProps(){
		if(isFocused){
			myIcon.spriteName = "Img_PoserUI_Icon_SelectedObject01";
			myIcon.MakePixelPerfect();
			GetComponent<UIButton>().normalSprite = "Img_PoserUI_Icon_SelectedObject01";
		}else{
			myIcon.spriteName = "Img_PoserUI_Icon_SelectedObject02";
			myIcon.MakePixelPerfect();
			GetComponent<UIButton>().normalSprite = "Img_PoserUI_Icon_SelectedObject02";
		}
	}

	public void SetFocus(bool bOn){
		isFocused = bOn;
		// Category 0 means a model entry; every other category is styled as an object entry.
		if(Category == 0){
			SetFocusModel();
		}else{
			SetFocusProps();
		}
	}

	public void OnClickCheck(){
		// Flips on each call, and the check sprite's visibility follows the new value.
		isChecked = !isChecked;
		toggleOnOffSprite.gameObject.SetActive(isChecked);
	}
}
