/*
 * Routes touch input into selection of posable models, their joints and props, switches between
 * the editing UI and a camera-view UI, applies option toggles, carries out the actions confirmed
 * in popups, and turns finished drags into undo-history entries. On press, updateTouchDown
 * raycasts layer 30 at the cached touch position and records what was hit in curTouchModelUniqID,
 * curTouchJointID and curTouchType. On release, updateTouchUP_ModelControl raycasts again and
 * selects a joint only when the same model and joint are hit, while a quick tap on empty space
 * clears the selection. The raycasts read the position cached by isTouchDown or isTouchUp, so one
 * of those has to be polled first in the same frame. Selection state is shared through
 * curSelectedModel, curSelectedProp and curSelectedHandProp, and each selection call first
 * deselects and locks the mover of whatever was selected before.
 */
using UnityEngine;
using System.Collections.Generic;

using DigitalRubyShared;

public partial class poserMainManager : MonoBehaviour{

    /// <summary>
    /// Folds the eleven model types into seven base indices: types 1, 6 and 7 give 1, 3 and 8 give
    /// 3, 4 and 5 give 4, and types 9 to 11 give 5 to 7. Any other value, including 0 or a negative
    /// number, falls through to 0.
    /// </summary>
    public int GetBaseModelIndex(int _curModelIndex)
    {
        switch (_curModelIndex)
        {
            case 1:
            case 6:
            case 7:
                return 1;
            case 2:
                return 2;
            case 3:
            case 8:
                return 3;
            case 4:
            case 5:
                return 4;
            case 9:
                return 5;
            case 10:
                return 6;
            case 11:
                return 7;
        }
        return 0;
    }

    /// <summary>
    /// Uses the same mapping as GetBaseModelIndex, case by case. For example, type 8 gives start
    /// pose 3, and an unlisted type gives 0.
    /// </summary>
    public int GetModelStartPoseIndex(int _type)
    {
        switch (_type)
        {
            case 1:
            case 6:
            case 7:
                return 1;
            case 2:
                return 2;
            case 3:
            case 8:
                return 3;
            case 4:
            case 5:
                return 4;
            case 9:
                return 5;
            case 10:
                return 6;
            case 11:
                return 7;
        }
        return 0;
    }

    /// <summary>
    /// Gives each model type a distinct index that SetSelectModel passes to GetXmlString to get a
    /// display name. Every type outside 1 to 11 shares the fallback index 117.
    /// </summary>
    public int GetModelNameIndex(int _type)
    {
        switch (_type)
        {
            case 1: return 118;
            case 2: return 119;
            case 3: return 120;
            case 4: return 151;
            case 5: return 152;
            case 6: return 153;
            case 7: return 154;
            case 8: return 155;
            case 9: return 185;
            case 10: return 201;
            case 11: return 292;
        }
        return 117;
    }

    /// <summary>
    /// Clears both kinds of selection before it searches, so a model and a prop are never left
    /// selected together. If no loaded prop has _uniqueID, the previous prop stays in
    /// curSelectedProp, but it is deselected and its mover is locked.
    /// </summary>
    public void SetSelectProp(int _uniqueID, bool _bCameraAutoFocused, bool _isSelectFullBody = true)
    {
        if (curSelectedModel != null)
        {
            curSelectedModel.SelectAll(false);
            // The object being deselected gets isLockMover set. Only the newly matched object has
            // it cleared below, so this method leaves at most one object's
            // FingersPanRotateScaleScript unlocked.
            curSelectedModel.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = true;
            curSelectedModel = null;
        }
        if (curSelectedProp != null)
        {
            curSelectedProp.SetSelect(false);
            curSelectedProp.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = true;
        }

        foreach (poserPropController prop in myLoadedPropList)
        {
            if (prop.uniqueID != _uniqueID)
            {
                continue;
            }

            curSelectedProp = prop;
            prop.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = false;
            cursorController.SetCursor(prop.gameObject);
            // With _isSelectFullBody false, the prop still gets the cursor and the list selection,
            // but not the SetSelect highlight or the joint-controller data.
            if (_isSelectFullBody)
            {
                prop.SetSelect(true);
                mainJointController.SetDataForGlobalProps(_uniqueID, prop.gameObject);
            }
            // Category 1 is the prop list and category 0 the model list, matching SetSelectModel
            // and the DeleteIcon calls.
            myModels_UISelector.SetSelect(1, _uniqueID);
            if (_bCameraAutoFocused)
            {
                // Orbit type 0 at 30f is the same framing that resetOrbitCamera(0) produces for
                // the selected model.
                gestureCameraConroller.RefreshCameraPosition(prop.transform.position, 0, 30f);
            }
            return;
        }
    }

    /// <summary>
    /// Unlike SetSelectProp, this does not null curSelectedModel first, and it never nulls
    /// curSelectedProp, so a deselected prop reference survives a model selection. Joint and
    /// hand-prop selection call it with _isSelectFullBody false, which makes the model current
    /// without highlighting all its parts.
    /// </summary>
    public void SetSelectModel(int _uniqueID, bool _bCameraAutoFocused, bool _isSelectFullBody)
    {
        if (curSelectedModel != null)
        {
            curSelectedModel.SelectAll(false);
            curSelectedModel.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = true;
        }
        if (curSelectedProp != null)
        {
            curSelectedProp.SetSelect(false);
            curSelectedProp.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = true;
        }

        foreach (poserModelController model in myLoadedModelList)
        {
            if (model.uniqueID != _uniqueID)
            {
                continue;
            }

            curSelectedModel = model;
            model.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = false;
            cursorController.SetCursor(model.gameObject);
            if (_isSelectFullBody)
            {
                model.SelectAll(true);
                // The name is built in three steps: the type comes from GetModelType, the index
                // from GetModelNameIndex, and the text from GetXmlString. For example, type 4
                // gives index 151 and then GetXmlString(151).
                string modelName = GetXmlString(GetModelNameIndex(instance.GetModelType(_uniqueID)));
                mainJointController.SetDataForModel(model, modelName);
            }
            myModels_UISelector.SetSelect(0, _uniqueID);
            if (_bCameraAutoFocused)
            {
                gestureCameraConroller.RefreshCameraPosition(model.transform.position, 0, 30f);
            }
            return;
        }
    }

    /// <summary>
    /// Orbits around the selected model, or around the world origin when no model is selected. A
    /// selected prop is not used as the target.
    /// </summary>
    public void resetOrbitCamera(int _type)
    {
        Vector3 targetPos = Vector3.zero;
        if (curSelectedModel != null)
        {
            targetPos = curSelectedModel.transform.position;
        }
        gestureCameraConroller.RefreshCameraPosition(targetPos, _type, 30f);
    }

    /// <summary>
    /// Hides highlights, the cursor and the joint gizmos for a clean view. It keeps the
    /// curSelectedModel and curSelectedProp references so that OnClickCancelCameraMode can restore
    /// the model's highlight.
    /// </summary>
    public void OnClickCameraMode()
    {
        groupLayer1.SetActive(false);
        groupLayer2.SetActive(true);

        if (curSelectedModel != null)
        {
            curSelectedModel.SelectAll(false);
            cursorController.SetCursor(null);
        }
        if (curSelectedProp != null)
        {
            curSelectedProp.SetSelect(false);
            cursorController.SetCursor(null);
        }
        mainJointController.SetHideAll();

        // The FOV slider spans 25 to 60 and starts at the main camera's current field of view. The
        // fisheye slider spans 0.3 to 1 and starts at curFishEyeValue. The ids 0 and 1 tell the
        // two callbacks apart.
        sliderLayer2_FOV.Init(gameObject, 0, GetXmlString(66), 25f, 60f, Camera.main.fieldOfView, 1);
        sliderLayer2_FishEYE.Init(gameObject, 1, GetXmlString(175), 0.3f, 1f, curFishEyeValue, 1);

        // On the first entry, the instant shadow and AA flags are seeded from the saved options.
        // Later entries reuse the flags, so toggles made in camera mode carry over between visits.
        if (isFirstViewModeIntro)
        {
            if (myOptionData.bHasShadow)
            {
                isInstantOption_Shadow = true;
                _SetLayer2Shadow(true);
            }
            if (myOptionData.AAStep > 0)
            {
                isInstantOption_AA = true;
                _SetLayer2AA(true);
            }
            isFirstViewModeIntro = false;
        }
        else
        {
            _SetLayer2Shadow(isInstantOption_Shadow);
            _SetLayer2AA(isInstantOption_AA);
        }
    }

    /// <summary>
    /// Only the model's joint highlight and cursor come back, not a prop's. Fisheye is forced off
    /// and the saved shadow option is reapplied, which overrides any instant shadow toggle made in
    /// camera mode.
    /// </summary>
    public void OnClickCancelCameraMode()
    {
        groupLayer1.SetActive(true);
        groupLayer2.SetActive(false);

        if (curSelectedModel != null)
        {
            curSelectedModel.ShowJointHighlight();
            cursorController.SetCursor(curSelectedModel.gameObject);
        }

        SetForcedToggleFishEYEMode(false);
        instance.ToggleShadow(myOptionData.bHasShadow ? 1 : 0);
        SetAA();
    }

    /// <summary>
    /// Cycles through 0, 1, 2 and back to 0. The mode is applied to every loaded model, and the
    /// menu icon sprite changes to match.
    /// </summary>
    public void OnClickChangeMaterial()
    {
        curModelVisibleMode++;
        if (curModelVisibleMode > 2)
        {
            curModelVisibleMode = 0;
        }

        foreach (poserModelController model in myLoadedModelList)
        {
            model.ChangeVisibleMode(curModelVisibleMode);
        }

        if (curModelVisibleMode == 0)
        {
            materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial01";
        }
        else if (curModelVisibleMode == 1)
        {
            materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial02";
        }
        else
        {
            materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial03";
        }
    }

    /// <summary>
    /// Only index 0 (model selector popup) and index 2 (shop) act. Any other index does nothing.
    /// </summary>
    public void OnClickMainMenuButton(int _index)
    {
        if (_index == 0)
        {
            popupsBG.SetActive(true);
            myPopupUI_ModelSelector.openPopup(0);
        }
        else if (_index == 2)
        {
            OpenShop();
        }
    }

    /// <summary>
    /// Looks only at the first touch. It returns true only in the frame that touch ends over
    /// something UICamera's raycast hits.
    /// </summary>
    public bool isReleaseUI()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Ended && UICamera.Raycast(Input.touches[0].position))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same test as isReleaseUI, but for the frame the first touch begins. updateTouchDown uses it
    /// to decide whether to lock camera gestures.
    /// </summary>
    public bool isTouchUI()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began)
            {
                if (UICamera.Raycast(Input.touches[0].position))
                {
                    return true;

                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the position cached by the last isTouchDown or isTouchUp call, not the live touch.
    /// The Vector2 touch position is stored with z = 0.
    /// </summary>
    public Vector3 GetMainTouchPosition()
    {
        return lastTouchPosition;
    }
    
    /// <summary>
    /// Caches the first touch's position as a side effect, and the raycasts through
    /// GetMainTouchPosition depend on this.
    /// </summary>
    public bool isTouchDown()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began)
            {
                lastTouchPosition = touch.position;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Caches the release position for the raycast in updateTouchUP_ModelControl.
    /// </summary>
    public bool isTouchUp()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Ended)
            {
                lastTouchPosition = touch.position;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True whenever two or more fingers are down, regardless of their phases.
    /// </summary>
    public bool isMultiTouchMode()
    {
        if (Input.touchCount > 1)
        {
            return true;
        }
        return false;

    }



    /// <summary>
    /// Unity calls this with true when the app is sent to the background, which makes it the
    /// auto-save point.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {

        if (pause)
        { 
            if (startMenu.gameObject.activeSelf == false)//선시작화면이면 저장하지 않는다.
            {
                SaveFile_AutoWorks();
            }
        }
    }

    /// <summary>
    /// Running in LateUpdate means the touch lock is released only after every Update of the frame
    /// that reserved it has run. The two-touch lock is cleared along with the general lock.
    /// </summary>
    void LateUpdate()
    {
        if (reserveReleaseTouchLock)
        {
            gestureCameraConroller.SetAllGestureLock(false);
            isTouchLock = false;
            reserveReleaseTouchLock = false;

            gestureCameraConroller.SetGetureLockTwoTouch(false);

        }
    }

    /// <summary>
    /// A cursor of -1 means no history entry is current.
    /// </summary>
    void ClearHistoryBuffer()
    {
        this.myWorkHitoryList.Clear();
        curHistoryCursor = -1;
    }




    /// <summary>
    /// Detaches both axis guides from whatever joint they were parented to before hiding them, so
    /// they are not destroyed along with a model that gets destroyed later.
    /// </summary>
    public void ResetAxisGuide()
    {
        


        mainJointController.AxisGuide.transform.parent = null;
        mainJointController.SubAxisGuide.transform.parent = null;

        mainJointController.AxisGuide.SetActive(false);
        mainJointController.SubAxisGuide.SetActive(false);




    }





    /// <summary>
    /// Tears down the whole scene. Each model and prop gets RemoveMe before its GameObject is
    /// destroyed, and the lists are cleared only after their loops so the indices stay valid. Undo
    /// history, the selected model, the camera, the cursor and both unique-id counters are reset.
    /// </summary>
    void onProcessNewProject()
    {

        if (curSelectedHandProp != null)
        {
            curSelectedHandProp.SetSelect(false);
        }

        onClickCloseMainPopup();
        mainJointController.SetHideAll();
        myModels_UISelector.removeAll();
        for (int i = 0; i < myLoadedModelList.Count; i++)
        {
            myLoadedModelList[i].RemoveMe();
            // Unity destroys the object only at the end of the frame, so the list entry is still
            // usable within this loop.
            DestroyObject(myLoadedModelList[i].gameObject);
        }
        myLoadedModelList.Clear();

        for (int i = 0; i < myLoadedPropList.Count; i++)
        {
            myLoadedPropList[i].RemoveMe();
            DestroyObject(myLoadedPropList[i].gameObject);
        }
        myLoadedPropList.Clear();

        ClearHistoryBuffer();
        curSelectedModel = null;
        gestureCameraConroller.ResetCameraFirst();
        cursorController.SetCursor(null);
        // Setting both counters to 0 makes ids for models and props start over in the new project.
        UniqueSeed = 0;
        this.curUniqueSeed_Prop = 0;
        this.ShowUnderMainMenu(true);
        
    }
    /// <summary>
    /// _index tells which confirmation popup was accepted: 2 deletes the selected model, 9 deletes
    /// the selected global prop, 1 resets its pose, 5 starts a new project, 6 returns to the start
    /// menu, 7 saves the current slot, 8 deletes it and 4 loads it. The model sub menu is closed
    /// first in every case.
    /// </summary>
    public void OnPopupMessageYes(int _index)
    {
        modelSubMenuManager.onClickCloseSubMenu();


        if (_index == 2)
        {

            if (curSelectedHandProp != null)
            {
                curSelectedHandProp.SetSelect(false);
            }
			curSelectedHandProp = null;
            // The undo entry is recorded while the model is still intact, before RemoveMe and
            // destruction.
            AddWork_DeleteModel(curSelectedModel.uniqueID, curSelectedModel);

            mainJointController.SetHideAll();
            curSelectedModel.RemoveMe();

            // The icon is removed by uniqueID while curSelectedModel still holds a reference; it
            // is nulled a few lines later.
            myModels_UISelector.DeleteIcon(0, curSelectedModel.uniqueID);

            myLoadedModelList.Remove(curSelectedModel);

            DestroyObject(curSelectedModel.gameObject);
            curSelectedModel = null;

            cursorController.SetCursor(null);


        }
        else if (_index == 9)//글로벌 prop 삭제
        {

            // Same order as the model deletion: history first, then RemoveMe, icon, list removal,
            // destroy and clearing the reference.
            AddWork_DeleteGlobalProp(curSelectedProp.uniqueID, curSelectedProp);


            mainJointController.SetHideAll();
            curSelectedProp.RemoveMe();

            myModels_UISelector.DeleteIcon(1, curSelectedProp.uniqueID);



            myLoadedPropList.Remove(curSelectedProp);

            DestroyObject(curSelectedProp.gameObject);
            curSelectedProp = null;

            cursorController.SetCursor(null);

        }
        else if (_index == 1)
        {
            // Recording the work before SetDefaultPose keeps the current pose for undo.
            // RefreshPrevPose then updates the joint controller's stored pose for this model.
            AddWork_ResetDefaultPose(curSelectedModel.uniqueID, curSelectedModel);
            curSelectedModel.SetDefaultPose();
            mainJointController.RefreshPrevPose(curSelectedModel.uniqueID);
            curSelectedModel.SelectAll(false);
            curSelectedModel.ShowJointHighlight();


        }
        else if (_index == 5)
        {
            this.onProcessNewProject();
            this.onClickCloseMainPopup();
            // The interstitial ad is shown only to users who have not purchased.
            if (IsPurchaseUser() == false)
            {
                myAdManager.ShowInterstitial();
            }

        }
        else if (_index == 6)//타이틀 씬으로 나가기.
        {
            Debug.Log("Open StartMenu - ExitApplication");


            // Both auto-saved work and settings are written before the popups close and the start
            // menu opens.
            this.SaveFile_AutoWorks();
            this.SaveFile_Setup();
            this.ClosePopups();

            this.OpenStartMenu();




        }
        else if (_index == 7)
        {

            // curSelectedSaveSlot is the slot chosen in the save/load popup that raised this
            // confirmation.
            this.SaveFile_ProjectData(curSelectedSaveSlot);


        }
        else if (_index == 8)//슬롯 파일 삭제 
        {
            this.DeleteProjectData(curSelectedSaveSlot);
            // The slot list is refreshed so the deleted slot shows as empty.
            mySaveLoadPopup.RefreshAll();

        }
        else if (_index == 4)//슬롯의 프로젝트 불러오기
        {
            // The save/load popup is hidden before loading, and a toast with GetXmlString(15) is
            // shown after the load call returns.
            mySaveLoadPopup.gameObject.SetActive(false); 
            this.LoadFile_ProjectData(curSelectedSaveSlot);

            toastMessageController.SetText(string.Empty, GetXmlString(15), 2);
        }
    }


    /// <summary>
    /// 0 turns reverse drag off, and any other value turns it on.
    /// </summary>
    public void ToggleReverseDrag(int _value)
    {

        if (_value == 0)
        {
            myOptionData.bReverseDragMode = false;
        }
        else
        {
            myOptionData.bReverseDragMode = true;
        }
    }




    public void SetAA()
    {
        QualitySettings.antiAliasing = 2;
    }

    /// <summary>
    /// Maps 1 to an AA step of 2, 2 to a step of 4, and any other value to 0, and stores it in
    /// AAStep. OnClickCameraMode treats AAStep above 0 as anti-aliasing on.
    /// </summary>
    public void ToggleAntiAlias(int _value)
    {
        int aaStep = 0;
        if (_value == 1)
        {
            aaStep = 2;
        }
        else if (_value == 2)
        {
            aaStep = 4;
        }

        myOptionData.AAStep = aaStep;
        QualitySettings.antiAliasing = 2;
    }

    public void ToggleUIMode(int _value)
    {

        // Stores the mode first, because RefreshDPI reads it back from myOptionData.
        myOptionData.DPI_Mode = _value;
        this.RefreshDPI();


    }

    /// <summary>
    /// Mode 0 selects 720 and any other mode selects 960. SetUIRoot is called after DPICurrent is
    /// set in both branches.
    /// </summary>
    public void RefreshDPI()
    {

        if (myOptionData.DPI_Mode == 0)
        {
            rotaionChecker.DPICurrent = 720;
            rotaionChecker.SetUIRoot();
        }
        else
        {
            rotaionChecker.DPICurrent = 960;
            rotaionChecker.SetUIRoot();
        }


    }

    public bool isIpadUser()
    {
        return true;

    }


    /// <summary>
    /// 0 disables shadows and any other value enables all shadow types. The saved option is kept in
    /// step with the quality setting.
    /// </summary>
    public void ToggleShadow(int _value)
    {
       if (_value == 0)
        {
            QualitySettings.shadows = ShadowQuality.Disable;

			myOptionData.bHasShadow = false;

        }
		else
		{
		    myOptionData.bHasShadow = true;
			QualitySettings.shadows = ShadowQuality.All;

		}

    }



    /// <summary>
    /// When the delete-model (2) or reset-pose (1) confirmation is declined, the model's joint
    /// highlight comes back. Other popup indices do nothing here.
    /// </summary>
    public void OnPopupMessageNo(int _index)
    {

        if (_index == 2 || _index == 1)
        {
            curSelectedModel.SelectAll(false);
            curSelectedModel.ShowJointHighlight();
        }
    }



//라이트 옵션 제어
    public void OnClickControlLight()//왼쪽 카메라 UIscheller에서
    {
        // Deselects the model's joints and points the joint controller at the light objects, using
        // the two fixed vectors passed here.
        if (curSelectedModel != null)
        {
            curSelectedModel.SelectAll(false);
        }

        mainJointController.SetDataForLight(lightDirection, lightBack, new Vector3(45f, 177f, 0f), new Vector3(30f, 1f, 1f));

    }

    public void OnClickControlBackLight()
    {
    }





    //카메라 옵션 제어
    public void OnClickControlCamera()//왼쪽 카메라 UIscheller에서
    {
        if (curSelectedModel != null)
        {
            curSelectedModel.SelectAll(false);
        }
        // Points the joint controller at the gesture camera's GameObject, labelled with
        // GetXmlString(123) and using a fixed (0, 180, 0) vector.
        mainJointController.SetDataForCamera(GetXmlString(123), gestureCameraConroller.gameObject, new Vector3(0, 180, 0));




    }

    /// <summary>
    /// Cycles screen_rot through 1 (portrait), 2 (landscape left) and 3 (landscape right). For
    /// example, 3 becomes 4, wraps to 1, and locks portrait. A stored 0 steps to 1.
    /// </summary>
    public void OnClickScreenRotate()//스크린 회전 버튼
    {


        myOptionData.screen_rot += 1;
        if (myOptionData.screen_rot > 3)
        {
            myOptionData.screen_rot = 1;
        }

        if (myOptionData.screen_rot == 1)
        {
            rotaionChecker.LockPortrait();



        }
        else if (myOptionData.screen_rot == 2)
        { 
            rotaionChecker.LockLandscapeLeft();

        }
        else if (myOptionData.screen_rot == 3)
        {
            rotaionChecker.LockLandscapeRight();
        }
        
       
        

    }



    public bool isModelMoveMode()
    {
        if (curControlMode == ControlModeType.ModelMove)
        {
            return true;

        }
        return false;

    }


    /// <summary>
    /// Clears the highlights of all three kinds of selection and hides the gizmos. The selection
    /// references and the cursor are left as they are.
    /// </summary>
    public void DeselectJoint()//관절 선택해제
    {
        if (curSelectedHandProp != null)
        {
            curSelectedHandProp.SetSelect(false);
        }
        if (curSelectedModel != null)
        {
            curSelectedModel.SelectAll(false);
        }
        if (curSelectedProp != null)
        {
            curSelectedProp.SetSelect(false);
        }

        mainJointController.SetHideAll();
        
    }

    public void OpenStartMenu()
    {
        // The login sprite reflects whether offline certification succeeded before the menu opens.
        startMenu.UpdateLoginSprite(myOfflineCertification.isSuccessCertification);
        startMenu.Open();
    }

    public void OnClickOpenMenu()
    {
       
        mainPopupManager.OpenPopup(0);


    }

    public void onClickOpenOption()
    {

    }
    public void onClickExitApplication()
    {
        // Popup id 6 is the one OnPopupMessageYes handles as returning to the start menu.
        popupManager.InitPopup(6, GetXmlString(4), GetXmlString(18), 0);

    }

    public void onClickContact()
    {

    }

    public void onClickPurchasePro()
    {
        PoserBillingManager.instance.PurchasePro();
    }
    public void onClickRestore()
    {
        PoserBillingManager.instance.Restore();
    }
    public void onClickNewProject()
    {
        // Popup id 5 leads to onProcessNewProject in OnPopupMessageYes once confirmed.
        popupManager.InitPopup(5, GetXmlString(4), GetXmlString(19), 0);

    }



    public void onClickCloseMainPopup()
    {
        mainPopupManager.gameObject.SetActive(false);
    }

    /// <summary>
    /// A global prop is selected with full highlight and no camera focus. A hand prop instead
    /// becomes curSelectedHandProp, and its owner model becomes current without a full-body
    /// highlight. SetDataForHandProps runs last, so the gizmo targets the prop rather than the
    /// model.
    /// </summary>
    public void setTouchUP_SelectProp(poserPropController _prop)
    {
        DeselectJoint();

        if (_prop.propType == PoserPropsType.global)
        {
            SetSelectProp(_prop.uniqueID,false, true);
        }
        else
        {
            curSelectedHandProp = _prop;
            _prop.SetSelect(true);
            SetSelectModel(_prop.parentModelUniqueID, false , false);
            
         
            mainJointController.SetDataForHandProps(_prop);






        }




    }

    /// <summary>
    /// Clears the highlight on the selected global prop, the selected hand prop and every prop in
    /// myLoadedPropList. No references are cleared.
    /// </summary>
    public void DeselectAllProp()
    {
        if (curSelectedProp != null)
            curSelectedProp.SetSelect(false);


			if (curSelectedHandProp != null)
				curSelectedHandProp.SetSelect (false);

        for (int i = 0; i < myLoadedPropList.Count; i++)
        {
            myLoadedPropList[i].SetSelect(false);
        }

    }
    /// <summary>
    /// Acts only when the release hit the same model and joint that updateTouchDown recorded on
    /// press, so a drag that ends on another part selects nothing.
    /// </summary>
    public void setTouchUP_SelectModel(PoserHighlightController _joint)
    {
        DeselectAllProp();



        GameObject tempParent = _joint.myParent;

        int tempUniqueID = tempParent.GetComponent<poserModelController>().uniqueID;
        int tempJointID = _joint.myPartsIndex;

        //터치할때와 손을 떼는 위치가 다르면 무시
        if (curTouchModelUniqID == tempUniqueID && curTouchJointID == tempJointID)
        {


            // In finger edit mode a touch counts only on the already selected model. The joint
            // name must contain LeftHand or RightHand, and its side (0 left, 1 right) must match
            // curSelectedHandSide; otherwise the touch is ignored.
            if (isFingerEditMode)//손가락 에딧모드 이면 다른 행동을 취한다. 
            {
                if (curSelectedModel.uniqueID != tempUniqueID)//이미 선택된 모델이 아니면 무시 
                {
                    
                    return;
                }

                string jointName = curSelectedModel.GetJointName(tempJointID);

                int jointSide = -1;
                if (jointName.Contains("LeftHand"))
                {
                    jointSide = 0;
                    if (curSelectedHandSide != 0)
                    {
                        return;

                    }
                }
                if (jointName.Contains("RightHand"))
                {
                    jointSide = 1;
                    if (curSelectedHandSide != 1)
                    {
                        return;

                    }
                }

                if (jointSide == -1)//손가락의 일환이 아니면 무시
                {

                    return;
                }


            }



            // Selecting with _isSelectFullBody false leaves only the touched joint, set next,
            // highlighted.
            SetSelectModel(tempUniqueID, false , false );

            curSelectedModel.SetSelectJoint(tempJointID);



            string tempName = curSelectedModel.GetSelectedJointName();
            GameObject tempBaseJoint = curSelectedModel.GetSelectedJoint();
            GameObject tempSubJoint = curSelectedModel.GetSelectedSubJoint();
            GameObject tempMirrorJoint = curSelectedModel.GetSelectedMirrorJoint();
            GameObject tempMirrorSubJoint = curSelectedModel.GetSelectedMirrorSubJoint();

            // By default the axis is up and the mirror force comes from the model. For a foot, the
            // sub joint becomes that foot's toe and the mirror sub joint the other foot's toe (0
            // left, 1 right). The axis becomes right, the force 0, and only the touched side's
            // shoe is highlighted.
            Vector3 tempAxis = Vector3.up;
            float tempMerror = curSelectedModel.GetSubJointForceValue();
            if (tempBaseJoint.name.Contains("RightFoot"))
            {
                tempSubJoint = curSelectedModel.GetToeJoint(1);
                tempMirrorSubJoint = curSelectedModel.GetToeJoint(0);
                tempAxis = Vector3.right;
                tempMerror = 0;

                curSelectedModel.SetSelectShoe(false, 0);
                curSelectedModel.SetSelectShoe(true, 1);

            }
            else if (tempBaseJoint.name.Contains("LeftFoot"))
            {
                tempSubJoint = curSelectedModel.GetToeJoint(0);
                tempMirrorSubJoint = curSelectedModel.GetToeJoint(1);
                tempAxis = Vector3.right;
                tempMerror = 0;

                curSelectedModel.SetSelectShoe(false, 1);
                curSelectedModel.SetSelectShoe(true, 0);
            }
            mainJointController.SetData(curSelectedModel.uniqueID, tempName, tempBaseJoint, tempSubJoint, tempMirrorJoint, tempMerror, tempMirrorSubJoint, tempAxis);
        }
    }

    /// <summary>
    /// When the press hit nothing (both ids -1), a release within 0.2 of dtSelectJoint counts as a
    /// tap. It brings hidden UI back if the UI is hidden, and otherwise deselects if the finger
    /// moved less than 10 pixels. A press on UI also leaves both ids at -1, but
    /// bCheckModeUnselectJoint stays false, so nothing happens then.
    /// </summary>
    public void updateTouchUP_ModelControl()
    {




        if (curTouchModelUniqID == -1 && curTouchJointID == -1)
        {

            if (dtSelectJoint <= 0.2f)
            {
                if(bCheckModeUnselectJoint == true)
                {

					if (isHideAllUI == true)
					{
						UICamera.mainCamera.enabled = true;
						this.isHideAllUI = false;
						return;
					}

					Vector3 curPos = GetMainTouchPosition();
					if (Vector3.Distance(ptUnselectStartPos, curPos) < 10)
					{
						this.DeselectJoint();
					}
                }

            }

            return;
        }



        // 1 << 30 sets only the bit for layer 30, so the raycast hits only colliders on that
        // layer.
        LayerMask layerMask = 1 << 30;
        Ray ray = Camera.main.ScreenPointToRay(GetMainTouchPosition());
        RaycastHit hit;

        GameObject tempHitObject = null;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {
            tempHitObject = hit.collider.gameObject;
        }

        if (tempHitObject != null)
        {
            if (this.isHideAllUI == false)
            {


                if (tempHitObject.GetComponent<PoserHighlightController>() != null)//모델 조각
                {
                    setTouchUP_SelectModel(tempHitObject.GetComponent<PoserHighlightController>());
                }
                else if (tempHitObject.GetComponent<poserPropController>() != null)
                {
                    if (isFingerEditMode == false)
                    {
                        setTouchUP_SelectProp(tempHitObject.GetComponent<poserPropController>());

                    }
                }
                else if (tempHitObject.transform.parent.gameObject.GetComponent<poserPropController>() != null) // - 손에 붙은 놈
                {
                    // This case covers a collider on a child of a prop object. As in the branch
                    // above, props cannot be selected in finger edit mode.
                    if (isFingerEditMode == false)
                    {
                        setTouchUP_SelectProp(tempHitObject.transform.parent.gameObject.GetComponent<poserPropController>());


                    }


                }
            }
            else
            {
                // While the UI is hidden, a short tap on an object restores the UI instead of
                // selecting anything.
                if (dtSelectJoint <= 0.1f)
                {

                    UICamera.mainCamera.enabled = true;
                    this.isHideAllUI = false;
                    return;
                }

            }



        }
        else //도화지!
        {
            // Reached when the press hit an object but the release hit nothing. It uses the
            // tighter 0.1 threshold, and unlike the branch at the top it does no distance check.
            if (dtSelectJoint <= 0.1f)
            {
                if (bCheckModeUnselectJoint == true)
                {
                    if (this.isHideAllUI == true)
                    {
                        UICamera.mainCamera.enabled = true;
                        this.isHideAllUI = false;
                        return;

                    }
                    this.DeselectJoint();
                }
            }



        }


    }

    public void updateTouchUP_TwoTouch()
    {


    }

    /// <summary>
    /// Resets the per-gesture state, then classifies the press as UI, a model joint, a prop, or
    /// empty space.
    /// </summary>
    public void updateTouchDown()
    {
        bCheckModeUnselectJoint = false;
        this.curTouchModelUniqID = -1;
        this.curTouchJointID = -1;
        ptUnselectStartPos = Vector3.zero;
		this.isTwoTouchGesture = false;


        //유아이 터치냐?
        if (isTouchUI())
        {
            // A press on UI locks every camera gesture. LateUpdate releases the lock once
            // reserveReleaseTouchLock is set.
            gestureCameraConroller.SetAllGestureLock(true);
            this.isTouchLock = true;

        }
        else
        {
            // In ModelMove mode two-touch camera gestures are locked; in any other mode they are
            // unlocked.
            if (this.curControlMode == ControlModeType.ModelMove)
            {
                gestureCameraConroller.SetGetureLockTwoTouch(true);
            }
            else
            {
                gestureCameraConroller.SetGetureLockTwoTouch(false);
            }



            LayerMask layerMask = 1 << 30;
             Ray ray = Camera.main.ScreenPointToRay(GetMainTouchPosition());
            RaycastHit hit;

            GameObject tempHitObject = null;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
            {
                tempHitObject = hit.collider.gameObject;
            }

            if (tempHitObject != null)
            {
                if (tempHitObject.GetComponent<PoserHighlightController>() != null)//부위별 HighLight 컴포넌트
                {
                    GameObject tempParent = tempHitObject.GetComponent<PoserHighlightController>().myParent;//모델의 최상위 컴포넌트(파일에서 로드한 모델의 최상위 게임오브젝트)

                    
                    this.curTouchModelUniqID = tempParent.GetComponent<poserModelController>().uniqueID;
                    this.curTouchJointID = tempHitObject.GetComponent<PoserHighlightController>().myPartsIndex;
                    // curTouchType is 0 for a model joint, 1 for a global prop (the id is the
                    // prop's own), and 2 for a hand prop (the id is the owner model, and the joint
                    // id is 0 for the left hand and 1 for the right).
                    this.curTouchType = 0;
                }
                else if (tempHitObject.GetComponent<poserPropController>() != null)
                {
                    if (tempHitObject.GetComponent<poserPropController>().propType == PoserPropsType.global)//글로벌 
                    {
                        this.curTouchType = 1;
                        this.curTouchModelUniqID = tempHitObject.GetComponent<poserPropController>().uniqueID;
                    }
                    else
                    {
                        this.curTouchType = 2;
                        this.curTouchModelUniqID = tempHitObject.GetComponent<poserPropController>().parentModelUniqueID;
                        if (tempHitObject.GetComponent<poserPropController>().propType == PoserPropsType.leftHand)
                        {

                            this.curTouchJointID = 0;

                        }
                        else
                        {
                            this.curTouchJointID = 1;
                        }
                    }

                }
                else if (tempHitObject.transform.parent.gameObject.GetComponent<poserPropController>() != null)
                {

                    if (tempHitObject.transform.parent.gameObject.GetComponent<poserPropController>().propType == PoserPropsType.global)//글로벌 
                    {
                        this.curTouchType = 1;
                        this.curTouchModelUniqID = tempHitObject.transform.parent.gameObject.GetComponent<poserPropController>().uniqueID;
                    }
                    else
                    {
                        this.curTouchType = 2;
                        this.curTouchModelUniqID = tempHitObject.transform.parent.gameObject.GetComponent<poserPropController>().parentModelUniqueID;
                        if (tempHitObject.transform.parent.gameObject.GetComponent<poserPropController>().propType == PoserPropsType.leftHand)
                        {

                            this.curTouchJointID = 0;

                        }
                        else
                        {
                            this.curTouchJointID = 1;
                        }
                    }

                } //휴먼 모델 소품 이면

            }
            else//부위가 아니면,
            {

                // Starts tracking a possible deselect tap: the timer restarts and the start
                // position is kept for the 10-pixel check on release.
                bCheckModeUnselectJoint = true;
                dtSelectJoint = 0;
                ptUnselectStartPos = GetMainTouchPosition();

            }

        }



    }

    /// <summary>
    /// Snapshots the position of the model or the global prop, depending on the active tab, before
    /// a gizmo drag. The endMoveModel overload without parameters records the move against this
    /// snapshot.
    /// </summary>
    public void startMoveModel()
    {
        if (myModels_UISelector.GetSelectedCategory() == (int)TabEnum.ModelTab)
        {
            if (curSelectedModel != null)
            {

                prevMoveModelPos = curSelectedModel.transform.position;

            }
        }
        else
        {
            if (curSelectedProp != null)
            {

                prevMoveModelPos = curSelectedProp.transform.position;

            }
        }
    }

    /// <summary>
    /// The end methods for hand props and global props forward the before and after values straight
    /// into undo history.
    /// </summary>
    public void endMoveHandProp(int _uniqueID,  int _handSide, Vector3 _PrevValue, Vector3 _ChangedValue)
    {
        AddWork_MoveHandProp(_uniqueID, _handSide, _PrevValue, _ChangedValue);

    }
    public void endRotHandProp(int _uniqueID, int _handSide, Vector3 _PrevValue, Vector3 _ChangedValue)
    {
        AddWork_RotHandProp(_uniqueID, _handSide, _PrevValue, _ChangedValue);

    }

    public void endScaleHandProp(int _uniqueID, int _handSide, Vector3 _PrevValue, Vector3 _ChangedValue)
    {
        AddWork_ScaleHandProp(_uniqueID, _handSide, _PrevValue, _ChangedValue);

    }








    public void endMoveProp(int _uniqueID, Vector3 _PrevValue, Vector3 _ChangedValue)
    {
        AddWork_MoveGlobalProp(_uniqueID, _PrevValue, _ChangedValue);

    }

    public void endScaleProp(int _uniqueID, Vector3 _PrevValue, Vector3 _ChangedValue)
    {
        AddWork_ScaleGlobalProp(_uniqueID, _PrevValue, _ChangedValue);

    }

    public void endRotProp(int _uniqueID,  Vector3 _PrevValue, Vector3 _ChangedValue)
    {
        AddWork_RotGlobalProp(_uniqueID, _PrevValue, _ChangedValue);

    }






    /// <summary>
    /// Only the previous scale is passed in; the new scale is read from the selected model's
    /// current localScale.
    /// </summary>
    public void endScaleModel(Vector3 _prevValue)
    {


        if (curSelectedModel != null)
        {
            AddWork_ScaleModel(curSelectedModel.uniqueID, _prevValue, curSelectedModel.transform.localScale);

        }




    }
    /// <summary>
    /// Called with the previous position and rotation. It records them against the model's current
    /// transform.
    /// </summary>
    public void endMoveModel(Vector3 _PrevValue, Vector3 _PrevRotation)//로컬 모델에서 호출한다.
    {
        if (curSelectedModel != null)
        {
            AddWork_MoveModel(curSelectedModel.uniqueID, _PrevValue, curSelectedModel.transform.position, _PrevRotation, curSelectedModel.transform.eulerAngles);

        }


    }

    /// <summary>
    /// Uses prevMoveModelPos from startMoveModel and passes the current rotation as both before and
    /// after, so the entry records no rotation change. The tab test matches startMoveModel's, so
    /// the snapshot and the recorded object are the same kind.
    /// </summary>
    public void endMoveModel()//기즈모에서 excute Gizmo 에서 동작한다.
    {
        if (myModels_UISelector.GetSelectedCategory() == (int)TabEnum.ModelTab)
        {
            if (curSelectedModel != null)
            {


                AddWork_MoveModel(curSelectedModel.uniqueID, prevMoveModelPos, curSelectedModel.transform.position, curSelectedModel.transform.eulerAngles, curSelectedModel.transform.eulerAngles);

            }
        }
        else
        {
            if (curSelectedProp != null)
            {


                AddWork_MoveGlobalProp(curSelectedProp.uniqueID, prevMoveModelPos, curSelectedProp.transform.position);

            }
        }

    }



}
