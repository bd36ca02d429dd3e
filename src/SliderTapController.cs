/*
 * A tab button that swaps between selected and unselected background sprites and copies the chosen
 * name into its UIButton's normal sprite; on click it selects itself and sends its ID to the
 * parent through SendMessage to EyeControlSelectTap.
 */
using UnityEngine;

public class SliderTapController : MonoBehaviour
{
	public	UISprite	sprSelector;
	public	UISprite	sprBackground;
	public	UILabel		labelText;
	public	bool		isSelected;
	public	GameObject	parent;
	public	int			myID;
	void Start () {
		
	}

	/// <summary>
	/// Call before any click so that onClickThis knows which parent to notify and which ID to send.
	/// </summary>
	public void Init(GameObject _parent, int _myID)
	{
		parent = _parent;
		myID = _myID;
	}

	public void SetSelect(bool _isOn)
	{
		if (!_isOn)
		{
			sprSelector.enabled = _isOn;
			sprBackground.spriteName = "Img_PoserUI_TabBackground_02";
		}
		else
		{
			sprSelector.enabled = _isOn;
			sprBackground.spriteName = "Img_PoserUI_TabBackground_01";
		}
		GetComponent<UIButton>().normalSprite = sprBackground.spriteName;
	}

	public void onClickThis()
	{
		if ( !isSelected )
		{
			SetSelect( true );
		}
		if ( parent != null )
		{
			parent.SendMessage("EyeControlSelectTap", myID);
		}
	}
}
