/*
 * Handles popup dismissal, per-frame touch and Escape routing, restoring a saved project from
 * ObscuredPrefs, screenshot capture for sharing or save-slot thumbnails, and clearing a slot.
 * Every save key is a string built from the slot number, and for per-item data also an item index,
 * such as slot + "_" + i + "_model_ModelID". Loading reads the slot's version and reads each group
 * of keys only once the version reaches that group's threshold. Models are spawned through
 * LoadNewModel and props through LoadNewProp, then their saved state is applied. Both screenshot
 * coroutines change the visible UI, wait for the end of the frame, read back the screen, and then
 * restore the UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using VoxelBusters.NativePlugins;

public partial class poserMainManager : MonoBehaviour {
	/// <summary>
	/// Closes only the first active popup in this order, so a single call dismisses one popup and
	/// the order decides which one wins when several are open.
	/// </summary>
	public void ClosePopups() {
		if (modelPosePopupManager.gameObject.activeSelf) {
			modelPosePopupManager.onClickClose ();
		} else if (myMainPropPopup.gameObject.activeSelf) {
			myMainPropPopup.onClickClose ();
		} else if (myPopupUI_ModelSelector.gameObject.activeSelf) {
			myPopupUI_ModelSelector.closePopup ();
		} else if (handPoseAndPropPopupManager.gameObject.activeSelf) {
			handPoseAndPropPopupManager.onClickClose ();
		} else if (headPropPopupManager.gameObject.activeSelf) {
			headPropPopupManager.onClickClose ();
		} else if (mySaveLoadPopup.gameObject.activeSelf) {
			mySaveLoadPopup.OnClickClose ();
		} else if (StartPoseManager.gameObject.activeSelf) {
			StartPoseManager.OnClickClose ();
		}  else if (myColorPopup_skin.gameObject.activeSelf) {
			myColorPopup_skin.ClosePopup ();		
		} else if (myColorPopup_prop.gameObject.activeSelf) {
			myColorPopup_prop.ClosePopup ();		
		} else if (mainPopupManager.gameObject.activeSelf) {
			mainPopupManager.CloseButton ();
		} else if (myShop.gameObject.activeSelf) {
			myShop.Close ();
		} else if (shoePropPopupManager.gameObject.activeSelf) {
			shoePropPopupManager.onClickClose ();
		}
	}

	/// <summary>
	/// Escape opens the menu only when every listed popup and panel is inactive. Touch handling
	/// runs every frame whatever popups are open.
	/// </summary>
	void Update () {
		if (!privacyPolicyPopup.gameObject.activeSelf
		    && !startMenu.gameObject.activeSelf 
		    && !modelPosePopupManager.gameObject.activeSelf 
		    && !myMainPropPopup.gameObject.activeSelf
		    && !myPopupUI_ModelSelector.gameObject.activeSelf
		    && !handPoseAndPropPopupManager.gameObject.activeSelf
		    && !headPropPopupManager.gameObject.activeSelf
		    && !mySaveLoadPopup.gameObject.activeSelf
		    && !StartPoseManager.gameObject.activeSelf
		    && !popupManager.gameObject.activeSelf
		    && !myShop.gameObject.activeSelf
		    && !myColorPopup_skin.gameObject.activeSelf
		    && !myColorPopup_prop.gameObject.activeSelf
		    && !mainPopupManager.gameObject.activeSelf
		    && !shoePropPopupManager.gameObject.activeSelf
		    && !FingerEditManager.gameObject.activeSelf
		    && !groupLayer3.gameObject.activeSelf) {

			// The shared popup backgrounds are switched off whenever none of the popups above is
			// open.
			if (popupsBG.activeSelf) {
				popupsBG.SetActive(false);
			}

			if (popupsBG2.activeSelf) {
				popupsBG2.SetActive(false);
			}

			if (Input.GetKeyUp (KeyCode.Escape)) {
				OnClickOpenMenu ();
			}
		}

		// A touch-down resets the touch-up flag and raises the target frame rate to its maximum
		// before the touch is processed.
		if (isTouchDown ()) {
			isTouchUpFlag = false;

			m_curFPS = m_maxFPS;

			updateTouchDown ();
		}


      // While this mode is on, dtSelectJoint builds up frame time. It is only read outside this
      // file.
      if (bCheckModeUnselectJoint)
      {
        dtSelectJoint += Time.deltaTime;
      }

		// Once a multi-touch frame is seen, the gesture is marked two-touch. Nothing in this
		// method clears the mark, so it also decides how the later touch-up is handled.
		if (isMultiTouchMode ()) {
			isTwoTouchGesture = true;
		}

		// On touch-up the release is reserved first. The touch reaches model control or the
		// two-touch handler only when input is not locked and the release was not on UI.
		if (isTouchUp ()) {
			reserveReleaseTouchLock = true;

			if (!isTouchLock && !isReleaseUI ()) {
				if (!isTwoTouchGesture) {
					updateTouchUP_ModelControl ();
				} else {
					updateTouchUP_TwoTouch ();
				}
			}

			// Set last, so the handlers above still see the flag as it was during the touch.
			isTouchUpFlag = true;
		}
	}

	/// <summary>
	/// Returns true in every case, even when the slot's version is below 100 and nothing is loaded.
	/// A deleted or never-used slot reads version 0 and so is skipped.
	/// </summary>
	public bool LoadFile_ProjectData(int _slotNumber) {
		int curVersion = ObscuredPrefs.GetInt (_slotNumber + "_SaveVersion", 0);

		Debug.Log("Loading Progress 0");
		if (curVersion >= 100) {
			int numCurModel = ObscuredPrefs.GetInt(_slotNumber + "_ModelNum", 0);

			Debug.Log("Loading Progress 1 = " + numCurModel);

			// Runs before any model is spawned. The rotation fallback below expects the i-th
			// loaded model to sit at index i of myLoadedModelList.
			onProcessNewProject ();

			UniqueSeed = ObscuredPrefs.GetInt (_slotNumber + "_UniqueSeed", 0);

			Vector3 cameraPos = ObscuredPrefs.GetVector3 (_slotNumber + "_CameraPos", Vector3.zero);
			Vector3 cameraRot = ObscuredPrefs.GetVector3 (_slotNumber + "_CameraRot", Vector3.zero);

			// The camera is restored only when the saved position is not zero. A camera saved
			// exactly at the origin is treated as unset and left where it is.
			if (cameraPos != Vector3.zero) {
				Camera.main.transform.position = cameraPos;
				Camera.main.transform.localEulerAngles = cameraRot;

				gestureCameraConroller.OrbitTarget.transform.position = ObscuredPrefs.GetVector3 (_slotNumber + "_CameraTargetPos", Vector3.zero);
			}



			// Light keys exist only from version 110, so older saves keep the scene's current
			// light settings.
			if (curVersion >= 110) {
				lightDirection.transform.localEulerAngles = ObscuredPrefs.GetVector3 (_slotNumber + "_MainLightRot", new Vector3 (45f, 177f, 0f));

				lightDirection.GetComponent<Light> ().intensity = ObscuredPrefs.GetFloat (_slotNumber + "_MainLightIntensity", 0.7f);

				lightBack.transform.localEulerAngles = ObscuredPrefs.GetVector3 (_slotNumber + "_BackLightRot", new Vector3 (30f, 1f, 1f));

				lightBack.GetComponent<Light> ().intensity = ObscuredPrefs.GetFloat (_slotNumber + "_BackLightIntensity", 0.7f);
			}

			// Modes 0 and 1 have their own icons. Any other value, for example 2 or 7, shows the
			// third icon.
			curModelVisibleMode = ObscuredPrefs.GetInt (_slotNumber + "_MaterialNum", 0);
			if (curModelVisibleMode == 0) {
				materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial01";
			} else if (curModelVisibleMode == 1) {
				materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial02";
			} else {
				materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial03";
			}

			for (int i = 0; i < numCurModel; ++i) {
				int curModelIndex = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_ModelID", 0);
				int curUniqueID = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_uniqueID", 0);
				// The dress index defaults to 1, while the other per-model ints default to 0.
				int curDressIndex = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_dress_index", 1);

				// The model is spawned before its data is read, because the version 101 rotation
				// fallback reads the new model's own rotation from myLoadedModelList[i].
				GameObject newLoaded = LoadNewModel (curModelIndex, true, curUniqueID, 0, curDressIndex);

				poserModelSaveData curLoaded = new poserModelSaveData();
				curLoaded._uniqueID= curUniqueID;
				curLoaded.leftHandIndex = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_leftHandNum", 0);
				curLoaded.rightHandIndex = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_rightHandNum", 0);
				curLoaded.myPosition = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_ModelPosition", Vector3.zero);

				if (curVersion >= 101) {
					curLoaded.myRotation = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_ModelRotation", myLoadedModelList [i].transform.eulerAngles);
				} else {
					// Saves older than 101 have no rotation key, so models load unrotated.
					curLoaded.myRotation = Vector3.zero;
				}

				// Scale in the save data is always one. The real model scale is set on the
				// transform at the end of this loop for version 105 and up.
				curLoaded.myScale = Vector3.one;

				if (curVersion >= 102) {
					curLoaded.hairType = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_hairType", 0);
					curLoaded.faceAcceType = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_faceAcce1", 0);
					curLoaded.hairAcceType = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_hairAcce1", 0);
				} else {
					curLoaded.hairType = 0;
					curLoaded.faceAcceType = 0;
					curLoaded.hairAcceType = 0;
				}

				// A missing count reads as 0, so no main joints are added. The sub-joint count
				// below works the same way.
				int numCurJoints = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_mainJoint_count", 0);

				for (int j = 0; j < numCurJoints; ++j) {
					Vector3 curJoint = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_mainjoint_" + j + "_rot", Vector3.zero);
					curLoaded.myJointList.Add (curJoint);
				}

				int numCurSubJoints = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_subJoint_count", 0);

				for (int j = 0; j < numCurSubJoints; ++j) {
					Vector3 curJoint = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_subjoint_" + j + "_rot", Vector3.zero);
					curLoaded.mySubJoints.Add (curJoint);
				}

				// Hand props and joint scales exist from version 103. For older saves these fields
				// keep whatever a new poserModelSaveData holds.
				if (curVersion >= 103) {
					curLoaded.EquipLeftHandPropIndex = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_prop_lefthand_id", 0);
					curLoaded.LeftHandProp_LocalPos = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_prop_lefthand_pos", Vector3.zero);
					curLoaded.LeftHandProp_LocalScale = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_prop_lefthand_scale", Vector3.one);
					curLoaded.LeftHandProp_LocalRot = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_prop_lefthand_rot", Vector3.zero);

					curLoaded.EquipRightHandPropIndex = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_prop_righthand_id", 0);
					curLoaded.RightHandProp_LocalPos = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_prop_righthand_pos", Vector3.zero);
					curLoaded.RightHandProp_LocalScale = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_prop_righthand_scale", Vector3.one);
					curLoaded.RightHandProp_LocalRot = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_prop_righthand_rot", Vector3.zero);

					curLoaded.scaleLeftHand = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_jointscale_lefthand", Vector3.one);
					curLoaded.scaleRightHand = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_jointscale_righthand", Vector3.one);
					curLoaded.scaleHead = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_jointscale_head", Vector3.one);
				}

				// Version 106 added material, eye, hair accessory and shoe data. Eye direction
				// defaults to 4 while the materials default to 0.
				if (curVersion >= 106) {
					curLoaded.materialIndex = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_MaterialType", 0);
					curLoaded.materialIndex_Hair = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_MaterialType_Hair", 0);

					curLoaded.EquipLeftHandPropCategory = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_prop_lefthand_category", 0);
					curLoaded.EquipRightHandPropCategory = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_prop_righthand_category", 0);


					curLoaded.LeftHandProp_Material = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_prop_lefthand_material", 0);
					curLoaded.RightHandProp_Material = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_prop_righthand_material", 0);

					curLoaded.Glasses_Material = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_glasses_materialIndex", 0);

					curLoaded.LeftEye_Direction = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_leftEye_Direction", 4);
					curLoaded.LeftEye_Material = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_leftEye_Material", 0);

					curLoaded.RightEye_Direction = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_rightEye_Direction", 4);
					curLoaded.RightEye_Material = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_rightEye_Material", 0);

					curLoaded.hairAcceMaterial = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_MaterialType_HairAcce", 0);

					curLoaded.shoeIndex = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_ShoeIndex", 0);
					curLoaded.shoeMaterial = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_model_shoeMaterial", 0);
					curLoaded.scaleLeftFoot = ObscuredPrefs.GetFloat (_slotNumber + "_" + i + "_model_ScaleFootLeft", 1f);
					curLoaded.scaleRightFoot = ObscuredPrefs.GetFloat (_slotNumber + "_" + i + "_model_ScaleFootRight", 1f);
				}

				// Finger rotations are read only for a hand flagged as edited, and always as
				// exactly 15 entries, j = 0 to 14.
				curLoaded.isEditedLeftHand = ObscuredPrefs.GetBool (_slotNumber + "_" + i + "_model_isEditLeftFinger", false);
				curLoaded.isEditedRightHand = ObscuredPrefs.GetBool (_slotNumber + "_" + i + "_model_isEditRightFinger", false);

				if (curLoaded.isEditedLeftHand) {
					for (int j = 0; j < 15; ++j) {
						curLoaded.EditedLeftFingerList.Add (ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_leftfinger_" + j + "_rot", Vector3.zero));
					}
				}

				if (curLoaded.isEditedRightHand) {
					for (int j = 0; j < 15; ++j) {
						curLoaded.EditedRightFingerList.Add (ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_rightfinger_" + j + "_rot", Vector3.zero));
					}
				}

				// The full record is copied into the controller first. The material and eye calls
				// that follow then apply those indices to the model.
				newLoaded.GetComponent<poserModelController> ().CopyModelInfo (curLoaded, true);

				newLoaded.GetComponent<poserModelController> ().SetMaterial (curLoaded.materialIndex);
				newLoaded.GetComponent<poserModelController> ().ChangeMaterialHair (curLoaded.materialIndex_Hair);
				newLoaded.GetComponent<poserModelController> ().ChangeMaterialGlasses (curLoaded.Glasses_Material);
				newLoaded.GetComponent<poserModelController> ().SetEyeDirection (0, curLoaded.LeftEye_Direction);
				newLoaded.GetComponent<poserModelController> ().SetEyeDirection (1, curLoaded.RightEye_Direction);
				newLoaded.GetComponent<poserModelController> ().ChangeMaterialEye (0, curLoaded.LeftEye_Material);
				newLoaded.GetComponent<poserModelController> ().ChangeMaterialEye (1, curLoaded.RightEye_Material);
				newLoaded.GetComponent<poserModelController> ().ChangeMaterialHairAcce (curLoaded.hairAcceMaterial);

				if (curVersion >= 105) {
					// Saves older than 105 leave the scale that LoadNewModel gave.
					newLoaded.transform.localScale = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_model_ModelScale", Vector3.one);
				}
			}

			// The prop seed is read for every version, even though props themselves are read only
			// from version 103.
			curUniqueSeed_Prop = ObscuredPrefs.GetInt (_slotNumber + "_UniquePropSeed", 0);

			if (curVersion >= 103) {
				int numCurProp = ObscuredPrefs.GetInt (_slotNumber + "_GlobalPropNum", 0);

				for (int i = 0; i < numCurProp; ++i) {
					// These keys default to -1. A prop whose ID key is missing is skipped
					// completely.
					int curGlobalPropCategory = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_globalProp_propCategory", -1);
					int curGlobalPropUniqueID = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_globalProp_uniqueID", -1);
					int curPropIndex = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_globalProp_propID", -1);

					if (curPropIndex != -1) {
						GameObject curModel = LoadNewProp (curGlobalPropCategory, curPropIndex, true, curGlobalPropUniqueID);

						// When LoadNewProp returns null, this prop's transform and material keys
						// are not read. Scale defaults to zero here, unlike the model keys, which
						// default to one.
						if (curModel != null) {
							Vector3 curPos = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_globalProp_Position", Vector3.zero);
							Vector3 curRot = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_globalProp_Rotate", Vector3.zero);
							Vector3 curScale = ObscuredPrefs.GetVector3 (_slotNumber + "_" + i + "_globalProp_Scale", Vector3.zero);
							int curMaterial = ObscuredPrefs.GetInt (_slotNumber + "_" + i + "_globalProp_MaterialIndex", 0);

							// The material is applied before the saved local position, rotation
							// and scale.
							curModel.GetComponent<poserPropController> ().ChangeMaterial (curMaterial, false);

							curModel.transform.localPosition = curPos;
							curModel.transform.localEulerAngles = curRot;
							curModel.transform.localScale = curScale;
						}
					}
				}
			}

			// Runs only after every model and prop of the slot has been applied.
			ClearHistoryBuffer ();

			ShowUnderMainMenu (true);
		}

		return true;
	}


	/// <summary>
	/// Autosave uses slot -1, so its keys look like "-1_SaveVersion" and sit beside the numbered
	/// slots.
	/// </summary>
	public void SaveFile_AutoWorks()
	{
		SaveFile_ProjectData(-1);
	}

	/// <summary>
	/// Builds a new texture of the target size with no mipmaps, filled by bilinear sampling of the
	/// source. The increments reduce to 1/targetWidth and 1/targetHeight. Example: target 256x256,
	/// px 300 gives column 300 % 256 = 44 and row 300 / 256 = 1, so it samples u = 44/256 and v =
	/// 1/256.
	/// </summary>
	Texture2D ScaleTexture(Texture2D source,int targetWidth,int targetHeight) {
		Texture2D result = new Texture2D (targetWidth, targetHeight, source.format, false);
		UnityEngine.Color[] rpixels = result.GetPixels (0);
		float incX = (1.0f / (float)source.width) * ((float)source.width / (float)targetWidth);
		float incY = (1.0f / (float)source.height) * ((float)source.height / (float)targetHeight);
		for(int px = 0; px < rpixels.Length; px++) {
			rpixels[px] = source.GetPixelBilinear(incX * ((float)px%targetWidth),
				incY * Mathf.Floor(px/targetWidth));
		}
		result.SetPixels(rpixels,0);
		result.Apply();
		return result;
	}

	/// <summary>
	/// Both share entry points run the same capture coroutine and differ only in the share view
	/// they open.
	/// </summary>
	public void NativeShare()
	{
		StartCoroutine (PostScreenshot (false));
	}

	public void TwitterShare()
	{
		StartCoroutine (PostScreenshot (true));
	}

	/// <summary>
	/// While the left UI and the toast are hidden and the logo is shown, waiting for the end of the
	/// frame lets ReadPixels capture the finished frame. The UI is restored straight after the
	/// read.
	/// </summary>
	IEnumerator PostScreenshot (bool _isTwitter) {

		// create screenshots
		ShowUILayer2Left(false);
		GroupLogo.SetActive (true);
		toastMessageController.gameObject.SetActive (false);
		yield return new WaitForEndOfFrame();

		var width = Screen.width;
		var height = Screen.height;

		// A full-screen RGB24 capture, with no alpha channel.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0,0,width, height), 0, 0);
		tex.Apply();

		GroupLogo.SetActive (false);
		ShowUILayer2Left(true);
		toastMessageController.gameObject.SetActive (true);

		// Both branches attach the same image and text, taken from GetXmlString(133), and report
		// to FinishedSharing. Only the sheet type differs.
		if (!_isTwitter) {
			ShareSheet shareSheet = new ShareSheet();
			shareSheet.Text = GetXmlString (133);

			shareSheet.AttachImage( tex );

			NPBinding.Sharing.ShowView( shareSheet, FinishedSharing);
		} else {
			TwitterShareComposer shareSheet = new TwitterShareComposer();
			shareSheet.Text = GetXmlString (133);
			shareSheet.AttachImage( tex );
			NPBinding.Sharing.ShowView( shareSheet, FinishedSharing);
		}

		Destroy (tex);
	}

	/// <summary>
	/// The share result is ignored.
	/// </summary>
	private void FinishedSharing(eShareResult _result)
	{
	}

	/// <summary>
	/// Each group is checked for null, so either one can be missing from the scene.
	/// </summary>
	public void ShowUILayer2Left(bool bOn)
	{
		if (UIlayer2Group != null) {
			UIlayer2Group.SetActive (bOn);
		}

		if (UILayer2Group_Under != null) {
			UILayer2Group_Under.SetActive (bOn);
		}
	}

	/// <summary>
	/// Builds a save-slot thumbnail. It disables the UI camera, instead of hiding UI groups, so the
	/// capture shows only the scene.
	/// </summary>
	IEnumerator PostScreenshot (int _slotID) {
	
		// create screenshots
		UICamera.mainCamera.GetComponent<Camera>().enabled = false;
		toastMessageController.gameObject.SetActive (false);
		yield return new WaitForEndOfFrame();

		var width = Screen.width;
		var height = Screen.height;

		int rw;
		int rh;

		// Crops a centred square whose side is the shorter screen edge. Example: 1920x1080 gives
		// rw = rh = 1080, x = 960 - 540 = 420, y = 0.
		if (width > height) {
			rh = height;
			rw = height;
		} else {
			rh = width;
			rw = width;
		}

		var x = width/2 - rw/2;
		var y = height/2 - rh/2;

		Texture2D tex = new Texture2D(rw, rh, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(x,y, rw, rh), 0, 0);
		tex.Apply();


		// Scaled to texW by texH before PNG encoding, so every stored thumbnail has the same size
		// whatever the screen.
		Texture2D resize = ScaleTexture (tex, texW, texH);

		UICamera.mainCamera.GetComponent<Camera>().enabled = true;
		toastMessageController.gameObject.SetActive (true);
		// The camera and the toast are restored and the full crop is freed before the slower
		// encode and store.
		Destroy (tex);

		byte[] byteScreenShotArray = resize.EncodeToPNG ();
		Destroy (resize);

		ObscuredPrefs.SetByteArray(_slotID + "_SaveSlotThumbImage", byteScreenShotArray);

		byteScreenShotArray = null;

		// Flushes the thumbnail to storage before the popup re-reads the slot's info.
		ObscuredPrefs.Save ();

		mySaveLoadPopup.RefreshSlotInfo (_slotID);
	}

	/// <summary>
	/// Only the version and model count are reset. The slot's other keys stay stored, but a version
	/// of 0 makes LoadFile_ProjectData skip them.
	/// </summary>
	public void DeleteProjectData(int _slotNumber)
	{
		ObscuredPrefs.SetInt (_slotNumber + "_SaveVersion", 0);
		ObscuredPrefs.SetInt (_slotNumber + "_ModelNum", 0);
	}
}
