using UnityEngine;

public class PoserButtonController : MonoBehaviour
{
	public UILabel labelIconName;
	public UISprite spriteIcon;

    public int buttonIndex = -1;

    public PoserButtonController()
    {

    }

	// Use this for initialization
	void Start () {
        Refresh();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void Refresh()
    {
        // Button 2 is shown only to purchase users; other buttons are left as they are. Call
        // Refresh again after the purchase state changes.
        if(buttonIndex == 2)
        {
            if(poserMainManager.instance.IsPurchaseUser() == true)
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }   
    }

    /// <summary>
    /// 버튼에 해당하는 메뉴버튼의 이벤트를 발생시켜주는 함수
    /// </summary>
    public void OnClickThis()
    {
        // buttonIndex is passed unchanged to the main manager.
        poserMainManager.instance.OnClickMainMenuButton(buttonIndex);
    }
}
