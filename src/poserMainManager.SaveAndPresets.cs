/*
 * Saves a posing project into ObscuredPrefs under keys prefixed by a slot number. The saved data
 * covers the camera, the lights, every loaded model with its joints, gear and held props, and
 * every free-standing prop. It also saves, loads and resets the app option settings. It routes
 * hand pose, hand prop and body preset choices to the selected model, and for some pose changes it
 * records a work-history entry. It runs animation previews that take one backup of the model
 * before the first clip and then restore or accept that backup on close. The calls share state:
 * curSelectedModel and curSelectedHandSide drive the hand and preset methods, and _prevAnimData
 * with bPrevBackupAnimation carries the pre-animation snapshot from SetAnim to
 * CloseAnimationLayer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// AntiCheat ObscuredPrefs 적용.
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

using System;
using System.IO;
using DigitalRubyShared;

public partial class poserMainManager : MonoBehaviour {

    #region Save File Function.
    /// <summary>
    /// Writes one full snapshot; every key starts with the slot number, so slot 3 produces keys
    /// like "3_CameraPos" and "3_0_model_ModelID". The model and prop counts are written before
    /// their indexed entries so a reader knows how many indices to read. Entries with higher
    /// indices left from an earlier, larger save in the same slot are not deleted; only the stored
    /// count bounds them. ObscuredPrefs.Save is not called here, unlike SaveFile_Setup.
    /// </summary>
    public void SaveFile_ProjectData(int _slotNumber)
    {
        // 저장 버전.
        ObscuredPrefs.SetInt(string.Format("{0}_SaveVersion", _slotNumber), 110);
        ObscuredPrefs.SetInt(string.Format("{0}_UniqueSeed", _slotNumber), UniqueSeed);

        // 카메라 설정.
        ObscuredPrefs.SetVector3(string.Format("{0}_CameraPos", _slotNumber), Camera.main.transform.position);
        // Camera position is stored in world space but rotation as local Euler angles, so
        // restoring relies on the camera keeping the same parent.
        ObscuredPrefs.SetVector3(string.Format("{0}_CameraRot", _slotNumber), Camera.main.transform.localEulerAngles);
        // The orbit pivot is stored separately from the camera so the gesture controller can orbit
        // around the same point after a load.
        ObscuredPrefs.SetVector3(string.Format("{0}_CameraTargetPos", _slotNumber), gestureCameraConroller.OrbitTarget.transform.position);

        // 빛 설정.
        ObscuredPrefs.SetInt(string.Format("{0}_MaterialNum", _slotNumber), curModelVisibleMode);
        ObscuredPrefs.SetVector3(string.Format("{0}_MainLightRot", _slotNumber), lightDirection.transform.localEulerAngles);
        ObscuredPrefs.SetVector3(string.Format("{0}_BackLightRot", _slotNumber), lightBack.transform.localEulerAngles);
        ObscuredPrefs.SetFloat(string.Format("{0}_MainLightIntensity", _slotNumber), lightDirection.GetComponent<Light>().intensity);
        ObscuredPrefs.SetFloat(string.Format("{0}_BackLightIntensity", _slotNumber), lightBack.GetComponent<Light>().intensity);

        // 모델 저장.
        ObscuredPrefs.SetInt(string.Format("{0}_ModelNum", _slotNumber), myLoadedModelList.Count);
        // Model index i follows list order, so a loader has to rebuild models in the same order
        // for the indexed keys to match.
        for (int i = 0; i < myLoadedModelList.Count; ++i)
        {
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_uniqueID", _slotNumber, i), myLoadedModelList[i].uniqueID);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_ModelID", _slotNumber, i), myLoadedModelList[i].modelID);

            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_ModelPosition", _slotNumber, i), myLoadedModelList[i].transform.position);

            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_leftHandNum", _slotNumber, i), myLoadedModelList[i].curLeftHandPose);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_rightHandNum", _slotNumber, i), myLoadedModelList[i].curRightHandPose);

            // The joint counts are saved per model so the loader can loop over exactly as many
            // rotation keys as this model wrote.
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_mainJoint_count", _slotNumber, i), myLoadedModelList[i].myJointsList.Count);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_subJoint_count", _slotNumber, i), myLoadedModelList[i].mySubJointList.Count);

            // MainJoint.
            for (int j = 0; j < myLoadedModelList[i].myJointsList.Count; ++j)
            {
                // Joint rotations are local Euler angles relative to each joint's parent, so they
                // only rebuild the pose on a skeleton with the same hierarchy and order.
                ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_mainjoint_{2}_rot", _slotNumber, i, j),
                    myLoadedModelList[i].myJointsList[j].transform.localEulerAngles);
            }

            // SubJoint.
            for (int j = 0; j < myLoadedModelList[i].mySubJointList.Count; ++j)
            {
                ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_subjoint_{2}_rot", _slotNumber, i, j),
                    myLoadedModelList[i].mySubJointList[j].transform.localEulerAngles);
            }

            // ModelTransform.
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_ModelRotation", _slotNumber, i), myLoadedModelList[i].transform.eulerAngles);

            // 장비.
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_hairType", _slotNumber, i), myLoadedModelList[i].EquipHairType);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_faceAcce1", _slotNumber, i), myLoadedModelList[i].EquipAcceType);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_hairAcce1", _slotNumber, i), myLoadedModelList[i].EquipHairAcceType);

            // 손에 들고있는 도구.
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_lefthand_id", _slotNumber, i), myLoadedModelList[i].myLeftHandController.curPropIndex);
            // Besides the prop id, the held prop's position, scale and rotation come from the hand
            // controller's getters, so any hand-relative offset the user applied is kept.
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_lefthand_pos", _slotNumber, i), myLoadedModelList[i].myLeftHandController.getPropPos());
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_lefthand_scale", _slotNumber, i), myLoadedModelList[i].myLeftHandController.getPropScale());
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_lefthand_rot", _slotNumber, i), myLoadedModelList[i].myLeftHandController.getPropRot());

            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_righthand_id", _slotNumber, i), myLoadedModelList[i].myRightHandController.curPropIndex);
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_righthand_pos", _slotNumber, i), myLoadedModelList[i].myRightHandController.getPropPos());
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_righthand_scale", _slotNumber, i), myLoadedModelList[i].myRightHandController.getPropScale());
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_righthand_rot", _slotNumber, i), myLoadedModelList[i].myRightHandController.getPropRot());

            // Joint 스케일.
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_jointscale_lefthand", _slotNumber, i), myLoadedModelList[i].myLeftHandController.transform.localScale);
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_jointscale_righthand", _slotNumber, i), myLoadedModelList[i].myRightHandController.transform.localScale);
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_jointscale_head", _slotNumber, i), myLoadedModelList[i].myHeadController.transform.localScale);
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_ModelScale", _slotNumber, i), myLoadedModelList[i].transform.localScale);

            // Material 인덱스.
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_MaterialType", _slotNumber, i), myLoadedModelList[i].materialIndex);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_MaterialType_Hair", _slotNumber, i), myLoadedModelList[i].materialIndex_Hair);

            // 데이터 (도구) 저장 - 카테고리.
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_lefthand_category", _slotNumber, i), myLoadedModelList[i].myLeftHandController.curCategory);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_righthand_category", _slotNumber, i), myLoadedModelList[i].myRightHandController.curCategory);

            // 데이터 (도구) 저장 - 재질.
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_lefthand_material", _slotNumber, i), myLoadedModelList[i].myLeftHandController.curPropMaterialIndex);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_righthand_material", _slotNumber, i), myLoadedModelList[i].myRightHandController.curPropMaterialIndex);

            // 드레스.
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_dress_index", _slotNumber, i), myLoadedModelList[i].EquipedDressID);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_glasses_materialIndex", _slotNumber, i), myLoadedModelList[i].materialIndex_Glasses);

            // 눈알.
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_leftEye_Direction", _slotNumber, i), myLoadedModelList[i].leftEye.GetDirection());
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_leftEye_Material", _slotNumber, i), myLoadedModelList[i].leftEye.GetMaterialIndex());
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_rightEye_Direction", _slotNumber, i), myLoadedModelList[i].rightEye.GetDirection());
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_rightEye_Material", _slotNumber, i), myLoadedModelList[i].rightEye.GetMaterialIndex());

            // 머리의 장식의 재질.
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_MaterialType_HairAcce", _slotNumber, i), myLoadedModelList[i].EquipHairAcceMaterial);

            // 신발.
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_ShoeIndex", _slotNumber, i), myLoadedModelList[i].myShoeIndex);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_shoeMaterial", _slotNumber, i), myLoadedModelList[i].myShoeMaterialIndex);

            // 발 조절.
            ObscuredPrefs.SetFloat(string.Format("{0}_{1}_model_ScaleFootLeft", _slotNumber, i), myLoadedModelList[i].GetFootScale(0));
            ObscuredPrefs.SetFloat(string.Format("{0}_{1}_model_ScaleFootRight", _slotNumber, i), myLoadedModelList[i].GetFootScale(1));

            // The edit flags are always written, but the finger rotations only when the flag is
            // set, so a loader must read the flag before reading finger keys.
            ObscuredPrefs.SetBool(string.Format("{0}_{1}_model_isEditLeftFinger", _slotNumber, i), myLoadedModelList[i].bEdited_LeftHand);
            ObscuredPrefs.SetBool(string.Format("{0}_{1}_model_isEditRightFinger", _slotNumber, i), myLoadedModelList[i].bEdited_RightHand);
            if (myLoadedModelList[i].bEdited_LeftHand)
            {
                // Each hand has 15 finger joints, which are entries 0 to 14 of myFingerList.
                for (int j = 0; j < 15; ++j)
                {
                    ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_leftfinger_{2}_rot", _slotNumber, i, j),
                        myLoadedModelList[i].myFingerList[j].transform.localEulerAngles);
                }
            }
            if (myLoadedModelList[i].bEdited_RightHand)
            {
                for (int j = 0; j < 15; ++j)
                {
                    // The right hand uses entries 15 to 29 of myFingerList, but its keys reuse
                    // indices 0 to 14; for example, key "..._rightfinger_2_rot" holds
                    // myFingerList[17].
                    ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_rightfinger_{2}_rot", _slotNumber, i, j),
                        myLoadedModelList[i].myFingerList[j + 15].transform.localEulerAngles);
                }
            }
        }

        // 이곳부터 글로벌 Prop 카피.
        ObscuredPrefs.SetInt(string.Format("{0}_UniquePropSeed", _slotNumber), curUniqueSeed_Prop);
        ObscuredPrefs.SetInt(string.Format("{0}_GlobalPropNum", _slotNumber), myLoadedPropList.Count);
        for (int i = 0; i < myLoadedPropList.Count; ++i)
        {
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_globalProp_uniqueID", _slotNumber, i), myLoadedPropList[i].uniqueID);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_globalProp_propCategory", _slotNumber, i), myLoadedPropList[i].propCategory);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_globalProp_propID", _slotNumber, i), myLoadedPropList[i].propID);
            // Props store local transform values, unlike models, which use world position, so they
            // restore correctly only under the same parent.
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_globalProp_Position", _slotNumber, i), myLoadedPropList[i].gameObject.transform.localPosition);
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_globalProp_Scale", _slotNumber, i), myLoadedPropList[i].gameObject.transform.localScale);
            ObscuredPrefs.SetVector3(string.Format("{0}_{1}_globalProp_Rotate", _slotNumber, i), myLoadedPropList[i].gameObject.transform.localEulerAngles);
            ObscuredPrefs.SetInt(string.Format("{0}_{1}_globalProp_MaterialIndex", _slotNumber, i), myLoadedPropList[i].materialIndex);
        }

        // A slot below zero still gets all the data above, but no timestamp description and no
        // thumbnail.
        if (_slotNumber > -1)
        {
            // The description holds the save time formatted as year-month-day, a period, then
            // 24-hour time to the second.
            ObscuredPrefs.SetString(string.Format("{0}_SaveSlotDescription", _slotNumber),
                System.DateTime.Now.ToString("yyyy-MM-dd. HH:mm:ss"));

            // 썸네일 작업.
            StartCoroutine(PostScreenshot(_slotNumber));
        }
    }

    /// <summary>
    /// Writes each option field to a fixed global key with no slot prefix, then calls Save to flush
    /// all pending ObscuredPrefs writes, including any slot data written earlier.
    /// </summary>
    public void SaveFile_Setup()
    {
        // 옵션 초대값.
        ObscuredPrefs.SetFloat("CameraFOV", myOptionData.FOV);
        ObscuredPrefs.SetBool("ShadowNew", myOptionData.bHasShadow);
        ObscuredPrefs.SetFloat("SliderForce", myOptionData.sliderPower);
        ObscuredPrefs.SetFloat("SliderAcce", myOptionData.sliderAcce);
        ObscuredPrefs.SetInt("CountRuntime", myOptionData.cntRunApp);
        ObscuredPrefs.SetBool("ReverseDrag", myOptionData.bReverseDragMode);

        // The language enum is stored as its integer value; LoadFile_Setup reads -1 from this key
        // to mean no language has been stored yet.
        ObscuredPrefs.SetInt("curLanguage_new", (int)myOptionData.curLanguage);
        ObscuredPrefs.SetInt("curAntiAlias", myOptionData.AAStep);
        ObscuredPrefs.SetInt("curUIMode_DPI", myOptionData.DPI_Mode);
        ObscuredPrefs.SetFloat("curScreen_Rot", myOptionData.screen_rot);

        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Reads each option with its own default for a first run, then applies antialiasing, shadow
    /// and field of view, picks the language, and finally refreshes all UI text. The refresh comes
    /// last because it depends on curLanguage.
    /// </summary>
    public void LoadFile_Setup()
    {
        myOptionData.FOV = ObscuredPrefs.GetFloat("CameraFOV", 30f);
        myOptionData.bHasShadow = ObscuredPrefs.GetBool("ShadowNew", false);
        myOptionData.sliderPower = ObscuredPrefs.GetFloat("SliderForce", 5f);
        myOptionData.sliderAcce = ObscuredPrefs.GetFloat("SliderAcce", 1.7f);
        myOptionData.cntRunApp = ObscuredPrefs.GetInt("CountRuntime", 1);
        myOptionData.bReverseDragMode = ObscuredPrefs.GetBool("ReverseDrag", true);
        myOptionData.AAStep = ObscuredPrefs.GetInt("curAntiAlias", 0);
        myOptionData.DPI_Mode = ObscuredPrefs.GetInt("curUIMode_DPI", 0);
        myOptionData.screen_rot = ObscuredPrefs.GetFloat("curScreen_Rot", 1f);

        // Antialiasing is applied straight from the stored step, which is 0 when nothing was
        // saved.
        QualitySettings.antiAliasing = myOptionData.AAStep;

        // The boolean is turned into the 1 or 0 argument that ToggleShadow takes.
        if (myOptionData.bHasShadow)
        {
            instance.ToggleShadow(1);
        }
        else
        {
            instance.ToggleShadow(0);
        }
        Camera.main.fieldOfView = myOptionData.FOV;

        // 언어.
        if (isIpadUser())
        {
            myOptionData.DPI_Mode = 1;
        }
        
        // The language is read with a -1 default that marks a first run, in which case it is
        // chosen from the device's system language.
        int languageType = ObscuredPrefs.GetInt("curLanguage_new", -1);

        if(languageType == -1)
        {
            // Each system language with a matching poserLanguage entry maps to it, and any other
            // language, such as Italian, falls back to English.
            switch(Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    myOptionData.curLanguage = poserLanguage.Korean;
                    break;
                case SystemLanguage.Japanese:
                    myOptionData.curLanguage = poserLanguage.Japanese;
                    break;
                case SystemLanguage.ChineseSimplified:
                    myOptionData.curLanguage = poserLanguage.ChineseSimplified;
                    break;
                case SystemLanguage.ChineseTraditional:
                    myOptionData.curLanguage = poserLanguage.ChineseTraditional;
                    break;
                case SystemLanguage.Indonesian:
                    myOptionData.curLanguage = poserLanguage.Indonesian;
                    break;
                case SystemLanguage.Russian:
                    myOptionData.curLanguage = poserLanguage.Russian;
                    break;

                case SystemLanguage.German:
                    myOptionData.curLanguage = poserLanguage.German;
                    break;
                case SystemLanguage.Spanish:
                    myOptionData.curLanguage = poserLanguage.Spanish;
                    break;
                case SystemLanguage.Portuguese:
                    myOptionData.curLanguage = poserLanguage.Portuguese;
                    break;
                case SystemLanguage.French:
                    myOptionData.curLanguage = poserLanguage.French;
                    break;
                case SystemLanguage.Polish:
                    myOptionData.curLanguage = poserLanguage.Polish;
                    break;
                case SystemLanguage.Vietnamese:
                    myOptionData.curLanguage = poserLanguage.Vietnamese;
                    break;
                case SystemLanguage.Arabic:
                    myOptionData.curLanguage = poserLanguage.Arabic;
                    break;
                default:
                    myOptionData.curLanguage = poserLanguage.English;
                    break;
            }
        }
        else
        {
            // A stored value is cast back to the enum directly.
            myOptionData.curLanguage = (poserLanguage)languageType;
        }

        RefreshAllText();
    }

    /// <summary>
    /// Resets camera FOV, shadow, slider settings, resolution type and drag direction, then saves.
    /// Fields not reset here, such as language, antialiasing, DPI mode, screen rotation and run
    /// count, are written back with their current values.
    /// </summary>
    public void SetDefaultOption()
    {
        // The camera FOV is set directly, and the same value is also stored in myOptionData.FOV
        // below so the saved option matches.
        Camera.main.fieldOfView = 30f;
        instance.ToggleShadow(1);
        myOptionData.sliderPower = 5f;
        myOptionData.sliderAcce = 1.7f;
        myOptionData.resolutionType = 0;
        myOptionData.FOV = 30f;
        myOptionData.bReverseDragMode = false;
        SaveFile_Setup();
    }

    #endregion

    #region Finger Function.
    public void SetFingerEditMode(bool _bOn)
    {
        isFingerEditMode = _bOn;
    }

    public poserFingerPresetController GetHandPosePreset(int _modelIndex, int _handIndex)
    {
        // Maps a model index to the hand-pose preset set it shares: indices below 5 use their own
        // set, 5 uses set 4, 6 and 7 use set 1, 8 uses set 3, and 9 to 12 use sets 5 to 8. For
        // example, model 10 reads ModelHandsPosePreset[6]. Any other index is used as is.
        int _ref = _modelIndex;

        if (_modelIndex == 5) _ref = 4;
        else if (_modelIndex == 6 || _modelIndex == 7) _ref = 1;
        else if (_modelIndex == 8) _ref = 3;
        else if (_modelIndex == 9) _ref = 5;
        else if (_modelIndex == 10) _ref = 6;
        else if (_modelIndex == 11) _ref = 7;
        else if (_modelIndex == 12) _ref = 8;

        return ModelHandsPosePreset[_ref].GetHandPose(_handIndex);
    }
    #endregion

    /// <summary>
    /// Visible 토글.
    /// </summary>
    public void VisibleUndoGroup(bool _bOn)
    {
        uiGroupWorkHistory.SetActive(_bOn);
    }

    public void ShowTopMainMenu(bool _bOn)
    {
        for (int i = 0; i < GroupTopButtons.Length; ++i)
        {
            GroupTopButtons[i].SetActive(_bOn);
        }
    }

    public void ShowUnderMainMenu(bool _bOn)
    {
        underMainMenu.SetActive(_bOn);
        uiGroupWorkHistory.SetActive(_bOn);
    }

    #region Hand Function.
    /// <summary>
    /// Adds a work-history entry only if the selected hand's current pose differs from
    /// prevHandIndex, the value from before the popup opened, so opening and closing the popup
    /// without a change records nothing. A hand side of 0 means the left hand; any other value is
    /// treated as the right hand.
    /// </summary>
    public void CloseHandPresetPopup()
    {
        ShowUnderMainMenu(true);

        if (curSelectedHandSide == 0)
        {
            if (curSelectedModel.curLeftHandPose != prevHandIndex)
            {
                // 작업 내역 추가.
                AddWork_ChangeHand(curSelectedModel.uniqueID, curSelectedHandSide, prevHandIndex, curSelectedModel.curLeftHandPose);
            }
        }
        else
        {
            if (curSelectedModel.curRightHandPose != prevHandIndex)
            {
                // 작업 내역 추가.
                AddWork_ChangeHand(curSelectedModel.uniqueID, curSelectedHandSide, prevHandIndex, curSelectedModel.curRightHandPose);
            }
        }
    }

    /// <summary>
    /// Applies a hand preset at once and records it in the work history. It returns early when the
    /// hand already has that pose, so repeated taps add no duplicate entries. The previous pose is
    /// captured before the change so the history entry can undo it.
    /// </summary>
    public void SetHandPoseInstant(int _handSide, int _handIndex)
    {
        int _prevData = -1;

        if (_handSide == 0)
        {
            if (curSelectedModel.curLeftHandPose == _handIndex)
            {
                return;
            }

            _prevData = curSelectedModel.curLeftHandPose;
            curSelectedModel.SetHandPresetLeft(_handIndex);

            // 작업 내역 추가.
            AddWork_ChangeHand(curSelectedModel.uniqueID, _handSide, _prevData, curSelectedModel.curLeftHandPose);
        }
        else
        {
            if (curSelectedModel.curRightHandPose == _handIndex)
            {
                return;
            }

            _prevData = curSelectedModel.curRightHandPose;
            curSelectedModel.SetHandPresetRight(_handIndex);

            // 작업 내역 추가.
            AddWork_ChangeHand(curSelectedModel.uniqueID, _handSide, _prevData, curSelectedModel.curRightHandPose);
        }
    }

    /// <summary>
    /// Compares only the prop index, not the category, so choosing the same index in another
    /// category counts as no change and returns early. It passes the prop index before the category
    /// to SetEquipProp.
    /// </summary>
    public void SetHandPropExtend(int _category, int _handPropIndex)
    {
        // Both guards show a toast and return, so nothing is equipped without a selected model and
        // a chosen hand; -1 means no hand is selected.
        if (curSelectedModel == null)
        {
            toastMessageController.SetText(string.Empty, GetXmlString(5), 2f); // 선택된 모델이 없습니다.
            return;
        }

        if (curSelectedHandSide == -1)
        {
            toastMessageController.SetText(string.Empty, GetXmlString(6), 2f); // 모델의 손을 선택해 주세요.
            return;
        }

        if (curSelectedHandSide == 0)
        {
            if (curSelectedModel.myLeftHandController.curPropIndex == _handPropIndex)
            {
                return;
            }

            curSelectedModel.SetEquipProp(curSelectedHandSide, _handPropIndex, _category);
        }
        else
        {
            if (curSelectedModel.myRightHandController.curPropIndex == _handPropIndex)
            {
                return;
            }

            curSelectedModel.SetEquipProp(curSelectedHandSide, _handPropIndex, _category);
        }
    }

    /// <summary>
    /// Treats a prop as unchanged only when both category and index match the hand's current ones.
    /// Unlike SetHandPropExtend, it passes the category before the index to SetEquipProp.
    /// </summary>
    public void SetHandProp(int _category, int _handPropIndex)
    {
        if (curSelectedModel == null)
        {
            toastMessageController.SetText(string.Empty, GetXmlString(5), 2f); // 선택된 모델이 없습니다.
            return;
        }

        if (curSelectedHandSide == -1)
        {
            toastMessageController.SetText(string.Empty, GetXmlString(6), 2f); // 모델의 손을 선택해 주세요.
            return;
        }

        if (curSelectedHandSide == 0)
        {
            if (curSelectedModel.myLeftHandController.curPropIndex == _handPropIndex && curSelectedModel.myLeftHandController.curCategory == _category)
            {
                return;
            }

            curSelectedModel.SetEquipProp(curSelectedHandSide, _category, _handPropIndex);
        }
        else
        {
            if (curSelectedModel.myRightHandController.curPropIndex == _handPropIndex && curSelectedModel.myRightHandController.curCategory == _category)
            {
                return;
            }

            curSelectedModel.SetEquipProp(curSelectedHandSide, _category, _handPropIndex);
        }
    }
    #endregion

    #region Hand Preset Function.
    /// <summary>
    /// Applies a hand preset to the selected hand without adding a work-history entry itself;
    /// CloseHandPresetPopup compares against prevHandIndex for that. Selecting the pose the hand
    /// already has does nothing.
    /// </summary>
    public void SetHandPose(int _handIndex)
    {
        if (curSelectedModel == null)
        {
            toastMessageController.SetText(string.Empty, GetXmlString(5), 2f); // 선택된 모델이 없습니다.
            return;
        }

        if(curSelectedHandSide == -1)
        {
            toastMessageController.SetText(string.Empty, GetXmlString(6), 2f); // 모델의 손을 선택해 주세요.
            return;
        }

        if (curSelectedHandSide == 0)
        {
            if (curSelectedModel.curLeftHandPose == _handIndex)
            {
                return;
            }

            curSelectedModel.SetHandPresetLeft(_handIndex);
        }
        else
        {
            if (curSelectedModel.curRightHandPose == _handIndex)
            {
                return;
            }

            curSelectedModel.SetHandPresetRight(_handIndex);
        }
    }
    #endregion

    #region Body Preset Function.
    /// <summary>
    /// Records the change from currentModelDataBuffer, the state captured before the preset was
    /// applied, to the selected model's current state, then runs the auto-save.
    /// </summary>
    public void AcceptModelPreset()
    {
        // 작업 내역 추가.
        AddWork_PresetChange(curSelectedModel.uniqueID, currentModelDataBuffer, curSelectedModel);
        SaveFile_AutoWorks();
    }

    /// <summary>
    /// 선택한 모델을 현재 인덱스로 변경.
    /// </summary>
    public void SetModelPreset_Debug(poserModelController _targetModel, int _tapIndex, int _presetIndex, bool _isAttachedProp)
    {
        // This variant applies the preset to any given model with no selection check, looking it
        // up by tab and preset index exactly as SetModelPreset does.
        _targetModel.CopyModelPreset(
            BodyPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().myChildrenPose[_presetIndex].GetComponent<RenewalPoserPresetController>(),
            false, _isAttachedProp);
    }

    public void SetModelPreset(int _tapIndex, int _presetIndex, bool _isAttacedProp)
    {
        if (curSelectedModel == null)
        {
            toastMessageController.SetText(string.Empty, GetXmlString(2), 2f); // 선택된 모델이 없습니다.
            return;
        }

        // When the preset carries an attached prop, all joint handles are hidden before the preset
        // is copied onto the model.
        if (_isAttacedProp)
        {
            mainJointController.SetHideAll();
        }

        curSelectedModel.CopyModelPreset(BodyPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().myChildrenPose[_presetIndex].GetComponent<RenewalPoserPresetController>(),
            false, _isAttacedProp);
    }
    #endregion

    #region Animation.
    public void CloseAnimationLayer(bool _bAccept)
    {
        // The Animator is disabled first so it no longer drives the bones, and then CalculateAnim
        // runs on the pose the animation left.
        curSelectedModel.GetComponent<Animator>().enabled = false;
        curSelectedModel.CalculateAnim();

        // 취소하면, 애니메이션을 하기 전의 ModelData를 적용.
        if (_bAccept == false)
        {
            // Cancelling restores the backup only if SetAnim took one; otherwise the model keeps
            // whatever pose the animation left.
            if (bPrevBackupAnimation)
            {
                curSelectedModel.CopyModelInfo(_prevAnimData, true);
            }
        }
        else
        {
            // 위치 보정.
            curSelectedModel.transform.localPosition = _prevAnimData.myPosition;

            // 변화 내역 저장.
            AddWork_PresetChange(curSelectedModel.uniqueID, _prevAnimData, curSelectedModel);
        }
        
        // Clearing the flag makes the next SetAnim take a fresh backup instead of reusing this
        // one.
        bPrevBackupAnimation = false;

        groupLayer1.SetActive(true);
        groupLayer3.SetActive(false);

        // Models get their active state back from their own isVisible flag, while every prop is
        // reactivated without a check.
        for (int i = 0; i < myLoadedModelList.Count; ++i)
        {
            if (myLoadedModelList[i].isVisible == true)
            {
                myLoadedModelList[i].gameObject.SetActive(true);
            }
            else
            {
                myLoadedModelList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < myLoadedPropList.Count; ++i)
        {
            myLoadedPropList[i].gameObject.SetActive(true);
        }

        ShowUnderMainMenu(true);
    }

    public void StartAnimationControl()
    {
        // Switches the animation layer from the clip list to the playback controls.
        PoserAnimationManager animationManager = groupLayer3.GetComponent<PoserAnimationManager>();
        animationManager.ShowControlPanel(true);
        animationManager.ShowClipPanel(false);
    }
    
    public void SetAnim(int _tabIndex, int _presetIndex)
    {
        // The backup is taken only on the first clip of a session, so switching between clips
        // keeps the pose from before any animation as the restore point.
        if (bPrevBackupAnimation == false)
        {
            curSelectedModel.FillModelData(out _prevAnimData);
            bPrevBackupAnimation = true;
            curSelectedModel.SetStartAnim();

            // A model below y = 0 is lifted to 0 before playback; for example, (1, -0.5, 2)
            // becomes (1, 0, 2).
            if (curSelectedModel.transform.localPosition.y < 0)
                curSelectedModel.transform.localPosition = new Vector3(curSelectedModel.transform.localPosition.x, 0, curSelectedModel.transform.localPosition.z);
        }
        

        PoserAnimationManager animationManager = groupLayer3.GetComponent<PoserAnimationManager>();
        PoserAnimationGroupController animationGroup = animPresetCategory[_tabIndex].GetComponent<PoserAnimationGroupController>();

        // The animation manager is bound to the selected model's Animator, the tab group's
        // controller, and the clip name of the chosen preset in that group, and then plays the
        // clip at once.
        animationManager.Init(curSelectedModel.gameObject.GetComponent<Animator>(), animationGroup.anim, animationGroup.myChildrenPose[_presetIndex].animName);

        animationManager.PlayAnim();
    }
    
    #endregion
}
