/*
 * Shows the account sign-in popup. Its buttons are labelled from the platform and the main
 * manager's string table, and each login handler closes the popup and passes the stored connecting
 * type to the account manager.
 */
using UnityEngine;

public class PoserSelectAccount : MonoBehaviour {
    public Transform myPosition;
    public Vector3 startPopupPosition;
    public PoserStartMenuButton[] accountButtons;
    int connectingType = 1; // 1: connect , 2: link

    void Start () {
        SettingAccountPopup();
    }
	
	void Update () {
	
	}

    /// <summary>
    /// The depth sets the popup panel's draw order. _type 0 places the popup at startPopupPosition,
    /// and any other value places it at the parent's origin.
    /// </summary>
    public void OpenAccountPopup(int _depth, int _connectingType = 1, int _type = 1)
    {
        GetComponent<UIPanel>().depth = _depth;
        connectingType = _connectingType;
        if (_type == 0) myPosition.localPosition = startPopupPosition;
        else myPosition.localPosition = Vector3.zero;
        gameObject.SetActive(true);
    }

    void SettingAccountPopup()
    {
        // The first button shows either the Android icon and text or the other-platform ones. The
        // aspect ratio is locked to height while the height is set, so the width follows, and is
        // then freed again.
        accountButtons[0].iconSprite.spriteName = Application.platform == RuntimePlatform.Android ? "Img_PoserUI_Icon_StartingIcon_LogIn_Android" : "Img_PoserUI_Icon_StartingIcon_GameCenter01";
        accountButtons[0].iconSprite.MakePixelPerfect();
        accountButtons[0].iconSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        accountButtons[0].iconSprite.height = Application.platform == RuntimePlatform.Android ? 60 : 70;
        accountButtons[0].iconSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        accountButtons[0].label.text = Application.platform == RuntimePlatform.Android ? poserMainManager.instance.GetXmlString(304) : poserMainManager.instance.GetXmlString(305);
        accountButtons[1].label.text = poserMainManager.instance.GetXmlString(252);
        accountButtons[2].label.text = poserMainManager.instance.GetXmlString(309);
    }

    public void CloseAccountPopup()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each login closes the popup first, then forwards connectingType from the last
    /// OpenAccountPopup call, or 1 if it was never set.
    /// </summary>
    public void Login_Google()
    {
        CloseAccountPopup();
        poserMainManager.instance.userAccountManager.Login_Google(connectingType);
    }

    public void Login_FB()
    {
        CloseAccountPopup();
        poserMainManager.instance.userAccountManager.Login_FB(connectingType);
    }

    public void Login_GooglePlus()
    {
        CloseAccountPopup();
        poserMainManager.instance.userAccountManager.Login_GooglePlus(connectingType);
    }

}
