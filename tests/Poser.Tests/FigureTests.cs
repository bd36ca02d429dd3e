/*
 * Drives the app's figure editor through simulated clicks, taps and slider drags, and checks the
 * posed figures and the undo history afterwards. It uses the shared `AppTest` base for the app and
 * menu helpers `M`, `App`, `OpenEditor`, `AddFigure` and `Angle`. The small helpers reach joints
 * by name, compare rotations within a tolerance, and build the X-mirrored rotation that the mirror
 * features should produce. Each test tracks `M.myWorkHitoryList.Count` before and after actions,
 * so it can check that one drag, popup visit or menu action adds exactly one history entry.
 */
using UnityEngine;
using Xunit;

public class FigureTests : AppTest
{
	/// <summary>
	/// Looks up the transform of the joint named "Rot_" + name on a figure numbered from 1. For
	/// example, Joint("LeftArm") reads "Rot_LeftArm" on App.Figures()[0].
	/// </summary>
	Transform Joint(string name, int figure = 1)
	{
		return App.Figures()[figure - 1].GetJointAtName("Rot_" + name).transform;
	}

	/// <summary>
	/// Taps the named body part of a figure numbered from 1, the same way a touch on the model
	/// would.
	/// </summary>
	void Tap(string part, int figure = 1)
	{
		App.Tap(App.Part(figure, part));
	}

	/// <summary>
	/// Negates x and w. The result is the negation of (x, -y, -z, w), which is the same rotation
	/// reflected through the plane x = 0. That is how a left joint's rotation should look on its
	/// right partner. For example, a turn about X keeps its x and w up to sign, while y and z flip
	/// relative to them.
	/// </summary>
	static Quaternion Mirror(Quaternion q)
	{
		return new Quaternion(-q.x, q.y, q.z, -q.w);
	}

	/// <summary>
	/// Passes while Angle between the two rotations stays under 0.1. The failure message prints
	/// both quaternions.
	/// </summary>
	static void Same(Quaternion expected, Quaternion actual)
	{
		Assert.True(Angle(expected, actual) < 0.1f, expected + " != " + actual);
	}

	PoserJointSliderController Panel { get { return M.mainJointController; } }

	[Fact]
	public void Job6_AddFigure_FreeLocksAndLimit_LoadedListedSelectedUndoable()
	{
		OpenEditor();
		// Opens the model selector through the first main-menu button.
		App.Click("poserMainManager.OnClickMainMenuButton", "0");
		Assert.True(M.myPopupUI_ModelSelector.gameObject.activeSelf);
		PoserUIButtonController_ModelSelect[] models = M.myPopupUI_ModelSelector.myChildren;
		// For a Free user, the first four models (indexes 0 to 3) are open and every later one is
		// locked.
		for (int i = 0; i < models.Length; i++)
			Assert.Equal(i > 3, models[i].isLock);
		App.Click("Model_05");                       // locked: no start-pose popup
		Assert.False(M.StartPoseManager.gameObject.activeSelf);

		App.Click("Model_01");
		Assert.True(M.StartPoseManager.gameObject.activeSelf);
		App.Click("StartPose_01");
		// Assert.Single both checks that exactly one figure exists and returns it.
		poserModelController figure = Assert.Single(App.Figures());
		Assert.Equal(1, figure.modelID);
		Assert.Same(figure, M.curSelectedModel);
		Assert.Contains(M.myModels_UISelector.myChildren, icon => icon.uniqueID == figure.uniqueID);
		Assert.NotEqual(Quaternion.identity, Joint("LeftArm").localRotation);   // the start pose
		Assert.Equal(2, M.myWorkHitoryList.Count);   // the figure, then its start pose

		// Undo steps back through the two entries in reverse order. The first undo drops the start
		// pose and the second removes the figure and its icon. The two redos bring both back.
		App.Click("poserMainManager.OnClickUndo");
		Same(Quaternion.identity, Joint("LeftArm").localRotation);
		App.Click("poserMainManager.OnClickUndo");
		Assert.Empty(App.Figures());
		Assert.Equal(0, M.myModels_UISelector.myGrid.transform.childCount);
		App.Click("poserMainManager.OnClickRedo");
		App.Click("poserMainManager.OnClickRedo");
		Assert.Equal(1, M.myModels_UISelector.myGrid.transform.childCount);
		Assert.NotEqual(Quaternion.identity, Joint("LeftArm").localRotation);

		AddFigure(0, 0);
		AddFigure(2, 0);
		// After AddFigure runs twice more, three figures exist, which is as many as a Free user
		// may have.
		Assert.Equal(3, App.Figures().Count);
		App.Click("poserMainManager.OnClickMainMenuButton", "0");
		App.Click("Model_00");                       // a fourth is over the Free limit
		// The expected message is whatever the string table holds at index 116. It is compared
		// with the toast label rather than with fixed text.
		Assert.Equal(M.GetXmlString(116), M.toastMessageController.labelDesc.text);
		Assert.False(M.StartPoseManager.gameObject.activeSelf);
		Assert.Equal(3, App.Figures().Count);
	}

	[Fact]
	public void Job6_ProUnlocksEveryFigureAndMoreThanThree()
	{
		OpenEditor();
		// Pro removes every lock, so a model past index 3 can be picked and a fourth figure can be
		// added.
		BecomePro();
		App.Click("poserMainManager.OnClickMainMenuButton", "0");
		Assert.All(M.myPopupUI_ModelSelector.myChildren, m => Assert.False(m.isLock));
		App.Click("Model_11");
		App.Click("StartPose_00");
		for (int i = 0; i < 3; i++) AddFigure(0, 0);
		Assert.Equal(4, App.Figures().Count);
		// Model_11 with StartPose_00 became the first figure, so modelID follows the button
		// number.
		Assert.Equal(11, App.Figures()[0].modelID);
	}

	[Fact]
	public void Job7_Select_FromIconList_JointByTap_EmptySpaceDeselects()
	{
		OpenEditor();
		AddFigure();
		AddFigure(1);
		poserModelController second = App.Figures()[1];
		// Adding a second figure does not move the selection to it.
		Assert.NotSame(second, M.curSelectedModel);

		// Selecting from the icon list points the joint panel at the figure's root object rather
		// than at one of its joints.
		App.Click("ObjectIcon#1");
		Assert.Same(second, M.curSelectedModel);
		Assert.True(Panel.gameObject.activeSelf);
		Assert.Same(second.gameObject, Panel.targetJoint);

		// A tap on a joint of figure 1 also moves the model selection to that figure.
		Tap("LeftForeArm");
		Assert.Same(App.Figures()[0], M.curSelectedModel);
		Assert.Same(Joint("LeftForeArm").gameObject, Panel.targetJoint);
		Assert.Equal("LeftForeArm", Panel.labelJointName.text);
		// App.Slider returns false when the slider cannot be used, here because the Y axis is off
		// for a forearm.
		Assert.False(App.Slider("sliderYAxis", 0.9f));   // a forearm does not turn about Y
		Assert.False(Panel.sliderWAxis.gameObject.activeSelf);
		Assert.Same(Joint("RightForeArm").gameObject, Panel.targetMirrorJoint);

		// A hand turns on the Y axis, the W slider and the hand-pose button. curSelectedHandSide 0
		// stands for the left hand that was tapped.
		Tap("LeftHand");
		Assert.True(Panel.sliderYAxis.enabled);
		Assert.True(Panel.sliderWAxis.gameObject.activeSelf);   // W scales a hand
		Assert.True(Panel.buttonHandPose.gameObject.activeSelf);
		Assert.Equal(0, M.curSelectedHandSide);

		// The spine has no partner joint, so both the mirror target and the mirror button are
		// absent.
		Tap("Spine");
		Assert.Null(Panel.targetMirrorJoint);
		Assert.False(Panel.buttonMirrorJoint.gameObject.activeSelf);

		// A tap on empty space clears the selection and hides the panel.
		App.Tap(null);
		Assert.False(Panel.gameObject.activeSelf);
	}

	[Fact]
	public void Job8_RotateAndTwistJoint_OneUndoEntryPerRelease()
	{
		OpenEditor();
		AddFigure(0, 0);
		Tap("LeftArm");
		Transform arm = Joint("LeftArm");
		Transform twist = App.Figures()[0].GetSubJointAtName("Rot_LeftArmTwist").transform;
		int history = M.myWorkHitoryList.Count;

		// After release the X slider snaps back to 0.5, so drags give relative turns and each
		// release adds one history entry.
		App.Slider("sliderXAxis", 0.8f, 10);
		Assert.Equal(0.5f, Panel.sliderXAxis.value);
		Assert.Equal(history + 1, M.myWorkHitoryList.Count);
		Quaternion turned = arm.localRotation;
		Assert.True(Angle(Quaternion.identity, turned) > 5f);
		// The turn must be about X alone. For example, a 5° turn about X gives x = sin(2.5°) ≈
		// 0.044, which passes the 0.04 bound, with y and z near 0.
		Assert.True(Mathf.Abs(turned.x) > 0.04f && Mathf.Abs(turned.y) < 1e-4f && Mathf.Abs(turned.z) < 1e-4f);

		App.Slider("sliderYAxis", 0.2f, 10);         // Y: the twist joint follows in part
		Assert.Equal(history + 2, M.myWorkHitoryList.Count);
		Assert.True(Angle(Quaternion.identity, twist.localRotation) > 3f);

		// The first undo reverts only the Y drag, which restores both the arm and its twist joint.
		// The second reverts the X drag.
		App.Click("poserMainManager.OnClickUndo");
		Same(turned, arm.localRotation);
		Same(Quaternion.identity, twist.localRotation);
		App.Click("poserMainManager.OnClickUndo");
		Same(Quaternion.identity, arm.localRotation);

		// On a foot, W turns the toe joint and leaves the foot's own rotation untouched.
		Tap("LeftFoot");                             // W twists the toe
		Transform toe = Joint("LeftToeBase");
		App.Slider("sliderWAxis", 0.9f, 10);
		Assert.True(Angle(Quaternion.identity, toe.localRotation) > 5f);
		Same(Quaternion.identity, Joint("LeftFoot").localRotation);
		// After the two undos, the toe drag brings the count to history + 1.
		Assert.Equal(history + 1, M.myWorkHitoryList.Count);
		App.Click("poserMainManager.OnClickUndo");
		Same(Quaternion.identity, toe.localRotation);
	}

	[Fact]
	public void Job9_ScaleHandHeadFoot_ClampedFrom07To25()
	{
		OpenEditor();
		AddFigure(0, 0);
		Tap("RightHand");
		// Pushing W to its top end clamps the hand's scale at 2.5.
		App.Slider("sliderWAxis", 1f, 70);
		Assert.Equal(2.5f, Joint("RightHand").localScale.x, 3);
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(1f, Joint("RightHand").localScale.x, 3);
		// The new entry records the scale that is current after the undo, which is 1. Undoing it
		// therefore leaves the scale at 1 instead of bringing back 2.5.
		App.Slider("sliderXAxis", 0.8f, 10);         // the next entry starts from the undone scale
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(1f, Joint("RightHand").localScale.x, 3);

		Tap("Head");
		// W at its bottom end clamps the head at 0.7 on x and on z alike.
		App.Slider("sliderWAxis", 0f, 20);
		Assert.Equal(0.7f, Joint("Head").localScale.x, 3);
		Assert.Equal(0.7f, Joint("Head").localScale.z, 3);

		Tap("LeftFoot");
		// In scale mode the X slider is disabled, and W scales only the tapped foot. Foot index 0
		// is the left foot and foot 1 stays at 1.
		App.Click("objSwitchFoot");                  // rotate → scale
		Assert.False(Panel.sliderXAxis.enabled);
		App.Slider("sliderWAxis", 1f, 20);
		Assert.True(App.Figures()[0].GetFootScale(0) > 1.2f);
		Assert.Equal(1f, App.Figures()[0].GetFootScale(1));
	}

	[Fact]
	public void Job10_ResetJointAndMirrorJoint()
	{
		OpenEditor();
		AddFigure(0, 0);
		Tap("LeftArm");
		App.Slider("sliderXAxis", 0.8f, 10);
		App.Slider("sliderZAxis", 0.3f, 10);
		Quaternion left = Joint("LeftArm").localRotation;
		int history = M.myWorkHitoryList.Count;

		// Mirroring writes Mirror(left) onto RightArm and adds one undo entry of its own.
		App.Click("PoserJointSliderController.OnClickMirrorJoint");
		Same(Mirror(left), Joint("RightArm").localRotation);
		Assert.Equal(history + 1, M.myWorkHitoryList.Count);
		App.Click("poserMainManager.OnClickUndo");
		Same(Quaternion.identity, Joint("RightArm").localRotation);

		// The reset is undoable too. The first undo reverts the later drag to the reset rest pose,
		// and the second brings back the pre-reset rotation.
		App.Click("PoserJointSliderController.OnClickResetJoint");
		Same(Quaternion.identity, Joint("LeftArm").localRotation);
		App.Slider("sliderZAxis", 0.8f, 10);         // a drag after the reset undoes to the rest pose
		App.Click("poserMainManager.OnClickUndo");
		Same(Quaternion.identity, Joint("LeftArm").localRotation);
		App.Click("poserMainManager.OnClickUndo");
		Same(left, Joint("LeftArm").localRotation);

		// A hand: mirroring copies its hand pose across, resetting sets the pose back to 0.
		Tap("LeftHand");
		App.Click("poserMainManager.OnClickOpenHandPosePopup");
		// Picks hand-pose slot 4 for the left hand. Mirroring must then give the right hand the
		// same pose number.
		App.Click("handPoseAndPropPopupManager/PrefabUI_HandPoseSlot#4");
		App.Click("PoserHandPoseAndPropPopupManager.onClickClose");
		App.Click("PoserJointSliderController.OnClickMirrorJoint");
		Assert.Equal(4, App.Figures()[0].curRightHandPose);
		App.Click("PoserJointSliderController.OnClickResetJoint");
		Assert.Equal(0, App.Figures()[0].curLeftHandPose);
	}

	[Fact]
	public void Job11_FreeMirrorPoseGetsToast_ResetPoseAsksFirst()
	{
		OpenEditor();
		AddFigure();
		Quaternion left = Joint("LeftArm").localRotation;
		// For a Free user, the whole-figure mirror only shows the toast with string 121 and leaves
		// the pose as it was.
		ObjectMenu("OnClickModelMenu_Symm");
		Assert.Equal(M.GetXmlString(121), M.toastMessageController.labelDesc.text);
		Same(left, Joint("LeftArm").localRotation);

		ObjectMenu("OnClickModelMenu_ResetPose");
		Assert.True(M.popupManager.gameObject.activeSelf);
		// Answering No leaves the pose alone.
		App.Click("poserPopupController.OnClickNo");
		Same(left, Joint("LeftArm").localRotation);
		Tap("LeftArm");
		// Tapping a joint gives the highlight object a mesh collider built from the current pose.
		// That mesh is kept so the test can watch it being released.
		Mesh baked = App.Figures()[0].myHighlightList[0].GetComponent<MeshCollider>().sharedMesh;
		Assert.True(baked != null);
		ObjectMenu("OnClickModelMenu_ResetPose");
		App.Click("poserPopupController.OnClickYes");
		Same(Quaternion.identity, Joint("LeftArm").localRotation);
		// Unity destroys objects at the end of the frame, so the check waits one frame. A
		// destroyed mesh then compares equal to null.
		App.Frames(1);
		Assert.True(baked == null);                  // the collider mesh of the old pose is released
		Same(Quaternion.identity, Joint("Spine").localRotation);
		App.Slider("sliderXAxis", 0.8f, 10);         // the selected joint's next drag undoes to the reset pose
		App.Click("poserMainManager.OnClickUndo");
		Same(Quaternion.identity, Joint("LeftArm").localRotation);
		// Undoing the reset itself means the next drag starts from, and undoes back to, the pose
		// before the reset.
		App.Click("poserMainManager.OnClickUndo");   // the reset: the next drag undoes to the pose before it
		App.Slider("sliderXAxis", 0.8f, 10);
		App.Click("poserMainManager.OnClickUndo");
		Same(left, Joint("LeftArm").localRotation);
	}

	[Fact]
	public void Job11_ProMirrorPoseSwapsSides_TwiceGivesThePoseBack()
	{
		OpenEditor();
		BecomePro();
		AddFigure();
		Tap("LeftHand");
		App.Slider("sliderXAxis", 0.7f, 10);
		Tap("RightUpLeg");
		App.Slider("sliderZAxis", 0.8f, 10);
		poserModelController figure = App.Figures()[0];
		// Records every joint's rotation before the mirror, so the double mirror can be compared
		// joint by joint.
		Quaternion[] before = new Quaternion[figure.myJointsList.Count];
		for (int i = 0; i < before.Length; i++) before[i] = figure.myJointsList[i].transform.localRotation;
		Quaternion leftArm = Joint("LeftArm").localRotation, rightLeg = Joint("RightUpLeg").localRotation;

		ObjectMenu("OnClickModelMenu_Symm");
		Same(Mirror(leftArm), Joint("RightArm").localRotation);
		Same(Mirror(rightLeg), Joint("LeftUpLeg").localRotation);
		// A centre joint such as Spine has no partner and is mirrored in place.
		Same(Mirror(before[figure.myJointsList.IndexOf(Joint("Spine").gameObject)]), Joint("Spine").localRotation);

		// Mirroring twice must return every joint to its recorded rotation.
		ObjectMenu("OnClickModelMenu_Symm");
		for (int i = 0; i < before.Length; i++) Same(before[i], figure.myJointsList[i].transform.localRotation);
		App.Click("poserMainManager.OnClickUndo");   // undo mirrors once more
		Same(Mirror(leftArm), Joint("RightArm").localRotation);
		Quaternion mirrored = Joint("RightUpLeg").localRotation;
		// RightUpLeg is still the selected joint, so this drag starts from the mirrored pose that
		// the undo left behind.
		App.Slider("sliderXAxis", 0.8f, 10);         // the selected joint's next drag undoes to the mirrored pose
		App.Click("poserMainManager.OnClickUndo");
		Same(mirrored, Joint("RightUpLeg").localRotation);
	}

	[Fact]
	public void Job12_MoveTurnScaleFigure_DropToGround()
	{
		OpenEditor();
		AddFigure(0, 0);
		// Selecting the whole figure makes the sliders move, scale and turn the figure itself.
		App.Click("ObjectIcon");
		Transform figure = App.Figures()[0].transform;
		int history = M.myWorkHitoryList.Count;

		App.Slider("sliderXAxis", 0.2f, 10);         // move
		Assert.True(figure.position.x > 0.05f);
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(0f, figure.position.x, 3);
		// A drag made after an undo records the position the undo left, so undoing it lands on 0
		// again.
		App.Slider("sliderXAxis", 0.2f, 10);         // its undo returns to where the last undo left it
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(0f, figure.position.x, 3);
		App.Slider("sliderXAxis", 0.2f, 10);
		App.Slider("sliderYAxis", 0.9f, 10);
		Assert.True(figure.position.y > 0.05f);
		Assert.Equal(history + 2, M.myWorkHitoryList.Count);

		// objSwitchButton steps from move to scale and then to turn. Each of the two drags adds
		// one entry, for history + 4.
		App.Click("objSwitchButton");                // scale
		App.Slider("sliderZAxis", 1f, 10);
		Assert.True(figure.localScale.x > 1.05f);
		App.Click("objSwitchButton");                // turn about Y
		App.Slider("sliderYAxis", 0.2f, 10);
		Assert.True(figure.eulerAngles.y > 5f);
		Assert.Equal(history + 4, M.myWorkHitoryList.Count);
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(0f, figure.eulerAngles.y, 3);

		float lifted = figure.position.y;
		// Find Ground moves the figure down until its lowest part rests at y = 0. The move is one
		// undoable step.
		App.Click("poserMainManager.OnClickFindGround");
		Assert.Equal(0f, App.Figures()[0].GetLowestParts(), 3);
		Assert.True(figure.position.y < lifted);
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(lifted, figure.position.y, 3);
	}

	[Fact]
	public void Job13_HandPosePopup_RightHandTakesPresetMirrored_OneUndoPerVisit()
	{
		OpenEditor();
		AddFigure(0, 0);
		poserModelController figure = App.Figures()[0];
		Tap("RightHand");
		int history = M.myWorkHitoryList.Count;
		App.Click("poserMainManager.OnClickOpenHandPosePopup");
		Assert.True(M.handPoseAndPropPopupManager.gameObject.activeSelf);
		App.Click("handPoseAndPropPopupManager/PrefabUI_HandPoseSlot#2");
		// Slot 18 is Pro only, so the tap is ignored and the pose stays 2 until slot 3 is picked.
		App.Click("handPoseAndPropPopupManager/PrefabUI_HandPoseSlot#18");   // Pro only
		Assert.Equal(2, figure.curRightHandPose);
		App.Click("handPoseAndPropPopupManager/PrefabUI_HandPoseSlot#3");
		App.Click("PoserHandPoseAndPropPopupManager.onClickClose");
		Assert.Equal(3, figure.curRightHandPose);
		// However many slots are tapped, one visit to the popup adds a single history entry.
		Assert.Equal(history + 1, M.myWorkHitoryList.Count);

		poserFingerPresetController preset = M.GetHandPosePreset(figure.modelID, 3);
		// Fingers 0 to 14 are the left hand and 15 to 29 the right. The right hand takes the
		// preset's left-finger Euler angles, mirrored, while the left hand stays at rest.
		for (int i = 0; i < 15; i++)
		{
			Same(Mirror(Quaternion.Euler(preset.myLeftFingerJoints_Rot[i])), figure.myFingerList[15 + i].transform.localRotation);
			Same(Quaternion.identity, figure.myFingerList[i].transform.localRotation);
		}
		// Guards against a preset whose angles are all zero, which would let the mirrored check
		// pass without effect.
		Assert.NotEqual(Quaternion.identity, figure.myFingerList[20].transform.localRotation);

		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(0, figure.curRightHandPose);
		Same(Quaternion.identity, figure.myFingerList[20].transform.localRotation);
	}

	[Fact]
	public void Job13_FingerEditor_EditedFingerIsSavedWithTheProjectAndLoadedBack()
	{
		OpenEditor();
		AddFigure(0, 0);
		Tap("LeftHand");
		App.Click("poserMainManager.OnClickOpenHandPosePopup");
		App.Click("PoserHandPoseAndPropPopupManager.onClickEditFinger");
		Assert.True(M.FingerEditManager.gameObject.activeSelf);
		Assert.True(M.GetFingerEditMode());
		App.Click("FingerEditManager/PoseTabElement#1");      // index finger
		App.Click("FingerEditManager/PoseTabElement#6");      // second segment
		Transform finger = Joint("LeftHandIndex2");
		Assert.Same(finger.gameObject, Panel.targetJoint);
		// While a hand is being edited, a tap on the other hand's fingers leaves the target where
		// it was.
		Tap("RightHandIndex1");                      // only the edited hand's fingers can be tapped
		Assert.Same(finger.gameObject, Panel.targetJoint);
		Tap("LeftHandThumb1");
		Assert.Same(Joint("LeftHandThumb1").gameObject, Panel.targetJoint);
		Tap("LeftHandIndex2");
		App.Slider("sliderZAxis", 0.1f, 10);
		Quaternion edited = finger.localRotation;
		Assert.True(Angle(Quaternion.identity, edited) > 5f);
		App.Click("PoserFingerEditManager.OnClickAccept");
		Assert.True(App.Figures()[0].bEdited_LeftHand);
		Assert.False(M.GetFingerEditMode());
		Assert.True(M.handPoseAndPropPopupManager.gameObject.activeSelf);
		App.Click("PoserHandPoseAndPropPopupManager.onClickEditFinger");   // cancel puts the fingers back
		App.Click("FingerEditManager/PoseTabElement#1");
		App.Click("FingerEditManager/PoseTabElement#6");
		// The cancelled drag is measured against this count, so the check shows that cancel takes
		// it out of the history.
		int history = M.myWorkHitoryList.Count;
		App.Slider("sliderXAxis", 0.9f, 10);
		App.Click("PoserFingerEditManager.OnClickCancel");
		Same(edited, finger.localRotation);
		Assert.Equal(history, M.myWorkHitoryList.Count);   // and its drags leave the history
		App.Click("PoserHandPoseAndPropPopupManager.onClickClose");

		// App.Click returns whether the click went through. The save runs as a chain, and each
		// step must succeed before the next.
		Assert.True(App.Click("PoserSaveLoadPopupManager.InitPopup", "false"));
		Assert.True(App.Click("Slot_00"));
		Assert.True(App.Click("PoserSaveLoadPopupManager.OnClickSaveSelectedSlot"));
		Assert.True(MainMenu("poserMainPopupController.OnClickNewProject"));
		Assert.True(App.Click("poserPopupController.OnClickYes"));
		Assert.Empty(App.Figures());

		// Loading slot 0 into the new project must bring back both the edited flag and the
		// finger's rotation.
		Assert.True(App.Click("PoserSaveLoadPopupManager.InitPopup", "true"));
		Assert.True(App.Click("Slot_00"));
		Assert.True(App.Click("PoserSaveLoadPopupManager.OnClickLoadSelectedSlot"));
		Assert.True(App.Click("poserPopupController.OnClickYes"));
		Assert.Single(App.Figures());
		Assert.True(App.Figures()[0].bEdited_LeftHand);
		Same(edited, Joint("LeftHandIndex2").localRotation);
	}

	[Fact]
	public void Rule_ChangedShoeFollowsTheFeet()
	{
		OpenEditor();
		AddFigure(0, 0);
		poserModelController figure = App.Figures()[0];
		Tap("LeftFoot");
		App.Click("poserMainManager.OnClickShoe");
		// The shoe popup reuses the hand-pose slot prefab. Slot 1 gives shoe index 1.
		App.Click("shoePropPopupManager/PrefabUI_HandPoseSlot#1");
		App.Click("poserShoePropPopupManager.onClickClose");
		ShoeController shoe = figure.myShoe;
		Assert.NotNull(shoe);
		Assert.Equal(1, figure.myShoeIndex);

		App.Slider("sliderXAxis", 0.8f, 10);
		App.Click("objSwitchFoot");
		App.Slider("sliderWAxis", 1f, 20);
		Transform foot = Joint("LeftFoot");
		Assert.True(Angle(Quaternion.identity, foot.localRotation) > 5f);
		// The shoe's left joint must copy both the foot's rotation and its scale, while the right
		// shoe joint keeps scale 1.
		Same(foot.localRotation, shoe.myJointList[(int)FootIndex.LeftFoot].transform.localRotation);
		Assert.Equal(foot.localScale.x, shoe.myJointList[(int)FootIndex.LeftFoot].transform.localScale.x, 4);
		Assert.Equal(1f, shoe.myJointList[(int)FootIndex.RightFoot].transform.localScale.x, 4);
	}
}
