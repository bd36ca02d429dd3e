/*
 * Shows the privacy-policy text in the current language and records agreement once the user has
 * ticked the checkbox. The XML is read on each OpenPopup and released on close, and only its first
 * entry is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoserPrivacyPolicyPopup : MonoBehaviour
{
    public UILabel privacyPolicyLabel;
    public UIButton privacyPolicyButton;
    public UILabel title;
    public UILabel agree;

    public GameObject toggleSprite;

    bool checkedThis;

    List<xmlPrivacyPolicy> privacyPolicy;

    void Start()
    {

    }

    public void OpenPopup()
    {
        gameObject.SetActive(true);
        privacyPolicy = MonoXmlParser.Read<xmlPrivacyPolicy>("xmlData/PrivacyPolicy");
        SetToggleSprite();

        privacyPolicyLabel.text = GetPrivacyPolicyLabel();
    }

    public void ClosePopup()
    {
        gameObject.SetActive(false);
        privacyPolicy = null;
    }

    public void OnClickCheckAgree()
    {
        // The tick state is not reset on close, so reopening keeps the previous choice.
        checkedThis = !checkedThis;

        SetToggleSprite();
    }

    public void OnClickAgree()
    {
        if (checkedThis == false) return;

        poserMainManager.instance.privacyPolicy = true;
        poserMainManager.instance.SavePrivacyPolicy();
        ClosePopup();
    }

    void SetToggleSprite()
    {
        toggleSprite.SetActive(checkedThis);
        // The agree button is enabled only while the box is ticked, which matches the check in
        // OnClickAgree.
        privacyPolicyButton.isEnabled = checkedThis;
    }

    string GetPrivacyPolicyLabel()
    {
        // Korean and Japanese have their own fields; every other language falls back to the
        // English text.
        switch (poserMainManager.instance.myOptionData.curLanguage)
        {
            case poserLanguage.Korean:
                return privacyPolicy[0].str_kr;
            case poserLanguage.Japanese:
                return privacyPolicy[0].str_jp;
            default:
                return privacyPolicy[0].str_en;
        }
    }
}

public class xmlPrivacyPolicy
{
    public string str_kr { get; set; }
    public string str_en { get; set; }
    public string str_jp { get; set; }
}
