/*
 * A toggle that shows its selector sprite while on. Clicking it while it is off turns it on and
 * sends its index to the parent through SendMessage to OnSelectedChild_EyeDirection; clicking it
 * while it is on does nothing.
 */
using UnityEngine;

public class toggleEyeElementController : MonoBehaviour
{
	public UISprite	sprSelector;
	public GameObject		parent;
	public bool			isSelected;
	public int			myIndex							= -1;
	
	void Start () {
		if ( sprSelector != null )
		{
			sprSelector.enabled = isSelected;
		}
	}    

	public void Init(GameObject _parent, int _index, bool _isOn)
	{
		parent = _parent;
		myIndex = _index;
		SetToggle( _isOn );
	}

	public void SetToggle(bool _isOn)
	{
		isSelected = _isOn;
		if ( sprSelector != null )
		{
			sprSelector.enabled = _isOn;
		}
	}

	public void OnClickThis()
	{
		if ( isSelected )
			return;
		SetToggle( true );
		if ( parent != null )
		{
			parent.SendMessage( "OnSelectedChild_EyeDirection", myIndex );
		}
	}
}
