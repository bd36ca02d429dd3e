/*
 * A clickable language entry in a list: a click passes its index to the parent popup, and
 * SetSelect toggles its highlight sprite.
 */
using UnityEngine;

public class PoserLanguageElement : MonoBehaviour
{
	public poserMainPopupController myParent = null;
	public int myIndex = 0;

	public UISprite spriteSelector;

	void Start()
	{
	}

    void Update()
    {
    
    }

    public void OnClickThis()
	{
		if( myParent != null ){
			myParent.OnClickSetLanguage(myIndex);
		}
	}

	public void SetSelect( bool _isOn )
	{
		spriteSelector.gameObject.SetActive(_isOn);
	}
}
