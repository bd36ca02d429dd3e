/*
 * Holds the login result and the owned purchase flags, persisted through ObscuredPrefs under fixed
 * keys. The constructor clears the fields and then loads whatever was stored, so a new instance
 * reflects the last save. Saves come in three shapes: user fields only, item flags only, or
 * everything through SaveThis, and each one ends with ObscuredPrefs.Save. Key names must match
 * between the save methods and LoadCertification.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class poserCertificationInfo
{
	public bool
		isSuccessCertification;

	public string
		token;

	public string
		userID;

	public bool
		bHasCertification;

	public bool
		hasProVersion;
	public bool
		hasDLC1;
	public bool
		hasDLC2;

	public int
		loginType;


	public poserCertificationInfo()
	{
		token = string.Empty;
		userID = string.Empty;
		isSuccessCertification = false;

		hasDLC1 = false;
		hasDLC2 = false;
		hasProVersion = false;

		LoadCertification();
	}

	/// <summary>
	/// Stores the login, then writes the pro and both DLC flags as false, which clears any earlier
	/// purchase record.
	/// </summary>
	public void CreateNewCertification( string _token, string _userID, int _loginType ) //결제없이 인증 성공했을 경우
	{
		isSuccessCertification = true;
		token = _token;
		userID = _userID;
		loginType = _loginType;

		SaveCertification_User();
		SaveCertification(false,false,false);
	}

	public void SaveCertification( bool _hasPro, bool _hasDLC1, bool _hasDLC2 )
	{
		hasProVersion = _hasPro;
		hasDLC1 = _hasDLC1;
		hasDLC2 = _hasDLC2;

		SaveCertification_Item();
	}
	
	/// <summary>
	/// This overload sets no value for hasDLC2, so SaveThis writes whatever it currently holds.
	/// </summary>
	public void SaveCertification( string _token, string _userID, bool _hasPro, bool _hasDLC1, int _loginType )
	{
		isSuccessCertification = true;
		token = _token;
		userID = _userID;
		hasProVersion = _hasPro;
		hasDLC1 = _hasDLC1;
		loginType = _loginType;

		SaveThis();
	}

	void SaveCertification_User()
	{
		ObscuredPrefs.SetBool("certification_done",this.isSuccessCertification);
		ObscuredPrefs.SetString("certi_token",this.token);
		ObscuredPrefs.SetString("certi_userID",this.userID);
		ObscuredPrefs.SetInt("certi_type", this.loginType);

		ObscuredPrefs.Save();
	}

	void SaveCertification_Item()
	{
		ObscuredPrefs.SetBool("certi_pro",this.hasProVersion);
		ObscuredPrefs.SetBool("certi_dlc1",this.hasDLC1);
		ObscuredPrefs.SetBool("certi_dlc2",this.hasDLC2);

		ObscuredPrefs.Save();
	}

	public void SaveThis()
	{
		ObscuredPrefs.SetBool("certification_done",this.isSuccessCertification);
		ObscuredPrefs.SetString("certi_token",this.token);
		ObscuredPrefs.SetString("certi_userID",this.userID);
		ObscuredPrefs.SetBool("certi_pro",this.hasProVersion);
		ObscuredPrefs.SetBool("certi_dlc1",this.hasDLC1);
		ObscuredPrefs.SetBool("certi_dlc2",this.hasDLC2);
		ObscuredPrefs.SetInt("certi_type", this.loginType);

		ObscuredPrefs.Save();
	}

	public void LoadCertification()
	{
		// Each missing key yields the default given here: false, an empty string or 0.
		isSuccessCertification = ObscuredPrefs.GetBool("certification_done", false);
		token = ObscuredPrefs.GetString("certi_token", string.Empty);
		userID = ObscuredPrefs.GetString("certi_userID",string.Empty );
		hasProVersion = ObscuredPrefs.GetBool("certi_pro", false);
		hasDLC1 = ObscuredPrefs.GetBool("certi_dlc1", false);
		hasDLC2 = ObscuredPrefs.GetBool("certi_dlc2", false);
		loginType = ObscuredPrefs.GetInt("certi_type", 0);
	}

	/// <summary>
	/// loginType is left unchanged and written back as it is by SaveThis.
	/// </summary>
	public void ResetCertification()
	{
		token = string.Empty;
		userID = string.Empty;
		isSuccessCertification = false;
		
		hasProVersion = false;
		hasDLC1 = false;
		hasDLC2 = false;
		
		this.SaveThis();
	}

	public string GetUserIDString()
	{
		// Only an exact empty string counts as a guest.
		if( userID == string.Empty ){
			return "Guest";
		}

		return userID;
	}
}
