/*
 * Runs the posing scene as one shared instance. It holds the scene's UI and light references, the
 * lists of loaded figures and props, the current selection and an undo/redo history. Awake builds
 * the option, certification and string data, and Start then opens either the privacy popup or the
 * account check. Edits are recorded through AddWork; OnClickUndo and OnClickRedo move a cursor
 * over that list and hand the entry to SetWorkBuffer, which branches on its workType and either
 * sets transforms directly or rebuilds and destroys objects under their recorded uniqueID. Figures
 * and props are instantiated from Resources by folder plus name, added to the loaded lists and
 * shown in the object list as icon category 0 or 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityStandardAssets.ImageEffects;

public partial class poserMainManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so other components can reach the manager through it once Awake has run;
    /// a second manager in the scene would overwrite it.
    /// </summary>
    public static poserMainManager instance;

    /// <summary>
    /// Icon categories of the object list: figures are 0 and scene props 1.
    /// </summary>
    public enum TabEnum {
        ModelTab = 0,
        PropTab = 1
    }

    #region Scene References.
    public PoserJointSliderController mainJointController;
    public PoserUISelectorController myModels_UISelector;
    public PoserCursorController cursorController;
    public PoserGestureCameraController gestureCameraConroller;
    public poserToastMessageController toastMessageController;
    public poserPopupController popupManager;
    public poserMainPopupController mainPopupManager;
    public PoserObjectSelecterSubPopupManager modelSubMenuManager;
    public poserLoadModelPopupController myPopupUI_ModelSelector;
    public poserModelPresetLoadPopupManager modelPosePopupManager;
    public PoserMainPropPopupManager myMainPropPopup;
    public PoserHandPoseAndPropPopupManager handPoseAndPropPopupManager;
    public poserHeadPropPopupManager headPropPopupManager;
    public poserShoePropPopupManager shoePropPopupManager;
    public PoserSaveLoadPopupManager mySaveLoadPopup;
    public poserPopupStartPoseManager StartPoseManager;
    public PoserColorPickPopup myColorPopup_skin;
    public PoserColorPickPopup myColorPopup_prop;
    public PoserShop myShop;
    public PoserButtonController shopButton;
    public PoserAnimationPresetPopup myAnimPopup;
    public PoserFingerEditManager FingerEditManager;
    public PoserPrivacyPolicyPopup privacyPolicyPopup;
    public PoserStartMenu startMenu;
    public PoserSelectAccount selectAccountPopup;
    public PoserUserAccountManager userAccountManager;
    public PoserRotationChecker rotaionChecker;
    public PoserAdManager myAdManager;
    public PoserUILabels myLabelsManager;
    public poserModelEyeManager modelEyeManager;
    public PoserPermissionsAPI permissionAPI;
    public AlmostEngine.Screenshot.ScreenshotManager screenshotManager;
    public PoserOptionSliderController sliderLayer2_FOV;
    public PoserOptionSliderController sliderLayer2_FishEYE;
    public UISprite materialIcon;

    public GameObject groupLayer1;
    public GameObject groupLayer2;
    public GameObject groupLayer3;
    public GameObject popupsBG;
    public GameObject popupsBG2;
    public GameObject floorObject;
    public GameObject GroupLogo;
    public GameObject UIlayer2Group;
    public GameObject UILayer2Group_Under;
    public GameObject underMainMenu;
    public GameObject uiGroupWorkHistory;
    public GameObject[] GroupTopButtons;
    public GameObject lightDirection;
    public GameObject lightBack;
    #endregion

    #region Data.
    // Prefab names under "RashGaurdModelEye/" and "NudeModelEye/", indexed by model type.
    public string[] prefabModelsName;
    /// <summary>
    /// Read through GetModelMaterial, which clamps any index into this array's range.
    /// </summary>
    public Material[] bodyMaterials;
    /// <summary>
    /// Read through GetEyeMaterial, with the same clamping.
    /// </summary>
    public Material[] eyeMaterials;
    /// <summary>
    /// Read through GetPropMaterial, with the same clamping.
    /// </summary>
    public Material[] propMaterials;
    /// <summary>
    /// Returned as is by GetPropMaterial_Selected.
    /// </summary>
    public Material material_Selected;
    public GameObject[] DB_hairAcceTransform;
    public GameObject[] StartPoseCategory;
    public GameObject[] BodyPresetCategory;
    public GameObject[] animPresetCategory;
    public poserHandPresetGroupController[] ModelHandsPosePreset;
    // One font per poserLanguage value.
    public Font[] languageFonts;

    /// <summary>
    /// Created in Awake. IsPurchaseUser reads bPurchased from it, _SetLayer2AA reads its AAStep,
    /// and IsPurchaseDLC reads its pack flags when certification has not succeeded.
    /// </summary>
    public poserOptionData myOptionData;
    public poserCertificationInfo myOfflineCertification;
    /// <summary>
    /// Filled in Awake from the xmlData/SystemStrings resource, before Start refreshes the labels.
    /// </summary>
    public List<xmlSystemStrings> dbStringAll;
    /// <summary>
    /// Mirrors the stored PrivacyPolicy pref; SavePrivacyPolicy writes this field back, so it must
    /// hold the user's choice before that call.
    /// </summary>
    public bool privacyPolicy;
    public bool isPromotionDebug;
    #endregion

    #region Work State.
    /// <summary>
    /// Every live figure. Lookups by uniqueID scan it in order and return the first match, and the
    /// code that rebuilds or deletes figures adds and removes entries together with their
    /// object-list icons.
    /// </summary>
    public List<poserModelController> myLoadedModelList;
    /// <summary>
    /// Every live prop, kept in step with the object-list icons of category 1 in the same way as
    /// the figure list.
    /// </summary>
    public List<poserPropController> myLoadedPropList;
    // The cursor is the index of the last applied entry; -1 means there is nothing to undo.
    public List<poserWorkHistoryData> myWorkHitoryList;
    public int curHistoryCursor = -1;

    /// <summary>
    /// Used by the popup openers and ResetAllWork, which show a toast instead when it is null.
    /// DeleteModel_Undo and LoadModel_Undo set it when the rebuilt figure is the only one loaded.
    /// </summary>
    public poserModelController curSelectedModel;
    public poserPropController curSelectedProp;
    public poserPropController curSelectedHandProp;
    // 0 left hand, 1 right hand, -1 no hand selected.
    public int curSelectedHandSide = -1;
    /// <summary>
    /// Passed to ChangeVisibleMode on every figure created or rebuilt here, so new figures match
    /// the current display mode.
    /// </summary>
    public int curModelVisibleMode;
    /// <summary>
    /// Figure ID seed. CopyPasteModel increments it first and uses the new value, so with
    /// UniqueSeed at 4 the copy gets ID 5.
    /// </summary>
    public int UniqueSeed;
    /// <summary>
    /// Prop ID seed. The current value is handed out and then incremented, so with 7 the new prop
    /// gets ID 7 and the seed becomes 8; a forced ID leaves it untouched.
    /// </summary>
    public int curUniqueSeed_Prop;
    public int curSelectedSaveSlot;

    ControlModeType curControlMode = ControlModeType.CameraMove;
    int curTouchModelUniqID = -1;
    int curTouchJointID = -1;
    // 0 a joint, 1 a global prop, 2 a hand prop.
    int curTouchType;
    bool isTouchLock;
    bool reserveReleaseTouchLock;
    bool isTwoTouchGesture;
    bool isTouchUpFlag;
    bool bCheckModeUnselectJoint;
    float dtSelectJoint;
    Vector3 ptUnselectStartPos;
    Vector3 lastTouchPosition;
    Vector3 prevMoveModelPos;

    bool isHideAllUI;
    bool isFingerEditMode;
    // Camera mode ("layer 2") keeps its own shadow, AA and fish-eye choices, apart from the saved options.
    bool isFirstViewModeIntro;
    bool isInstantOption_Shadow;
    bool isInstantOption_AA;
    /// <summary>
    /// Last fish-eye strength set by SetChangeSlider; it starts at 0.5.
    /// </summary>
    float curFishEyeValue = 0.5f;

    // Snapshots taken when a popup opens, compared when it closes.
    int prevHair;
    int prevGlasses;
    int prevHairAcce;
    int prevHandIndex;
    int oldShoeIndex;
    poserModelSaveData currentModelDataBuffer;
    poserModelSaveData _prevAnimData;
    bool bPrevBackupAnimation;

    int currentVideoAdsType;
    float remainFreeTime_PresetAndGlobalProps;
    float remainFreeTime_ShoeProp;

    /// <summary>
    /// Frame-rate bounds set in Awake: the current value starts at the maximum of 60, with 30 as
    /// the minimum.
    /// </summary>
    float m_curFPS;
    float m_oldFPS;
    float m_maxFPS;
    float m_minFPS;

    // Save-slot thumbnail size.
    int texW;
    int texH;
    int ScreenShotFlag;
    #endregion

    /// <summary>
    /// Other components read the options and the strings in their own Start, so both are ready
    /// when Awake ends. The labels may not be collected yet here, so Start refreshes them again.
    /// </summary>
    void Awake() {
        // Assigned first, so anything called later in Awake, LoadFile_Setup included, can already
        // reach the manager through instance.
        instance = this;

        myOptionData = new poserOptionData();
        // Not a field initialiser: its constructor reads the stored prefs.
        myOfflineCertification = new poserCertificationInfo();

        // The lists are rebuilt and the history cursor is set back to -1, so the scene starts with
        // no figures, no props and nothing to undo.
        myLoadedModelList = new List<poserModelController>();
        myLoadedPropList = new List<poserPropController>();
        myWorkHitoryList = new List<poserWorkHistoryData>();
        curHistoryCursor = -1;

        curSelectedHandSide = -1;
        isFirstViewModeIntro = true;
        m_maxFPS = 60f;
        m_minFPS = 30f;
        m_curFPS = m_maxFPS;
        texW = 170;
        texH = 170;

        // Strings are read here, before LoadFile_Setup and before Start's RefreshAllText.
        dbStringAll = MonoXmlParser.Read<xmlSystemStrings>("xmlData/SystemStrings");
        // Defaults to false when the pref has never been written, which sends a first run to the
        // privacy popup in Start.
        privacyPolicy = ObscuredPrefs.GetBool("PrivacyPolicy", false);

        // Runs last, after the options, the certification and the strings exist.
        LoadFile_Setup();
    }

    /// <summary>
    /// The sign-in popup or the start menu opens once the privacy policy is agreed to; on a first
    /// run SavePrivacyPolicy continues from there.
    /// </summary>
    void Start() {
        RefreshAllText();

        if (privacyPolicy) {
            userAccountManager.Init();
        }
        else {
            privacyPolicyPopup.OpenPopup();
        }
    }

    /// <summary>
    /// Stores whatever privacyPolicy holds and saves the prefs at once, so the choice survives even
    /// if the app ends right after. A false value only stores the refusal and goes no further.
    /// </summary>
    public void SavePrivacyPolicy() {
        ObscuredPrefs.SetBool("PrivacyPolicy", privacyPolicy);
        ObscuredPrefs.Save();

        // The popup opens only at start-up, before the account check, so agreeing continues it.
        if (privacyPolicy) {
            userAccountManager.Init();
        }
    }

    public string GetVersionString() {
        return Application.version;
    }

    public Font GetFont(poserLanguage _language) {
        // The enum's integer value indexes languageFonts directly, so the array must hold one font
        // per language in enum order; a value past its end throws.
        return languageFonts[(int)_language];
    }

    /// <summary>
    /// Returns null when no loaded figure has this uniqueID.
    /// </summary>
    public poserModelController GetModelController(int _uniqueID) {
        // Linear search over the loaded figures; with duplicate IDs the earlier entry wins.
        for (int i = 0; i < myLoadedModelList.Count; i++) {
            if (myLoadedModelList[i].uniqueID == _uniqueID) {
                return myLoadedModelList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when no loaded prop has this uniqueID.
    /// </summary>
    public poserPropController GetPropController(int _uniqueID) {
        // Same linear search over the loaded props; the earlier entry wins on duplicates.
        for (int i = 0; i < myLoadedPropList.Count; i++) {
            if (myLoadedPropList[i].uniqueID == _uniqueID) {
                return myLoadedPropList[i];
            }
        }
        return null;
    }

    #region Work History.
    /// <summary>
    /// A new entry drops the entries after the cursor (the redo branch), then becomes the last one.
    /// </summary>
    public void AddWork(poserWorkHistoryData _data) {
        // Example: five entries with the cursor at 2 after two undos gives firstDropped 3, so
        // entries 3 and 4 are removed, the new entry becomes index 3 and the cursor moves to it.
        // With an empty list the cursor is -1, firstDropped is 0 and nothing is removed.
        int firstDropped = curHistoryCursor + 1;
        if (firstDropped < myWorkHitoryList.Count) {
            myWorkHitoryList.RemoveRange(firstDropped, myWorkHitoryList.Count - firstDropped);
        }

        myWorkHitoryList.Add(_data);
        curHistoryCursor = myWorkHitoryList.Count - 1;
    }

    public void OnClickUndo() {
        // Undo replays the entry under the cursor in its "before" direction and then steps back.
        // From cursor 0 it applies entry 0 and leaves -1, after which further undos do nothing.
        if (curHistoryCursor < 0) return;

        SetWorkBuffer(myWorkHitoryList[curHistoryCursor], true);
        curHistoryCursor--;
    }

    public void OnClickRedo() {
        // Redo steps forward first and then replays that entry's "after" direction. With four
        // entries and the cursor at 3, the check 4 >= 4 stops it.
        if (curHistoryCursor + 1 >= myWorkHitoryList.Count) return;

        curHistoryCursor++;
        SetWorkBuffer(myWorkHitoryList[curHistoryCursor], false);
    }

    /// <summary>
    /// A figure's pose is reset after the confirmation (popup 1). A prop goes back to how it was
    /// first placed: at the origin on the ground, unrotated, unscaled.
    /// </summary>
    public void ResetAllWork() {
        // The branch follows the object list's open tab, not which kind of object is selected.
        // With the prop tab open and no prop selected, nothing happens.
        if (myModels_UISelector.GetSelectedCategory() == (int)TabEnum.ModelTab) {
            if (curSelectedModel != null) {
                // The whole figure is selected while popup 1 asks for confirmation; the reset
                // itself is not done here.
                curSelectedModel.SelectAll(true);
                popupManager.InitPopup(1, GetXmlString(4), GetXmlString(12), 0);
            }
            else {
                toastMessageController.SetText(string.Empty, GetXmlString(2), 2f);
            }
        }
        else if (curSelectedProp != null) {
            Transform propTransform = curSelectedProp.transform;
            // The old local transform is captured before anything changes, because the history
            // entry needs it as the undo state.
            Vector3 prevPos = propTransform.localPosition;
            Vector3 prevScale = propTransform.localScale;
            Quaternion prevRotate = propTransform.localRotation;

            propTransform.localRotation = Quaternion.identity;
            propTransform.localScale = Vector3.one;
            // The prop is placed at the origin before FindGround, so the ground offset is measured
            // from there; if FindGround returns 0.4, the prop ends at y = -0.4.
            propTransform.localPosition = Vector3.zero;
            propTransform.localPosition = new Vector3(0f, -curSelectedProp.FindGround(), 0f);

            // The grounded position goes in as the "after" value. The resetGlobalPropAll redo
            // branch restores that position along with an identity rotation and unit scale.
            AddWork_PropReset(curSelectedProp.uniqueID, curSelectedProp.propCategory, curSelectedProp.propID, prevPos, prevScale, prevRotate, propTransform.localPosition);
            // Brings the joint controller's stored baseline in line with the reset transform, as
            // SetWorkBuffer does after a replay.
            mainJointController.SetOldPosition();
        }
    }
    #endregion

    #region Popup Openers.
    /// <summary>
    /// The hand's current pose is kept so that closing the popup records one entry for the visit.
    /// </summary>
    public void OnClickOpenHandPosePopup() {
        if (curSelectedModel == null) {
            toastMessageController.SetText(string.Empty, GetXmlString(5), 2f);
            return;
        }
        if (curSelectedHandSide == -1) {
            toastMessageController.SetText(string.Empty, GetXmlString(6), 2f);
            return;
        }

        // Side 0 reads the left hand's pose index and side 1 reads the right hand's.
        prevHandIndex = (curSelectedHandSide == 0) ? curSelectedModel.curLeftHandPose : curSelectedModel.curRightHandPose;

        popupsBG.SetActive(true);
        handPoseAndPropPopupManager.OpenPopup(curSelectedModel, curSelectedHandSide);
    }

    /// <summary>
    /// The figure's data before any preset is the "before" state that AcceptModelPreset records.
    /// </summary>
    public void OnClickOpenBodyPresetPopup() {
        if (curSelectedModel == null) {
            toastMessageController.SetText(string.Empty, GetXmlString(2), 2f);
            return;
        }

        // Captures the figure's present state into currentModelDataBuffer before the popup can
        // apply any preset.
        curSelectedModel.FillModelData(out currentModelDataBuffer);

        popupsBG.SetActive(true);
        modelPosePopupManager.OpenPopup();
    }

    /// <summary>
    /// The mirror of CloseAnimationLayer: only the selected figure stays in view while the clip
    /// list is shown.
    /// </summary>
    public void OnClickOpenAnimationLayer() {
        if (curSelectedModel == null) {
            toastMessageController.SetText(string.Empty, GetXmlString(2), 2f);
            return;
        }

        // Joint handles are hidden and the figure is deselected before the layer switch, so no
        // handle stays on screen over the clip list.
        mainJointController.SetHideAll();
        curSelectedModel.SelectAll(false);

        groupLayer1.SetActive(false);
        groupLayer3.SetActive(true);

        // Each figure's active state goes into isVisible before the others are hidden, so a figure
        // the user had already hidden stays recorded as hidden.
        for (int i = 0; i < myLoadedModelList.Count; ++i) {
            myLoadedModelList[i].isVisible = myLoadedModelList[i].gameObject.activeSelf;
            if (myLoadedModelList[i] != curSelectedModel) {
                myLoadedModelList[i].gameObject.SetActive(false);
            }
        }
        // Props are hidden without recording their state.
        for (int i = 0; i < myLoadedPropList.Count; ++i) {
            myLoadedPropList[i].gameObject.SetActive(false);
        }

        // The animation layer object carries the PoserAnimationManager; the clip panel opens and
        // the control panel closes.
        PoserAnimationManager animationManager = groupLayer3.GetComponent<PoserAnimationManager>();
        animationManager.ShowControlPanel(false);
        animationManager.ShowClipPanel(true);
    }
    #endregion

    #region Purchase.
    public bool IsPurchaseUser() {
        return myOptionData.bPurchased;
    }

    /// <summary>
    /// A certified user's packs come from the certification, anyone else's from the options,
    /// the same split NotDLC revokes by.
    /// </summary>
    public bool IsPurchaseDLC(int _dlcIndex) {
        // A pack index other than 1 or 2 falls through to false on either path.
        if (myOfflineCertification.isSuccessCertification) {
            if (_dlcIndex == 1) return myOfflineCertification.hasDLC1;
            if (_dlcIndex == 2) return myOfflineCertification.hasDLC2;
        }
        else {
            if (_dlcIndex == 1) return myOptionData.isPurchaseDLC1;
            if (_dlcIndex == 2) return myOptionData.isPurchaseDLC2;
        }
        return false;
    }
    #endregion

    #region Camera Mode.
    /// <summary>
    /// Camera-mode sliders: id 0 is the field of view, id 1 the fish-eye strength.
    /// </summary>
    public void SetChangeSlider(int _id, float _value) {
        // Any other id is ignored. Moving the fish-eye slider also switches the effect on and
        // keeps the value in curFishEyeValue; the same strength goes to both axes.
        if (_id == 0) {
            Camera.main.fieldOfView = _value;
        }
        else if (_id == 1) {
            curFishEyeValue = _value;
            Fisheye fishEye = Camera.main.GetComponent<Fisheye>();
            fishEye.strengthX = fishEye.strengthY = _value;
            SetForcedToggleFishEYEMode(true);
        }
    }

    // The main camera's fish-eye image effect; leaving camera mode switches it off.
    public void SetForcedToggleFishEYEMode(bool _bOn) {
        Camera.main.GetComponent<Fisheye>().enabled = _bOn;
    }

    // The _SetLayer2 methods apply a camera-mode choice only; the saved options stay as they are.
    public void _SetLayer2Shadow(bool _bOn) {
        QualitySettings.shadows = _bOn ? ShadowQuality.All : ShadowQuality.Disable;
    }

    public void _SetLayer2AA(bool _bOn) {
        if (_bOn) {
            // An AAStep of 0 still gives 2x antialiasing when switched on; an AAStep of 4 gives 4.
            QualitySettings.antiAliasing = (myOptionData.AAStep > 0) ? myOptionData.AAStep : 2;
        }
        else {
            QualitySettings.antiAliasing = 0;
        }
    }

    public void OnClickToggleLayer2Shadow() {
        // Each toggle flips its own camera-mode flag and applies it at once.
        isInstantOption_Shadow = !isInstantOption_Shadow;
        _SetLayer2Shadow(isInstantOption_Shadow);
    }

    public void OnClickToggleLayer2AA() {
        isInstantOption_AA = !isInstantOption_AA;
        _SetLayer2AA(isInstantOption_AA);
    }
    #endregion

	/// <summary>
	/// Replays one history entry. With _isUndo true it applies the entry's prev values, and with
	/// false its changed values. The uniqueID names the figure, prop or light, and most branches
	/// look the object up and return early when it no longer exists, which also skips the closing
	/// SetOldPosition. Branches that create or destroy objects keep the uniqueID, so later entries
	/// about the same object still find it.
	/// </summary>
	public void SetWorkBuffer(poserWorkHistoryData _data, bool _isUndo) {
        // Light entries store Euler angles. A uniqueID of 0 means lightDirection; any other value
        // means lightBack.
        if (_data.workType == HistoryType.changeLight) {
            if (_isUndo) {
                if (_data.uniqueID == 0) {
                    lightDirection.transform.localEulerAngles = _data.prevVectorPos;
                }
                else
                {
                    lightBack.transform.localEulerAngles = _data.prevVectorPos;
                }
            }
            else
            {
                if (_data.uniqueID == 0)
                {
                    lightDirection.transform.localEulerAngles = _data.changedVectorPos;
                }
                else
                {
                    lightBack.transform.localEulerAngles = _data.changedVectorPos;
                }
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.rotateAndScaleJoint) {        //체형관련 - 컨텐츠 뒤로가기
            poserModelController myModel = GetModelController(_data.uniqueID);
            if (myModel == null) return;
            // The joint is found by the name recorded in the entry, and its rotation and scale are
            // restored together.
            GameObject targetModel = myModel.GetJointAtName(_data.targetMainString);
            if (_isUndo) {
                targetModel.transform.localRotation = _data.prevRotationMain;
                targetModel.transform.localScale = _data.prevVectorScale;
            }
            else {
                targetModel.transform.localRotation = _data.changedRotationMain;
                targetModel.transform.localScale = _data.changedVectorScale;
            }

            // As for rotateJoint below: a selected joint's baselines follow the replay.
            if (mainJointController.CheckSelectedJoint(_data.uniqueID, targetModel, null)) {
                GameObject sub = mainJointController.targetSubJoint;
                mainJointController.RefreshPrevValue(targetModel.transform.localRotation, sub != null ? sub.transform.localRotation : Quaternion.identity);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.rotateJoint) {     //포즈 관련 - 컨텐츠 뒤로가기
            poserModelController myModel = GetModelController(_data.uniqueID);
            if (myModel == null) return;

            GameObject targetModel = myModel.GetJointAtName(_data.targetMainString);
            // The sub-joint is optional; when the lookup returns null, only the main joint
            // rotates.
            GameObject targetSubModel = myModel.GetSubJointAtName(_data.targetSubString);
            if (_isUndo) {
                targetModel.transform.localRotation = _data.prevRotationMain;
                if (targetSubModel != null)
                {
                    targetSubModel.transform.localRotation = _data.prevRotationSub;
                }
            }
            else {
                targetModel.transform.localRotation = _data.changedRotationMain;
                if (targetSubModel != null)
                {
                    targetSubModel.transform.localRotation = _data.changedRotationSub;
                }
            }
            
            // If the replayed joint is the selected one, its baseline is set to the replayed
            // rotations so the next drag starts from there; a missing sub-joint counts as
            // identity.
            if (mainJointController.CheckSelectedJoint(_data.uniqueID, targetModel, targetSubModel))     //현재 선택된 조인트들을 리프레쉬 해야한다.
            {
                Quaternion subRot = Quaternion.identity;
                if (targetSubModel != null)
                {
                    subRot = targetSubModel.transform.localRotation;
                }

                mainJointController.RefreshPrevValue(targetModel.transform.localRotation, subRot);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.rotateModel) {     //개별모델을 로테이션한 경우 - 컨텐츠 뒤로가기
            poserModelController myModel = GetModelController(_data.uniqueID);
            if (myModel == null) return;
            // This entry restores only the figure's local scale.
            if (_isUndo) {
                myModel.transform.localScale = _data.prevVectorScale;
            }
            else {
                myModel.transform.localScale = _data.changedVectorScale;
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.moveModel) {       //개별모델을 이동한 경우
            poserModelController myModel = GetModelController(_data.uniqueID);
            if (myModel == null) return;

            // The position is in world space, and the stored rotation is applied through its Euler
            // angles.
            if (_isUndo) {
                myModel.transform.position = _data.prevVectorPos;
                myModel.transform.eulerAngles = _data.prevRotationMain.eulerAngles;
            }
            else {
                myModel.transform.position = _data.changedVectorPos;
                myModel.transform.eulerAngles = _data.changedRotationMain.eulerAngles;
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.moveGlobalProp) {      //전역 소품들을 이동한 경우
            poserPropController myProp = GetPropController(_data.uniqueID);
            if (myProp == null) return;

            // Only the world position changes.
            if (_isUndo) {
                myProp.transform.position = _data.prevVectorPos;
            }
            else {
                myProp.transform.position = _data.changedVectorPos;
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.moveHandProp) {       //핸드 소품을 이동 - 컨텐츠 뒤로가기
            poserModelController myModel = GetModelController(_data.uniqueID);

            // changedIntValue picks the hand: 0 is the left hand and anything else the right,
            // matching curSelectedHandSide.
            if (_isUndo) {
                if (_data.changedIntValue == 0) {
                    myModel.myLeftHandController.setPropLocalPosition(_data.prevVectorPos);
                }
                else
                {
                    myModel.myRightHandController.setPropLocalPosition(_data.prevVectorPos);
                }
            }
            else
            {
                if (_data.changedIntValue == 0)
                {
                    myModel.myLeftHandController.setPropLocalPosition(_data.changedVectorPos);
                }
                else
                {
                    myModel.myRightHandController.setPropLocalPosition(_data.changedVectorPos);
                }
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.rotHandProp) {     //핸드 소품을 회전 - 컨텐츠 뒤로가기
            poserModelController myModel = GetModelController(_data.uniqueID);

            // The rotation is kept as a Vector3 in the position fields and passed to the hand as
            // angles; changedIntValue again picks the hand.
            if (_isUndo) {
                if (_data.changedIntValue == 0) {
                    myModel.myLeftHandController.setPropLocalRotation(_data.prevVectorPos);
                }
                else
                {
                    myModel.myRightHandController.setPropLocalRotation(_data.prevVectorPos);
                }
            }
            else
            {
                if (_data.changedIntValue == 0)
                {
                    myModel.myLeftHandController.setPropLocalRotation(_data.changedVectorPos);
                }
                else
                {
                    myModel.myRightHandController.setPropLocalRotation(_data.changedVectorPos);
                }
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.scaleHandProp) {    //핸드 프롭 스케일
            poserModelController myModel = GetModelController(_data.uniqueID);

            // The scale also travels in the position fields.
            if (_isUndo) {
                if (_data.changedIntValue == 0) {
                    myModel.myLeftHandController.setPropLocalScale(_data.prevVectorPos);
                }
                else
                {
                    myModel.myRightHandController.setPropLocalScale(_data.prevVectorPos);
                }
            }
            else
            {
                if (_data.changedIntValue == 0)
                {
                    myModel.myLeftHandController.setPropLocalScale(_data.changedVectorPos);
                }
                else
                {
                    myModel.myRightHandController.setPropLocalScale(_data.changedVectorPos);
                }
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.scaleGlobalProp) {    //전역 소품을 스케일
            poserPropController myProp = GetPropController(_data.uniqueID);
            if (myProp == null) return;
            // For global props, the position fields hold the scale.
            if (_isUndo) {
                myProp.transform.localScale = _data.prevVectorPos;
            }
            else {
                myProp.transform.localScale = _data.changedVectorPos;
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.rotateGlobalProp) {    //전역 소품의 회전축에 변화
            poserPropController myProp = GetPropController(_data.uniqueID);
            if (myProp == null) return;

            // The rotation is stored as world Euler angles in the position fields.
            if (_isUndo) {
                myProp.transform.eulerAngles = _data.prevVectorPos;
            }
            else {
                myProp.transform.eulerAngles = _data.changedVectorPos;
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.resetGlobalPropAll) {
            poserPropController myProp = GetPropController(_data.uniqueID);

            // Undo restores the whole local transform taken before the reset. Redo reapplies the
            // reset: the grounded position recorded by ResetAllWork, an identity rotation and unit
            // scale.
            if (_isUndo) {
                myProp.gameObject.transform.localPosition = _data.prevVectorPos;
                myProp.gameObject.transform.localRotation = _data.prevRotationMain;
                myProp.gameObject.transform.localScale = _data.prevVectorScale;
            }
            else {
                myProp.gameObject.transform.localPosition = _data.changedVectorPos;
                myProp.gameObject.transform.localRotation = Quaternion.identity;
                myProp.gameObject.transform.localScale = Vector3.one;
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.deleteGlobalProp || _data.workType == poserMainManager.HistoryType.copyProp) {        //전역 소품 삭제 취소
            // A copy is the other way round: undo removes it and redo rebuilds it.
            if (_isUndo == (_data.workType == poserMainManager.HistoryType.deleteGlobalProp)) {
                // The rebuild uses prevIntValue as the category and prevIntValue2 as the prop
                // index, keeps the old uniqueID and transform, and skips grounding; the material
                // from changedIntValue is applied afterwards. Trace: undoing a delete gives true
                // == true and redoing a copy gives false == false, so both rebuild; the other two
                // pairs remove.
                LoadNewProp_Undo(_data.prevIntValue, _data.prevIntValue2, _data.uniqueID, _data.prevVectorPos, _data.prevVectorScale, _data.prevRotationMain, false);
                GetPropController(_data.uniqueID).ChangeMaterial(_data.changedIntValue);
            }
            else
            {
                poserPropController myProp = GetPropController(_data.uniqueID);
                if (myProp != null)
                {
                    // Removal order: handles hidden, the prop's own cleanup, icon removed by
                    // uniqueID, list entry removed, then the GameObject destroyed. Lookups after
                    // this no longer find the prop.
                    mainJointController.SetHideAll();
                    myProp.RemoveMe();
                    myModels_UISelector.DeleteIcon(1, myProp.uniqueID);
                    myLoadedPropList.Remove(myProp);
                    DestroyObject(myProp.gameObject);
                    myProp = null;
                }
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.loadNewGlobalProp) {      //신규 전역 소품 불러오기
            if (_isUndo) {      //신규 쌩소품 불러오기는 Undo시 삭제한다.
                poserPropController myProp = GetPropController(_data.uniqueID);
                if (myProp != null)
                {
                    mainJointController.SetHideAll();
                    myProp.RemoveMe();
                    myModels_UISelector.DeleteIcon(1, myProp.uniqueID);
                    myLoadedPropList.Remove(myProp);
                    DestroyObject(myProp.gameObject);
                    myProp = null;
                }
            }
            else
            {
                // Redo recreates the prop at the origin and grounds it. In this entry
                // prevIntValue2 is the category and prevIntValue the prop index, the reverse of
                // the delete and copy entries.
                LoadNewProp_Undo(_data.prevIntValue2, _data.prevIntValue, _data.uniqueID, Vector3.zero, Vector3.one, Quaternion.identity, true);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.copyModel) {        //모델을 복사한다 - 컨텐츠 뒤로가기
            // Undoing a copy destroys the copy. Redo rebuilds it under the same uniqueID from the
            // data saved when the copy was made (type, dress, colours and pose).
            if (_isUndo) {
                poserModelController myModel = GetModelController(_data.uniqueID);
                if (myModel != null)
                {
                    mainJointController.SetHideAll();
                    myModel.RemoveMe();
                    myModels_UISelector.DeleteIcon(0, myModel.uniqueID);
                    myLoadedModelList.Remove(myModel);
                    DestroyObject(myModel.gameObject);
                    myModel = null;
                }
            }
            else {
                DeleteModel_Undo(_data.uniqueID, _data.prevModelData);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.loadNewModel) {
            // Undoing a new figure removes it with the same steps as a deletion. Redo rebuilds a
            // fresh figure of type prevIntValue under the same uniqueID.
            if (_isUndo) {
                poserModelController myModel = GetModelController(_data.uniqueID);
                if (myModel != null)
                {
                    mainJointController.SetHideAll();
                    myModel.RemoveMe();
                    myModels_UISelector.DeleteIcon(0, myModel.uniqueID);
                    myLoadedModelList.Remove(myModel);
                    DestroyObject(myModel.gameObject);
                    myModel = null;
                }
            }
            else
            {
                LoadModel_Undo(_data.uniqueID, _data.prevIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.mirrorPose) {     //좌우치환 -> Redo한번으로 끝난다. 
            // Undo and redo make the same call; the entry carries no before or after pose.
            SetMirrorModel(_data.uniqueID, false);
        }
        else if (_data.workType == poserMainManager.HistoryType.changeModel) {        //모델교체 - 컨텐츠 뒤로가기
            if (_isUndo) {
                // Undo passes the previous type plus three ints packed into prevVectorPos, so a
                // vector of (2, 5, 1) gives 2, 5 and 1. Redo passes the new type with three zeros.
                ChangeModel_Undo(_data.uniqueID, _data.prevIntValue, (int)_data.prevVectorPos.x, (int)_data.prevVectorPos.y, (int)_data.prevVectorPos.z);
            }
            else {
                ChangeModel_Undo(_data.uniqueID, _data.changedIntValue, 0, 0, 0);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.setPresetModel) {       //프리셋 적용
            if (_isUndo)
            {
                // The full saved state is applied in both directions, and ChangeFullModelPose also
                // refreshes the joint controller's stored pose.
                ChangeFullModelPose(_data.uniqueID, _data.prevModelData);
            }
            else
            {
                ChangeFullModelPose(_data.uniqueID, _data.changedModelData);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.resetTPose) {       //T포즈 리셋 - 컨텐츠 뒤로가기
            if (_isUndo) {
                ChangeFullModelPose(_data.uniqueID, _data.prevModelData);
            }
            else
            {
                // Null data makes ChangeFullModelPose apply the default pose, which is the redo of
                // a T-pose reset.
                ChangeFullModelPose(_data.uniqueID, null);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.deleteModel) {        //모델삭제 - 컨텐츠 뒤로가기         -> 복원하기 이후에 다시 Undo해야한다.
            // Undo rebuilds the figure from its saved data under the old uniqueID; redo removes it
            // again with the same steps as the other removals.
            if (_isUndo) {
                DeleteModel_Undo(_data.uniqueID, _data.prevModelData);
            }
            else {
                poserModelController myModel = GetModelController(_data.uniqueID);
                if (myModel != null)
                {
                    mainJointController.SetHideAll();
                    myModel.RemoveMe();
                    myModels_UISelector.DeleteIcon(0, myModel.uniqueID);
                    myLoadedModelList.Remove(myModel);
                    DestroyObject(myModel.gameObject);
                    myModel = null;
                }
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.setRightHand) {       //손포즈 변경 - 오른손 -> 컨텐츠 뒤로가기
            if (_isUndo) {
                // Hand side 1 is the right hand, matching the 0 used by the setLeftHand branch
                // below.
                SetHandPose_Undo(_data.uniqueID, 1, _data.prevIntValue);
            }
            else
            {
                SetHandPose_Undo(_data.uniqueID, 1, _data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.changeDress) {        //옷변경 - 컨텐츠 뒤로가기
            if (_isUndo) {
                ChangeDress(_data.uniqueID, _data.prevIntValue);
            }
            else
            {
                ChangeDress(_data.uniqueID, _data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.changeColor_Body) {       //옷 컬러변경 - 컨텐츠 뒤로가기
            if (_isUndo) {
                ChangeModelColor_Undo(_data.uniqueID, _data.prevIntValue);
            }
            else
            {
                ChangeModelColor_Undo(_data.uniqueID, _data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.changeColor_Hair) {       //옷 컬러변경 - 헤어
            // This and the glasses, accessory and shoe colour branches pass the stored material
            // index straight to the figure.
            poserModelController myModel = GetModelController(_data.uniqueID);
            if (_isUndo) {
                myModel.ChangeMaterialHair(_data.prevIntValue);
            }
            else
            {
                myModel.ChangeMaterialHair(_data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.changeColor_Glasses) {    //옷 컬러변경 - 안경 - 컨텐츠 뒤로가기
            poserModelController myModel = GetModelController(_data.uniqueID);//안경
            if (_isUndo) {
                myModel.ChangeMaterialGlasses(_data.prevIntValue);
            }
            else
            {
                myModel.ChangeMaterialGlasses(_data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.changeColor_HairAcce) {   //옷 컬러변경 - 액세서리 - 컨텐츠 뒤로가기
            poserModelController myModel = GetModelController(_data.uniqueID);           //컨텐츠화 - 안경프롭, 머리프롭
            if (_isUndo) {
                myModel.ChangeMaterialHairAcce(_data.prevIntValue);
            }
            else
            {
                myModel.ChangeMaterialHairAcce(_data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.changeColor_Shoe) {   //옷 컬러변경 - 신발 - 컨텐츠 뒤로가기
            poserModelController myModel = GetModelController(_data.uniqueID);        //컨텐츠화 - 신발프롭, 
            if (_isUndo) {
                myModel.SetChangeShoeMaterial(_data.prevIntValue);
            }
            else
            {
                myModel.SetChangeShoeMaterial(_data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.changeColor_GlobalProp) {       //소품 컬러변경
            poserPropController myProp = GetPropController(_data.uniqueID);           //컨텐츠화 - 전역 붙은 프롭
            if (_isUndo) {
                myProp.ChangeMaterial(_data.prevIntValue, true);
            }
            else
            {
                myProp.ChangeMaterial(_data.changedIntValue, true);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.changeColor_HandProp) {
            poserModelController myModel = GetModelController(_data.uniqueID);          //컨텐츠화 - 핸드 붙은 프롭, 하까시 holdProp
            if (myModel == null) return;
            if (_isUndo)
            {
                // prevIntValue2 names the hand prop in both directions; only the material index
                // changes.
                myModel.ChangeMaterialHandProp(_data.prevIntValue2, _data.prevIntValue);     //핸드 프롭 인덱스 1 - 프롭 머티리얼 인덱스.
            }
            else
            {
                myModel.ChangeMaterialHandProp(_data.prevIntValue2, _data.changedIntValue);     //핸드 프롭 인덱스 1 - 프롭 머티리얼 인덱스.
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.changePos_Eye) {
            poserModelController myModel = GetModelController(_data.uniqueID);          //컨텐츠화 - 눈동자 방향 타입
            if (myModel == null) return;
            if (_isUndo)
            {
                // prevIntValue2 picks the eye (0 left and 1 right, as in CopyPasteModel), and the
                // int values hold the direction.
                myModel.SetEyeDirection(_data.prevIntValue2, _data.prevIntValue);
            }
            else
            {
                myModel.SetEyeDirection(_data.prevIntValue2, _data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.changeColor_Eye) {
            poserModelController myModel = GetModelController(_data.uniqueID);          //컨텐츠화 - 눈동자 프롭 변경
            if (myModel == null) return;
            if (_isUndo)
            {
                // The same eye selection as above, this time with material indices.
                myModel.ChangeMaterialEye(_data.prevIntValue2, _data.prevIntValue);
            }
            else
            {
                myModel.ChangeMaterialEye(_data.prevIntValue2, _data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.setLeftHand) {        //손포즈 변경 - 왼손
            if (_isUndo) {
                SetHandPose_Undo(_data.uniqueID, 0, _data.prevIntValue);
            }
            else {
                SetHandPose_Undo(_data.uniqueID, 0, _data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.setHeadProp) {        //새 옷 입을 때 - 헤드프롭 - 컨텐츠 뒤로가기
            // This and the shoe, glasses and accessory prop branches replay by passing the stored
            // prop index to the matching _Undo setter.
            if (_isUndo) {
                SetHairProp_Undo(_data.uniqueID, _data.prevIntValue);
            }
            else
            {
                SetHairProp_Undo(_data.uniqueID, _data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.setShoeProp) {        //새 옷 입을 때 - 신발프롭
            if (_isUndo) {
                SetShoe_Undo(_data.uniqueID, _data.prevIntValue);
            }
            else
            {
                SetShoe_Undo(_data.uniqueID, _data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.setGlassesProp) {     //새 옷 입을 때 - 글래스프롭
            if (_isUndo) {
                SetGlassesProp_Undo(_data.uniqueID, _data.prevIntValue);
            }
            else
            {
                SetGlassesProp_Undo(_data.uniqueID, _data.changedIntValue);
            }
        }
        else if (_data.workType == poserMainManager.HistoryType.setHairAcceProp) {     //새 옷 입을 때 - 어세서리프롭
            if (_isUndo) {
                SetHairAcce_Undo(_data.uniqueID, _data.prevIntValue);
            }
            else
            {
                SetHairAcce_Undo(_data.uniqueID, _data.changedIntValue);
            }
        }

        // The selected figure's or prop's baselines follow the replay, so its next drag records
        // only its own change.
        mainJointController.SetOldPosition();
    }

    /// <summary>
    /// Returns the modelID of the figure with this uniqueID, or -1 when none is loaded.
    /// </summary>
    public int GetModelType(int _uniqueID)
    {
        for (int i = 0; i < myLoadedModelList.Count; i++)
        {
            if (myLoadedModelList[i].uniqueID == _uniqueID)
            {
                return myLoadedModelList[i].modelID;
            }
        }

        return -1;
    }

    /// <summary>
    /// Null data means a reset to the default pose; otherwise the saved data is copied in. In both
    /// cases the joint controller's stored pose for this figure is refreshed afterwards, so its
    /// next edit compares against the new pose. A missing figure does nothing.
    /// </summary>
    public void ChangeFullModelPose(int _uniqueID, poserModelSaveData _data) {
        poserModelController myModel = GetModelController(_uniqueID);
        if (myModel == null) return;

        if (_data == null) {
            myModel.SetDefaultPose();
        }
        else {
            myModel.CopyModelInfo(_data, true);
        }
        mainJointController.RefreshPrevPose(_uniqueID);
    }

    /// <summary>
    /// Dress 0 loads from NudeModelEye/, and any other dress id from RashGaurdModelEye/.
    /// </summary>
    public GameObject LoadModelPrefab(int _modelType, int _dressID) {
        if (_dressID == 0) {      //RashGaurd인 경우에, 자동으로 0번 옷과 악세서리 머리에 올려준다.
            return LoadModelPrefab(_modelType, false);
        }
        else {
            return LoadModelPrefab(_modelType, true);
        }
    }

    public GameObject LoadModelPrefab(int _modelType, bool _isAttacedGuard) {
        if (_isAttacedGuard == false) {
            // The folder and the name at prefabModelsName[_modelType] are joined, so a name N at
            // index 2 becomes NudeModelEye/N. An index outside the array throws.
            return Instantiate(Resources.Load(string.Format("{0}{1}", "NudeModelEye/", prefabModelsName[_modelType]))) as GameObject;
        }
        else {
            return Instantiate(Resources.Load(string.Format("{0}{1}", "RashGaurdModelEye/", prefabModelsName[_modelType]))) as GameObject;
        }
    }

    public void DeleteModel_Undo(int _uniqueID, poserModelSaveData _data) {
        poserModelController tempController = GetModelController(_uniqueID);
        // The prefab variant follows the saved EquipBody dress id, through the dress-based
        // overload.
        GameObject newModel = LoadModelPrefab(_data._modelType, _data.EquipBody);
        newModel.transform.position = Vector3.zero;
        newModel.transform.localScale = Vector3.one;

        // Type, ID and dress are set first; the material, visibility mode and then CopyModelInfo's
        // saved state are applied on top.
        newModel.GetComponent<poserModelController>().SetID(_data._modelType, _uniqueID, _data.EquipBody);
        newModel.GetComponent<poserModelController>().SetMaterial(_data.materialIndex);
        newModel.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);

        newModel.GetComponent<poserModelController>().CopyModelInfo(_data, true);

        myLoadedModelList.Add(newModel.GetComponent<poserModelController>());
        myModels_UISelector.AddIcon(0, _data._modelType, _uniqueID);

        // The rebuilt figure becomes the selection only when it is the sole figure loaded;
        // otherwise the selection stays as it was.
        if (myLoadedModelList.Count == 1) {
            curSelectedModel = myLoadedModelList[0];
            SetSelectModel(_uniqueID, true, false);
        }
    }

    public bool LoadModel_Undo(int _uniqueID, int _modelIndex) {
        poserModelController tempController = GetModelController(_uniqueID);

        // Here a new figure uses the rash-guard prefab, dress 1 and material 0, whatever it had
        // when first loaded.
        GameObject newModel = LoadModelPrefab(_modelIndex, true);

        newModel.transform.position = Vector3.zero;
        newModel.transform.localScale = Vector3.one;

        newModel.GetComponent<poserModelController>().SetID(_modelIndex, _uniqueID, 1);
        newModel.GetComponent<poserModelController>().SetMaterial(0);
        newModel.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);
        // Unlike DeleteModel_Undo, this refreshes the highlight mesh and applies no saved pose.
        newModel.GetComponent<poserModelController>().RefreshHighlightMesh();

        myLoadedModelList.Add(newModel.GetComponent<poserModelController>());
        myModels_UISelector.AddIcon(0, _modelIndex, _uniqueID);

        if (myLoadedModelList.Count == 1) {
            curSelectedModel = myLoadedModelList[0];
            SetSelectModel(_uniqueID, true, false);
        }

        return false;
    }

    public bool isLimitLoadModel() {
        // A free user may hold 3 figures and a purchasing user 14. With 3 already loaded, a free
        // user gets true.
        int loadLimitCount = 3;     //최대모델 수정. 3개까지 사용하도록 수정
        if (IsPurchaseUser()) {    //활동적
            loadLimitCount = 14;   //최대모델 수정. 14개까지 사용하도록 수정
        }

        if (myLoadedModelList.Count >= loadLimitCount) {
            return true;
        }
        return false;
    }

    public bool isLimitPropCount() {
        // The prop cap is 80 for purchasing users and 3 otherwise. The check is >=, so a free
        // user's fourth prop is refused.
        int loadLimitCount = 80;
        if (!IsPurchaseUser()) { //계정에 대한 프롭 한도 체크
            loadLimitCount = 3;
        }

        if (myLoadedPropList.Count >= loadLimitCount) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rebuilds a prop for the history: it takes the uniqueID given and leaves curUniqueSeed_Prop,
    /// the cap and the history alone. Categories 0, 1 and 2 pick the figure, normal and education
    /// folders, and any other value the global hand one. The index is printed with at least two
    /// digits: 7 gives Props/prefab_Props_Figure_07 and 12 gives _12.
    /// </summary>
    public void LoadNewProp_Undo(int _propCategory, int _propIndex, int _uniqueID, Vector3 _pos, Vector3 _scale, Quaternion _rotate, bool _needGround) {
        if (_propIndex <= 0) return; //0은 NONE

        GameObject propObject;
        if (_propCategory == 0) { //figure prop
            propObject = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_Figure_", _propIndex))) as GameObject;
        }
        else if (_propCategory == 1) {//generic prop
            propObject = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_Normal_", _propIndex))) as GameObject;
        }
        else if (_propCategory == 2) {//edu prop
            propObject = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_Education_", _propIndex))) as GameObject;
        }
        else {//global handprop
            propObject = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_GlobalHand_", _propIndex))) as GameObject;
        }

        int newID = _uniqueID;
        propObject.GetComponent<poserPropController>().propCategory = _propCategory;
        propObject.GetComponent<poserPropController>().uniqueID = newID;
        propObject.GetComponent<poserPropController>().propID = _propIndex;
        propObject.GetComponent<poserPropController>().SetSelect(false);
        propObject.transform.localPosition = _pos;
        propObject.transform.localScale = _scale;
        propObject.transform.localRotation = _rotate;

        // With grounding on, the offset FindGround returns is subtracted from the given y, so an
        // offset of 0.4 at y 0 puts the prop at y -0.4. Without it, the stored transform is used
        // as is.
        if (_needGround) {
            float firstCollidedPointposY = propObject.GetComponent<poserPropController>().FindGround();
            propObject.transform.localPosition = propObject.transform.localPosition + new Vector3(0f, -firstCollidedPointposY, 0f);
        }

        myLoadedPropList.Add(propObject.GetComponent<poserPropController>());
        // The icon goes into category 1 under the prop index and the prop's uniqueID.
        myModels_UISelector.AddIcon(1, _propIndex, newID);
    }

    /// <summary>
    /// Places a new prop at the origin on the ground and records it in the history. It returns
    /// null, showing a toast, when the index is 0 or less or when isLimitPropCount reports the cap.
    /// With _bForceUniqueID the given ID is used, the seed is not advanced and no history entry is
    /// added.
    /// </summary>
    public GameObject LoadNewProp(int _propCategory, int _propIndex, bool _bForceUniqueID = false, int _uniqueID = 0) {
        if (_propIndex <= 0) return null; //0은 NONE

        if (isLimitPropCount()) {
            toastMessageController.SetText("", GetXmlString(164), 2.0f);
            return null;
        }

        GameObject propObject;
        if (_propCategory == 0) {//figure prop
            propObject = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_Figure_", _propIndex))) as GameObject;
        }
        else if (_propCategory == 1) {//generic prop
            propObject = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_Normal_", _propIndex))) as GameObject;
        }
        else if (_propCategory == 2) {//edu prop
            propObject = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_Education_", _propIndex))) as GameObject;
        }
        else {//global handprop
            propObject = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_GlobalHand_", _propIndex))) as GameObject;
        }

        // The transform is reset before FindGround, so the ground offset is measured from the
        // origin.
        propObject.transform.localPosition = Vector3.zero;
        propObject.transform.localScale = Vector3.one;
        propObject.transform.localRotation = Quaternion.identity;

        // Post-increment: a seed of 7 gives this prop 7 and leaves the seed at 8.
        int newID = curUniqueSeed_Prop;

        if (_bForceUniqueID) {
            newID = _uniqueID;
        }
        else {
            curUniqueSeed_Prop++;
        }

        propObject.GetComponent<poserPropController>().propCategory = _propCategory;
        propObject.GetComponent<poserPropController>().uniqueID = newID;
        propObject.GetComponent<poserPropController>().propID = _propIndex;
        propObject.GetComponent<poserPropController>().SetSelect(false);

        float firstCollidedPointposY = propObject.GetComponent<poserPropController>().FindGround();

        propObject.transform.localPosition = new Vector3(0f, -firstCollidedPointposY, 0f);

        myLoadedPropList.Add(propObject.GetComponent<poserPropController>());
        myModels_UISelector.AddIcon(1, _propIndex, newID);

        if (!_bForceUniqueID) {
            // The entry stores the ID, category and index that the loadNewGlobalProp branch uses
            // to undo and redo this load.
            AddWork_NewProp(newID, _propCategory, _propIndex);
        }

        return propObject;
    }

    /// <summary>
    /// Returns the copy and records it in the history when _bAddWorkHistory is set. Unlike
    /// LoadNewProp it does not check the prop cap.
    /// </summary>
    public GameObject CopyPasteProp(int _srcUniqueID, bool _bForceUniqueID = false, int _forcedUniqueID = 0, bool _bAddWorkHistory = true) {
        // The new ID is taken before the source is looked up, following the same seed rule as
        // LoadNewProp.
        int newUniqueID = curUniqueSeed_Prop;
        if (_bForceUniqueID) {
            newUniqueID = _forcedUniqueID;
        }
        else {
            curUniqueSeed_Prop++;
        }

        poserPropController curController = GetPropController(_srcUniqueID);
        GameObject newProp = null;
        // The copy is built from the source's category and prefab index; categories 0 to 3 are
        // handled.
        if (curController.propCategory == 0) { //figure prop
            newProp = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_Figure_", curController.propID))) as GameObject;
        }
        else if (curController.propCategory == 1) {//generic prop
            newProp = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_Normal_", curController.propID))) as GameObject;
        }
        else if (curController.propCategory == 2) {//edu prop
            newProp = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_Education_", curController.propID))) as GameObject;
        }
        else if (curController.propCategory == 3) {//global hand prop
            newProp = Instantiate(Resources.Load(string.Format("{0}{1:00}", "Props/prefab_Props_GlobalHand_", curController.propID))) as GameObject;
        }

        newProp.GetComponent<poserPropController>().propCategory = curController.propCategory;
        newProp.GetComponent<poserPropController>().uniqueID = newUniqueID;
        newProp.GetComponent<poserPropController>().propID = curController.propID;
        // The material index is copied as a field value.
        newProp.GetComponent<poserPropController>().materialIndex = curController.materialIndex;
        newProp.GetComponent<poserPropController>().SetSelect(false);
        // The copy sits one unit along local x from the source, with the same scale and rotation;
        // it is not grounded.
        newProp.transform.localPosition = curController.gameObject.transform.localPosition + new Vector3(1f, 0f, 0f);
        newProp.transform.localScale = curController.gameObject.transform.localScale;
        newProp.transform.localRotation = curController.gameObject.transform.localRotation;

        myLoadedPropList.Add(newProp.GetComponent<poserPropController>());
        myModels_UISelector.AddIcon(1, curController.propID, newUniqueID);

        if (_bAddWorkHistory) {
            AddWork_CopyProp(newUniqueID, newProp.GetComponent<poserPropController>());
        }
        return newProp;
    }

    /// <summary>
    /// Copies a figure with its dress, material, eyes and pose to a random nearby spot, and records
    /// the copy unless _bAddWorkHistory is false. Neither the figure limit nor the prop cap is
    /// checked here.
    /// </summary>
    public GameObject CopyPasteModel(int _srcUniqueID, bool _bForceUniqueID = false, int _forcedUniqueID = 0, bool _bAddWorkHistory = true) {
        // Unlike props, the seed is incremented before use: UniqueSeed 4 gives the copy ID 5 and
        // leaves the seed at 5.
        int newUniqueID = UniqueSeed;
        if (_bForceUniqueID) {
            newUniqueID = _forcedUniqueID;
        }
        else {
            UniqueSeed++;
            newUniqueID = UniqueSeed;
        }

        poserModelController curController = GetModelController(_srcUniqueID);
        GameObject newModel = LoadModelPrefab(curController.modelID, curController.EquipedDressID);
        newModel.transform.localScale = curController.gameObject.transform.localScale;
        newModel.transform.localRotation = curController.gameObject.transform.localRotation;

        newModel.GetComponent<poserModelController>().SetID(curController.modelID, newUniqueID, curController.EquipedDressID);
        newModel.GetComponent<poserModelController>().SetMaterial(curController.materialIndex);
        // Eye 0 is the left eye and 1 the right; both the material and the gaze direction come
        // from the source.
        newModel.GetComponent<poserModelController>().ChangeMaterialEye(0, curController.leftEye.GetMaterialIndex());
        newModel.GetComponent<poserModelController>().ChangeMaterialEye(1, curController.rightEye.GetMaterialIndex());
        newModel.GetComponent<poserModelController>().SetEyeDirection(0, curController.leftEye.GetDirection());
        newModel.GetComponent<poserModelController>().SetEyeDirection(1, curController.rightEye.GetDirection());
        newModel.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);

        myLoadedModelList.Add(newModel.GetComponent<poserModelController>());
        myModels_UISelector.AddIcon(0, curController.modelID, newUniqueID);

        // The source's full state passes through a save-data buffer and is copied into the new
        // figure.
        poserModelSaveData saveData;
        curController.FillModelData(out saveData);
        newModel.GetComponent<poserModelController>().CopyModelInfo(saveData, true);
        // Set again after CopyModelInfo, so the copy ends with newUniqueID whatever the save data
        // holds.
        newModel.GetComponent<poserModelController>().uniqueID = newUniqueID;

        // The position is set last, so nothing copied earlier overrides it. The offset is random,
        // within 3.5 units on x and 3 on z, and y stays the source's.
        newModel.transform.position = curController.gameObject.transform.position + new Vector3(UnityEngine.Random.Range(-3.5f, 3.5f), 0f, UnityEngine.Random.Range(-3.0f, 3.0f));

        if (_bAddWorkHistory) {
            AddWork_CopyModel(newUniqueID, newModel.GetComponent<poserModelController>());
        }
        return newModel;
    }

    /// <summary>
    /// Out-of-range indices are clamped instead of throwing: with 5 materials, -2 gives index 0 and
    /// 9 gives 4.
    /// </summary>
    public Material GetModelMaterial(int _index) {
        if (_index < 0) _index = 0;
        if (_index >= bodyMaterials.Length) _index = bodyMaterials.Length - 1;

        return bodyMaterials[_index];
    }

    /// <summary>
    /// The same clamping over eyeMaterials.
    /// </summary>
    public Material GetEyeMaterial(int _index) {
        if (_index < 0) _index = 0;
        if (_index >= eyeMaterials.Length) _index = eyeMaterials.Length - 1;

        return eyeMaterials[_index];
    }

    public Material GetPropMaterial_Selected() {
        return material_Selected;
    }

    /// <summary>
    /// The same clamping over propMaterials.
    /// </summary>
    public Material GetPropMaterial(int _index) {
        if (_index < 0) _index = 0;
        if (_index >= propMaterials.Length) _index = propMaterials.Length - 1;

        return propMaterials[_index];
    }
}
