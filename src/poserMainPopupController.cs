/*
 * Runs the main settings popup, which switches between four panels: main, setup, compare and
 * language. Each panel button activates one depth object and deactivates the other three.
 * OpenPopup chooses the main or setup panel and fills the version, tier, ID and price fields
 * according to purchase status. InitOptionMenu fills the option controls from
 * poserMainManager.instance.myOptionData and gives each control an id; those ids match the
 * branches of SetChangeOption_Toggle and SetChangeOption_Slider. SaveFile_Setup persists the
 * option data when a panel or the popup closes, and right after a language change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class poserMainPopupController : MonoBehaviour
{

    /// <summary>
    /// Panel roots; the switching methods set the active state of all four together.
    /// </summary>
    public GameObject depthMain;
    public GameObject depthSetup;
    public GameObject depthCompare;
    public GameObject depthLanguage;

    public UILabel labelVersionName;

    public UILabel labelMyTier;
    public UILabel labelMyID;

    public GameObject GroupPurchase;
    public GameObject GroupLogo;
    public GameObject GroupMainMenuList;
    public PoserOptionToggleController controlResolution;
    public PoserOptionToggleController controlShadow;
    public PoserOptionSliderController controlFOV;
    public PoserOptionSliderController controlSliderForce;
    public PoserOptionSliderController controlSliderAcce;
    public PoserOptionToggleController controlReverseDrag;
    public PoserOptionToggleController controlUIMode;

    public List<PoserLanguageElement> myLanguageButtons = new List<PoserLanguageElement>();

    //-----------compare
    public UILabel comparePriceOriginal;
    public UILabel comparePriceCurrent;
    public UISprite compareDiscountIcon;


    //---------compareEnd
    public GameObject restoreButton;
    void Start()
    {

    }

    void Update()
    {
        // Escape works as a back button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            CloseButton();
        }
    }


    public void CloseButton()
    {
        // From the main panel, Escape closes the whole popup; from any other panel, it returns to
        // the main panel.
        if (depthMain.activeSelf)
        {
            OnClickCloseMainPopup();
        }
        else
        {
            OnClickCloseSubDepth();
        }
    }


    public void OnclickPurchase()
    {
    }

    public void OnClickCompare()
    {
        depthCompare.SetActive(true);
        depthMain.SetActive(false);
        depthSetup.SetActive(false);
        depthLanguage.SetActive(false);
    }


    public void OnClickContact()
    {
        string emailString = "contact@poserapp.example";
        string subjectString = poserMainManager.instance.GetXmlString(57);
        string messageString;
        // An empty userKey is reported as "Guest". Format string 58 receives the version first and
        // the user key second.
        if (PoserUserAccountManager.userKey == string.Empty)
        {
            messageString = string.Format(poserMainManager.instance.GetXmlString(58), poserMainManager.instance.GetVersionString(), "Guest");
        }
        else
        {
            messageString = string.Format(poserMainManager.instance.GetXmlString(58), poserMainManager.instance.GetVersionString(), PoserUserAccountManager.userKey);
        }
        // Subject and body are escaped separately and joined into a mailto request, which the
        // platform hands to a mail app.
        Application.OpenURL("mailto:" + emailString + "?subject=" + MyEscapeURL(subjectString) + "&body=" + MyEscapeURL(messageString));
    }

    public void OnClickTranslate()
    {
        string emailString = "contact@poserapp.example";
        string subjectString = poserMainManager.instance.GetXmlString(234);
        // The translation request fills only the version into format string 233.
        string messageString = string.Format(poserMainManager.instance.GetXmlString(233), poserMainManager.instance.GetVersionString());
        Application.OpenURL("mailto:" + emailString + "?subject=" + MyEscapeURL(subjectString) + "&body=" + MyEscapeURL(messageString));
    }

    string MyEscapeURL(string url)
    {
        // Form-style escaping writes spaces as plus signs, so they are turned into %20 so that the
        // subject and body show real spaces.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void OnClickNewProject()
    {
        poserMainManager.instance.onClickNewProject();
    }

    public void OnClickExit()
    {
        poserMainManager.instance.onClickExitApplication();
    }

    public void OnClickSetLanguage(int _index)
    {
        // Casts the button index straight to poserLanguage, so each language button's index must
        // follow the enum order. Text is refreshed before the choice is saved.
        poserMainManager.instance.myOptionData.curLanguage = (poserLanguage)_index;
        poserMainManager.instance.RefreshAllText();
        poserMainManager.instance.SaveFile_Setup();

        // Reads the stored language back and highlights only the button whose myIndex matches it.
        int curLang = (int)poserMainManager.instance.myOptionData.curLanguage;
        for (int i = 0; i < myLanguageButtons.Count; i++)
        {
            if (myLanguageButtons[i].myIndex == curLang)
            {
                myLanguageButtons[i].SetSelect(true);
            }
            else
            {
                myLanguageButtons[i].SetSelect(false);
            }
        }
    }

    public void OnClickChangeLanguage()
    {
        depthCompare.gameObject.SetActive(false);
        depthMain.gameObject.SetActive(false);
        depthSetup.gameObject.SetActive(false);
        depthLanguage.gameObject.SetActive(true);

        // Opening the language panel highlights the current language the same way as a selection
        // does.
        int curLang = (int)poserMainManager.instance.myOptionData.curLanguage;
        for (int i = 0; i < myLanguageButtons.Count; i++)
        {
            if (myLanguageButtons[i].myIndex == curLang)
            {
                myLanguageButtons[i].SetSelect(true);
            }
            else
            {
                myLanguageButtons[i].SetSelect(false);
            }
        }
    }


    public void OnClickCloseSubDepth()
    {
        // Saving here persists the slider values, which SetChangeOption_Slider only writes into
        // memory.
        poserMainManager.instance.SaveFile_Setup();
        depthCompare.SetActive(false);
        depthSetup.SetActive(false);
        depthMain.SetActive(true);
        depthLanguage.SetActive(false);
    }

    public void OnClickSetup()
    {
        depthCompare.SetActive(false);
        depthMain.SetActive(false);
        depthSetup.SetActive(true);
        depthLanguage.SetActive(false);
        // Controls are filled afresh on every opening, so they show the current option data.
        InitOptionMenu();
    }


    #region Option

    public void SetChangeOption_Toggle(int _id, int _value)
    {
        // Id 0 does nothing. Ids 1 to 4 match those given in InitOptionMenu: shadow 1, reverse
        // drag 2, the anti-alias control 3 and UI mode 4.
        if (_id == 0)
        {
        }
        else if (_id == 1)
        {
            // shadow
            poserMainManager.instance.ToggleShadow(_value);
        }
        else if (_id == 2)
        {
            // ReverseDrag
            poserMainManager.instance.ToggleReverseDrag(_value);
        }
        else if (_id == 3)
        {
            // Anti_Alias
            poserMainManager.instance.ToggleAntiAlias(_value);
        }
        else if (_id == 4)
        {
            // UI Mode
            poserMainManager.instance.ToggleUIMode(_value);
        }

    }

    public void OnClickOptionDefault()
    {
        // Re-initializing after the reset makes the controls show the default values.
        poserMainManager.instance.SetDefaultOption();
        InitOptionMenu();
    }

    public void SetChangeOption_Slider(int _id, float _value)
    {
        // Slider ids match InitOptionMenu: 0 FOV, 1 force, 2 acce. Only FOV is applied at once, to
        // the main camera; the other two are just stored.
        if (_id == 0)
        {
            // FOV
            Camera.main.fieldOfView = _value;
            poserMainManager.instance.myOptionData.FOV = _value;
        }
        else if (_id == 1)
        {

            //force
            poserMainManager.instance.myOptionData.sliderPower = _value;
        }
        else if (_id == 2)
        {

            //acce
            poserMainManager.instance.myOptionData.sliderAcce = _value;
        }
    }
    #endregion

    public void OnClickCloseMainPopup()
    {
        // Shows the underlying menu and saves the options before the manager closes the popup.
        poserMainManager.instance.ShowUnderMainMenu(true);
        poserMainManager.instance.SaveFile_Setup();
        poserMainManager.instance.onClickCloseMainPopup();
    }

    #region SetOption

    public void InitOptionMenu()
    {

        List<string> ONOFF = new List<string>();
        string OnString = poserMainManager.instance.GetXmlString(63);
        string OffString = poserMainManager.instance.GetXmlString(64);
        string str2X = "2X";
        string str4X = "4X";

        // Off is added first, so index 0 maps to false and index 1 maps to true for the boolean
        // options.
        ONOFF.Add(OffString);
        ONOFF.Add(OnString);

        int selectedIndex = 0;
        if (poserMainManager.instance.myOptionData.bHasShadow)
        {
            selectedIndex = 1;
        }
        controlShadow.Init(this.gameObject, 1, poserMainManager.instance.GetXmlString(65), 2, selectedIndex, ONOFF, false);

        selectedIndex = 0;
        if (poserMainManager.instance.myOptionData.bReverseDragMode)
        {
            selectedIndex = 1;
        }
        controlReverseDrag.Init(this.gameObject, 2, poserMainManager.instance.GetXmlString(130), 2, selectedIndex, ONOFF, false);

        // Slider ranges: FOV 25 to 60, force 3 to 7, acce 1.4 to 2.4.
        controlFOV.Init(this.gameObject, 0,
            poserMainManager.instance.GetXmlString(66), 25f, 60f, poserMainManager.instance.myOptionData.FOV);

        controlSliderForce.Init(this.gameObject, 1,
            poserMainManager.instance.GetXmlString(67), 3f, 7f, poserMainManager.instance.myOptionData.sliderPower);

        controlSliderAcce.Init(this.gameObject, 2,
            poserMainManager.instance.GetXmlString(68), 1.4f, 2.4f, poserMainManager.instance.myOptionData.sliderAcce);

        List<string> AntiAliasCount = new List<string>();
        AntiAliasCount.Add(OffString);
        AntiAliasCount.Add(str2X);
        AntiAliasCount.Add(str4X);

        selectedIndex = 0;
        // Maps the AA step to a list position: 2 gives "2X" at 1, 4 gives "4X" at 2, and any other
        // value, such as 0 or 8, shows Off.
        switch (poserMainManager.instance.myOptionData.AAStep)
        {
            case 2:
                selectedIndex = 1;
                break;
            case 4:
                selectedIndex = 2;
                break;
            default:
                selectedIndex = 0;
                break;
        }
        // This control is created without a title and has three choices.
        controlResolution.Init(this.gameObject, 3, string.Empty, 3, selectedIndex, AntiAliasCount, false);

        List<string> UITypeList = new List<string>();

        UITypeList.Add(poserMainManager.instance.GetXmlString(190));
        UITypeList.Add(poserMainManager.instance.GetXmlString(191));

        bool isForce = false;

        // On an iPad, DPI_Mode is overwritten with 1 in the option data before the control is
        // built, and the control is told the value is forced.
        if (poserMainManager.instance.isIpadUser())
        {
            poserMainManager.instance.myOptionData.DPI_Mode = 1;
            isForce = true;
        }
        controlUIMode.Init(this.gameObject, 4, poserMainManager.instance.GetXmlString(189), 2, poserMainManager.instance.myOptionData.DPI_Mode, UITypeList, isForce);
    }

    #endregion
    #region logic

    public void OpenPopup(int _depth)
    {
        poserMainManager.instance.ShowUnderMainMenu(false);
        this.gameObject.SetActive(true);

        // Depth 0 shows the main panel and 1 shows the setup panel. Any other value leaves the
        // panels as they were.
        if (_depth == 0)
        {
            depthLanguage.SetActive(false);
            depthCompare.SetActive(false);
            depthSetup.SetActive(false);
            depthMain.SetActive(true);
        }
        else if (_depth == 1)
        {
            depthLanguage.SetActive(false);
            depthCompare.SetActive(false);
            depthSetup.SetActive(true);
            depthMain.SetActive(false);
        }

        labelVersionName.text = poserMainManager.instance.GetVersionString();

        // Purchasers see the logo and tier string 73. Others see the purchase group and tier
        // string 72. Both see the same ID line.
        if (poserMainManager.instance.IsPurchaseUser())
        {
            GroupPurchase.SetActive(false);
            GroupLogo.SetActive(true);
            labelMyTier.gameObject.GetComponent<PoserFixedString>().SetText(73);
            labelMyID.text = string.Format("ID: {0}", poserMainManager.instance.myOfflineCertification.GetUserIDString());
        }
        else
        {
            GroupPurchase.SetActive(true);
            GroupLogo.SetActive(false);
            labelMyTier.gameObject.GetComponent<PoserFixedString>().SetText(72);
            labelMyID.text = string.Format("ID: {0}", poserMainManager.instance.myOfflineCertification.GetUserIDString());

            // The price is filled only for non-purchasers, who can open the compare panel from the
            // purchase group.
            comparePriceCurrent.text = PoserBillingManager.instance.GetPricePro();
        }
    }

    #endregion
    #region ShopButton

    public void OnClickReview()
    {
        // Opens the app's store listing so the user can leave a review.
        Application.OpenURL("market://details?id=com.zenrovex.easyposer");
    }

    #region RestoreButton

    public void IOSRestoreButton(bool isLogin)
    {
        // Hides the restore button whatever isLogin holds.
        restoreButton.SetActive(false);
    }
    #endregion

    #endregion
}
