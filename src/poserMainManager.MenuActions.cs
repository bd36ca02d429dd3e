/*
 * Button and popup handlers for the posing editor: screenshots, save-slot confirmations, purchase
 * and DLC state, localized string lookup, prop and material edits on the selected model or prop,
 * reward-ad timers, and frame-rate throttling. Most edit handlers follow one pattern: read the old
 * value, apply the new one to the selected controller, then record an AddWork_* history entry only
 * when the two differ. Head-prop and shoe popups split this in two: the value is snapshotted when
 * the popup opens, previewed freely, and compared on close or accept. Screenshots depend on
 * ScreenShotFlag, which a button sets, TakeScreenShot reads and OnEndOfScreenshot resets to 0.
 * FixedUpdate runs every physics step to set the target frame rate and count down the ad-reward
 * timers.
 */
using UnityEngine;
using UnityEngine.UI;			// UI호출
using UnityEngine.EventSystems;

using UnityEngine.SceneManagement;
using AlmostEngine.Screenshot;
using AlmostEngine.Screenshot.Demo;

public partial class poserMainManager : MonoBehaviour {

	/// <summary>
	/// One history record. Only the fields that matter for its workType are filled; the rest keep
	/// their defaults.
	/// </summary>
	public class poserWorkHistoryData
	{
		public poserMainManager.HistoryType		workType;
		public int 								uniqueID;
		public string							targetMainString;
		public string							targetSubString;
		public bool								bHasSubJoint;
		public Quaternion						prevRotationMain;
		public Quaternion						prevRotationSub;
		public Quaternion 						changedRotationMain;
		public Quaternion 						changedRotationSub;
		public Vector3							prevVectorPos;
		public Vector3							changedVectorPos;
		public Vector3							prevVectorScale;
		public Vector3 							changedVectorScale;
		public int								prevIntValue;
		public int								changedIntValue;
		public int								prevIntValue2;
		public int								changedIntValue2;
		public poserModelSaveData 				prevModelData;
		public poserModelSaveData				changedModelData;

		/// <summary>
		/// The int pair starts at -1 so that an unset pair can be told apart from a real index 0.
		/// Other fields keep C# defaults: zero vectors, an all-zero Quaternion (not identity) and
		/// null save data.
		/// </summary>
		public poserWorkHistoryData()
		{
			workType = poserMainManager.HistoryType.rotateJoint;
			targetMainString = string.Empty;
			targetSubString = string.Empty;
			
			prevIntValue = -1;
			changedIntValue = -1;
		}
	}

	/// <summary>
	/// Stored as workType in each history record. The underlying values follow declaration order,
	/// so inserting an entry mid-list renumbers every later entry for any code that keeps them as
	/// ints.
	/// </summary>
	public enum HistoryType
	{
	    selectJoint,
	    rotateJoint,
	    moveModel,
	    setLeftHand,	
	    setRightHand,
	    loadNewModel,
	    deleteModel,
	    changeModel,
	    setPresetModel,
	    resetTPose,
	    changeLight,
	    setHeadProp,
	    setShoeProp,
	    setGlassesProp,
	    hideModel,
	    hairPhysics,
	    loadNewGlobalProp,
	    deleteGlobalProp,
	    moveGlobalProp,
	    scaleGlobalProp,
	    rotateGlobalProp,
	    resetGlobalPropAll,
	    mirrorPose,
	    copyModel,
	    copyProp,
	    rotateAndScaleJoint,
	    rotateModel,
	    moveHandProp,
	    scaleHandProp,
	    rotHandProp,
	    changeDress,
        changeColor_Body,
	    changeColor_Hair,
	    changeColor_HandProp,
	    changeColor_GlobalProp,
	    changeColor_Glasses,
	    changeColor_Eye,
	    changePos_Eye,
	    setHairAcceProp,
	    changeColor_HairAcce,
        changeColor_Shoe
	}
	
	public enum ControlModeType
	{
		CameraMove,
		ModelMove
	}
	
	#region SCREENSHOT
	
	/// <summary>
	/// Flag 1 takes an opaque RGB PNG with groupLayer2 and the toast hidden. Flag 2 also hides the
	/// floor and uses RGBA, so the alpha channel is kept. Any other flag value does nothing.
	/// </summary>
	public void TakeScreenShot()
	{
		if(ScreenShotFlag == 1)
		{
        	groupLayer2.SetActive(false);
        	toastMessageController.gameObject.SetActive(false);

			screenshotManager.m_Config.m_ColorFormat = AlmostEngine.Screenshot.ScreenshotTaker.ColorFormat.RGB;
			screenshotManager.m_Config.m_Format = AlmostEngine.Screenshot.TextureExporter.ImageFormat.PNG;
			// The end callback is subscribed before Capture and removed again in
			// OnEndOfScreenshot. Without that removal, each later capture would add one more
			// invocation.
			ScreenshotManager.onCaptureEndDelegate += OnEndOfScreenshot;
			screenshotManager.Capture();
		}
		else if(ScreenShotFlag == 2)
		{
        	groupLayer2.SetActive(false);
        	// The floor is hidden only in the transparent mode.
        	floorObject.SetActive(false);
        	toastMessageController.gameObject.SetActive(false);
        
			screenshotManager.m_Config.m_ColorFormat = AlmostEngine.Screenshot.ScreenshotTaker.ColorFormat.RGBA;
			screenshotManager.m_Config.m_Format = AlmostEngine.Screenshot.TextureExporter.ImageFormat.PNG;
			ScreenshotManager.onCaptureEndDelegate += OnEndOfScreenshot;
			screenshotManager.Capture();
		}
	}
	
    /// <summary>
    /// The flag is set before the storage-permission check and stays set until OnEndOfScreenshot
    /// clears it.
    /// </summary>
    public void OnclickTakeScreenShotNormal()
    {
    	ScreenShotFlag = 1;
    	permissionAPI.CheckPermission(PoserPermissionsAPI.WRITE_EXTERNAL_STORAGE);
    }
	
    public void OnClickTakeScreenShotTransparent()
    {
    	ScreenShotFlag = 2;
    	permissionAPI.CheckPermission(PoserPermissionsAPI.WRITE_EXTERNAL_STORAGE);
    }

	
	public void OnEndOfScreenshot()
	{
		// Reactivate all elements
		groupLayer2.SetActive(true);
		// The floor is re-enabled unconditionally, including after flag 1, where it was never
		// hidden.
		floorObject.SetActive(true);
		toastMessageController.gameObject.SetActive(true);


    	ScreenshotManager.onCaptureEndDelegate -= OnEndOfScreenshot;
    	toastMessageController.SetText(string.Empty, GetXmlString(20), 3);
    	
    	// Resetting to 0 makes TakeScreenShot a no-op until a screenshot button sets the flag
    	// again.
    	ScreenShotFlag = 0;
	}
	
	#endregion
	
	#region SAVE LOAD UI
	/// <summary>
	/// The three confirm handlers store the slot in curSelectedSaveSlot for whatever handles the
	/// popup's answer. Only the popup's first argument and message differ between save, delete and
	/// load.
	/// </summary>
	public void ConfirmSaveFile(int _targetSlot)
	{
		curSelectedSaveSlot = _targetSlot;
		instance.popupManager.InitPopup(7, GetXmlString(4), GetXmlString(21), 0);
	}
	
	public void ConfirmDeleteFile(int _targetSlot)
	{
		curSelectedSaveSlot = _targetSlot;
		instance.popupManager.InitPopup(8, GetXmlString(4), GetXmlString(147), 0);
	}
	
	
	public void ConfirmLoadFile(int _targetSlot)
	{
		curSelectedSaveSlot = _targetSlot;
		instance.popupManager.InitPopup(4, GetXmlString(4), GetXmlString(22), 0);
	}
	
	
	#endregion
	
	
	/// <summary>
	/// Marks the user as purchased and persists it, then closes five popups and restores the main
	/// menu. It then switches the rotation checker to its purchased layout and removes ads.
	/// </summary>
	public void SuccessPurchase()
	{
		// 광고 제거된 버전으로 버전 업
		SetPurchaseUser(true);

		// right bottom menu refresh
		shopButton.Refresh();

		myPopupUI_ModelSelector.gameObject.SetActive(false);
		mySaveLoadPopup.gameObject.SetActive(false);
		mainPopupManager.gameObject.SetActive(false);
		handPoseAndPropPopupManager.gameObject.SetActive(false);
		modelPosePopupManager.gameObject.SetActive(false);
		ShowUnderMainMenu(true);
		// 광고제거 관련 UI를 다시 돌려준다
		rotaionChecker.SetPurchaseUser();
		myAdManager.RemoveAds();
	}
	
	/// <summary>
	/// Stores the unpurchased state, resets the rotation checker's UI root and hides its
	/// screen-rotation button.
	/// </summary>
	public void NotPro()
	{
		// 광고 제거되지 않은 버전
		SetPurchaseUser(false);

		// 광고 제거 구매를 하지 않은 상태이기 때문에 광고 표시 os UI를 기본으로 보여준다
		rotaionChecker.SetUIRoot();
		rotaionChecker.screen_rotButton.SetActive(false);
	}

	/// <summary>
	/// Only indexes 1 and 2 set a flag. Any other index still refreshes the three lists.
	/// </summary>
	public void SuccessPurchaseDLC(int _index)
	{
		if(_index == 1)
		{
			myOptionData.isPurchaseDLC1 = true;
		}
		else if(_index == 2)
		{
			myOptionData.isPurchaseDLC2 = true;
		}

		modelPosePopupManager.RefreshList();
		handPoseAndPropPopupManager.RefreshList();
        myShop.Refresh();
	}
	
	/// <summary>
	/// When offline certification succeeded, the certification's own DLC flag is cleared instead of
	/// the option data flag. Lists are refreshed in both cases.
	/// </summary>
	public void NotDLC(int _index)
	{
		if(myOfflineCertification.isSuccessCertification == true)
		{
			if(_index == 1) myOfflineCertification.hasDLC1 = false;
			else if(_index == 2) myOfflineCertification.hasDLC2 = false;
		}
		else
		{
			if(_index == 1) myOptionData.isPurchaseDLC1 = false;
			else if(_index == 2) myOptionData.isPurchaseDLC2 = false;
		}

		modelPosePopupManager.RefreshList();
		handPoseAndPropPopupManager.RefreshList();
        myShop.Refresh();
	}


	/// <summary>
	/// The argument is written unchanged into bPurchased: SuccessPurchase passes true and NotPro
	/// passes false. The whole setup file is then saved, so every change hits storage.
	/// </summary>
	public void SetPurchaseUser(bool _bNot)
	{
		myOptionData.bPurchased = _bNot;
		SaveFile_Setup();
	}
	
	public void RefreshAllText()
	{
		myLabelsManager.ChangeLanguage(myOptionData.curLanguage);
	}

	public string GetXmlString(int _index)
	{
		return GetXmlString(myOptionData.curLanguage, _index);
	}
	
	/// <summary>
	/// A linear scan of dbStringAll stops at the first entry whose index matches, then picks the
	/// column for the language. Any language not listed falls through to str_en, and the cost grows
	/// with the table size on every call.
	/// </summary>
	public string GetXmlString(poserLanguage _language, int _index)
	{
		for(int i=0 ; i<dbStringAll.Count ; i++)
		{
			if(dbStringAll[i].index == _index)
			{
				if(_language == poserLanguage.Korean)
				{
					return dbStringAll[i].str_kr;
				}
				else if(_language == poserLanguage.Japanese)
				{
					return dbStringAll[i].str_jp;
				}
				else if(_language == poserLanguage.ChineseSimplified)
				{
					return dbStringAll[i].str_cn_kan;
				}
				else if(_language == poserLanguage.Russian)
				{
					return dbStringAll[i].str_ru;
				}
				else if(_language == poserLanguage.Indonesian)
				{
					return dbStringAll[i].str_id;
				}
				else if(_language == poserLanguage.Spanish)
				{
					return dbStringAll[i].str_es;
				}
				else if(_language == poserLanguage.Portuguese)
				{
					return dbStringAll[i].str_pt;
				}
				else if(_language == poserLanguage.German)
				{
					return dbStringAll[i].str_de;
				}
				else if(_language == poserLanguage.ChineseTraditional)
				{
					return dbStringAll[i].str_cn_simp;
				}
				else if(_language == poserLanguage.Vietnamese)
				{
					return dbStringAll[i].str_vi;
				}
				else if(_language == poserLanguage.French)
				{
					return dbStringAll[i].str_fr;
				}
				else if(_language == poserLanguage.Arabic)
				{
					return dbStringAll[i].str_ar;
				}
				else
				{
					return dbStringAll[i].str_en;
				}
			}
		}
		
		// When no entry has the index, callers get an empty string, so a toast simply shows blank
		// text.
		return string.Empty;
	}

	public void OnClickOpenHelpURL()
	{
		// The URL comes from the localized string table, so it can differ per language.
		Application.OpenURL(GetXmlString(135));
	}
	
	/// <summary>
	/// Only the first preset entry's count is used.
	/// </summary>
	public int GetCountHandPreset()
	{
		return ModelHandsPosePreset[0].GetCount();
	}

	/// <summary>
	/// On the model tab, the model is lowered in world Y by GetLowestParts. For example, y = 1.5
	/// with findLow = 0.3 gives y = 1.2. On any other tab, the selected prop is shifted by
	/// FindGround in local coordinates instead.
	/// </summary>
	public void OnClickFindGround()
	{
		if(myModels_UISelector.GetSelectedCategory() == (int)TabEnum.ModelTab)
		{
			if(curSelectedModel != null)
			{
				float findLow = curSelectedModel.GetLowestParts();
				Vector3 destPos = curSelectedModel.transform.position - new Vector3(0,findLow,0);
				
				// The history entry is written before the move and passes the same Euler angles
				// twice, since only position changes.
				AddWork_MoveModel(curSelectedModel.uniqueID, 
										curSelectedModel.transform.position,
										destPos,
										curSelectedModel.transform.eulerAngles,
										curSelectedModel.transform.eulerAngles);

				curSelectedModel.transform.position = destPos;
				// Keeps the joint controller's stored position in step with the model's new
				// position.
				mainJointController.SetOldPosition();
			}
		}
		else
		{
			if(curSelectedProp != null)
			{
				float findFloor = curSelectedProp.FindGround();
				curSelectedProp.transform.localPosition = curSelectedProp.transform.localPosition - new Vector3(0,findFloor,0);
			}
		}
	}

	/// <summary>
	/// Previews the shoe only; the history entry is written by SetChangeShoeAccept.
	/// </summary>
	public void SetChangeShoe(int _index)
	{
		if(curSelectedModel == null) return;
		
		curSelectedModel.SetChangeShoe(_index);
	}
	
	/// <summary>
	/// Requires OnClickShoe to have run first, for oldShoeIndex, and a selected model, since there
	/// is no null check here.
	/// </summary>
	public void SetChangeShoeAccept()
	{
		if(oldShoeIndex != curSelectedModel.myShoeIndex)
		{
			AddWork_ChangeShoe(curSelectedModel.uniqueID, oldShoeIndex, curSelectedModel.myShoeIndex);
		}
	}

	/// <summary>
	/// The old index is captured before the popup opens so that the accept step can compare against
	/// it.
	/// </summary>
	public void OnClickShoe()
	{
		if(curSelectedModel == null)
		{
			toastMessageController.SetText(string.Empty, GetXmlString(1), 2.0f);
			return;
		}
		
		oldShoeIndex = curSelectedModel.myShoeIndex;

		shoePropPopupManager.OpenPopup(curSelectedModel);
		popupsBG.SetActive(true);
	}

	/// <summary>
	/// Snapshots all three head slots; OnCloseHeadPropPopup compares each one on close.
	/// </summary>
	public void OnClickHeadProps()
	{
		if(curSelectedModel == null)
		{
			toastMessageController.SetText(string.Empty, GetXmlString(1), 2.0f);
			return;
		}
		prevHair = curSelectedModel.EquipHairType;
		prevGlasses = curSelectedModel.EquipAcceType;
		prevHairAcce = curSelectedModel.EquipHairAcceType;

		headPropPopupManager.OpenPopup(curSelectedModel);
		popupsBG.SetActive(true);
	}

	/// <summary>
	/// The three setters preview on the model without history; changes are recorded when the popup
	/// closes.
	/// </summary>
	public void SetGlassesProp(int _index)
	{
		if(curSelectedModel != null)
		{
			curSelectedModel.SetGlassesProp(_index);
		}
	}

	public void SetHairProp(int _index)
	{
		if(curSelectedModel != null)
		{
			curSelectedModel.SetHairProp(_index);
		}
	}

	public void SetHairAcceProp(int _index)
	{
		if(curSelectedModel != null)
		{
			curSelectedModel.SetHairAcceProp(_index);
		}
	}

	/// <summary>
	/// Each changed slot gets its own history entry, so one popup session can add up to three.
	/// </summary>
	public void OnCloseHeadPropPopup()
	{
		if(curSelectedModel != null)
		{
			if(prevHair != curSelectedModel.EquipHairType)
			{
				AddWork_ChangeHair(curSelectedModel.uniqueID, prevHair, curSelectedModel.EquipHairType);
			}

			if(prevGlasses != curSelectedModel.EquipAcceType)
			{
				AddWork_ChangeGlasses(curSelectedModel.uniqueID, prevGlasses, curSelectedModel.EquipAcceType);
			}
			
			
			if(prevHairAcce != curSelectedModel.EquipHairAcceType)
			{
				AddWork_ChangeHairAcce(curSelectedModel.uniqueID, prevHairAcce, curSelectedModel.EquipHairAcceType);
			}
		}
	}
	
	public void SetPhysicsHair(bool _bOn)
	{
		if(curSelectedModel != null)
		{
			curSelectedModel.SetHairPhysics(_bOn);
		}
	}
	
	/// <summary>
	/// Dress 1 means on and 0 means off. The old value is taken as the opposite of the new one
	/// rather than read from the model, so turning on an already-dressed model still records 0 → 1.
	/// </summary>
	public void SetModelDressUp(bool _bOn)
	{
		if(curSelectedModel != null)
		{
			int oldDress = 0;
			int curDress = 0;
			if(_bOn == true)
			{
				oldDress = 0;
				curDress = 1;
			}
			else
			{
				oldDress = 1;
				curDress = 0;
			}

			ChangeDress(curSelectedModel.uniqueID, curDress);	
			AddWork_ChangeModelDress(curSelectedModel.uniqueID, oldDress, curDress);
		}
	}
	
	/// <summary>
	/// On the model tab, this acts on the selected model and hides joint handles when joint mode is
	/// active. Otherwise it acts on the selected prop and hides the handles only in global-prop
	/// mode.
	/// </summary>
	public void SetVisibleModel(bool _bOn)
	{
		if(myModels_UISelector.GetSelectedCategory() == (int)TabEnum.ModelTab)
		{
			if(curSelectedModel != null)
			{
				curSelectedModel.gameObject.SetActive(_bOn);
				if(mainJointController.isJointMode() == true)
				{
					mainJointController.SetHideAll();
				}
			}
		}
		else
		{
			if(curSelectedProp != null)
			{
				curSelectedProp.gameObject.SetActive(_bOn);
				if(mainJointController.isGlobalPropMode == true)
				{
					mainJointController.SetHideAll();
				}
			}
		}
	}
	
	/// <summary>
	/// Tri-state result: -1 when the ID has no controller or the head has no physics hair, 0 when
	/// physics is off, and 1 when it is on.
	/// </summary>
	public int GetModelHairPhysicsStatus(int _uniqueID)
	{
		poserModelController targetModelController = this.GetModelController(_uniqueID);
		
		if(targetModelController == null)
		{
			return -1;
		}

		bool bPhysicsCheck = targetModelController.myHeadController.bHasPhysicsHair();
		
		if(bPhysicsCheck == false)
		{
			return -1;
		}
		else
		{
			bool curStatus = targetModelController.GetHairPhysicsToggle();
			
			if(curStatus == false)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
	}
	
	
	/// <summary>
	/// There is no null check, so the ID must belong to an existing prop. The model getters below
	/// share the same precondition.
	/// </summary>
	public bool GetPropVisibleStatus(int _uniqueID)
	{
		poserPropController targetController = this.GetPropController(_uniqueID);
		return targetController.gameObject.activeSelf;
	}
	
    public bool GetModelDressStatus(int _uniqueID)
    {
		poserModelController targetModelController = this.GetModelController(_uniqueID);

		// Any nonzero dress ID counts as dressed.
		if(targetModelController.EquipedDressID == 0) return false;

		return true;
    }
	
	public bool GetModelVisibleStatus(int _uniqueID)
	{
		poserModelController targetModelController = this.GetModelController(_uniqueID);
		return targetModelController.gameObject.activeSelf;
	}
	
	// CHECK something ADS
	//==============

	public void StartVideoAds(AdRewardType _curRewardType)
	{
		// The reward type is kept as an int until SuccessRewardAds runs.
		currentVideoAdsType = (int)_curRewardType;
		myAdManager.ShowRewardVideo();
	}
	
	public void SuccessRewardAds()
	{
		// Each reward sets its timer to 2400 and refreshes only the popups that are currently
		// open. Other reward types change nothing.
		switch((AdRewardType)currentVideoAdsType)
		{
			case AdRewardType.rewardMovieAds_MainPresetAndProps:
				remainFreeTime_PresetAndGlobalProps = 2400.0f;		// 2400초(40분)동안 Preset과 글로벌 프롭에 대해 무료제공

				if(modelPosePopupManager.gameObject.activeSelf == true)
				{
					modelPosePopupManager.RefreshThisCategory();
				}
				
				if(myMainPropPopup.gameObject.activeSelf == true)
				{
					myMainPropPopup.RefreshThisCategory();
				}
				
				if(myPopupUI_ModelSelector.gameObject.activeSelf == true)
				{
					myPopupUI_ModelSelector.Refresh();
				}
				
				if(myAnimPopup.gameObject.activeSelf == true)
				{
					myAnimPopup.RefreshThisCategory();
				}
				break;
			case AdRewardType.rewardMovieAds_ShoeProps:
				remainFreeTime_ShoeProp = 2400.0f;
				if(shoePropPopupManager.gameObject.activeSelf == true)
				{
					shoePropPopupManager.RefreshThisCategory();
				}
				break;
		}
	}


	//==============
	// CHECK something ADS
	
	
	public void FixedUpdate()
	{
		// 팝업 레이어3가 켜진 상태 = 팝업 레이어가 켜진 상태
		if(groupLayer3.activeSelf == true)
		{
			// Popup layer 3 being open pins the rate at 60, regardless of m_minFPS or m_maxFPS.
			m_curFPS = 60.0f;
		}
		else
		{
			if(isTouchUpFlag == true)
			{
				// Decays by 20 fps per second of step time. With a 0.02 s step that is 0.4 per
				// call, so going from 60 down to a minimum of 30 takes 1.5 s.
				m_curFPS -= Time.deltaTime*20;
				
				if(m_curFPS <= m_minFPS)
				{
					m_curFPS = m_minFPS;
				}
			}
			else
			{
				m_curFPS = m_maxFPS;
			}
		}
		
		// The frame rate is written only when it changes. vSyncCount must be 0 or Unity ignores
		// targetFrameRate, and the int cast truncates, for example 59.6 becomes 59.
		if(m_oldFPS != m_curFPS)
		{
			QualitySettings.vSyncCount = 0;
		    Application.targetFrameRate = (int)m_curFPS;
		    
		    m_oldFPS = m_curFPS;
		}

		UpdateFreeTime();
	}
	
	/// <summary>
	/// Each timer counts down only while positive, so it can end slightly below zero. For example,
	/// 0.01 - 0.02 gives -0.01, so callers should treat any value ≤ 0 as expired.
	/// </summary>
	public void UpdateFreeTime()
	{
		if(remainFreeTime_ShoeProp > 0.0f)
		{
			remainFreeTime_ShoeProp -= Time.deltaTime;
		}
		
		if(remainFreeTime_PresetAndGlobalProps > 0.0f)
		{
			remainFreeTime_PresetAndGlobalProps -= Time.deltaTime;
		}
	}

	public float FreeModeRemainTime_MainPresetAndProps()
	{
		return remainFreeTime_PresetAndGlobalProps;
	}
	
	
	public float FreeModeRemainTime_ShoeProp()
	{
		return remainFreeTime_ShoeProp;
	}
	
	
	public void OnClickModelMenu_Symm()		// 포즈 대칭
	{
		// Pose mirroring is gated on purchase; non-purchasers only get a toast.
		if(IsPurchaseUser() == false)
		{
			toastMessageController.SetText(string.Empty, GetXmlString(121), 1.5f);
			return;
		}

		if(curSelectedModel != null)
		{
			SetMirrorModel(curSelectedModel.uniqueID, true);
		}
	}

	public void OpenColorPopup_Skin()
	{
		popupsBG.SetActive(true);	
		myColorPopup_skin.gameObject.SetActive(true);
		myColorPopup_skin.OpenPopup(1, 0, 0);
	}
	
	public void OpenColorPopup_Prop()
	{
		popupsBG.SetActive(true);
		myColorPopup_prop.gameObject.SetActive(true);
		myColorPopup_prop.OpenPopup(2, 0, 0);
	}

	/// <summary>
	/// Re-applies the current visible mode after the material swap, as the forward path does.
	/// </summary>
	private void ChangeModelColor_Undo(int _uniqueID, int _destIndex)
	{
		poserModelController targetModel = this.GetModelController(_uniqueID);
		targetModel.SetMaterial(_destIndex);
		
		targetModel.ChangeVisibleMode(curModelVisibleMode);
	}
	
	public void OnClickModelMenu_ChangeColor(int index)
	{
		if(curSelectedModel != null)
		{
			int oldMaterial = curSelectedModel.materialIndex;
			// Re-selecting the current material returns early without a history entry.
			if(oldMaterial == index) return;

			curSelectedModel.SetMaterial(index);

			curSelectedModel.ChangeVisibleMode(curModelVisibleMode);

			// dress on
		    if(index > 1 && GetModelDressStatus(curSelectedModel.uniqueID) == false) 
		    {
		    	SetModelDressUp(true);
		    	myModels_UISelector.RefreshNameTag();
		    }

			AddWork_ChangeColor_ModelBody(curSelectedModel.uniqueID, oldMaterial, index);
		}
	}

	public void ChangeGlobalPropMaterial(int _index)
	{
		if(curSelectedProp != null)
		{
			int oldMaterial = curSelectedProp.materialIndex;
			// The material is applied even when it is unchanged, but history is added only on an
			// actual change; the other material setters below work the same way.
			curSelectedProp.ChangeMaterial(_index, true);
			
			if(oldMaterial != _index)
			{
				AddWork_ChangeColor_GlobalProp(curSelectedProp.uniqueID, oldMaterial, _index);
			}
		}		
	}

	public void ChangeHandPropMaterial(int _side, int _index)
	{
		if(curSelectedModel != null)
		{
			int oldMaterial = curSelectedModel.curMaterialHandProp(_side);
			curSelectedModel.ChangeMaterialHandProp(_side, _index);

			if(oldMaterial != _index)
			{
				AddWork_ChangeColor_HandProp(curSelectedModel.uniqueID, _side, oldMaterial, _index);
			}
		}		
	}

	public void ChangeHairMaterial(int _index)
	{
		if(curSelectedModel != null)
		{
			int oldMaterial = curSelectedModel.materialIndex_Hair;
			curSelectedModel.ChangeMaterialHair(_index);

			if(oldMaterial != _index)
			{
				AddWork_ChangeColor_Hair(curSelectedModel.uniqueID, oldMaterial, _index);
			}
		}
	}

	public void ChangeGlassesMaterial(int _index)
	{
		if(curSelectedModel != null)
		{
			int oldMaterial = curSelectedModel.materialIndex_Glasses;
			curSelectedModel.ChangeMaterialGlasses(_index);

			if(oldMaterial != _index)
			{
				AddWork_ChangeColor_Glasses(curSelectedModel.uniqueID, oldMaterial, _index);
			}
		}		
	}

	public void ChangeHairAcceMaterial(int _index)
	{
		if(curSelectedModel != null)
		{
			int oldMaterial = curSelectedModel.EquipHairAcceMaterial;
			curSelectedModel.ChangeMaterialHairAcce(_index);

			if(oldMaterial != _index)
			{
				AddWork_ChangeColor_HairAcce(curSelectedModel.uniqueID, oldMaterial, _index);
			}
		}
	}

	public void ChangeShoeMaterial(int _index)
	{
		if(curSelectedModel != null)
		{
			int oldMaterial = curSelectedModel.myShoeMaterialIndex;
			curSelectedModel.SetChangeShoeMaterial(_index);
			
			if(oldMaterial != _index)
			{
				AddWork_ChangeColor_Shoe(curSelectedModel.uniqueID, oldMaterial, _index);
			}
		}
	}

	public void ChangeEyeMaterial(int _side, int _index)
	{
		if(curSelectedModel != null)
		{
			int oldMaterial = curSelectedModel.GetEyeMaterial(_side);
			curSelectedModel.ChangeMaterialEye(_side, _index);

			if(oldMaterial != _index)
			{
				AddWork_ChangeColor_Eye(curSelectedModel.uniqueID, _side, oldMaterial, _index);
			}
		}
	}
	
	public void OnClickPropMenu_ChangeColor(int index)
	{
	}

	public void OnClickModelMenu_CopyPaste()
	{
		// The model limit is checked before selection, so the toast appears even when no model is
		// selected.
		if(isLimitLoadModel() == true)
		{
			toastMessageController.SetText(string.Empty, instance.GetXmlString(116), 2.0f);
			return;
		}
		
		if(curSelectedModel != null)
		{
			GameObject createdNewModel = CopyPasteModel(curSelectedModel.uniqueID, false, 0, true);
			
			if(createdNewModel != null)
			{
				// The success toast depends on the copy returning a non-null object. The prop path
				// below shows it unconditionally.
				toastMessageController.SetText(string.Empty, GetXmlString(188), 1.5f);
			}
		}
	}
	
	public void OnClickPropMenu_CopyPaste()
	{
		if(isLimitPropCount() == true)
		{
			toastMessageController.SetText(string.Empty, GetXmlString(164), 2.0f);
			return;
		}
		
		if(curSelectedProp != null)
		{
			CopyPasteProp(curSelectedProp.uniqueID, false, 0, true);
			toastMessageController.SetText(string.Empty, GetXmlString(188), 1.5f);
		}
	}
	
	/// <summary>
	/// The prop and model reset and delete entries call the same shared handlers.
	/// </summary>
	public void OnClickPropMenu_Reset()
	{
		ResetAllWork();
	}

	public void OnClickPropMenu_Delete()
	{
		OnClickDeleteModel();
	}

	public void OnClickModelMenu_ChangeModel()
	{
		if(curSelectedModel != null)
		{
			popupsBG.SetActive(true);
			// Mode 2 is passed to the selector, and the sub menu is closed before the selector is
			// used.
			myPopupUI_ModelSelector.openPopup(2);		// type:change
			modelSubMenuManager.onClickCloseSubMenu();
		}
	}
	
	public void OnClickModelMenu_ResetPose()
	{
		ResetAllWork();
	}

	public void OnClickModelMenu_DeleteModel()
	{
		OnClickDeleteModel();
	}
	
	/// <summary>
	/// Sub menu type 0 is used for the model tab and 1 for any other tab, each with the selection's
	/// unique ID.
	/// </summary>
	public void OnClickOpenModelMenu()
	{
		if(myModels_UISelector.GetSelectedCategory() == (int)TabEnum.ModelTab)
		{
			if(curSelectedModel != null)
			{
				modelSubMenuManager.onOpenSubMenu(0, curSelectedModel.uniqueID);
			}
		}
		else
		{
			if(curSelectedProp != null)
			{
				modelSubMenuManager.onOpenSubMenu(1, curSelectedProp.uniqueID);
			}
		}
	}
	
	public void OnClickHideAllUI()
	{
		// Turns off the UI camera's rendering and records the hidden state in isHideAllUI.
		UICamera.mainCamera.enabled = false;
		isHideAllUI = true;
	}
	
	/// <summary>
	/// Converts 0–255 channels to 0–1; for example, (255, 128, 0) gives (1, ≈0.502, 0, 1). Inputs
	/// are not clamped, so 300 gives ≈1.176.
	/// </summary>
	public Color GetColor(int r, int g, int b, int a = 255)
	{
		float fRed = (float)r / 255.0f;
		float fGreen = (float)g / 255.0f;
		float fBlue = (float)b / 255.0f;
		float fAlpha = (float)a / 255.0f;
		
		return new Color(fRed, fGreen, fBlue, fAlpha);
	}

	public void OpenSelectStartingPosePopup(int _modelID)
	{
		StartPoseManager.gameObject.SetActive(true);	
		StartPoseManager.OpenPopup(_modelID);
	}
	
	/// <summary>
	/// Re-shows the popup background and model selector behind the starting-pose popup.
	/// </summary>
	public void CloseStartingPosePopup()
	{
		popupsBG.SetActive(true);
		myPopupUI_ModelSelector.gameObject.SetActive(true);
	}

	public void AcceptNewMaterial(int _index) 
	{

	}
	
	public void OpenShop()
	{
		// The shop uses the second popup background.
		popupsBG2.SetActive(true);	
		myShop.gameObject.SetActive(true);		
		myShop.Open();
	}

	public void testStartAnim()
	{
		if(curSelectedModel != null)
		{
			curSelectedModel.SetStartAnim();
		}
	}

	public void testExportAnim()
	{
		if(curSelectedModel != null)
		{
			curSelectedModel.CalculateAnim();
		}
	}
	

	/// <summary>
	/// The old direction is read from the left eye for side 0 and from the right eye for any other
	/// value, so the initial 4 is always overwritten. History is added only when _insertUndoBuffer
	/// is true.
	/// </summary>
	public void SetCurrentModel_EyeDir(int _side, int _dir, bool _insertUndoBuffer = false)
	{
		if(curSelectedModel == null) return;

		int oldDir = 4;
		
		if(_side == 0)
		{
			oldDir = curSelectedModel.leftEye.GetDirection();
		}
		else
		{
			oldDir = curSelectedModel.rightEye.GetDirection();
		}

		curSelectedModel.SetEyeDirection(_side, _dir);
		
		if(_insertUndoBuffer == true)
		{
			AddWork_ChangeEyePos(curSelectedModel.uniqueID, _side, oldDir, _dir);
		}
	}
	
	public int GetCurrentModel_EyeDir(int _side)
	{
		if(curSelectedModel == null)
		{
			// Returns 4 when nothing is selected, the same value SetCurrentModel_EyeDir starts
			// from.
			return 4;
		}
		
		return curSelectedModel.GetEyeDirection(_side);
	}
	
	public GameObject GetEyeTransform(int _modelID, int _side, int _pos)
	{
		return modelEyeManager.GetEyeTransform(_modelID, _side, _pos);
	}
	
	/// <summary>
	/// Restores the hand popup's visibility and clears the flag that GetFingerEditMode reports.
	/// </summary>
	public void CloseHandEditMode()
	{
		handPoseAndPropPopupManager.setVisible();
		isFingerEditMode = false;
	}

	public bool GetFingerEditMode()
	{
		return isFingerEditMode;
	}
}
