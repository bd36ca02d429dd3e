/*
 * Runs the start menu screen. Open fills the version, tier and language labels, loads the apology
 * notice text, and swaps ad banners for users who have not purchased. Update lays the menu and
 * pattern panels out again for portrait or landscape whenever the background size changes, and
 * quits on Escape. Buttons open sub-popups for help, language, community, contact and credits,
 * start contact mails, open pages and show login state. The main manager singleton supplies
 * purchase status, localized strings, options, ads and certification data throughout.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One notice entry read from XML by MonoXmlParser, with one text per language; GetApologizeDesc
/// picks the field.
/// </summary>
public class xmlNoticeText
{
	public string str_kr; //공지에 들어갈 xml 텍스트
	public string str_en;
	public string str_jp;
}

public class PoserStartMenu : MonoBehaviour {
	//설정 화면 언어 적용
	public List<UILabel> str_lang; //언어 적용용
	/// <summary>
	/// Matched to str_lang by position: when button i has the current language index, the label at
	/// position i supplies the language name shown.
	/// </summary>
	public List<PoserLanguageElement> myLanguageButtons;

	public UILabel labelMyTier;
	public UILabel labelVersionName;
	public UILabel labelLanguage;

	public UIWidget logoRect;
	public UIWidget bgSprite;
	public GameObject bgSprite2;
	public UIWidget menuRect;
	public UIWidget patternRect;
	public UIWidget subPopupRect;

	public GameObject subPopup;
	public GameObject depthHelp;
	public GameObject depthCommunity;
	public GameObject depthContact;
	public GameObject depthLanguage;
	public GameObject depthCredit;

	public UISprite loginSprite;
	public UILabel loginLabel;
	public UILabel tokenLabel;
	public UILabel labelID_ForMainPage;
	private List<xmlNoticeText> ApologizeText;
	
	/// <summary>
	/// Background size at the last layout; both start at 0, so the first Update always runs
	/// SettingMenuRect.
	/// </summary>
	private int oldScreenWidth;
	private int oldScreenHeight;
	private int cntShowNotice;
	private bool isReadApologe;

    /// <summary>
    /// isFirst makes ad initialization happen once per component lifetime; bFirstIntoScene makes
    /// purchasers load project data only on the first CloseMenu.
    /// </summary>
    private bool isFirst = true;
    private bool bFirstIntoScene = true;
    public PoserStartMenuButton loginButton;
	void Start() {
		// Read from obscured prefs under "ShowNoticeCount", defaulting to 0.
		cntShowNotice = ObscuredPrefs.GetInt("ShowNoticeCount", 0);
	}
	
	void Update() {
		if( oldScreenWidth != bgSprite.width || oldScreenHeight != bgSprite.height) {
			SettingMenuRect();
		}
		// Escape is also the Android back button in Unity, so back exits the app from this screen.
		if(	Input.GetKeyUp(KeyCode.Escape)){
			OnClickExit();
		}
	}

	public string GetApologizeDesc() 
	{
		// Only the first XML entry is used. Korean and Japanese get their own fields and any other
		// language falls back to English. Calling this before Open has loaded the list throws.
		switch (poserMainManager.instance.myOptionData.curLanguage)
		{
		case poserLanguage.Korean:
			return ApologizeText[0].str_kr;
		case poserLanguage.Japanese:
			return ApologizeText[0].str_jp;
		default:
			return ApologizeText[0].str_en;
		}
	}

	public void Open(){

		Debug.Log("Opened StartMenu!!!");

		// Parsed only once and cached for later opens.
		if (ApologizeText == null)
			ApologizeText = MonoXmlParser.Read<xmlNoticeText>("xmlData/Apologize");

		this.gameObject.SetActive(true);

		labelVersionName.text = poserMainManager.instance.GetVersionString();

		// Purchasers get fixed string 73 on the tier label and no ads. Everyone else gets string
		// 72; ads are initialized on the first open, then banner 1 is hidden and banner 0 shown.
		// CloseMenu swaps them back.
		if(poserMainManager.instance.IsPurchaseUser()){
			labelMyTier.gameObject.GetComponent<PoserFixedString>().SetText(73);
		}
		else{
			labelMyTier.gameObject.GetComponent<PoserFixedString>().SetText(72);

			if(isFirst == true){
				poserMainManager.instance.myAdManager.InitAdMob();
				isFirst = false;
			}

			poserMainManager.instance.myAdManager.HideBanner(1);
			poserMainManager.instance.myAdManager.ShowBanner(0);
		}

		// If no button's index equals the current language value, the language label keeps its
		// previous text.
		int curindex = (int)poserMainManager.instance.myOptionData.curLanguage;
		for(int i=0; i<myLanguageButtons.Count; i++)
			if(myLanguageButtons[i].myIndex == curindex)
				labelLanguage.text = str_lang[i].text;
	}

	void SettingMenuRect() {
		
		// Anchors are refreshed first so width and height reflect the current screen before they
		// are read.
		bgSprite.ResetAndUpdateAnchors();
		
		// Portrait background 720x1280 gives menu left -720, top 640 and pattern right 720, bottom
		// -640. Landscape 1280x720 gives menu left -640, top 720 and pattern right 640, bottom
		// -720. Integer division drops odd halves. A square background matches neither branch and
		// keeps the old offsets.
		if( bgSprite.height > bgSprite.width) {
			menuRect.leftAnchor.absolute = -bgSprite.width;
			menuRect.rightAnchor.absolute = 0;
			menuRect.bottomAnchor.absolute = 0;
			menuRect.topAnchor.absolute = bgSprite.height/2;
			
			patternRect.leftAnchor.absolute = 0;
			patternRect.rightAnchor.absolute = bgSprite.width;
			patternRect.bottomAnchor.absolute = -(bgSprite.height/2);
			patternRect.topAnchor.absolute = 0;
		}
		else if( bgSprite.width > bgSprite.height) {
			menuRect.leftAnchor.absolute = -(bgSprite.width/2);
			menuRect.rightAnchor.absolute = 0;
			menuRect.bottomAnchor.absolute = 0;
			menuRect.topAnchor.absolute = bgSprite.height;
			
			patternRect.leftAnchor.absolute = 0;
			patternRect.rightAnchor.absolute = bgSprite.width/2;
			patternRect.bottomAnchor.absolute = -(bgSprite.height);
			patternRect.topAnchor.absolute = 0;
		}
		
		// The new absolute offsets take effect only once each widget's anchors are reset and
		// updated.
		menuRect.ResetAndUpdateAnchors();
		patternRect.ResetAndUpdateAnchors();
		logoRect.ResetAndUpdateAnchors();
		labelMyTier.ResetAndUpdateAnchors();
		labelVersionName.ResetAndUpdateAnchors();
	
		// Recording the size stops Update from repeating the layout until the size changes again.
		oldScreenWidth = bgSprite.width;
		oldScreenHeight = bgSprite.height;
	}
	
	public void CloseMenu() {
		this.gameObject.SetActive(false);

        // Non-purchasers get banner 0 swapped back to banner 1. Purchasers load project data with
        // -1, but only on the first close.
        poserMainManager.instance.shopButton.Refresh();
		if(!poserMainManager.instance.IsPurchaseUser())
        {
			poserMainManager.instance.myAdManager.HideBanner(0);
			poserMainManager.instance.myAdManager.ShowBanner(1);
		}
        else
        {
            if (bFirstIntoScene)
            {
                poserMainManager.instance.LoadFile_ProjectData(-1);
            }
            bFirstIntoScene = false;
        }

    }

	/// <summary>
	/// A lighter close: no shop refresh, no project load, and for non-purchasers only banner 0 is
	/// hidden, with no banner shown in its place.
	/// </summary>
	public void CloseMenu2() {
		this.gameObject.SetActive(false);

		if(!poserMainManager.instance.IsPurchaseUser()){
			poserMainManager.instance.myAdManager.HideBanner(0);
		}
	}

	public void OnClickSetLanguage(int _index) {
		// The index is cast straight to poserLanguage, then all text is refreshed and settings are
		// saved before the buttons update.
		poserMainManager.instance.myOptionData.curLanguage = (poserLanguage)_index;
		poserMainManager.instance.RefreshAllText();
		poserMainManager.instance.SaveFile_Setup();

		int curindex = (int)poserMainManager.instance.myOptionData.curLanguage;
		for(int i=0; i<myLanguageButtons.Count; i++)
			if(myLanguageButtons[i].myIndex == curindex)
			{
				myLanguageButtons[i].SetSelect(true);
				labelLanguage.text = str_lang[i].text;
			}
			else
				myLanguageButtons[i].SetSelect(false);
	}

	public void OnClickHelp(){
		// Each sub-popup handler shows the shared sub-popup with exactly one depth object active
		// and the other four hidden.
		subPopup.SetActive(true);
		depthHelp.SetActive(true);
		depthLanguage.SetActive(false);
		depthCommunity.SetActive(false);
		depthContact.SetActive(false);
		depthCredit.SetActive(false);
	}
	
	public void OnClickChangeLanguage() {
		subPopup.SetActive(true);
		depthHelp.SetActive(false);
		depthLanguage.SetActive(true);
		depthCommunity.SetActive(false);
		depthContact.SetActive(false);
		depthCredit.SetActive(false);

		// Highlights only the button whose index equals the current language and clears the rest.
		int curindex = (int)poserMainManager.instance.myOptionData.curLanguage;
		for(int i=0; i<myLanguageButtons.Count; i++)
			if(myLanguageButtons[i].myIndex == curindex)
			{
				myLanguageButtons[i].SetSelect(true);
			}
			else
				myLanguageButtons[i].SetSelect(false);
	}
	
	public void OnClickCommunity() {
		subPopup.SetActive(true);
		depthHelp.SetActive(false);
		depthLanguage.SetActive(false);
		depthCommunity.SetActive(true);
		depthContact.SetActive(false);
		depthCredit.SetActive(false);
	}
	
	public void OnClickContact() {
		subPopup.SetActive(true);
		depthHelp.SetActive(false);
		depthLanguage.SetActive(false);
		depthCommunity.SetActive(false);
		depthContact.SetActive(true);
		depthCredit.SetActive(false);
	}
	
	public void OnClickCredit() {
		subPopup.SetActive(true);
		depthHelp.SetActive(false);
		depthLanguage.SetActive(false);
		depthCommunity.SetActive(false);
		depthContact.SetActive(false);
		depthCredit.SetActive(true);
	}

	public void OpenPartner() {
		string url = "https://ref.ad-brix.com/v1/referrallink?ak=YOUR_APP_KEY&ck=YOUR_CAMPAIGN_KEY";
		Application.OpenURL(url);
	}

	/// <summary>
	/// Indexes 6 through 11 each map to a fixed page; any other index passes an empty string to
	/// OpenURL.
	/// </summary>
	public void OpenUrl(int _index) {
		string url = string.Empty;
		switch(_index) {
		case 6 : url = "http://blog.example/18";
			break;
		case 7 : url = "http://blog.example/11";
			break;
		case 8 : url = "https://www.youtube.com/watch?v=xz0Mv7z_Og4";
			break;
		case 9 : url = "https://twitter.com/SampleAccount";
			break;
		case 10 : url = "https://www.facebook.com/samplepage/";
			break;
		case 11 : url = "http://www.product.example";
			break;
		default :  url = string.Empty;
			break;
		}
		Application.OpenURL(url);
	}
	
	public void SendMailContact() {
		string mail = "help@support.example";
		string subject = poserMainManager.instance.GetXmlString(57);
		string body = "";
		// With an empty user key the body names the sender as "Guest"; format string 58 takes the
		// version and then the user key.
		if(PoserUserAccountManager.userKey == string.Empty)
		{
			body = string.Format(poserMainManager.instance.GetXmlString(58),poserMainManager.instance.GetVersionString(),"Guest");
		}
		else
		{
			body = string.Format(poserMainManager.instance.GetXmlString(58),poserMainManager.instance.GetVersionString(),PoserUserAccountManager.userKey);
		}
		Application.OpenURL("mailto:" + mail + "?subject=" + MyEscapeURL(subject) + "&body=" + MyEscapeURL(body));
	}

//번역용...
	public void SendMainTranslate() {
		string mail = "help@support.example";
		string subject = poserMainManager.instance.GetXmlString(234);
		string body = string.Format(poserMainManager.instance.GetXmlString(233),poserMainManager.instance.GetVersionString());
		
		Application.OpenURL("mailto:" + mail + "?subject=" + MyEscapeURL(subject) + "&body=" + MyEscapeURL(body));
	}

	public void CloseSubPopup() {
		//Credit라면 Contact로 이동...
		if(depthCredit.activeSelf == true)
		{
			// Closing from the credits page goes back to the contact page instead of closing the
			// sub-popup.
			depthContact.SetActive(true);
			depthCredit.SetActive(false);
		}
		else
			subPopup.SetActive(false);
	}
	
	private string MyEscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
	
	public void OnClickExit() {
		Application.Quit();
	}

	public void UpdateLoginSprite(bool isConnected){
		Debug.Log(string.Format("ID: {0}",poserMainManager.instance.myOfflineCertification.GetUserIDString()));

        if (poserMainManager.instance.IsPurchaseUser())
            labelMyTier.gameObject.GetComponent<PoserFixedString>().SetText(73);
        else
            labelMyTier.gameObject.GetComponent<PoserFixedString>().SetText(72);

        // The certificate icon is set only when connected; when disconnected the sprite is left as
        // it was and the login label is cleared.
        if (isConnected)
            loginSprite.spriteName = "Img_PoserUI_Icon_StartingIcon_Certificate01";
		loginLabel.text = !isConnected ? string.Empty : string.Format("{0}\n(ID: {1})",poserMainManager.instance.GetXmlString(299),poserMainManager.instance.myOfflineCertification.GetUserIDString());
		tokenLabel.text = string.Format("ID: {0}", poserMainManager.instance.myOfflineCertification.GetUserIDString());

		ResetAccountPopup();
	}

	public void OpenAccountPopup() {
		// The account popup opens 10 depth levels above this panel so it draws on top.
		poserMainManager.instance.selectAccountPopup.OpenAccountPopup(this.GetComponent<UIPanel>().depth + 10, 1);
	}
	
	public void ResetAccountPopup() {

		UISprite loginIconSprite = null;

		// The login button's activity object is shown only while certification has succeeded.
		loginButton.activityThis.SetActive(poserMainManager.instance.myOfflineCertification.isSuccessCertification);

		// loginType 0 uses the Android login icon on Android and another platform icon elsewhere;
		// 1 and 2 use their own icons. Any other type leaves loginIconSprite null, so no icon is
		// changed or resized.
		if(poserMainManager.instance.myOfflineCertification.loginType == 0) {

			loginIconSprite = loginButton.activityThis.GetComponent<UISprite>();
			loginIconSprite.spriteName = Application.platform == RuntimePlatform.Android ? "Img_PoserUI_Icon_StartingIcon_LogIn_Android" : "Img_PoserUI_Icon_StartingIcon_GameCenter01";
		}
		
		if(poserMainManager.instance.myOfflineCertification.loginType == 1) {
			
			loginIconSprite = loginButton.activityThis.GetComponent<UISprite>();
			loginIconSprite.spriteName = "Img_PoserUI_Icon_StartingIcon_Facebook01";
		}

		if(poserMainManager.instance.myOfflineCertification.loginType == 2) {
			
			loginIconSprite = loginButton.activityThis.GetComponent<UISprite>();
			loginIconSprite.spriteName = "Img_PoserUI_Icon_StartingIcon_GoogleLogin01";
		}
		
		// Pixel-perfect sizing comes first. Setting width 40 while the aspect is based on width
		// scales the height to match. Freeing the aspect afterwards keeps later size changes from
		// being locked.
		if(loginIconSprite != null) {
			loginIconSprite.MakePixelPerfect();
			loginIconSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			loginIconSprite.width = 40;
			loginIconSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		}
	}
}
