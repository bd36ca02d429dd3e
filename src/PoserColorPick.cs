using UnityEngine;

public class PoserColorPick : MonoBehaviour {
	public UIButton button;
	public UISprite colockPick;
	public GameObject seletedObj;

	public bool isProOnly;
	public bool isLocked;
	public UISprite spriteProOnly;
	public UISprite spriteLocked;

	public int popupType
    {
		get;
		set;
	}

	public int id {
		get;
		set;
	}

	/// <summary>
	/// Defaults to an empty lambda, so a click with no handler assigned does nothing. The null
	/// check only matters if it is set to null.
	/// </summary>
	public UnityEngine.Events.UnityAction<int, int> onClickDelegate = (int _type, int _id) => { };
	static UnityEngine.Events.UnityAction<int, int> pu;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void Init(int _type, int _id) {
		popupType = _type;
		id = _id;
	}

	public void SetLock(bool _bOn) {
	}

	public void SetProOnly(bool _bOn){
	}

	/// <summary>
	/// Every button state gets the same colour, so hovering or pressing leaves the tint unchanged.
	/// </summary>
	public void ChangeColor(Color color) {
		colockPick.color = color;
		button.hover = color;
		button.defaultColor = color;
		button.pressed = color;
	}

	/// <summary>
	/// 색상 피커 버튼 스크립트.
	/// 팝업타입 값과 주어진 색상 인덱스에 따른 버튼처리 이벤트발생
	/// </summary>
	public void OnClickColorPick() {

		//onClickDelegate가 등록되어 있으면 
		if (onClickDelegate != null) {
			//onClickDelegate를 호출한다.
			onClickDelegate(popupType, id);
		}
	}
}
