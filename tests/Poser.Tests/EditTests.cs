/*
 * Checks the pose editor's edits through clicks: adding, dressing, recolouring, retyping, copying
 * and deleting figures, body, hand and animation presets, and above all undo and redo. Fig looks
 * up a figure by unique ID. Arm reads the left arm's turn as a compact pose check. State flattens
 * the whole visible scene into one list of floats, so a snapshot taken after each edit can be
 * compared, value by value within 0.001, after undoing or redoing back to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class EditTests : AppTest
{
	/// <summary>
	/// Undress and type change apply to figure 1, and their undos still act on figure 1 after
	/// figure 2 is selected. Figure 2's own undress then gets recorded anew after an undo.
	/// </summary>
	[Fact]
	public void Job20_UndressAndChangeType_UndoActsOnThatFigureWhileAnotherIsSelected()
	{
		OpenEditor();
		// Start pose 1 sets the arm to -20 and pose 2 to -40, as the later Arm checks show.
		AddFigure(0, 1);           // figure 1, selected
		AddFigure(1, 2);           // figure 2
		// Both colours land on figure 1, as the later checks of Fig(1) show.
		Colour(4, 5);              // glasses
		Colour(1, 4);              // hair
		App.Click("PoserUISelectorController.OnClickModelUnderWear");
		Assert.Equal(0, Fig(1).EquipedDressID);
		ObjectMenu("OnClickModelMenu_ChangeModel");
		App.Click("Model_02");
		// The type change keeps the undress, the pose and the glasses colour.
		Assert.Equal(2, Fig(1).modelID);
		Assert.Equal(0, Fig(1).EquipedDressID);
		Assert.Equal(-20, Arm(1));
		Assert.Equal(5, Fig(1).materialIndex_Glasses);

		App.Click("ObjectIcon#1");                      // figure 2 from the icon list
		App.Click("poserMainManager.OnClickUndo");      // the type change
		// Undoing the type restores model 0 and keeps the pose and both colours.
		Assert.Equal(0, Fig(1).modelID);
		Assert.Equal(-20, Arm(1));
		Assert.Equal(5, Fig(1).materialIndex_Glasses);
		Assert.Equal(4, Fig(1).materialIndex_Hair);
		App.Click("poserMainManager.OnClickUndo");      // the undress
		Assert.Equal(1, Fig(1).EquipedDressID);
		Assert.Equal(-20, Arm(1));
		App.Click("poserMainManager.OnClickRedo");
		Assert.Equal(0, Fig(1).EquipedDressID);
		Assert.Equal(-20, Arm(1));
		// Figure 2 is untouched: type 1, dress 1, arm -40, still selected, and there are still two
		// figures.
		Assert.Equal(new[] { 1, 1 }, new[] { Fig(2).modelID, Fig(2).EquipedDressID });
		Assert.Equal(-40, Arm(2));
		Assert.Same(Fig(2), M.curSelectedModel);
		Assert.Equal(2, App.Figures().Count);
		App.Click("PoserUISelectorController.OnClickModelUnderWear");   // undressed, undone, undressed again
		App.Click("poserMainManager.OnClickUndo");
		App.Click("PoserUISelectorController.OnClickModelUnderWear");
		// After the undo, the second undress is recorded as a new edit and leaves figure 2
		// undressed.
		Assert.Equal(0, Fig(2).EquipedDressID);
	}

	/// <summary>A swatch of a tab of the selected figure's colour popup (tab 0 skin, 1 hair, 4 glasses).</summary>
	void Colour(int tab, int swatch)
	{
		// The tab and swatch are indices into the popup's tab list and the picker grid's children.
		ObjectMenu("OpenColorPopup_Skin");
		Press(M.myColorPopup_skin.tapList[tab]);
		Press(M.myColorPopup_skin.pickerGrid.transform.GetChild(swatch).GetComponent<PoserColorPick>());
		App.Click("PoserColorPickPopup.ClosePopup");
	}

	[Fact]
	public void Job20_CopyUpToTheFreeLimit_DeleteOnlyAfterConfirming()
	{
		OpenEditor();
		AddFigure(0, 2);
		ObjectMenu("OnClickModelMenu_CopyPaste");
		// The first copy adds figure 2 and shows toast 188. The second adds figure 3 with the same
		// -40 pose. The third would make a fourth figure, so toast 116 refuses it.
		Assert.Equal(M.GetXmlString(188), M.toastMessageController.labelDesc.text);
		ObjectMenu("OnClickModelMenu_CopyPaste");
		Assert.Equal(-40, Arm(3));
		ObjectMenu("OnClickModelMenu_CopyPaste");
		Assert.Equal(M.GetXmlString(116), M.toastMessageController.labelDesc.text);
		Assert.Equal(3, App.Figures().Count);

		// Delete asks first (string 13). No keeps all three figures, Yes removes figure 1, and
		// Undo brings it back with its pose.
		ObjectMenu("OnClickModelMenu_DeleteModel");
		Assert.Equal(M.GetXmlString(13), M.popupManager.labelDesc.text);
		App.Click("poserPopupController.OnClickNo");
		Assert.Equal(3, App.Figures().Count);
		ObjectMenu("OnClickModelMenu_DeleteModel");
		App.Click("poserPopupController.OnClickYes");
		// GetModelController gives null for an ID with no figure.
		Assert.Null(Fig(1));
		Assert.Equal(2, App.Figures().Count);
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(-40, Arm(1));
	}

	[Fact]
	public void Job21_FreeBodyPresets_LockedSlotsAskForAnAd_CloseRecordsUndoAndAutosaves()
	{
		OpenEditor();
		AddFigure(0, 1);
		ObjectMenu("OnClickOpenBodyPresetPopup");
		// A user without packs sees only categories 1 to 6.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, M.modelPosePopupManager.myCategoryList.Select(c => c._index));
		App.Click("modelPosePopupManager/PrefabUI_ModelPoseSlot#2");
		Assert.Equal(-60, Arm(1));
		App.Click("modelPosePopupManager/PrefabUI_ModelPoseSlot#8");   // locked: a video ad instead
		Assert.Equal(1, M.myAdManager.countRewardVideo);
		App.Click("modelPosePopupManager/PrefabUI_ModelPoseSlot#12");  // Pro only: nothing
		Assert.Equal(1, M.myAdManager.countRewardVideo);
		Assert.Equal(-60, Arm(1));
		// Still two history entries, because presets applied inside the popup are not recorded
		// until it closes.
		Assert.Equal(2, M.myWorkHitoryList.Count);

		App.Click("poserModelPresetLoadPopupManager.onClickClose");
		// Closing adds one entry and autosaves under keys prefixed -1_, checked here as version
		// 110 and one figure.
		Assert.Equal(3, M.myWorkHitoryList.Count);
		Assert.Equal(110, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("-1_SaveVersion", 0));
		Assert.Equal(1, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("-1_ModelNum", 0));
		App.Click("poserMainManager.OnClickUndo");
		// One undo reverts the whole popup session, back to pose 1's -20.
		Assert.Equal(-20, Arm(1));
	}

	[Fact]
	public void Job21_BoughtPackShowsItsPresets_AppliedWithOrWithoutTheirProps()
	{
		OpenEditor();
		AddFigure(0, 1);
		BecomePro();
		ObjectMenu("OnClickOpenBodyPresetPopup");
		Assert.Equal(6, M.modelPosePopupManager.myCategoryList.Count);
		App.Click("poserModelPresetLoadPopupManager.onClickClose");
		BuyDLC(1);                                       // after the pack list was built
		App.Click("PoserShop.Close");

		ObjectMenu("OnClickOpenBodyPresetPopup");
		// The reopened popup lists category 7 for the pack bought after the list was first built.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, M.modelPosePopupManager.myCategoryList.Select(c => c._index));
		// #6 is the seventh entry, counted from zero as ObjectIcon#1 selects the second figure.
		App.Click("modelPosePopupManager/PrefabUI_PosePack#6");
		App.Click("poserModelPresetLoadPopupManager.onClickAttachedProp");   // props off
		App.Click("modelPosePopupManager/PrefabUI_ModelPoseSlot#2");
		Assert.Equal(-60, Arm(1));
		// With props off the preset sets prop 0. With props on, slot 1 also gives the right hand
		// category 1, prop 2.
		Assert.Equal(0, Fig(1).myRightHandController.curPropIndex);
		App.Click("poserModelPresetLoadPopupManager.onClickAttachedProp");   // props on
		App.Click("modelPosePopupManager/PrefabUI_ModelPoseSlot#1");
		Assert.Equal(-40, Arm(1));
		Assert.Equal(new[] { 1, 2 }, new[] { Fig(1).myRightHandController.curCategory, Fig(1).myRightHandController.curPropIndex });
	}

	[Fact]
	public void Job22_AnimationPreset_CancelRestoresThePose_AcceptKeepsTheShownFrameAsOneUndoEntry()
	{
		OpenEditor();
		AddFigure(0, 2);
		AddFigure(1, 1);
		PoserAnimationManager player = M.groupLayer3.GetComponent<PoserAnimationManager>();
		ObjectMenu("OnClickOpenAnimationLayer");
		// The animation layer hides the other figures while a clip plays.
		Assert.False(Fig(2).gameObject.activeSelf);
		App.Click("myAnimPopup/PrefabUI_AnimationSlot#2");
		Assert.True(Fig(1).GetComponent<Animator>().enabled);
		Assert.Equal("FemaleBasic", Fig(1).GetComponent<Animator>().runtimeAnimatorController.name);
		Assert.Equal(0, Arm(1));                        // the clip starts from the rest pose
		App.Click("PoserAnimationPresetPopup.OnClickClose");
		Assert.True(player.controlPanel.activeSelf);
		App.Click("PoserAnimationManager.OnClickCancel");
		// Cancel brings back the pose from before the clip (-40), and the layer and the hidden
		// figure return.
		Assert.Equal(-40, Arm(1));
		Assert.Equal(4, M.myWorkHitoryList.Count);
		Assert.True(M.groupLayer1.activeSelf && Fig(2).gameObject.activeSelf);

		ObjectMenu("OnClickOpenAnimationLayer");
		App.Click("myAnimPopup/PrefabUI_AnimationSlot#2");
		App.Click("PoserAnimationPresetPopup.OnClickClose");
		App.Click("PoserAnimationManager.OnClickAccept");
		Assert.Equal(0, Arm(1));
		// Accept keeps the shown frame (arm 0) as a still pose with the Animator turned off. The
		// history grows by one entry, which one undo removes.
		Assert.False(Fig(1).GetComponent<Animator>().enabled);
		Assert.Equal(5, M.myWorkHitoryList.Count);
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(-40, Arm(1));
	}

	[Fact]
	public void Job23_UndoAndRedoStepThroughEveryRecordedEdit()
	{
		OpenEditor();
		List<List<float>> states = new List<List<float>>();
		List<int> entries = new List<int>();
		// Pairs each snapshot with the history length at that point (cursor + 1).
		Action done = () => { states.Add(State()); entries.Add(M.curHistoryCursor + 1); };
		done();
		AddFigure(0, 1); done();
		App.Tap(App.Part(1, "LeftForeArm")); App.Slider("sliderXAxis", 0.8f, 3); done();
		App.Tap(App.Part(1, "LeftHand")); App.Slider("sliderWAxis", 0.9f, 3); done();
		// Selected again after another joint, the hand keeps its scale when a turn is undone.
		App.Tap(App.Part(1, "Head")); App.Tap(App.Part(1, "LeftHand")); App.Slider("sliderXAxis", 0.3f, 3); done();
		App.Click("poserMainManager.OnClickOpenHandPosePopup");
		App.Click("handPoseAndPropPopupManager/PrefabUI_HandPoseSlot#3");
		App.Click("PoserHandPoseAndPropPopupManager.onClickClose"); done();
		App.Tap(App.Part(1, "Head")); App.Click("objSwitchButtonEyeOrHead"); App.Click("EyeDir_0"); done();
		App.Click("poserMainManager.OnClickHeadProps");
		App.Click("headPropPopupManager/PrefabUI_HandPoseSlot#2");
		App.Click("poserHeadPropPopupManager.onClickClose"); done();
		App.Click("ObjectIcon"); App.Click("objSwitchButton"); App.Click("objSwitchButton");
		App.Slider("sliderYAxis", 0.8f, 3); done();    // turned
		App.Click("objSwitchButton"); App.Slider("sliderYAxis", 0.9f, 3); done();   // lifted
		App.Click("poserMainManager.OnClickFindGround"); done();   // redo keeps the figure's turn
		Colour(0, 1); done();
		App.Click("PoserUISelectorController.OnClickModelUnderWear"); done();
		ObjectMenu("OnClickModelMenu_ChangeModel"); App.Click("Model_02"); done();
		ObjectMenu("OnClickModelMenu_CopyPaste"); done();
		ObjectMenu("OnClickModelMenu_ResetPose"); App.Click("poserPopupController.OnClickYes"); done();
		ObjectMenu("OnClickModelMenu_DeleteModel"); App.Click("poserPopupController.OnClickYes"); done();
		App.Click("poserMainManager.OnClickCameraMode"); App.Click("poserMainManager.OnClickControlLight");
		App.Slider("sliderXAxis", 0.8f, 3); App.Click("poserMainManager.OnClickCancelCameraMode"); done();
		// Sorted distinct values equal the list only when it strictly rises, so each step added at
		// least one entry.
		Assert.Equal(entries.Distinct().OrderBy(n => n), entries);   // each edit is recorded

		// Undoes back one snapshot at a time. If entries go 3 then 5, two undos must give snapshot
		// k again.
		for (int k = states.Count - 2; k >= 0; k--)
		{
			for (int n = entries[k + 1]; n > entries[k]; n--) App.Click("poserMainManager.OnClickUndo");
			AssertSame(states[k], State());
		}
		// At the oldest entry a further undo changes nothing. The final redo below checks the same
		// at the newest.
		App.Click("poserMainManager.OnClickUndo");
		AssertSame(states[0], State());
		// Redoes forward by the same counts, and each snapshot must come back.
		for (int k = 1; k < states.Count; k++)
		{
			for (int n = entries[k - 1]; n < entries[k]; n++) App.Click("poserMainManager.OnClickRedo");
			AssertSame(states[k], State());
		}
		App.Click("poserMainManager.OnClickRedo");
		AssertSame(states[states.Count - 1], State());
	}

	[Fact]
	public void Rule_ANewEditAfterAnUndoDropsTheRedoBranch()
	{
		OpenEditor();
		AddFigure(0, 1);
		List<float> start = State();
		App.Tap(App.Part(1, "LeftArm"));
		App.Slider("sliderZAxis", 0.8f, 3);
		// The undone Z turn is replaced by a new X turn. Three history entries remain, so the
		// undone one is gone.
		App.Click("poserMainManager.OnClickUndo");
		App.Slider("sliderXAxis", 0.2f, 3);
		List<float> other = State();
		Assert.Equal(3, M.myWorkHitoryList.Count);
		// Redo has nothing left to restore, and one undo then returns to the pose before both
		// turns.
		App.Click("poserMainManager.OnClickRedo");
		AssertSame(other, State());
		App.Click("poserMainManager.OnClickUndo");
		AssertSame(start, State());
	}

	/// <summary>
	/// Null once the figure with that ID is deleted.
	/// </summary>
	poserModelController Fig(int uid) { return M.GetModelController(uid); }

	/// <summary>The left arm's turn in whole degrees (each preset pose step turns it by -20).</summary>
	float Arm(int uid)
	{
		float z = Fig(uid).GetJointAtName("Rot_LeftArm").transform.localEulerAngles.z;
		// localEulerAngles gives 0 to 360, so 340 maps to -20 before rounding.
		return Mathf.Round(z > 180 ? z - 360 : z);
	}

	/// <summary>What the user sees: each figure (by ID) with its type, dress, colours, props and every part; the lights.</summary>
	List<float> State()
	{
		List<float> s = new List<float>();
		List<Transform> parts = new List<Transform> { M.lightDirection.transform, M.lightBack.transform };
		// Figures sorted by uniqueID, so the snapshot doesn't depend on load order. Their
		// transforms follow the two lights.
		foreach (poserModelController f in M.myLoadedModelList.OrderBy(f => f.uniqueID))
		{
			s.AddRange(new float[] { f.uniqueID, f.modelID, f.EquipedDressID, f.materialIndex, f.materialIndex_Hair, f.EquipHairType,
				f.curLeftHandPose, f.curRightHandPose, f.leftEye.GetDirection(), f.rightEye.GetDirection() });
			parts.AddRange(f.GetComponentsInChildren<Transform>());
		}
		foreach (Transform t in parts)
		{
			// Rotation is stored as its forward and up vectors, so one rotation compares equal
			// however it is written: as q or -q, or as 359.99 or -0.01 degrees.
			Vector3 forward = t.localRotation * Vector3.forward, up = t.localRotation * Vector3.up;
			s.AddRange(new[] { t.localPosition.x, t.localPosition.y, t.localPosition.z, forward.x, forward.y, forward.z,
				up.x, up.y, up.z, t.localScale.x, t.localScale.y, t.localScale.z });
		}
		return s;
	}

	static void AssertSame(List<float> expected, List<float> actual)
	{
		// The counts are compared first, so a missing figure or part fails plainly before the
		// values are compared.
		Assert.Equal(expected.Count, actual.Count);
		for (int i = 0; i < expected.Count; i++)
			Assert.True(Math.Abs(expected[i] - actual[i]) < 1e-3f, "value " + i + ": " + expected[i] + " != " + actual[i]);
	}
}
