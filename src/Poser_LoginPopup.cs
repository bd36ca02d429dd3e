/*
 * Drives a login popup with two views: the login prompt, whose description text is loaded from XML
 * and picked by the current language, and a connecting view. OpenPopup reads the XML each time it
 * opens, and both close paths drop that list, so the text exists only while the popup is open.
 * ClosePopup and Close hide the popup and reopen the start menu, with ClosePopup also passing
 * false to UpdateLoginSprite; ClosePopupConnectType2 passes true and does not reopen the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class xmlLogin
{
	public string str_kr {get;set;}
	public string str_en {get;set;}
	public string str_jp {get;set;}
	public string str_cn_kan {get;set;}
	public string str_cn_simp {get;set;}
	public string str_ru {get;set;}
	public string str_id {get;set;}
	public string str_es {get;set;}
	public string str_pt {get;set;}
	public string str_de {get;set;}
	public string str_vi {get;set;}
	public string str_fr {get;set;}
	public string str_ar {get;set;}
}

public class PoserLoginPopup : MonoBehaviour
{
	/// <summary>
	/// Rows from the Serverguide XML, of which only the first row is read. Set by OpenPopup and set
	/// back to null by Close and ClosePopupConnectType2.
	/// </summary>
	List<xmlLogin> xmlLogin;
	public UILabel descLabel;

	public GameObject loginPopup;
	public GameObject connectingPopup;
	public GameObject cancelButton;
	public UIWidget bgWidget;

	void Start()
	{
	}

	public void OpenPopup()
	{
		this.gameObject.SetActive(true);
		loginPopup.SetActive(true);
		connectingPopup.SetActive(false);
		// Must be loaded before GetDescLabel runs, since that method indexes row 0 and so needs at
		// least one row.
		xmlLogin = MonoXmlParser.Read<xmlLogin>("xmlData/Serverguide",false,false);

		bgWidget.ResetAndUpdateAnchors();
		descLabel.text = GetDescLabel();
	}

	public void OpenConnecting()
	{
		this.gameObject.SetActive(true);
		loginPopup.SetActive(false);
		connectingPopup.SetActive(true);
	}

	public void SetActiveButton()
	{
		cancelButton.SetActive(true);
	}


	public void ClosePopup()
	{
		Close();
		poserMainManager.instance.startMenu.UpdateLoginSprite(false);
	}

	public void Close()
	{
		this.gameObject.SetActive(false);
		Debug.Log("Open StartMenu - LoginPopup");
		poserMainManager.instance.startMenu.Open();
		xmlLogin = null;
	}

	/// <summary>
	/// Unlike Close, this hides the popup without reopening the start menu.
	/// </summary>
	public void ClosePopupConnectType2()
	{
		poserMainManager.instance.startMenu.UpdateLoginSprite(true);
		this.gameObject.SetActive(false);
		xmlLogin = null;
	}

	public void ShowCancelButton()
	{
		cancelButton.SetActive(true);
	}

	/// <summary>
	/// Any language without a case of its own, English included, falls through to str_en.
	/// </summary>
	private String GetDescLabel()
	{
		switch(poserMainManager.instance.myOptionData.curLanguage)
		{
		case poserLanguage.Korean:
			return xmlLogin[0].str_kr;
		case poserLanguage.Japanese:
			return xmlLogin[0].str_jp;
		case poserLanguage.ChineseSimplified:
			return xmlLogin[0].str_cn_kan;
		case poserLanguage.ChineseTraditional:
			return xmlLogin[0].str_cn_simp;
		case poserLanguage.Russian:
			return xmlLogin[0].str_ru;
		case poserLanguage.Indonesian:
			return xmlLogin[0].str_id;
		case poserLanguage.Spanish:
			return xmlLogin[0].str_es;
		case poserLanguage.Portuguese:
			return xmlLogin[0].str_pt;
		case poserLanguage.German:
			return xmlLogin[0].str_de;
		case poserLanguage.Vietnamese:
			return xmlLogin[0].str_vi;
		case poserLanguage.French:
			return xmlLogin[0].str_fr;
		case poserLanguage.Arabic:
			return xmlLogin[0].str_ar;
		default:
			return xmlLogin[0].str_en;
		}
	}

	public void OpenAccountPopup()
	{
		// Places the account popup ten depth units above this panel so it draws on top of it.
		poserMainManager.instance.selectAccountPopup.OpenAccountPopup(this.GetComponent<UIPanel>().depth + 10, 1, 1);
	}
}
