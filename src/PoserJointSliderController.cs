/*
 * Drives a four-slider transform panel that edits one selected thing in the poser scene: a model's
 * skeleton joint, a whole model, a prop held in a hand or placed in the scene, one of two lights,
 * or the camera. Each SetData entry point first calls StartingInitAll to clear every mode flag,
 * then sets one mode, picks the target object and relabels the panel. SetSwitchMode then changes
 * the sub-mode: move, scale or rotate, which light, foot rotate or scale, or head or eye. Each
 * frame Update passes the slider deflections to the update method for the active mode, which
 * changes the target and sets isChangeValue. On release Update springs the sliders back to 0.5
 * and, if anything changed, sends poserMainManager an undo entry built from the stored before
 * values, then rebases them; a separate nine-button grid sets a head's eye direction per eye or
 * for both together.
 */
using UnityEngine;

public class PoserJointSliderController : MonoBehaviour
{
    /// <summary>
    /// The four sliders rest at 0.5. The update methods read how far and which way each slider is
    /// pushed from 0.5 and use that as a speed, and Update springs all four back to 0.5 on release,
    /// so a slider behaves like a joystick axis rather than an absolute value.
    /// </summary>
    public UISlider sliderXAxis;

    public UISlider sliderYAxis;

    public UISlider sliderZAxis;

    public UISlider sliderWAxis;

    public UILabel labelJointName;

    /// <summary>
    /// Unique ID of the model that owns the selected joint or hand prop; it is passed with every
    /// joint and hand-prop undo entry and compared in CheckSelectedJoint.
    /// </summary>
    public int curSelectedModelID;

    /// <summary>
    /// Object the sliders act on in joint, prop and camera modes; in model mode it holds the
    /// model's own GameObject, which is what updateModelMove_Scale scales.
    /// </summary>
    public GameObject targetJoint;

    /// <summary>
    /// Second joint driven together with the main one, either by the W slider about SubJointAxis
    /// or, when subJointForce is non-zero, by following the main joint's Y rotation. When it is
    /// null SetData hides the W slider.
    /// </summary>
    public GameObject targetSubJoint;

    /// <summary>
    /// Opposite-side joint that OnClickMirrorJoint writes the current pose into; SetData hides the
    /// mirror button when it is null.
    /// </summary>
    public GameObject targetMirrorJoint;

    public GameObject targetMirrorSubJoint;

    public UILabel labelXName;

    public UILabel labelYName;

    public UILabel labelZName;

    public UILabel labelWName;

    public UIButton buttonResetJoint;

    public UIButton buttonMirrorJoint;

    public UIButton buttonHandPose;

    public UIButton buttonCamLeft;

    public UIButton buttonCamFoward;

    public UIButton buttonCamRight;

    public UIButton buttonHeadProp;

    public UIButton buttonStepSnapRot;

    public UIButton buttonStepSnapMove;

    public UIButton buttonShoeProp;

    /// <summary>
    /// Set by any per-frame update that changes the target during a drag and cleared only on
    /// release in Update, so it means "this drag changed something" and decides whether an undo
    /// entry is written.
    /// </summary>
    private bool isChangeValue;

    /// <summary>
    /// Together with lightID this selects light or camera handling: lightID 0 is the directional
    /// light, 1 the back light, and 2 sends Update to updateCameraGesture.
    /// </summary>
    public bool isLightMode;

    public int lightID;

    /// <summary>
    /// Arrow gizmo reparented under the current target with an identity local transform; the rotate
    /// updates turn it to show which axis is being driven, and SubAxisGuide does the same for the
    /// sub joint.
    /// </summary>
    public GameObject AxisGuide;

    public GameObject SubAxisGuide;

    public UISprite spriteBackground;

    public UISprite spriteTitleIcon;

    /// <summary>
    /// True while a whole model is being transformed; Update tests it first, so it takes priority
    /// over every other mode flag.
    /// </summary>
    private bool isModelMover;

    private poserModelController targetModel;

    public UIWidget mainBackground;

    public UIWidget mainBackground_TouchArea;

    /// <summary>
    /// Arrow shown in light mode whose rotation is copied from the light being edited.
    /// </summary>
    public GameObject lightGizmo;

    public GameObject objSwitchButton;

    public GameObject objSwitchButtonLight;

    public GameObject objSwitchFoot;

    /// <summary>
    /// Global prop mode and hand prop mode share updatePropControl and modeTypePropControl (0 move,
    /// 1 scale, 2 rotate); they differ in which undo calls are made and in whether world or local
    /// values are compared.
    /// </summary>
    public bool isGlobalPropMode;

    public int modeTypePropControl;

    private Vector3 defaultScaleValue;

    private Vector3 defaultRotateValuve;

    /// <summary>
    /// The step-snap flags are not touched by StartingInitAll, so the choice made with the
    /// step-snap buttons carries over to the next selection.
    /// </summary>
    private bool isStepSnapRot;

    private bool isStepSnapMove;

    /// <summary>
    /// Shared step accumulator: every deflected axis adds to this one value each frame, and once it
    /// reaches the step threshold (0.5 units for moves, 15 degrees for rotations) one fixed step is
    /// applied and it restarts at zero.
    /// </summary>
    private float stepSnapValue;

    /// <summary>
    /// Seconds left in the pause after a step; updatePropControl and updateModelMover count it down
    /// and skip all slider handling until it reaches zero, which spaces steps at least 0.1 s apart.
    /// </summary>
    private float stepSnapDelay;

    /// <summary>
    /// 0 is move, 1 scale, any other value rotate; it is kept across selections, so SetDataForModel
    /// reopens the model sub-mode that was last used.
    /// </summary>
    private int modeTypeModelControl;

    private GameObject dirLight;

    private GameObject backLight;

    /// <summary>
    /// Light angles captured at the start of a light edit; Update passes them as the "before" value
    /// of the light undo entry and then replaces them with the current angles.
    /// </summary>
    private Vector3 prevDirectLight;

    private Vector3 prevBackLight;

    public GameObject groupMainController;

    public GameObject groupEyeDirController;

    public GameObject objSwitchButtonEyeOrHead;

    /// <summary>
    /// Toggle shown for head joints; it displays isSameEyeControl and is forced to match it
    /// whenever that flag changes.
    /// </summary>
    public poserToggleButtonController toggleEyeControl_Same;

    public GameObject tapLeftEye;

    public GameObject tapRightEye;

    /// <summary>
    /// Nine eye-direction buttons addressed by index 0 to 8; Start and SetEyeDirection
    /// re-initialise every one with only the chosen index marked.
    /// </summary>
    public toggleEyeElementController[] dirEyeControllers;

    /// <summary>
    /// Set by SetData for a head joint; it makes SetSwitchMode call ChangeEyeOrHead, and together
    /// with workmode_Eye_or_Head equal to 1 it makes the reset button reset the eye direction.
    /// </summary>
    private bool isHead_or_EyeMode;

    private int workmode_Eye_or_Head;

    /// <summary>
    /// 0 for the left eye tab and 1 for the right; used when shared-eye mode is off to pick the
    /// single eye that changes.
    /// </summary>
    private int currentEyeSide;

    /// <summary>
    /// Set by SetData for a foot joint so that SetSwitchMode hands the switch value to
    /// ChangeFoot_RotOrScale.
    /// </summary>
    private bool isFootRot_or_ScaleMode;

    private int workmode_FootRot_or_ScaleMode;

    /// <summary>
    /// Hand prop being edited; OnClickResetJoint calls its own reset methods in hand prop mode.
    /// </summary>
    public poserPropController targetProp;

    public bool isHandPropMode;

    /// <summary>
    /// 0 for a left-hand prop, 1 otherwise; passed with every hand-prop undo entry.
    /// </summary>
    public int curSelectedHandSide;

    public int curSelectedProp_UniqueID;

    private int switchLightMode;

    /// <summary>
    /// When true the W slider scales the main joint uniformly, and undo entries use
    /// AddWork_RotateAndScaleJoint with the previous scale instead of the sub joint's rotation.
    /// </summary>
    private bool isScaleParts;

    /// <summary>
    /// A non-zero value makes the sub joint follow the main joint's Y rotation at this fraction;
    /// zero hands the sub joint to the W slider. SetData overwrites it with the caller's value for
    /// each joint.
    /// </summary>
    private float subJointForce = 0.6666f;

    public Vector3 defaultLight = Vector3.zero;

    public Vector3 defaultLightBack = Vector3.zero;

    public Vector3 defaultCamera = Vector3.zero;

    /// <summary>
    /// Rotation and scale of the selected joint at the start of the current drag; they form the
    /// "before" half of the joint undo entry and are rebased after each commit, each reset and each
    /// RefreshPrevValue call.
    /// </summary>
    private Quaternion targetJointPrevValue = Quaternion.identity;

    private Quaternion targetSubJointPrevValue = Quaternion.identity;

    /// <summary>
    /// Local axis the W slider turns the sub joint about; it is compared with Vector3.right only to
    /// orient SubAxisGuide.
    /// </summary>
    private Vector3 SubJointAxis = Vector3.up;

    private Vector3 targetJointPrevScale = Vector3.one;

    /// <summary>
    /// Before values for model and prop edits. Whether they are world or local values depends on
    /// which method wrote them last: SetDataForModel and SetDataForGlobalProps write world values,
    /// SetSwitchMode and SetOldPosition for props write local ones.
    /// </summary>
    private Vector3 prevPositionValue = Vector3.zero;

    private Vector3 prevRotationValue = Vector3.zero;

    private Vector3 prevScaleValue = Vector3.zero;

    /// <summary>
    /// When true, an eye direction change applies to both eyes at once.
    /// </summary>
    private bool isSameEyeControl = true;

    /// <summary>
    /// Index into dirEyeControllers; 4 is the value used at start and by the reset button.
    /// </summary>
    private int currentEyeDirection = 4;

    /// <summary>
    /// Flips shared-eye mode and updates its toggle. When it turns on, both eyes get the current
    /// direction without an undo entry so they match at once; turning it off leaves both eyes as
    /// they are.
    /// </summary>
    public void onClickEyeControl_Same()
    {
        isSameEyeControl = !isSameEyeControl;
        toggleEyeControl_Same.SetToggle_Force(isSameEyeControl);

        if (isSameEyeControl)
        {
            poserMainManager.instance.SetCurrentModel_EyeDir(0, currentEyeDirection, false);
            poserMainManager.instance.SetCurrentModel_EyeDir(1, currentEyeDirection, false);
        }
    }

    /// <summary>
    /// 0 selects the left tab and any other value the right. After highlighting the tab it reads
    /// that eye's stored direction and passes it through SetEyeDirection, which writes it back, to
    /// both eyes when shared mode is on, without an undo entry.
    /// </summary>
    public void EyeControlSelectTap(int _index)
    {
        if (_index == 0)
        {
            tapLeftEye.GetComponent<SliderTapController>().SetSelect(true);
            tapRightEye.GetComponent<SliderTapController>().SetSelect(false);

            currentEyeSide = 0;
            SetEyeDirection(poserMainManager.instance.GetCurrentModel_EyeDir(0));
        }
        else
        {
            tapLeftEye.GetComponent<SliderTapController>().SetSelect(false);
            tapRightEye.GetComponent<SliderTapController>().SetSelect(true);

            currentEyeSide = 1;
            SetEyeDirection(poserMainManager.instance.GetCurrentModel_EyeDir(1));
        }
    }

    void Awake()
    {
    }

    /// <summary>
    /// dirEyeControllers must hold at least nine entries, and the one at index 4 starts
    /// highlighted. The tab selection reads the current model's eye direction through
    /// poserMainManager, so that instance must exist before Start runs.
    /// </summary>
    void Start()
    {
        for (var i = 0; i < 9; i++)
        {
            if (i == 4)
            {
                dirEyeControllers[i].Init(gameObject, i, true);
            }
            else
            {
                dirEyeControllers[i].Init(gameObject, i, false);
            }
        }

        tapLeftEye.GetComponent<SliderTapController>().Init(gameObject, 0);
        tapRightEye.GetComponent<SliderTapController>().Init(gameObject, 1);

        EyeControlSelectTap(currentEyeSide);

        // Overwrites the direction that SetEyeDirection just stored from the model with 4.
        currentEyeDirection = 4;
    }

    /// <summary>
    /// Highlights the chosen button by re-initialising all nine with only _index marked, stores the
    /// index, then writes it to both eyes when shared mode or _forcedSame is set, otherwise only to
    /// currentEyeSide. _setUndoBuffer is forwarded to decide whether poserMainManager records the
    /// change.
    /// </summary>
    void SetEyeDirection(int _index, bool _forcedSame = false, bool _setUndoBuffer = false)
    {
        for (var i = 0; i < 9; i++)
        {
            if (i == _index)
            {
                dirEyeControllers[i].Init(gameObject, i, true);
            }
            else
            {
                dirEyeControllers[i].Init(gameObject, i, false);
            }
        }

        currentEyeDirection = _index;

        if (isSameEyeControl || _forcedSame)
        {
            poserMainManager.instance.SetCurrentModel_EyeDir(0, currentEyeDirection, _setUndoBuffer);
            poserMainManager.instance.SetCurrentModel_EyeDir(1, currentEyeDirection, _setUndoBuffer);
        }
        else
        {
            poserMainManager.instance.SetCurrentModel_EyeDir(currentEyeSide, currentEyeDirection, _setUndoBuffer);
        }
    }

    /// <summary>
    /// Passes true for the undo flag, so a direct button choice is recorded, unlike the internal
    /// refreshes caused by tab or mode changes.
    /// </summary>
    public void OnSelectedChild_EyeDirection(int _index)
    {
        SetEyeDirection(_index, false, true);
    }

    /// <summary>
    /// Checks only this object's own active flag, not whether its parents are active.
    /// </summary>
    public bool isAlive()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Clears the axis guides first, then hides the hand-pose, head-prop and shoe-prop buttons and
    /// the light gizmo so they are off when the panel is next shown.
    /// </summary>
    public void SetHideAll()
    {
        poserMainManager.instance.ResetAxisGuide();

        buttonHandPose.gameObject.SetActive(false);
        buttonHeadProp.gameObject.SetActive(false);
        buttonShoeProp.gameObject.SetActive(false);
        lightGizmo.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the light/camera and model flags are tested, so this is also true in either prop mode.
    /// </summary>
    public bool isJointMode()
    {
        if (!isLightMode && !isModelMover)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True on the frame the left mouse button is released or the first touch ends; Update uses it
    /// to end a drag.
    /// </summary>
    public bool isTouchUP()
    {
        if (Input.GetMouseButtonUp(0))
        {
            return true;
        }

        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebases the before values: for a model in world position and Euler angles, for a prop in
    /// local values. With neither mode set, or with a null target, nothing changes.
    /// </summary>
    public void SetOldPosition()
    {
        if (isModelMover && targetModel != null)
        {
            prevPositionValue = targetModel.transform.position;
            prevRotationValue = targetModel.transform.eulerAngles;
            prevScaleValue = targetModel.transform.localScale;
        }
        else if ((isGlobalPropMode || isHandPropMode) && targetJoint != null)
        {
            prevPositionValue = targetJoint.transform.localPosition;
            prevScaleValue = targetJoint.transform.localScale;
            prevRotationValue = targetJoint.transform.localEulerAngles;
        }
    }

    /// <summary>
    /// Compares the prop's world position, world Euler angles and local scale with the before
    /// values and sends one undo entry per property that differs, so a drag that changed only the
    /// scale records only a scale entry. Example: a move from (0,0,0) to (0.5,0,0) with no other
    /// change gives a single endMoveProp call. The before values are then set to the current ones.
    /// </summary>
    void AddWorkHistory_Prop()
    {
        if (prevPositionValue != targetJoint.transform.position)
        {
            poserMainManager.instance.endMoveProp(curSelectedProp_UniqueID, prevPositionValue, targetJoint.transform.position);
        }

        if (prevScaleValue != targetJoint.transform.localScale)
        {
            poserMainManager.instance.endScaleProp(curSelectedProp_UniqueID, prevScaleValue, targetJoint.transform.localScale);
        }

        if (prevRotationValue != targetJoint.transform.eulerAngles)
        {
            poserMainManager.instance.endRotProp(curSelectedProp_UniqueID, prevRotationValue, targetJoint.transform.eulerAngles);
        }

        prevPositionValue = targetJoint.transform.position;
        prevScaleValue = targetJoint.transform.localScale;
        prevRotationValue = targetJoint.transform.eulerAngles;
    }

    /// <summary>
    /// Same pattern as AddWorkHistory_Prop but in local space and keyed by owning model ID and hand
    /// side instead of the prop ID.
    /// </summary>
    void AddWorkHistory_HandProp()
    {
        if (prevPositionValue != targetJoint.transform.localPosition)
        {
            poserMainManager.instance.endMoveHandProp(curSelectedModelID, curSelectedHandSide, prevPositionValue, targetJoint.transform.localPosition);
        }

        if (prevScaleValue != targetJoint.transform.localScale)
        {
            poserMainManager.instance.endScaleHandProp(curSelectedModelID, curSelectedHandSide, prevScaleValue, targetJoint.transform.localScale);
        }

        if (prevRotationValue != targetJoint.transform.localEulerAngles)
        {
            poserMainManager.instance.endRotHandProp(curSelectedModelID, curSelectedHandSide, prevRotationValue, targetJoint.transform.localEulerAngles);
        }

        prevPositionValue = targetJoint.transform.localPosition;
        prevScaleValue = targetJoint.transform.localScale;
        prevRotationValue = targetJoint.transform.localEulerAngles;
    }

    /// <summary>
    /// Release handling runs before the per-frame dispatch, so on the release frame the sliders are
    /// already back at 0.5 and the dispatched update changes nothing.
    /// </summary>
    void Update()
    {
        if (isTouchUP())
        {
            sliderXAxis.value = 0.5f;
            sliderYAxis.value = 0.5f;
            sliderZAxis.value = 0.5f;
            sliderWAxis.value = 0.5f;

            // Discards partial step progress and any pending pause so the next drag starts fresh.
            stepSnapValue = 0;
            stepSnapDelay = 0;

            // Commits follow the same flag priority as the dispatch below: model, global prop,
            // hand prop, joint, then light or camera.
            if (isModelMover)
            {
                // Scale mode sends only the old scale; move and rotate modes both go through
                // endMoveModel with the old position and rotation.
                if (modeTypeModelControl == 1)
                {
                    if (isChangeValue)
                    {
                        poserMainManager.instance.endScaleModel(prevScaleValue);

                        prevScaleValue = targetModel.transform.localScale;
                    }
                }else
                {
                    if (isChangeValue)
                    {
                        poserMainManager.instance.endMoveModel(prevPositionValue, prevRotationValue);

                        prevPositionValue = targetModel.transform.position;
                        prevRotationValue = targetModel.transform.eulerAngles;
                    }
                }
            }
            else if (isGlobalPropMode)
            {
                if (isChangeValue)
                {
                    AddWorkHistory_Prop();
                }
            }
            else if (isHandPropMode)
            {
                if (isChangeValue)
                {
                    AddWorkHistory_HandProp();
                }
            }
            else if (!isLightMode)
            {
                if (isChangeValue)
                {
                    // Scale-capable joints (hands, head, or a foot in scale mode) record rotation
                    // plus scale; other joints record the rotations of the joint and its sub
                    // joint.
                    if (isScaleParts)
                    {
                        poserMainManager.instance.AddWork_RotateAndScaleJoint(curSelectedModelID, targetJointPrevValue, targetJointPrevScale, targetJoint);

                        targetJointPrevValue = targetJoint.transform.localRotation;
                        targetJointPrevScale = targetJoint.transform.localScale;
                    }
                    else
                    {
                        poserMainManager.instance.AddWork_RotateJoint(curSelectedModelID, targetJointPrevValue, targetSubJointPrevValue, targetJoint, targetSubJoint);

                        targetJointPrevValue = targetJoint.transform.localRotation;

                        // Many joints have no sub joint, so its baseline is only read when one
                        // exists.
                        if (targetSubJoint != null)
                            targetSubJointPrevValue = targetSubJoint.transform.localRotation;
                    }
                }
            }
            else
            {
                if (isChangeValue)
                {
                    // lightID 2 is the camera, and camera edits write no undo entry here.
                    if (lightID < 2)
                    {
                        if (lightID == 0)
                        {
                            poserMainManager.instance.AddWork_ChangeLight(lightID, prevDirectLight, dirLight.transform.localEulerAngles);
                            prevDirectLight = dirLight.transform.localEulerAngles;
                        }
                        else
                        {
                            poserMainManager.instance.AddWork_ChangeLight(lightID, prevBackLight, backLight.transform.localEulerAngles);
                            prevBackLight = backLight.transform.localEulerAngles;
                        }
                    }
                }
            }

            // Cleared on every release, even when nothing was committed, so each drag is judged on
            // its own.
            isChangeValue = false;
        }

        // Dispatch by flag priority: model mover first, then both prop modes, then camera (light
        // mode with lightID 2), then light, with joint rotation as the fallback.
        if (isModelMover)
        {
            updateModelMover();
        }
        else if (isGlobalPropMode)
        {
            updatePropControl();
        }
        else if (isHandPropMode)
        {
            updatePropControl();
        }
        else
        {
            if (lightID == 2 && isLightMode)
            {
                updateCameraGesture();
            }
            else if (isLightMode)
            {
                updateRotateValue_Light();
            }
            else
            {
                updateRotateValue();
            }
        }
    }

    /// <summary>
    /// Moves the prop along world axes. Each axis's deflection d is |value − 0.5| × 2, in 0..1,
    /// turned into a speed by pow(d, sliderAcce) × sliderPower from the option data. Below 0.5
    /// moves +X, −Y and +Z; above 0.5 moves the opposite way.
    /// </summary>
    public void updatePropControl_move()
    {
        float speedX = 0;

        // Step mode: speeds feed the shared stepSnapValue, and each time it reaches 0.5 the prop
        // jumps 0.5 units and all updates pause for 0.1 s. Example: slider X at 0 gives d 1; with
        // sliderAcce 1 and sliderPower 2 the speed is 2, so the threshold is crossed after 0.25 s
        // of holding.
        if (isStepSnapMove)
        {
            if (sliderXAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderXAxis.value) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 0.5f)
                {
                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;

                    // Both branches of each isGlobalPropMode test apply the same world-space
                    // change.
                    if (isGlobalPropMode)
                    {
                        targetJoint.transform.position += Vector3.right * 0.5f;
                    }
                    else
                    {
                        targetJoint.transform.position += Vector3.right * 0.5f;
                    }
                }
            }
            else if (sliderXAxis.value > 0.5f)
            {
                speedX = ((sliderXAxis.value - 0.5f) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 0.5f)
                {
                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;
                    if (isGlobalPropMode)
                    {
                        targetJoint.transform.position -= Vector3.right * 0.5f;
                    }
                    else
                    {
                        targetJoint.transform.position -= Vector3.right * 0.5f;
                    }

                }
            }

            if (sliderYAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderYAxis.value) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 0.5f)
                {
                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;
                    if (isGlobalPropMode)
                    {
                        targetJoint.transform.position += Vector3.down * 0.5f;
                    }
                    else
                    {
                        targetJoint.transform.position += Vector3.down * 0.5f;
                    }

                }
            }
            else if (sliderYAxis.value > 0.5f)
            {
                speedX = ((sliderYAxis.value - 0.5f) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 0.5f)
                {

                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;

                    if (isGlobalPropMode)
                    {
                        targetJoint.transform.position += Vector3.up * 0.5f;
                    }
                    else
                    {
                        targetJoint.transform.position += Vector3.up * 0.5f;
                    }

                }
            }

            if (sliderZAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderZAxis.value) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 0.5f)
                {
                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;

                    if (isGlobalPropMode)
                    {
                        targetJoint.transform.position += Vector3.forward * 0.5f;
                    }
                    else
                    {
                        targetJoint.transform.position += Vector3.forward * 0.5f;
                    }
                }
            }
            else if (sliderZAxis.value > 0.5f)
            {
                speedX = ((sliderZAxis.value - 0.5f) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 0.5f)
                {
                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;

                    if (isGlobalPropMode)
                    {
                        targetJoint.transform.position -= Vector3.forward * 0.5f;
                    }
                    else
                    {
                        targetJoint.transform.position -= Vector3.forward * 0.5f;
                    }
                }
            }
        }
        else
        {
            // Continuous mode: the position changes by speed × Time.deltaTime each frame, so the
            // rate is in units per second regardless of frame rate. Example: slider Y at 0.75
            // gives d 0.5; with sliderAcce 2 and sliderPower 1 the speed is 0.25, and the prop
            // rises 0.25 units per second.
            if (sliderXAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderXAxis.value) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                isChangeValue = true;

                if (isGlobalPropMode)
                {
                    targetJoint.transform.position += Vector3.right * speedX * Time.deltaTime;
                }
                else
                {
                    targetJoint.transform.position += Vector3.right * speedX * Time.deltaTime;
                }
            }
            else if (sliderXAxis.value > 0.5f)
            {
                speedX = ((sliderXAxis.value - 0.5f) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
                speedX = -speedX;

                isChangeValue = true;

                if (isGlobalPropMode)
                {
                    targetJoint.transform.position += Vector3.right * speedX * Time.deltaTime;
                }
                else
                {
                    targetJoint.transform.position += Vector3.right * speedX * Time.deltaTime;
                }
            }

            if (sliderYAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderYAxis.value) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                isChangeValue = true;

                if (isGlobalPropMode)
                {
                    targetJoint.transform.position += Vector3.down * speedX * Time.deltaTime;
                }
                else
                {
                    targetJoint.transform.position += Vector3.down * speedX * Time.deltaTime;
                }
            }
            else if (sliderYAxis.value > 0.5f)
            {
                speedX = ((sliderYAxis.value - 0.5f) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
                speedX = -speedX;

                isChangeValue = true;

                if (isGlobalPropMode)
                {
                    targetJoint.transform.position += Vector3.down * speedX * Time.deltaTime;
                }
                else
                {
                    targetJoint.transform.position += Vector3.down * speedX * Time.deltaTime;
                }
            }

            if (sliderZAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderZAxis.value) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                isChangeValue = true;

                if (isGlobalPropMode)
                {
                    targetJoint.transform.position += Vector3.forward * speedX * Time.deltaTime;
                }
                else
                {
                    targetJoint.transform.position += Vector3.forward * speedX * Time.deltaTime;
                }
            }
            else if (sliderZAxis.value > 0.5f)
            {
                speedX = ((sliderZAxis.value - 0.5f) * 2.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
                speedX = -speedX;

                isChangeValue = true;

                if (isGlobalPropMode)
                {
                    targetJoint.transform.position += Vector3.forward * speedX * Time.deltaTime;
                }
                else
                {
                    targetJoint.transform.position += Vector3.forward * speedX * Time.deltaTime;
                }
            }
        }
    }

    /// <summary>
    /// Scales the prop per axis: W drives X scale, the X slider drives Y scale, the Y slider drives
    /// Z scale and the Z slider all three. Below 0.5 shrinks and above grows, at half the curved
    /// speed per second. Example: W at 1 gives d 1; with sliderAcce 1 and sliderPower 1 the X scale
    /// grows 0.5 per second.
    /// </summary>
    public void updatePropControl_scale()
    {
        float speedX = 0;

        if (sliderWAxis.value < 0.5f)
        {
            speedX = ((0.5f - sliderWAxis.value) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;

            targetJoint.transform.localScale -= new Vector3(speedX * Time.deltaTime * 0.5f, 0, 0);
        }
        else if (sliderWAxis.value > 0.5f)
        {
            speedX = ((sliderWAxis.value - 0.5f) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            speedX = -speedX;

            isChangeValue = true;

            targetJoint.transform.localScale -= new Vector3(speedX * Time.deltaTime * 0.5f, 0, 0);
        }

        if (sliderXAxis.value < 0.5f)
        {
            speedX = ((0.5f - sliderXAxis.value) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;

            targetJoint.transform.localScale -= new Vector3(0, speedX * Time.deltaTime * 0.5f, 0);
        }
        else if (sliderXAxis.value > 0.5f)
        {
            speedX = ((sliderXAxis.value - 0.5f) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
            speedX = -speedX;

            isChangeValue = true;

            targetJoint.transform.localScale -= new Vector3(0, speedX * Time.deltaTime * 0.5f, 0);
        }

        if (sliderYAxis.value < 0.5f)
        {
            speedX = ((0.5f - sliderYAxis.value) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;

            targetJoint.transform.localScale -= new Vector3(0, 0, speedX * Time.deltaTime * 0.5f);
        }
        else if (sliderYAxis.value > 0.5f)
        {
            speedX = ((sliderYAxis.value - 0.5f) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
            speedX = -speedX;

            isChangeValue = true;

            targetJoint.transform.localScale -= new Vector3(0, 0, speedX * Time.deltaTime * 0.5f);
        }

        if (sliderZAxis.value < 0.5f)
        {
            speedX = ((0.5f - sliderZAxis.value) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;

            targetJoint.transform.localScale -= new Vector3(speedX * Time.deltaTime * 0.5f, speedX * Time.deltaTime * 0.5f, speedX * Time.deltaTime * 0.5f);
        }
        else if (sliderZAxis.value > 0.5f)
        {
            speedX = ((sliderZAxis.value - 0.5f) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
            speedX = -speedX;

            isChangeValue = true;

            targetJoint.transform.localScale -= new Vector3(speedX * Time.deltaTime * 0.5f, speedX * Time.deltaTime * 0.5f, speedX * Time.deltaTime * 0.5f);
        }
    }

    /// <summary>
    /// While a step pause is running nothing else happens this frame, axis guide updates included.
    /// </summary>
    public void updatePropControl()
    {
        if (stepSnapDelay > 0)
        {
            stepSnapDelay -= Time.deltaTime;
            return;
        }

        // Move and scale hide the axis guide; rotate shows it itself.
        if (modeTypePropControl == 0)
        {
            if (AxisGuide != null)
                AxisGuide.SetActive(false);

            updatePropControl_move();
        }
        else if (modeTypePropControl == 1)
        {
            if (AxisGuide != null)
                AxisGuide.SetActive(false);

            updatePropControl_scale();
        }
        else if (modeTypePropControl == 2)
        {
            updatePropControl_Rotate();
        }
    }

    /// <summary>
    /// Steps the model by 0.5 units along its own right, up and forward axes through the shared
    /// accumulator. Below 0.5 moves +right, −up and −forward; above 0.5 moves the opposite way.
    /// </summary>
    public void updateModelMover_StepMover()
    {
        float speedX = 0;

        if (sliderXAxis.value < 0.5f)
        {

            speedX = ((0.5f - sliderXAxis.value) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            stepSnapValue += speedX * Time.deltaTime;

            if (stepSnapValue >= 0.5f)
            {

                isChangeValue = true;

                stepSnapDelay = 0.1f;
                stepSnapValue = 0;

                targetModel.transform.position += targetModel.transform.right * 0.5f;

            }

        }
        else if (sliderXAxis.value > 0.5f)
        {

            speedX = ((sliderXAxis.value - 0.5f) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            stepSnapValue += speedX * Time.deltaTime;

            if (stepSnapValue >= 0.5f)
            {


                isChangeValue = true;

                stepSnapDelay = 0.1f;
                stepSnapValue = 0;

                targetModel.transform.position -= targetModel.transform.right * 0.5f;
            }
        }

        if (sliderYAxis.value < 0.5f)
        {

            speedX = ((0.5f - sliderYAxis.value) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            stepSnapValue += speedX * Time.deltaTime;

            if (stepSnapValue >= 0.5f)
            {

                isChangeValue = true;

                stepSnapDelay = 0.1f;
                stepSnapValue = 0;

                targetModel.transform.position -= targetModel.transform.up * 0.5f;
            }

        }
        else if (sliderYAxis.value > 0.5f)
        {

            speedX = ((sliderYAxis.value - 0.5f) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            stepSnapValue += speedX * Time.deltaTime;

            if (stepSnapValue >= 0.5f)
            {


                isChangeValue = true;

                stepSnapDelay = 0.1f;
                stepSnapValue = 0;

                targetModel.transform.position += targetModel.transform.up * 0.5f;
            }



        }

        if (sliderZAxis.value < 0.5f)
        {

            speedX = ((0.5f - sliderZAxis.value) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            stepSnapValue += speedX * Time.deltaTime;

            if (stepSnapValue >= 0.5f)
            {

                isChangeValue = true;

                stepSnapDelay = 0.1f;
                stepSnapValue = 0;

                targetModel.transform.position -= targetModel.transform.forward * 0.5f;

            }
        }
        else if (sliderZAxis.value > 0.5f)
        {

            speedX = ((sliderZAxis.value - 0.5f) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            stepSnapValue += speedX * Time.deltaTime;

            if (stepSnapValue >= 0.5f)
            {


                isChangeValue = true;

                stepSnapDelay = 0.1f;
                stepSnapValue = 0;

                targetModel.transform.position += targetModel.transform.forward * 0.5f;
            }


        }
    }

    /// <summary>
    /// Continuous counterpart of the step mover, along the model's own axes with the same sign
    /// rules, so unlike props the direction turns with the model.
    /// </summary>
    public void updateModelMover_NormalMove()
    {
        float speedX = 0;

        if (sliderXAxis.value < 0.5f)
        {

            speedX = ((0.5f - sliderXAxis.value) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;

            targetModel.transform.position += targetModel.transform.right * speedX * Time.deltaTime;

        }
        else if (sliderXAxis.value > 0.5f)
        {

            speedX = ((sliderXAxis.value - 0.5f) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            speedX = -speedX;


            isChangeValue = true;

            targetModel.transform.position += targetModel.transform.right * speedX * Time.deltaTime;


        }

        if (sliderYAxis.value < 0.5f)
        {

            speedX = ((0.5f - sliderYAxis.value) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;


            targetModel.transform.position += -targetModel.transform.up * speedX * Time.deltaTime;


        }
        else if (sliderYAxis.value > 0.5f)
        {

            speedX = ((sliderYAxis.value - 0.5f) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            speedX = -speedX;


            isChangeValue = true;

            targetModel.transform.position += -targetModel.transform.up * speedX * Time.deltaTime;


        }

        if (sliderZAxis.value < 0.5f)
        {

            speedX = ((0.5f - sliderZAxis.value) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;



            targetModel.transform.position += -targetModel.transform.forward * speedX * Time.deltaTime;



        }
        else if (sliderZAxis.value > 0.5f)
        {

            speedX = ((sliderZAxis.value - 0.5f) * 2.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
            speedX = -speedX;


            isChangeValue = true;

            targetModel.transform.position += -targetModel.transform.forward * speedX * Time.deltaTime;



        }
    }

    /// <summary>
    /// Uniform model scale from the Z slider only. The deflection is not doubled here, so d runs
    /// 0..0.5, and the new size is read from the X component and written to all three, clamped to
    /// 0.2 when shrinking and 3 when growing. Example: Z at 1 gives 0.5; with sliderAcce 1 and
    /// sliderPower 1 the size grows 0.25 per second until it reaches 3.
    /// </summary>
    public void updateModelMove_Scale()
    {
        float speedX = 0;

        if (sliderZAxis.value < 0.5f)
        {
            speedX = 0.5f - sliderZAxis.value;
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            float newScale = targetJoint.transform.localScale.x - speedX * Time.deltaTime * 0.5f;

            // Each branch moves the size one way, so only the bound in that direction is checked.
            if (newScale < 0.2f)
                newScale = 0.2f;

            targetJoint.transform.localScale = new Vector3(newScale, newScale, newScale);

            isChangeValue = true;
        }
        else if (sliderZAxis.value > 0.5f)
        {
            speedX = sliderZAxis.value - 0.5f;
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
            speedX = -speedX;

            float newScale = targetJoint.transform.localScale.x - speedX * Time.deltaTime * 0.5f;

            if (newScale > 3f)
                newScale = 3f;

            targetJoint.transform.localScale = new Vector3(newScale, newScale, newScale);

            isChangeValue = true;
        }
    }

    /// <summary>
    /// Turns the model about world Y by adding to its Euler angles. The deflection is multiplied by
    /// 14, so a fully pushed slider gives 7 before the curve; with sliderAcce 2 and sliderPower 1
    /// that is 49 degrees per second. Below 0.5 turns positively.
    /// </summary>
    public void updateModelMover_Rotate()
    {
        float speedX = 0;

        if (sliderYAxis.value < 0.5f)
        {

            speedX = ((0.5f - sliderYAxis.value) * 14.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;


            targetModel.transform.eulerAngles += new Vector3(0, speedX * Time.deltaTime, 0);

            isChangeValue = true;
        }
        else if (sliderYAxis.value > 0.5f)
        {
            speedX = ((sliderYAxis.value - 0.5f) * 14.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
            speedX = -speedX;


            targetModel.transform.eulerAngles += new Vector3(0, speedX * Time.deltaTime, 0);

            isChangeValue = true;
        }
    }

    /// <summary>
    /// Stepped rotation in 15 degree jumps. Unlike the other step methods the accumulator is
    /// signed: below 0.5 adds toward +15 and above subtracts toward −15, so reversing direction
    /// first cancels the progress already built up.
    /// </summary>
    public void updateModelMover_RotateStepSnap()
    {
        float speedX = 0;

        if (sliderYAxis.value < 0.5f)
        {
            speedX = ((0.5f - sliderYAxis.value) * 14.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            stepSnapValue += speedX * Time.deltaTime;

            if (stepSnapValue >= 15)
            {

                targetModel.transform.eulerAngles += new Vector3(0, 15, 0);

                isChangeValue = true;

                stepSnapDelay = 0.1f;
                stepSnapValue = 0;
            }

        }
        else if (sliderYAxis.value > 0.5f)
        {


            speedX = ((sliderYAxis.value - 0.5f) * 14.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            stepSnapValue -= speedX * Time.deltaTime;

            if (stepSnapValue <= -15)
            {

                targetModel.transform.eulerAngles += new Vector3(0, -15, 0);

                isChangeValue = true;

                stepSnapDelay = 0.1f;
                stepSnapValue = 0;
            }

        }
    }

    /// <summary>
    /// The step pause gates all model handling. Modes: 0 move (stepped or continuous per
    /// isStepSnapMove), 1 uniform scale, any other value rotation (stepped or continuous per
    /// isStepSnapRot).
    /// </summary>
    public void updateModelMover()
    {
        if (stepSnapDelay > 0)
        {
            stepSnapDelay -= Time.deltaTime;
            return;
        }

        if (modeTypeModelControl == 0)
        {
            if (isStepSnapMove)
            {
                updateModelMover_StepMover();
            }
            else
            {
                updateModelMover_NormalMove();
            }
        }
        else if (modeTypeModelControl == 1)
        {
            updateModelMove_Scale();
        }
        else
        {
            if (!isStepSnapRot)
            {
                updateModelMover_Rotate();
            }
            else
            {
                updateModelMover_RotateStepSnap();
            }
        }
    }

    /// <summary>
    /// Camera mapping: W pans horizontally, X pans vertically, Y and Z rotate. Pan deflection is
    /// scaled by 3 and handed over as a velocity without Time.deltaTime; rotation is scaled by 2
    /// and multiplied by Time.deltaTime here. Below 0.5 gives positive values.
    /// </summary>
    public void updateCameraGesture()
    {
        float cameraPanValue_X = 0;
        float cameraPanValue_Y = 0;
        float cameraRotValue_X = 0;
        float cameraRotValue_Z = 0;

        if (sliderWAxis.value < 0.5f)
        {
            cameraPanValue_X = ((0.5f - sliderWAxis.value) * 3.0f);
            cameraPanValue_X = Mathf.Pow(cameraPanValue_X, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;
        }
        else if (sliderWAxis.value > 0.5f)
        {
            cameraPanValue_X = ((sliderWAxis.value - 0.5f) * 3.0f);
            cameraPanValue_X = Mathf.Pow(cameraPanValue_X, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
            cameraPanValue_X = -cameraPanValue_X;

            isChangeValue = true;
        }

        if (sliderXAxis.value < 0.5f)
        {
            cameraPanValue_Y = ((0.5f - sliderXAxis.value) * 3.0f);
            cameraPanValue_Y = Mathf.Pow(cameraPanValue_Y, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;
        }
        else if (sliderXAxis.value > 0.5f)
        {
            cameraPanValue_Y = ((sliderXAxis.value - 0.5f) * 3.0f);
            cameraPanValue_Y = Mathf.Pow(cameraPanValue_Y, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;
            cameraPanValue_Y = -cameraPanValue_Y;
        }

        if (sliderYAxis.value < 0.5f)
        {
            cameraRotValue_X = ((0.5f - sliderYAxis.value) * 2.0f);
            cameraRotValue_X = Mathf.Pow(cameraRotValue_X, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;
        }
        else if (sliderYAxis.value > 0.5f)
        {
            cameraRotValue_X = ((sliderYAxis.value - 0.5f) * 2.0f);
            cameraRotValue_X = Mathf.Pow(cameraRotValue_X, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;
            cameraRotValue_X = -cameraRotValue_X;
        }

        if (sliderZAxis.value < 0.5f)
        {
            cameraRotValue_Z = ((0.5f - sliderZAxis.value) * 2.0f);
            cameraRotValue_Z = Mathf.Pow(cameraRotValue_Z, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;
        }
        else if (sliderZAxis.value > 0.5f)
        {
            cameraRotValue_Z = ((sliderZAxis.value - 0.5f) * 2.0f);
            cameraRotValue_Z = Mathf.Pow(cameraRotValue_Z, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            isChangeValue = true;
            cameraRotValue_Z = -cameraRotValue_Z;
        }

        // isChangeValue stays set for the rest of the drag once any slider moves, so the zero
        // checks below decide which camera calls are made each frame.
        if (isChangeValue)
        {
            if (cameraPanValue_X != 0 || cameraPanValue_Y != 0)
                poserMainManager.instance.gestureCameraConroller.SetMenualPanVelocity(cameraPanValue_X, cameraPanValue_Y);

            if (cameraRotValue_X != 0 || cameraRotValue_Z != 0)
                poserMainManager.instance.gestureCameraConroller.CameraMoveManual(cameraRotValue_X * Time.deltaTime, cameraRotValue_Z * Time.deltaTime);
        }
    }

    /// <summary>
    /// Rotates the prop about its own axes with the deflection scaled by 10. The guide shows the
    /// first deflected axis in X, Y, Z order: laid along X for the X slider, upright for Y, along Z
    /// for Z.
    /// </summary>
    public void updatePropControl_Rotate()
    {

        if (SubAxisGuide != null)
            SubAxisGuide.SetActive(false);

        if (AxisGuide != null)
        {
            AxisGuide.SetActive(false);

            if (sliderXAxis.value != 0.5f)
            {
                AxisGuide.SetActive(true);
                AxisGuide.transform.localEulerAngles = new Vector3(0, 0, 90);
            }
            else if (sliderYAxis.value != 0.5f)
            {
                AxisGuide.SetActive(true);
                AxisGuide.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else if (sliderZAxis.value != 0.5f)
            {
                AxisGuide.SetActive(true);
                AxisGuide.transform.localEulerAngles = new Vector3(90, 0, 0);
            }
        }

        float speedX = 0;

        // Stepped: 15 degree turns through the shared accumulator with a 0.1 s pause after each.
        // Below 0.5 turns positively about the axis, above negatively.
        if (isStepSnapRot)
        {
            if (sliderXAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderXAxis.value) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 15)
                {
                    targetJoint.transform.Rotate(Vector3.right * 15, Space.Self);

                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;
                }

            }
            else if (sliderXAxis.value > 0.5f)
            {
                speedX = ((sliderXAxis.value - 0.5f) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 15)
                {
                    targetJoint.transform.Rotate(Vector3.left * 15, Space.Self);

                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;
                }

            }

            if (sliderYAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderYAxis.value) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 15)
                {
                    targetJoint.transform.Rotate(Vector3.up * 15, Space.Self);

                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;
                }
            }
            else if (sliderYAxis.value > 0.5f)
            {
                speedX = ((sliderYAxis.value - 0.5f) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 15)
                {
                    targetJoint.transform.Rotate(Vector3.up * -15, Space.Self);

                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;
                }

            }

            if (sliderZAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderZAxis.value) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 15)
                {
                    targetJoint.transform.Rotate(Vector3.forward * 15, Space.Self);

                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;
                }

            }
            else if (sliderZAxis.value > 0.5f)
            {

                speedX = ((sliderZAxis.value - 0.5f) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                stepSnapValue += speedX * Time.deltaTime;

                if (stepSnapValue >= 15)
                {
                    targetJoint.transform.Rotate(Vector3.forward * -15, Space.Self);

                    isChangeValue = true;

                    stepSnapDelay = 0.1f;
                    stepSnapValue = 0;
                }


            }
        }
        else
        {
            // Continuous: degrees per second equal the curved speed. Example: X at 0.25 gives 2.5;
            // with sliderAcce 1 and sliderPower 4 that is 10 degrees per second positively about
            // local X.
            if (sliderXAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderXAxis.value) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                targetJoint.transform.Rotate(Vector3.right * speedX * Time.deltaTime, Space.Self);

                isChangeValue = true;
            }
            else if (sliderXAxis.value > 0.5f)
            {

                speedX = ((sliderXAxis.value - 0.5f) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                targetJoint.transform.Rotate(Vector3.right * -speedX * Time.deltaTime, Space.Self);

                isChangeValue = true;

            }

            if (sliderYAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderYAxis.value) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                targetJoint.transform.Rotate(Vector3.up * speedX * Time.deltaTime, Space.Self);

                isChangeValue = true;
            }
            else if (sliderYAxis.value > 0.5f)
            {
                speedX = ((sliderYAxis.value - 0.5f) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                targetJoint.transform.Rotate(Vector3.up * -speedX * Time.deltaTime, Space.Self);

                isChangeValue = true;
            }

            if (sliderZAxis.value < 0.5f)
            {
                speedX = ((0.5f - sliderZAxis.value) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                targetJoint.transform.Rotate(Vector3.forward * speedX * Time.deltaTime, Space.Self);

                isChangeValue = true;
            }
            else if (sliderZAxis.value > 0.5f)
            {

                speedX = ((sliderZAxis.value - 0.5f) * 10.0f);
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                targetJoint.transform.Rotate(Vector3.forward * -speedX * Time.deltaTime, Space.Self);

                isChangeValue = true;
            }
        }

    }

    /// <summary>
    /// Light rotation and intensity. lightID 0 edits dirLight and any other value backLight. X and
    /// Y turn the light about its own axes as in joint rotation; Z changes intensity linearly, not
    /// through the option curve, at up to 1 per second, clamped to 0..1.2.
    /// </summary>
    public void updateRotateValue_Light()
    {
        if (SubAxisGuide != null)
            SubAxisGuide.SetActive(false);

        if (AxisGuide != null)
        {
            AxisGuide.SetActive(false);
        }

        GameObject targetLight;
        if (lightID == 0)
        {
            targetLight = dirLight;
        }
        else
        {
            targetLight = backLight;
        }

        float speedX = 0;

        if (sliderXAxis.value < 0.5f)
        {
            speedX = ((0.5f - sliderXAxis.value) * 10.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            targetLight.transform.Rotate(Vector3.right * speedX * Time.deltaTime, Space.Self);

            isChangeValue = true;
        }
        else if (sliderXAxis.value > 0.5f)
        {

            speedX = ((sliderXAxis.value - 0.5f) * 10.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            targetLight.transform.Rotate(Vector3.right * -speedX * Time.deltaTime, Space.Self);

            isChangeValue = true;
        }

        if (sliderYAxis.value < 0.5f)
        {
            speedX = ((0.5f - sliderYAxis.value) * 10.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            targetLight.transform.Rotate(Vector3.up * speedX * Time.deltaTime, Space.Self);

            isChangeValue = true;
        }
        else if (sliderYAxis.value > 0.5f)
        {
            speedX = ((sliderYAxis.value - 0.5f) * 10.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            targetLight.transform.Rotate(Vector3.up * -speedX * Time.deltaTime, Space.Self);

            isChangeValue = true;
        }

        // Intensity edits leave isChangeValue as it is; only the rotations above set it.
        if (sliderZAxis.value < 0.5f)
        {
            speedX = ((0.5f - sliderZAxis.value) * 2.0f);

            targetLight.GetComponent<Light>().intensity -= speedX * Time.deltaTime;

            if (targetLight.GetComponent<Light>().intensity < 0)
                targetLight.GetComponent<Light>().intensity = 0;
        }
        else if (sliderZAxis.value > 0.5f)
        {
            speedX = ((sliderZAxis.value - 0.5f) * 2.0f);

            targetLight.GetComponent<Light>().intensity += speedX * Time.deltaTime;

            if (targetLight.GetComponent<Light>().intensity > 1.2f)
                targetLight.GetComponent<Light>().intensity = 1.2f;
        }

        // Copies the light's rotation onto the gizmo so the on-screen arrow follows the light.
        if (isChangeValue)
        {
            lightGizmo.transform.localRotation = targetLight.transform.localRotation;
        }
    }

    /// <summary>
    /// Joint rotation per frame about the joint's local axes, with the deflection scaled by 10.
    /// speedY keeps the signed Y rate so a following sub joint can copy it.
    /// </summary>
    public void updateRotateValue()
    {
        if (SubAxisGuide != null)
            SubAxisGuide.SetActive(false);

        if (AxisGuide != null)
            AxisGuide.SetActive(false);

        // Guides are driven only when both exist. The W guide appears only for sub-joint rotation
        // and is laid along X when SubJointAxis is Vector3.right, otherwise upright.
        if (AxisGuide != null && SubAxisGuide != null)
        {
            if (sliderXAxis.value != 0.5f)
            {
                AxisGuide.SetActive(true);
                AxisGuide.transform.localEulerAngles = new Vector3(0, 0, 90);

            }
            else if (sliderYAxis.value != 0.5f)
            {
                AxisGuide.SetActive(true);
                AxisGuide.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else if (sliderZAxis.value != 0.5f)
            {
                AxisGuide.SetActive(true);
                AxisGuide.transform.localEulerAngles = new Vector3(90, 0, 0);
            }
            else if (sliderWAxis.value != 0.5f)
            {
                if (!isScaleParts)
                {
                    SubAxisGuide.SetActive(true);

                    if (SubJointAxis == Vector3.right)
                    {
                        SubAxisGuide.transform.localEulerAngles = new Vector3(0, 0, 90);
                    }
                    else
                    {
                        SubAxisGuide.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                }
            }
        }

        float speedX = 0;
        float speedY = 0;

        if (sliderXAxis.value < 0.5f)
        {
            speedX = ((0.5f - sliderXAxis.value) * 10.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            targetJoint.transform.Rotate(Vector3.right * speedX * Time.deltaTime, Space.Self);

            isChangeValue = true;
        }
        else if (sliderXAxis.value > 0.5f)
        {

            speedX = ((sliderXAxis.value - 0.5f) * 10.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            targetJoint.transform.Rotate(Vector3.right * -speedX * Time.deltaTime, Space.Self);

            isChangeValue = true;

        }

        if (sliderYAxis.value < 0.5f)
        {
            speedX = ((0.5f - sliderYAxis.value) * 10.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            targetJoint.transform.Rotate(Vector3.up * speedX * Time.deltaTime, Space.Self);

            // Stored before the Z block reuses speedX.
            speedY = speedX;

            isChangeValue = true;
        }
        else if (sliderYAxis.value > 0.5f)
        {
            speedX = ((sliderYAxis.value - 0.5f) * 10.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            targetJoint.transform.Rotate(Vector3.up * -speedX * Time.deltaTime, Space.Self);

            speedY = -speedX;

            isChangeValue = true;
        }

        if (sliderZAxis.value < 0.5f)
        {
            speedX = ((0.5f - sliderZAxis.value) * 10.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            targetJoint.transform.Rotate(Vector3.forward * speedX * Time.deltaTime, Space.Self);

            isChangeValue = true;
        }
        else if (sliderZAxis.value > 0.5f)
        {

            speedX = ((sliderZAxis.value - 0.5f) * 10.0f);
            speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

            targetJoint.transform.Rotate(Vector3.forward * -speedX * Time.deltaTime, Space.Self);

            isChangeValue = true;
        }

        // Uniform joint scale from W with undoubled deflection and an extra 0.5 factor, checked
        // against the X component and clamped to 0.7..2.5. Example: W at 1 gives 0.5; with
        // sliderAcce 1 and sliderPower 1 the joint grows 0.25 per second.
        if (isScaleParts)
        {
            if (sliderWAxis.value < 0.5f)
            {
                speedX = 0.5f - sliderWAxis.value;
                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower * Time.deltaTime * 0.5f;

                targetJoint.transform.localScale -= new Vector3(speedX, speedX, speedX);

                if (targetJoint.transform.localScale.x <= 0.7f)
                    targetJoint.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

                isChangeValue = true;
            }
            else if (sliderWAxis.value > 0.5f)
            {
                speedX = sliderWAxis.value - 0.5f;

                speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower * Time.deltaTime * 0.5f;

                targetJoint.transform.localScale += new Vector3(speedX, speedX, speedX);

                isChangeValue = true;

                if (targetJoint.transform.localScale.x > 2.5f)
                    targetJoint.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            }
        }

        if (targetSubJoint != null)
        {
            // With zero force and no scaling, W rotates the sub joint about SubJointAxis; with
            // non-zero force the sub joint turns about local Y at subJointForce times the main
            // joint's Y rate. Example: the default 0.6666 and a main yaw of 30 degrees per second
            // give about 20. With zero force and scaling on, W scales and the sub joint stays
            // still.
            if (subJointForce == 0 && !isScaleParts)
            {
                if (sliderWAxis.value < 0.5f)
                {
                    speedX = ((0.5f - sliderWAxis.value) * 10.0f);
                    speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                    targetSubJoint.transform.Rotate(SubJointAxis * speedX * Time.deltaTime, Space.Self);

                    isChangeValue = true;
                }
                else if (sliderWAxis.value > 0.5f)
                {

                    speedX = ((sliderWAxis.value - 0.5f) * 10.0f);
                    speedX = Mathf.Pow(speedX, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

                    targetSubJoint.transform.Rotate(SubJointAxis * -speedX * Time.deltaTime, Space.Self);

                    isChangeValue = true;
                }
            }
            else if (subJointForce != 0)
            {
                if (speedY != 0)
                {

                    targetSubJoint.transform.Rotate(Vector3.up * speedY * Time.deltaTime * subJointForce, Space.Self);

                    isChangeValue = true;
                }
            }
        }
    }

    public void OnClickSwitchButton(int _value)
    {
        SetSwitchMode(_value);
    }

    /// <summary>
    /// Foot sub-mode 0 enables all four sliders for rotation; 1 leaves only W, and isScaleParts
    /// makes W scale the foot and switches the undo call in Update.
    /// </summary>
    public void ChangeFoot_RotOrScale(int _mode)
    {
        if (_mode == 0)
        {
            SetSliderToggle(true, true, true, true);
            labelWName.gameObject.GetComponent<PoserFixedString>().SetText(46);
            workmode_FootRot_or_ScaleMode = 0;
            isScaleParts = false;
        }
        else
        {
            SetSliderToggle(false, false, false, true);
            labelWName.gameObject.GetComponent<PoserFixedString>().SetText(172);
            workmode_FootRot_or_ScaleMode = 1;
            isScaleParts = true;
        }
    }

    /// <summary>
    /// 0 shows the normal sliders and 1 the eye grid. Either way the current eye's stored direction
    /// is re-applied through SetEyeDirection, which refreshes the highlighted button.
    /// </summary>
    public void ChangeEyeOrHead(int _mode)
    {
        if (_mode == 0)
        {
            groupEyeDirController.SetActive(false);
            groupMainController.SetActive(true);
        }
        else
        {
            groupEyeDirController.SetActive(true);
            groupMainController.SetActive(false);
        }

        workmode_Eye_or_Head = _mode;

        if (currentEyeSide == 0)
        {
            SetEyeDirection(poserMainManager.instance.GetCurrentModel_EyeDir(0));
        }
        else
        {
            SetEyeDirection(poserMainManager.instance.GetCurrentModel_EyeDir(1));
        }
    }

    /// <summary>
    /// Routing order: head joints, light mode, foot joints, then move, scale or rotate for models,
    /// props and other targets.
    /// </summary>
    public void SetSwitchMode(int _targetMode)
    {
        if (isHead_or_EyeMode)
        {
            ChangeEyeOrHead(_targetMode);
        }
        else
        {
            if (isLightMode)
            {
                ChangeLightMode(_targetMode);

                lightID = _targetMode;
            }
            else
            {
                if (isFootRot_or_ScaleMode)
                {
                    ChangeFoot_RotOrScale(_targetMode);
                }
                else
                {
                    // All four sliders are re-enabled first; the scale and rotate cases then
                    // narrow this.
                    SetSliderToggle(true, true, true, true);

                    // Baselines are taken in local space here, replacing whatever world values the
                    // SetData methods stored.
                    if (isModelMover)
                    {
                        prevPositionValue = targetModel.transform.localPosition;
                        prevScaleValue = targetModel.transform.localScale;
                        prevRotationValue = targetModel.transform.localEulerAngles;
                    }
                    else
                    {
                        prevPositionValue = targetJoint.transform.localPosition;
                        prevScaleValue = targetJoint.transform.localScale;
                        prevRotationValue = targetJoint.transform.localEulerAngles;
                    }

                    // Centering stops a held deflection from acting in the new sub-mode.
                    sliderXAxis.value = 0.5f;
                    sliderYAxis.value = 0.5f;
                    sliderZAxis.value = 0.5f;
                    sliderWAxis.value = 0.5f;

                    switch (_targetMode)
                    {
                        case 0: //move
                            {
                                SetSliderSize(3);

                                sliderWAxis.gameObject.SetActive(false);


                                labelXName.gameObject.GetComponent<PoserFixedString>().SetText(124);
                                labelYName.gameObject.GetComponent<PoserFixedString>().SetText(125);
                                labelZName.gameObject.GetComponent<PoserFixedString>().SetText(141);

                                labelJointName.gameObject.GetComponent<PoserFixedString>().SetText(198);

                                buttonStepSnapRot.gameObject.SetActive(false);
                                buttonStepSnapMove.gameObject.SetActive(true);

                                RefreshStepSnapButton();
                            }
                            break;

                        case 1: //scale
                            {
                                // Models and hand props scale uniformly, so only Z stays enabled
                                // in a three-slider layout; global props get all four (W, X and Y
                                // per axis, Z uniform).
                                if (isHandPropMode || isModelMover)
                                {
                                    SetSliderSize(3);

                                    sliderWAxis.gameObject.SetActive(false);

                                    labelWName.gameObject.GetComponent<PoserFixedString>().SetText(169);

                                    labelXName.gameObject.GetComponent<PoserFixedString>().SetText(170);
                                    labelYName.gameObject.GetComponent<PoserFixedString>().SetText(171);
                                    labelZName.gameObject.GetComponent<PoserFixedString>().SetText(172);

                                    labelJointName.gameObject.GetComponent<PoserFixedString>().SetText(199);

                                    SetSliderToggle(false, false, true, false);

                                }else
                                {
                                    SetSliderSize(4);

                                    sliderWAxis.gameObject.SetActive(true);

                                    labelWName.gameObject.GetComponent<PoserFixedString>().SetText(169);

                                    labelXName.gameObject.GetComponent<PoserFixedString>().SetText(170);
                                    labelYName.gameObject.GetComponent<PoserFixedString>().SetText(171);
                                    labelZName.gameObject.GetComponent<PoserFixedString>().SetText(172);

                                    labelJointName.gameObject.GetComponent<PoserFixedString>().SetText(199);
                                }

                                buttonStepSnapRot.gameObject.SetActive(false);
                                buttonStepSnapMove.gameObject.SetActive(false);

                                RefreshStepSnapButton();
                            }
                            break;

                        case 2: //rot
                            {
                                SetSliderSize(3);

                                // Models rotate only about Y, matching updateModelMover_Rotate.
                                if (isModelMover)
                                { 
                                    SetSliderToggle(false, true, false, false); 
                                 
                                }
                                else
                                {
                                    SetSliderToggle(true, true, true, false);
                                }

                                sliderWAxis.gameObject.SetActive(false);

                                labelXName.gameObject.GetComponent<PoserFixedString>().SetText(42);
                                labelYName.gameObject.GetComponent<PoserFixedString>().SetText(43);
                                labelZName.gameObject.GetComponent<PoserFixedString>().SetText(44);

                                labelJointName.gameObject.GetComponent<PoserFixedString>().SetText(200);

                                buttonStepSnapRot.gameObject.SetActive(true);
                                RefreshStepSnapButton();

                            }
                            break;

                    }

                    // The chosen mode is stored per family, so model and prop panels each reopen
                    // in their own last mode.
                    if (isModelMover)
                    {
                        modeTypeModelControl = _targetMode;
                    }
                    else
                    {
                        modeTypePropControl = _targetMode;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hand prop selection. The prop becomes targetJoint and the panel opens in the last prop
    /// sub-mode; the hand side is 0 for a left-hand prop and 1 for any other type, stored both here
    /// and on poserMainManager for the undo entries.
    /// </summary>
    public void SetDataForHandProps(poserPropController _selectedProp)
    {
        StartingInitAll();

        // Same panel position for the step-snap move button as in SetDataForGlobalProps and
        // SetDataForModel.
        buttonStepSnapMove.gameObject.transform.localPosition = new Vector3(-102.0f, -374.0f, 0);

        isHandPropMode = true;

        targetProp = _selectedProp;

        isHandPropMode = true;

        buttonResetJoint.gameObject.SetActive(true);

        objSwitchButton.SetActive(true);

        objSwitchButton.GetComponent<PoserSwitchButton>().SetInit(gameObject, modeTypePropControl);

        targetJoint = _selectedProp.gameObject;
        targetProp = _selectedProp;

        spriteBackground.spriteName = "Img_PoserUI_TransformScroll_background05";
        spriteTitleIcon.spriteName = "Img_PoserUI_Icon_Objects_small";

        // SetSwitchMode captures the local-space baselines that AddWorkHistory_HandProp compares
        // against.
        SetSwitchMode(modeTypePropControl);

        curSelectedModelID = _selectedProp.parentModelUniqueID;

        if (_selectedProp.propType == PoserPropsType.leftHand)
        {
            poserMainManager.instance.curSelectedHandSide = 0;
            curSelectedHandSide = 0;

        }
        else 
        {
            poserMainManager.instance.curSelectedHandSide = 1;
            curSelectedHandSide = 1;
        }


        if (AxisGuide != null)
        {
            AxisGuide.transform.parent = targetProp.gameObject.transform;
            AxisGuide.transform.localScale = Vector3.one;
            AxisGuide.transform.localRotation = Quaternion.identity;
            AxisGuide.transform.localPosition = Vector3.zero;
            AxisGuide.SetActive(false);
        }
    }

    /// <summary>
    /// Scene prop selection. Baselines are captured in world space here, and SetSwitchMode, called
    /// last, replaces them with local ones.
    /// </summary>
    public void SetDataForGlobalProps(int _propUniqueID, GameObject _propObj)
    {
        StartingInitAll();

        buttonStepSnapMove.gameObject.transform.localPosition = new Vector3(-102.0f, -374.0f, 0);

        objSwitchButton.SetActive(true);

        objSwitchButton.GetComponent<PoserSwitchButton>().SetInit(gameObject, modeTypePropControl);

        spriteBackground.spriteName = "Img_PoserUI_TransformScroll_background05";
        spriteTitleIcon.spriteName = "Img_PoserUI_Icon_Objects_small";

        spriteTitleIcon.MakePixelPerfect();

        buttonResetJoint.gameObject.SetActive(true);

        isGlobalPropMode = true;

        targetJoint = _propObj;

        curSelectedProp_UniqueID = _propUniqueID;

        prevPositionValue = _propObj.transform.position;
        prevRotationValue = _propObj.transform.eulerAngles;
        prevScaleValue = _propObj.transform.localScale;

        if (AxisGuide != null)
        {
            AxisGuide.transform.parent = _propObj.transform;
            AxisGuide.transform.localScale = Vector3.one;
            AxisGuide.transform.localRotation = Quaternion.identity;
            AxisGuide.transform.localPosition = Vector3.zero;
            AxisGuide.SetActive(false);
        }

        SetSwitchMode(modeTypePropControl);
    }

    /// <summary>
    /// Disabled sliders fade to 20 % alpha and lose their collider, so they take no input and stay
    /// at 0.5.
    /// </summary>
    public void SetSliderToggle(bool isEnabledX, bool isEnabledY, bool isEnabledZ, bool isEnabledW)
    {
        Color col_on = new Color(1, 1, 1, 1);
        Color col_off = new Color(1, 1, 1, 0.2f);

        if (isEnabledX)
        {
            sliderXAxis.enabled = true;
            sliderXAxis.GetComponent<UISprite>().color = col_on;
            sliderXAxis.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {

            sliderXAxis.enabled = false;
            sliderXAxis.GetComponent<UISprite>().color = col_off;
            sliderXAxis.GetComponent<BoxCollider>().enabled = false;
        }

        if (isEnabledY)
        {
            sliderYAxis.enabled = true;
            sliderYAxis.GetComponent<UISprite>().color = col_on;
            sliderYAxis.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {

            sliderYAxis.enabled = false;
            sliderYAxis.GetComponent<UISprite>().color = col_off;
            sliderYAxis.GetComponent<BoxCollider>().enabled = false;
        }

        if (isEnabledZ)
        {
            sliderZAxis.enabled = true;
            sliderZAxis.GetComponent<UISprite>().color = col_on;
            sliderZAxis.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {

            sliderZAxis.enabled = false;
            sliderZAxis.GetComponent<UISprite>().color = col_off;
            sliderZAxis.GetComponent<BoxCollider>().enabled = false;
        }

        if (isEnabledW)
        {
            sliderWAxis.enabled = true;
            sliderWAxis.GetComponent<UISprite>().color = col_on;
            sliderWAxis.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            sliderWAxis.enabled = false;
            sliderWAxis.GetComponent<UISprite>().color = col_off;
            sliderWAxis.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Whole-model selection. targetJoint and targetModel both point at the model, and the
    /// world-space baselines set here are then replaced in local space by SetSwitchMode, which
    /// opens the last model sub-mode.
    /// </summary>
    public void SetDataForModel(poserModelController _targetModel, string _name)
    {
        StartingInitAll();

        buttonStepSnapMove.gameObject.transform.localPosition = new Vector3(-102.0f, -374.0f, 0);

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        isHandPropMode = false;

        poserMainManager.instance.ResetAxisGuide();

        spriteBackground.spriteName = "Img_PoserUI_TransformScroll_background05";
        spriteTitleIcon.spriteName = "Img_PoserUI_Icon_Objects_small";

        spriteTitleIcon.MakePixelPerfect();

        buttonHandPose.gameObject.SetActive(false);
        buttonCamLeft.gameObject.SetActive(false);
        buttonCamFoward.gameObject.SetActive(false);
        buttonCamRight.gameObject.SetActive(false);
        buttonResetJoint.gameObject.SetActive(true);
        buttonMirrorJoint.gameObject.SetActive(false);

        isScaleParts = false;
        isGlobalPropMode = false;
        isLightMode = false;

        isModelMover = true;

        lightGizmo.gameObject.SetActive(false);
        lightID = 0;

        isHandPropMode = false;



        targetJoint = _targetModel.gameObject;
        targetModel = _targetModel;

        curSelectedModelID = _targetModel.uniqueID;

        prevPositionValue = _targetModel.gameObject.transform.position;
        prevRotationValue = _targetModel.gameObject.transform.eulerAngles;
        prevScaleValue = _targetModel.gameObject.transform.localScale;

        objSwitchButtonLight.SetActive(false);
        objSwitchButton.SetActive(true);

        objSwitchButton.GetComponent<PoserSwitchButton>().SetInit(gameObject, modeTypeModelControl);

        SetSwitchMode(modeTypeModelControl);


    }

    /// <summary>
    /// 3 gives the narrow three-slider layout and any other value the wide four-slider one, with
    /// icon and title moved left to fit.
    /// </summary>
    public void SetSliderSize(int _slot = 3)
    {
        if (_slot == 3)
        {

            spriteTitleIcon.gameObject.transform.localPosition = new Vector3(-188, -17, 0);
            labelJointName.gameObject.transform.localPosition = new Vector3(-175, -16, 0);

            mainBackground.width = 208;
            mainBackground.height = 430;

            mainBackground_TouchArea.width = 216;
            mainBackground_TouchArea.height = 440;

        }
        else
        {
            spriteTitleIcon.gameObject.transform.localPosition = new Vector3(-255, -17, 0);
            labelJointName.gameObject.transform.localPosition = new Vector3(-220, -16, 0);

            mainBackground.width = 270;
            mainBackground.height = 430;

            mainBackground_TouchArea.width = 280;
            mainBackground_TouchArea.height = 440;
        }
    }

    /// <summary>
    /// 0 selects the directional light and any other value the back light. The gizmo takes its
    /// rotation from poserMainManager's light objects, while the baselines come from dirLight and
    /// backLight, so those must be assigned first.
    /// </summary>
    public void ChangeLightMode(int _index)
    {
        spriteBackground.spriteName = "Img_PoserUI_TransformScroll_background03";

        lightGizmo.SetActive(true);

        if (_index == 0)
        {
            labelJointName.text = poserMainManager.instance.GetXmlString(16);

            spriteTitleIcon.spriteName = "Img_PoserUI_Icon_Light_small_01";

            lightGizmo.transform.localRotation = poserMainManager.instance.lightDirection.transform.localRotation;
        }
        else
        {
            labelJointName.text = poserMainManager.instance.GetXmlString(17);

            spriteTitleIcon.spriteName = "Img_PoserUI_Icon_Light_small_02";

            lightGizmo.transform.localRotation = poserMainManager.instance.lightBack.transform.localRotation;
        }

        lightID = _index;

        prevDirectLight = dirLight.transform.eulerAngles;
        prevBackLight = backLight.transform.eulerAngles;
    }

    /// <summary>
    /// Common reset before each SetData entry point: shows the panel, clears every mode flag,
    /// centres the sliders, hides optional buttons and switches, and returns the eye/head group to
    /// head mode. Targets, step-snap choices and remembered sub-modes are left as they are.
    /// </summary>
    public void StartingInitAll()
    {
        targetJointPrevScale = Vector3.one;

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        buttonStepSnapMove.gameObject.SetActive(false);
        buttonStepSnapRot.gameObject.SetActive(false);
        buttonShoeProp.gameObject.SetActive(false);

        isFootRot_or_ScaleMode = false;

        isGlobalPropMode = false;
        isHandPropMode = false;
        objSwitchButton.SetActive(false);
        objSwitchButtonLight.SetActive(false);
        objSwitchFoot.SetActive(false);

        poserMainManager.instance.ResetAxisGuide();

        isModelMover = false;
        isLightMode = false;

        sliderXAxis.value = 0.5f;
        sliderYAxis.value = 0.5f;
        sliderZAxis.value = 0.5f;
        sliderWAxis.value = 0.5f;

        isChangeValue = false;

        lightGizmo.gameObject.SetActive(false);

        buttonHandPose.gameObject.SetActive(false);
        buttonCamLeft.gameObject.SetActive(false);
        buttonCamFoward.gameObject.SetActive(false);
        buttonCamRight.gameObject.SetActive(false);
        buttonResetJoint.gameObject.SetActive(true);

        isScaleParts = false;

        buttonMirrorJoint.gameObject.SetActive(false);

        workmode_Eye_or_Head = 0;
        isHead_or_EyeMode = false;
        objSwitchButtonEyeOrHead.SetActive(false);
        groupEyeDirController.SetActive(false);
        groupMainController.SetActive(true);

    }

    /// <summary>
    /// Light mode with both lights; Z is relabelled for intensity and W hidden. defaultLight and
    /// defaultLightBack are what OnClickResetJoint restores.
    /// </summary>
    public void SetDataForLight(GameObject _directionalLight, GameObject _backLight, Vector3 _defaultDirLight, Vector3 _defaultBackLight)
    {
        StartingInitAll();

        isLightMode = true;

        lightID = 0;

        objSwitchButtonLight.SetActive(true);

        objSwitchButtonLight.GetComponent<PoserSwitchButton>().SetInit(gameObject, 0);

        SetSliderToggle(true, true, true, false);

        labelXName.gameObject.GetComponent<PoserFixedString>().SetText(42);
        labelYName.gameObject.GetComponent<PoserFixedString>().SetText(43);
        labelZName.gameObject.GetComponent<PoserFixedString>().SetText(134);

        sliderWAxis.gameObject.SetActive(false);

        SetSliderSize(3);

        defaultLight = _defaultDirLight;
        defaultLightBack = _defaultBackLight;

        dirLight = _directionalLight;
        backLight = _backLight;

        prevDirectLight = _directionalLight.transform.eulerAngles;
        prevBackLight = _backLight.transform.eulerAngles;

        // Must follow the dirLight and backLight assignments, since it reads both.
        ChangeLightMode(0);
    }

    /// <summary>
    /// Camera mode: lightID 2 with isLightMode sends Update to updateCameraGesture. The reset
    /// button is swapped for the three camera view buttons, and all four sliders are used.
    /// </summary>
    public void SetDataForCamera(string _name, GameObject _targetCamera, Vector3 _defaultValue)
    {
        StartingInitAll();

        spriteBackground.spriteName = "Img_PoserUI_TransformScroll_background02";
        spriteTitleIcon.spriteName = "Img_PoserUI_Icon_CameraSelected02";

        labelJointName.text = _name;

        spriteTitleIcon.MakePixelPerfect();

        lightID = 2;

        isLightMode = true;

        targetJoint = _targetCamera;
        targetSubJoint = null;
        targetMirrorJoint = null;

        defaultCamera = _defaultValue;

        buttonResetJoint.gameObject.SetActive(false);
        buttonCamFoward.gameObject.SetActive(true);
        buttonCamLeft.gameObject.SetActive(true);
        buttonCamRight.gameObject.SetActive(true);

        SetSliderToggle(true, true, true, true);
        sliderWAxis.gameObject.SetActive(true);

        labelWName.gameObject.GetComponent<PoserFixedString>().SetText(148);
        labelXName.gameObject.GetComponent<PoserFixedString>().SetText(149);
        labelYName.gameObject.GetComponent<PoserFixedString>().SetText(124);
        labelZName.gameObject.GetComponent<PoserFixedString>().SetText(125);

        SetSliderSize(4);
    }

    /// <summary>
    /// Joint selection. The sub joint and subJointForce decide what W does, and the joint's name
    /// adds extras: forearms and legs lose Y, feet get the foot switch, hands and heads turn W into
    /// a scale control. Names are matched with Contains, so any name that holds the text matches.
    /// </summary>
    public void SetData(int _modelUniqueID, string _nameJoint, GameObject _joint,
        GameObject _subJoint, GameObject _mirrorJoint, float _subJointYValue, GameObject _mirrorSubJoint,
         Vector3 _subJointDir)
    {
        StartingInitAll();
        // Scale baseline taken from the joint itself after StartingInitAll set it to one.
        targetJointPrevScale = _joint.transform.localScale;

        spriteBackground.spriteName = "Img_PoserUI_TransformScroll_background01";

        spriteTitleIcon.spriteName = "Img_PoserUI_Icon_JointSelected01";
        spriteTitleIcon.MakePixelPerfect();

        // The guide is parented to the joint so its local orientations in updateRotateValue follow
        // the joint's axes.
        AxisGuide.transform.parent = _joint.transform;
        AxisGuide.transform.localScale = Vector3.one;
        AxisGuide.transform.localRotation = Quaternion.identity;
        AxisGuide.transform.localPosition = Vector3.zero;
        AxisGuide.SetActive(false);

        SubAxisGuide.SetActive(false);
        if (_subJoint)
        {
            SubAxisGuide.transform.parent = _subJoint.transform;
            SubAxisGuide.transform.localScale = Vector3.one;
            SubAxisGuide.transform.localRotation = Quaternion.identity;
            SubAxisGuide.transform.localPosition = Vector3.zero;
        }

        labelXName.gameObject.GetComponent<PoserFixedString>().SetText(42);
        labelYName.gameObject.GetComponent<PoserFixedString>().SetText(43);
        labelZName.gameObject.GetComponent<PoserFixedString>().SetText(44);

        curSelectedModelID = _modelUniqueID;

        labelJointName.text = _nameJoint;

        targetJoint = _joint;
        targetSubJoint = _subJoint;

        subJointForce = _subJointYValue;

        targetMirrorJoint = _mirrorJoint;
        targetMirrorSubJoint = _mirrorSubJoint;

        if (targetMirrorJoint == null)
        {
            buttonMirrorJoint.gameObject.SetActive(false);
        }
        else
        {
            buttonMirrorJoint.gameObject.SetActive(true);
        }

        bool isXEnabled = true;
        bool isYEnabled = true;
        bool isZEnabled = true;
        bool isWEnabled = true;

        targetJointPrevValue = targetJoint.transform.localRotation;

        // W setup: no sub joint hides it; a sub joint with zero force shows it for manual sub
        // rotation; a non-zero force hides it because the sub joint follows Y.
        if (targetSubJoint == null)
        {
            isWEnabled = false;

            sliderWAxis.gameObject.SetActive(false);

            SetSliderSize(3);
        }
        else
        {
            targetSubJointPrevValue = targetSubJoint.transform.localRotation;

            if (subJointForce == 0)
            {
                isWEnabled = true;

                labelWName.gameObject.GetComponent<PoserFixedString>().SetText(45);
                sliderWAxis.gameObject.SetActive(true);

                SetSliderSize(4);
            }
            else
            {
                isWEnabled = false;

                sliderWAxis.gameObject.SetActive(false);

                SetSliderSize(3);
            }
        }

        // Y rotation is turned off for forearms and legs.
        if (_joint.name.Contains("RightForeArm") || _joint.name.Contains("LeftForeArm"))
        {
            isYEnabled = false;
        }

        if (_joint.name.Contains("LeftLeg") || _joint.name.Contains("RightLeg"))
        {
            isYEnabled = false;
        }

        buttonHeadProp.gameObject.SetActive(false);

        // Foot: W is enabled and the foot switch starts at 0, and isFootRot_or_ScaleMode sends
        // later switch presses to ChangeFoot_RotOrScale.
        if (_joint.name.Contains("RightFoot") || _joint.name.Contains("LeftFoot"))
        {
            buttonShoeProp.gameObject.SetActive(true);
            labelWName.gameObject.GetComponent<PoserFixedString>().SetText(46);

            isWEnabled = true;

            objSwitchFoot.SetActive(true);

            objSwitchFoot.GetComponent<PoserSwitchButton>().SetInit(gameObject, 0);

            isFootRot_or_ScaleMode = true;
        }

        // The hand pose button appears only when finger edit mode is off. curSelectedHandSide
        // becomes 0 or 1 for hands and -1 otherwise, and OnClickResetJoint and OnClickMirrorJoint
        // read it for hand poses.
        if (_joint.name.Contains("LeftHand"))
        {
            poserMainManager.instance.curSelectedHandSide = 0;

            if (!poserMainManager.instance.GetFingerEditMode())
            {
                buttonHandPose.gameObject.SetActive(true);
            }

            SetSliderSize(4);

            isWEnabled = true;
            sliderWAxis.gameObject.SetActive(true);

            labelWName.text = poserMainManager.instance.GetXmlString(199);

            isScaleParts = true;

        }
        else if (_joint.name.Contains("RightHand"))
        {
            poserMainManager.instance.curSelectedHandSide = 1;

            if (!poserMainManager.instance.GetFingerEditMode())
            {
                buttonHandPose.gameObject.SetActive(true);
            }

            SetSliderSize(4);

            isWEnabled = true;
            sliderWAxis.gameObject.SetActive(true);

            labelWName.text = poserMainManager.instance.GetXmlString(199);

            isScaleParts = true;

        }
        else
        {
            poserMainManager.instance.curSelectedHandSide = -1;
            buttonHandPose.gameObject.SetActive(false);

            // Head: W scales, and the eye/head switch and shared-eye toggle are shown, starting in
            // head mode.
            if (_joint.name.Contains("Head"))
            {
                buttonHeadProp.gameObject.SetActive(true);

                SetSliderSize(4);

                isWEnabled = true;
                sliderWAxis.gameObject.SetActive(true);

                labelWName.text = poserMainManager.instance.GetXmlString(199);

                isScaleParts = true;

                isHead_or_EyeMode = true;

                objSwitchButtonEyeOrHead.SetActive(true);

                objSwitchButtonEyeOrHead.GetComponent<PoserSwitchButton>().SetInit(gameObject, 0);

                toggleEyeControl_Same.SetToggle_Force(isSameEyeControl);
            }

        }

        // Applied last so the name rules above override the sub-joint defaults.
        SetSliderToggle(isXEnabled, isYEnabled, isZEnabled, isWEnabled);

        // Read by updateRotateValue for this joint's W rotation and guide.
        SubJointAxis = _subJointDir;
    }

    /// <summary>
    /// Maps an angle in [_min, _max] to 0..1 in reverse: _max gives 0 and _min gives 1, after at
    /// most one 360 wrap on each side. Example: _min −90, _max 90 and angle 270 wraps to −90 and
    /// gives (90 − (−90)) / 180 = 1; angle 0 gives 0.5.
    /// </summary>
    public float GetSliderValue(float _curValue, float _min, float _max)
    {
        if (_curValue < _min)
        {
            _curValue += 360;
        }

        if (_curValue > _max)
        {
            _curValue -= 360;
        }

        float newCurValue = _max - _curValue;
        float maxValue = _max - _min;

        float valueForSlider = newCurValue / maxValue;

        return valueForSlider;
    }

    /// <summary>
    /// Returns false in light or camera mode; otherwise true when the given joint and model ID
    /// match the current selection. subJoint is not compared.
    /// </summary>
    public bool CheckSelectedJoint(int _uniqueID, GameObject mainJoint, GameObject subJoint)
    {
        if (isLightMode)
            return false;

        if (targetJoint == mainJoint && curSelectedModelID == _uniqueID)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets the joint baselines after an outside change; the scale baseline is read from the joint
    /// now, so targetJoint must be set. The sub value is kept only when a sub joint is selected.
    /// </summary>
    public void RefreshPrevValue(Quaternion _mainValue, Quaternion _subValue)
    {
        targetJointPrevValue = _mainValue;
        targetJointPrevScale = targetJoint.transform.localScale;

        if (targetSubJoint != null)
            targetSubJointPrevValue = _subValue;
    }

    /// <summary>
    /// After a whole-pose change of a figure (reset, preset, mirror), its selected joint takes its
    /// baselines from the new pose.
    /// </summary>
    public void RefreshPrevPose(int _uniqueID)
    {
        // The sub rotation falls back to identity when there is no sub joint; RefreshPrevValue
        // ignores it then.
        if (targetJoint != null && CheckSelectedJoint(_uniqueID, targetJoint, null))
            RefreshPrevValue(targetJoint.transform.localRotation, targetSubJoint != null ? targetSubJoint.transform.localRotation : Quaternion.identity);
    }

    /// <summary>
    /// Sprite 01 means on and 02 off; normalSprite is set too, so the button keeps that look after
    /// hover or press.
    /// </summary>
    public void RefreshStepSnapButton()
    {
        if (isStepSnapRot)
        {
            buttonStepSnapRot.gameObject.GetComponent<UISprite>().spriteName = "Img_PoserUI_StepSnap01";
            buttonStepSnapRot.gameObject.GetComponent<UISprite>().MakePixelPerfect();
            buttonStepSnapRot.normalSprite = "Img_PoserUI_StepSnap01";
        }
        else
        {
            buttonStepSnapRot.gameObject.GetComponent<UISprite>().spriteName = "Img_PoserUI_StepSnap02";
            buttonStepSnapRot.gameObject.GetComponent<UISprite>().MakePixelPerfect();
            buttonStepSnapRot.normalSprite = "Img_PoserUI_StepSnap02";
        }

        if (isStepSnapMove)
        {
            buttonStepSnapMove.gameObject.GetComponent<UISprite>().spriteName = "Img_PoserUI_StepSnap01";
            buttonStepSnapMove.gameObject.GetComponent<UISprite>().MakePixelPerfect();
            buttonStepSnapMove.normalSprite = "Img_PoserUI_StepSnap01";
        }
        else
        {
            buttonStepSnapMove.gameObject.GetComponent<UISprite>().spriteName = "Img_PoserUI_StepSnap02";
            buttonStepSnapMove.gameObject.GetComponent<UISprite>().MakePixelPerfect();
            buttonStepSnapMove.normalSprite = "Img_PoserUI_StepSnap02";
        }
    }

    /// <summary>
    /// Toggles stepped moves for props and models and shows a 2.5 s toast.
    /// </summary>
    public void OnClickStepSnapMove()
    {

        if (!isStepSnapMove)
        {
            isStepSnapMove = true;
            poserMainManager.instance.toastMessageController.SetText(string.Empty, poserMainManager.instance.GetXmlString(195), 2.5f);
        }
        else
        {
            isStepSnapMove = false;
            poserMainManager.instance.toastMessageController.SetText(string.Empty, poserMainManager.instance.GetXmlString(196), 2.5f);
        }

        RefreshStepSnapButton();
    }

    /// <summary>
    /// Toggles stepped rotation for props and models; joint rotation in updateRotateValue has no
    /// stepped path.
    /// </summary>
    public void OnClickStepSnap()
    {
        if (!isStepSnapRot)
        {
            isStepSnapRot = true;
            poserMainManager.instance.toastMessageController.SetText(string.Empty, poserMainManager.instance.GetXmlString(193), 2.5f);
        }
        else
        {
            isStepSnapRot = false;
            poserMainManager.instance.toastMessageController.SetText(string.Empty, poserMainManager.instance.GetXmlString(194), 2.5f);

        }

        RefreshStepSnapButton();
    }

    /// <summary>
    /// Resets according to the active mode. Eye mode resets both eyes to direction 4 with an undo
    /// entry.
    /// </summary>
    public void OnClickResetJoint()
    {
        if (isHead_or_EyeMode && workmode_Eye_or_Head == 1)
        {
            SetEyeDirection(4, true, true);
        }
        else
        {
            // Scene prop: the property of the current sub-mode is reset to zero position, unit
            // scale or identity rotation in local space and recorded, then SetOldPosition rebases
            // to the new values.
            if (isGlobalPropMode)
            {
                if (modeTypePropControl == 0)
                {
                    poserMainManager.instance.endMoveProp(curSelectedProp_UniqueID, prevPositionValue, Vector3.zero);
                    targetJoint.transform.localPosition = Vector3.zero;
                }
                else if (modeTypePropControl == 1)
                {
                    targetJoint.transform.localScale = Vector3.one;
                    poserMainManager.instance.endScaleProp(curSelectedProp_UniqueID, prevScaleValue, Vector3.one);
                }
                else
                {
                    targetJoint.transform.localRotation = Quaternion.identity;
                    poserMainManager.instance.endRotProp(curSelectedProp_UniqueID, prevRotationValue, Vector3.zero);
                }
                SetOldPosition();
            }
            else if (isHandPropMode)
            {
                // Hand props reset through the prop controller's own methods; no undo call is made
                // here.
                if (modeTypePropControl == 0)
                {
                    targetProp.ResetPosition();
                }
                else if (modeTypePropControl == 1)
                {
                    targetProp.ResetScale();
                }
                else
                {
                    targetProp.ResetRotate();
                }
            }
            else if (isLightMode)
            {
                // Camera mode has no reset here; the camera buttons handle it.
                if (lightID == 2) //camera
                {

                }
                else
                {

                    if (lightID == 0)
                    {
                        // Light reset: intensity 0.7 and the defaults from SetDataForLight,
                        // recorded against the stored before angles.
                        dirLight.GetComponent<Light>().intensity = 0.7f;
                        dirLight.transform.localEulerAngles = defaultLight;

                        poserMainManager.instance.AddWork_ChangeLight(lightID, prevDirectLight, defaultLight);
                    }
                    else
                    {
                        backLight.GetComponent<Light>().intensity = 0.7f;
                        backLight.transform.localEulerAngles = defaultLightBack;

                        poserMainManager.instance.AddWork_ChangeLight(lightID, prevBackLight, defaultLightBack);
                    }
                }
            }
            else if (isModelMover)
            {
                // Model reset: position to the world origin, scale to one, or rotation to zero
                // angles, each recorded and rebased. Move and rotate both use endMoveModel with
                // the position and rotation from before.
                if (modeTypeModelControl == 0)
                {
                    targetModel.transform.position = Vector3.zero;

                    poserMainManager.instance.endMoveModel(prevPositionValue, prevRotationValue);

                    prevPositionValue = targetModel.transform.position;


                }
                else if (modeTypeModelControl == 1)
                {
                    targetModel.transform.localScale = Vector3.one;

                    poserMainManager.instance.endScaleModel(prevScaleValue);

                    prevScaleValue = Vector3.one;
                }
                else
                {
                    targetModel.transform.eulerAngles = Vector3.zero;

                    poserMainManager.instance.endMoveModel(prevPositionValue, prevRotationValue);

                    prevRotationValue = targetModel.transform.localEulerAngles;
                }
            }
            else
            {
                // Joint reset: the current pose becomes the before value, the joint goes to zero
                // angles and unit scale and its sub joint to zero angles, and one undo entry is
                // written.
                targetJointPrevValue = targetJoint.transform.localRotation;
                targetJointPrevScale = targetJoint.transform.localScale;

                targetJoint.transform.localEulerAngles = Vector3.zero;
                targetJoint.transform.localScale = Vector3.one;

                if (targetSubJoint != null)
                {
                    targetSubJointPrevValue = targetSubJoint.transform.localRotation;
                    targetSubJoint.transform.localEulerAngles = Vector3.zero;
                }

                if (isScaleParts)
                {
                    poserMainManager.instance.AddWork_RotateAndScaleJoint(curSelectedModelID, targetJointPrevValue, targetJointPrevScale, targetJoint);
                }
                else
                {
                    poserMainManager.instance.AddWork_RotateJoint(curSelectedModelID, targetJointPrevValue, targetSubJointPrevValue, targetJoint, targetSubJoint);

                }

                // The rest pose is the baseline of the next drag.
                RefreshPrevValue(Quaternion.identity, Quaternion.identity);

                // A selected hand also gets hand pose 0 applied at once.
                if (poserMainManager.instance.curSelectedHandSide != -1)
                {
                    poserMainManager.instance.SetHandPoseInstant(poserMainManager.instance.curSelectedHandSide, 0);
                }
            }
        }
    }

    /// <summary>
    /// The three camera buttons pass 1 for left, 2 for right and 0 for forward to resetOrbitCamera.
    /// </summary>
    public void OnClickResetCameraLeft()
    {
        poserMainManager.instance.resetOrbitCamera(1);
    }

    public void OnClickResetCameraRight()
    {
        poserMainManager.instance.resetOrbitCamera(2);
    }

    public void OnClickResetCameraFoward()
    {
        poserMainManager.instance.resetOrbitCamera(0);
    }

    /// <summary>
    /// Model mode mirrors the whole model; scene props do nothing; joints copy their pose onto
    /// targetMirrorJoint and record the change against that joint.
    /// </summary>
    public void OnClickMirrorJoint()
    {
        if (isModelMover)
        {
            poserMainManager.instance.SetMirrorModel(curSelectedModelID, true);
        }
        else
        {
            if (isGlobalPropMode)
            {

            }
            else
            {
                if (targetMirrorJoint != null)
                {
                    Quaternion prevValue_main = Quaternion.identity;
                    Quaternion prevValue_sub = Quaternion.identity;
                    Vector3 prevValue_main_sc = Vector3.one;

                    prevValue_main = targetMirrorJoint.transform.localRotation;
                    prevValue_main_sc = targetMirrorJoint.transform.localScale;

                    // Negating x and w gives the rotation reflected across the joint's local YZ
                    // plane. Example: 30 degrees about Y, (0, sin 15°, 0, cos 15°), becomes (0,
                    // sin 15°, 0, −cos 15°), which is the same rotation as −30 degrees about Y.
                    targetMirrorJoint.transform.localRotation = new Quaternion(
                        targetJoint.transform.localRotation.x * -1.0f,
                        targetJoint.transform.localRotation.y,
                        targetJoint.transform.localRotation.z,
                        targetJoint.transform.localRotation.w * -1.0f);

                    if (targetSubJoint != null)
                    {
                        prevValue_sub = targetMirrorSubJoint.transform.localRotation;

                        // The sub joint is mirrored by negating its Y Euler angle.
                        targetMirrorSubJoint.transform.localEulerAngles = new Vector3(
                            targetSubJoint.transform.localEulerAngles.x,
                            targetSubJoint.transform.localEulerAngles.y * -1.0f,
                            targetSubJoint.transform.localEulerAngles.z);
                    }

                    // Scale is copied only for scale-capable joints, matching the undo call used
                    // for them.
                    if (isScaleParts)
                    {
                        targetMirrorJoint.transform.localScale = targetJoint.transform.localScale;

                        poserMainManager.instance.AddWork_RotateAndScaleJoint(curSelectedModelID, prevValue_main, prevValue_main_sc, targetMirrorJoint);
                    }
                    else
                    {
                        poserMainManager.instance.AddWork_RotateJoint(curSelectedModelID, prevValue_main, prevValue_sub, targetMirrorJoint, targetMirrorSubJoint);

                    }

                    // For a hand, the hand pose is mirrored as well, by side.
                    if (poserMainManager.instance.curSelectedHandSide == 0)
                    {
                        poserMainManager.instance.SetHandPoseMirror(0);
                    }
                    else if (poserMainManager.instance.curSelectedHandSide == 1)
                    {
                        poserMainManager.instance.SetHandPoseMirror(1);
                    }
                }
            }
        }
    }

}
