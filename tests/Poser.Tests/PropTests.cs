/*
 * xUnit tests that drive the poser editor through simulated taps, clicks, slider drags and key
 * presses, then assert on live scene objects, popup slot lists and the undo history. Each test
 * opens the editor first, and most add a figure and open a popup from a tapped body part, so later
 * steps depend on that setup order. Free and Pro locks, ad-locked slots and rewarded videos are
 * checked through the slot flags and the ad request counter. Undo and redo are checked by
 * comparing transforms, colours and history counts with values captured before each change.
 */
using System;
using UnityEngine;
using Xunit;

public class PropTests : AppTest
{
	[Fact]
	public void Job14_HandProps_BasicForFree_PacksOnceBought_MoveScaleTurn()
	{
		OpenEditor();
		AddFigure();
		// The hand controller is taken before any prop is chosen, so later asserts can read its
		// myProp right after each press.
		PoserModelHandController hand = App.Figures()[0].myRightHandController;
		PoserHandPoseAndPropPopupManager popup = M.handPoseAndPropPopupManager;
		App.Tap(App.Part(1, "RightHand"));
		App.Click("poserMainManager.OnClickOpenHandPosePopup");
		Assert.Equal(2, popup.myTapList.Count);          // hand pose, hand prop: no pack tabs
		// Tab index 1 is the prop tab and index 0 the hand pose tab.
		Press(popup.myTapList[1]);
		Assert.Equal(9, popup.myPropList.Count);
		Press(popup.myPropList[5]);                      // Pro only
		// The Pro-only press is refused while Free, so the hand still holds nothing.
		Assert.Null(hand.myProp);
		Press(popup.myPropList[3]);
		// Slot index 3 gives the prefab numbered 03, so in this tab slot index and prefab number
		// match.
		Assert.Equal("prefab_Props_Hand_03(Clone)", hand.myProp.name);
		// The prop is parented directly under the hand transform, so it follows the hand.
		Assert.Same(hand.transform, hand.myProp.transform.parent);
		App.Click("PoserHandPoseAndPropPopupManager.onClickClose");

		// A tap on the held prop selects it; each drag moves, scales or turns it and is undoable.
		Transform prop = hand.myProp.transform;
		// Start values are captured before any drag, and the three undos below must return to
		// exactly these.
		Vector3 pos = prop.localPosition, scale = prop.localScale;
		Quaternion rot = prop.localRotation;
		App.Tap(App.Held(1, "R"));
		Assert.True(M.mainJointController.isHandPropMode);
		// Right after selecting, the slider mode moves the prop, as the position assert confirms.
		App.Slider("sliderXAxis", 0.2f, 10);
		Assert.NotEqual(pos, prop.localPosition);
		App.Click("objSwitchButton");                    // scale
		App.Slider("sliderZAxis", 0.2f, 10);
		// In scale mode the Z slider at 0.2 shrinks the prop, so its x scale drops below the start
		// value.
		Assert.True(prop.localScale.x < scale.x);
		App.Click("objSwitchButton");                    // turn
		App.Slider("sliderXAxis", 0.2f, 10);
		// Rotation is compared by angle rather than by equality, because a turn changes every
		// quaternion component.
		Assert.True(Angle(rot, prop.localRotation) > 1f);
		// One undo per drag, three in all, reverses move, scale and turn; rotation is checked with
		// a 0.01 tolerance to allow float drift.
		for (int i = 0; i < 3; i++) App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(pos, prop.localPosition);
		Assert.Equal(scale, prop.localScale);
		Assert.True(Angle(rot, prop.localRotation) < 0.01f);

		// Bought packs add their tabs; fantasy prop 3 replaces basic prop 3.
		BecomePro();
		// With Pro and packs 1 and 2 bought, the reopened popup shows four tabs, tab 2 holding
		// fantasy props and tab 3 modern props.
		BuyDLC(1);
		BuyDLC(2);
		App.Tap(App.Part(1, "RightHand"));
		App.Click("poserMainManager.OnClickOpenHandPosePopup");
		Assert.Equal(4, popup.myTapList.Count);
		Press(popup.myTapList[2]);
		// The fantasy tab has 74 slots, against 9 in the basic tab.
		Assert.Equal(74, popup.myPropList.Count);
		Press(popup.myPropList[3]);
		// Pressing slot 3 in the fantasy tab swaps the held basic prop for the fantasy one of the
		// same number.
		Assert.Equal("prefab_Props_Hand_Fantasy_03(Clone)", hand.myProp.name);
		Press(popup.myTapList[3]);
		Press(popup.myPropList[25]);
		Assert.Equal("prefab_Props_Hand_Modern_25(Clone)", hand.myProp.name);
	}

	/// <summary>
	/// Text of the toast label, read to check which message a refused action showed.
	/// </summary>
	string Toast { get { return M.toastMessageController.labelDesc.text; } }

	[Fact]
	public void Job15_SceneProps_TabLocks_ThreeForFree_MoveScaleTurnCopyResetDelete()
	{
		OpenEditor();
		PoserMainPropPopupManager popup = M.myMainPropPopup;
		App.Click("PoserMainPropPopupManager.OpenPopup");
		Assert.Equal(4, popup.myTapList.Count);
		// Per tab: slot count, first ad-locked slot, first Pro-only slot; tapping a tab again keeps them.
		int[,] rules = { { 12, 2, 8 }, { 7, 0, 3 }, { 4, 1, 99 }, { 8, 1, 99 } };
		for (int t = 0; t < 4; t++)
			for (int again = 0; again < 2; again++)
			{
				Press(popup.myTapList[t]);
				Assert.Equal(rules[t, 0], popup.myPropList.Count);
				for (int i = 0; i < popup.myPropList.Count; i++)
				{
					// A Pro-only slot is also flagged locked, because each Pro-only index is past
					// its tab's ad-lock index.
					Assert.Equal(i >= rules[t, 1], popup.myPropList[i].isLock);
					Assert.Equal(i >= rules[t, 2], popup.myPropList[i].isProOnly);
				}
			}

		Press(popup.myTapList[0]);
		Press(popup.myPropList[8]);                      // Pro only: no accept, no ad
		Assert.False(popup.labelAccept.gameObject.activeSelf);
		// countRewardVideo counts rewarded video requests; it stays 0 for the Pro-only slot and
		// rises to 1 at the ad-locked slot.
		Assert.Equal(0, M.myAdManager.countRewardVideo);
		Press(popup.myPropList[2]);                      // ad-locked: asks for a rewarded video
		Assert.False(popup.labelAccept.gameObject.activeSelf);
		Assert.Equal(1, M.myAdManager.countRewardVideo);
		Press(popup.myPropList[1]);
		// Only an open slot shows the accept button.
		Assert.True(popup.labelAccept.gameObject.activeSelf);
		// Two accepts place the chosen prop twice, which gives the two loaded props asserted
		// below.
		App.Click("PoserMainPropPopupManager.onClickAccept");
		App.Click("PoserMainPropPopupManager.onClickAccept");
		App.Click("PoserMainPropPopupManager.onClickClose");
		Assert.Equal(2, M.myLoadedPropList.Count);

		// A tap selects a prop; each drag moves, scales or turns it.
		poserPropController prop = M.myLoadedPropList[0];
		Transform t0 = prop.transform;
		App.Tap(prop.GetComponent<Collider>());
		Assert.Same(prop, M.curSelectedProp);
		Vector3 start = t0.position;
		// The first drag and its undo set up the case checked next: a later drag must record the
		// position the undo left, not the one before the undone drag.
		App.Slider("sliderXAxis", 0.8f, 10);
		App.Click("poserMainManager.OnClickUndo");
		App.Slider("sliderXAxis", 0.2f, 10);             // its undo returns to where the last undo left it
		// The 0.2 drag moved x past 0.1, so the undo below has a real move to reverse.
		Assert.True(t0.position.x > 0.1f);
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(start, t0.position);
		// The prop is left moved before switching to scale, and the copy later is placed relative
		// to this position.
		App.Slider("sliderXAxis", 0.2f, 10);
		App.Click("objSwitchButton");
		App.Slider("sliderZAxis", 0.8f, 10);
		// In scale mode the Z slider at 0.8 grows the prop, seen in a y scale above 1.1.
		Assert.True(t0.localScale.y > 1.1f);
		App.Click("objSwitchButton");
		App.Slider("sliderYAxis", 0.2f, 10);
		Assert.True(Angle(Quaternion.identity, t0.localRotation) > 1f);
		// Reset returns the rotation to identity, which the undo of the next drag must land on.
		App.Click("PoserJointSliderController.OnClickResetJoint");
		App.Slider("sliderYAxis", 0.2f, 10);             // its undo returns to where the reset left it
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(Quaternion.identity, t0.localRotation);
		// One more turn leaves the prop rotated before it is copied.
		App.Slider("sliderYAxis", 0.2f, 10);

		// Copy: a third prop one unit aside; a fourth is over the Free limit, by copy or by the popup.
		ObjectMenu("OnClickPropMenu_CopyPaste");
		Assert.Equal(3, M.myLoadedPropList.Count);
		// The copy sits one unit along world x from the original; the same check after redo shows
		// redo rebuilds it in that place.
		Assert.Equal(t0.position + Vector3.right, M.myLoadedPropList[2].transform.position);
		App.Click("poserMainManager.OnClickUndo");       // undo takes the copy away, redo brings it back
		Assert.Equal(2, M.myLoadedPropList.Count);
		App.Click("poserMainManager.OnClickRedo");
		Assert.Equal(t0.position + Vector3.right, M.myLoadedPropList[2].transform.position);
		// The original is selected again, and the refused copy leaves the count at 3 and shows the
		// text from GetXmlString(164).
		App.Tap(prop.GetComponent<Collider>());
		ObjectMenu("OnClickPropMenu_CopyPaste");
		Assert.Equal(3, M.myLoadedPropList.Count);
		Assert.Equal(M.GetXmlString(164), Toast);

		// Reset takes the prop to the world origin with unit scale and no rotation, clearing the
		// earlier move, scale and turn.
		ObjectMenu("OnClickPropMenu_Reset");
		Assert.Equal(Vector3.zero, t0.position);
		Assert.Equal(Vector3.one, t0.localScale);
		Assert.Equal(Quaternion.identity, t0.localRotation);
		App.Slider("sliderYAxis", 0.2f, 10);             // its undo returns to where the reset left it
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(Quaternion.identity, t0.localRotation);

		ObjectMenu("OnClickPropMenu_Delete");
		// Answering No in the confirm popup keeps all three props.
		App.Click("poserPopupController.OnClickNo");
		Assert.Equal(3, M.myLoadedPropList.Count);
		ObjectMenu("OnClickPropMenu_Delete");
		App.Click("poserPopupController.OnClickYes");
		Assert.Equal(2, M.myLoadedPropList.Count);
		// The deleted prop is the selected one, the first loaded prop.
		Assert.DoesNotContain(prop, M.myLoadedPropList);
		// Undo restores the deleted prop, bringing the count back to 3.
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(3, M.myLoadedPropList.Count);

		// Pro: every slot open, up to 80 props.
		BecomePro();
		App.Click("PoserMainPropPopupManager.OpenPopup");
		Assert.DoesNotContain(popup.myPropList, s => s.isLock || s.isProOnly);
		Press(popup.myPropList[11]);
		// Accepts repeat until 80 props exist, bounded at 80 clicks; the extra accept after the
		// loop must be refused with toast 164, leaving exactly 80.
		for (int i = 0; i < 80 && M.myLoadedPropList.Count < 80; i++) App.Click("PoserMainPropPopupManager.onClickAccept");
		App.Click("PoserMainPropPopupManager.onClickAccept");
		Assert.Equal(80, M.myLoadedPropList.Count);
		Assert.Equal(M.GetXmlString(164), Toast);
	}

	/// <summary>
	/// Finds the slot by its myIndex rather than its list position and reports whether its
	/// selection sprite is shown; List.Find returns null when no slot has that index, and reading
	/// spriteSelector from null throws.
	/// </summary>
	static bool Highlighted(System.Collections.Generic.List<PoserUIHandElementConroller> slots, int index)
	{
		return slots.Find(s => s.myIndex == index).spriteSelector.enabled;
	}

	[Fact]
	public void Job16_HairGlassesAccessory_FreeSlots_HighlightPerTab_UndoOnClose_HairPhysics()
	{
		OpenEditor();
		AddFigure();
		poserModelController figure = App.Figures()[0];
		poserHeadPropPopupManager popup = M.headPropPopupManager;
		// History length before the popup opens, compared after closing to show that the three
		// picks are recorded on close.
		int entries = M.myWorkHitoryList.Count;
		App.Tap(App.Part(1, "Head"));
		App.Click("poserMainManager.OnClickHeadProps");
		Assert.Equal(3, popup.myTapList.Count);
		Assert.Equal(9, popup.myPropList.Count);         // none and the 8 hairs of this figure
		Press(popup.myPropList[4]);                      // Free: hair 1 to 3 only
		// EquipHairType stays 0 because slot 4 is refused while Free.
		Assert.Equal(0, figure.EquipHairType);
		Press(popup.myPropList[2]);
		// Slot 0 is the none entry, so slot 2 loads hair prefab 02.
		Assert.Equal("Hair_Male_Standard_02(Clone)", figure.myHeadController.myHair.name);
		Press(popup.myTapList[1]);
		Press(popup.myPropList[2]);                      // Free: glasses 1 only
		Press(popup.myPropList[1]);
		Assert.Equal("Glasses_01(Clone)", figure.myHeadController.myFaceAcce1.name);
		Press(popup.myTapList[2]);
		Press(popup.myPropList[3]);
		Assert.Equal("HairAcce_03(Clone)", figure.myHeadController.myHairAcce1.name);
		Press(popup.myTapList[1]);                       // each tab shows its own equipped item
		// After switching tabs the glasses tab marks slot 1, and the hair tab marks slot 2 and not
		// slot 1.
		Assert.True(Highlighted(popup.myPropList, 1));
		Press(popup.myTapList[0]);
		Assert.True(Highlighted(popup.myPropList, 2));
		Assert.False(Highlighted(popup.myPropList, 1));
		App.Click("poserHeadPropPopupManager.onClickClose");
		// Three entries, one per changed tab, are added when the popup closes.
		Assert.Equal(entries + 3, M.myWorkHitoryList.Count);
		// Three undos remove hair, glasses and hair accessory, so all three equip types read 0.
		for (int i = 0; i < 3; i++) App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(0, figure.EquipHairType + figure.EquipAcceType + figure.EquipHairAcceType);
		// Redo puts them back, so hair 2 is worn for the physics check.
		for (int i = 0; i < 3; i++) App.Click("poserMainManager.OnClickRedo");

		// Hair 2 has physics: the name tag's toggle turns it off and on.
		App.Tap(App.Part(1, "Hips"));
		TheNext.PhysicalBoneManager physics = figure.myHeadController.myHair.GetComponent<poserHairStyleController>().physicalManager;
		Assert.True(M.myModels_UISelector.toggleHairPhysics.gameObject.activeSelf);
		Assert.True(physics.enabled);
		App.Click("PoserUISelectorController.OnClickPhysicsHair");
		Assert.False(physics.enabled);
		// GetModelHairPhysicsStatus reports 0 for this figure's uniqueID while hair physics is
		// off.
		Assert.Equal(0, M.GetModelHairPhysicsStatus(figure.uniqueID));
		App.Click("PoserUISelectorController.OnClickPhysicsHair");
		Assert.True(physics.enabled);
	}

	[Fact]
	public void Job17_Shoes_FreeSlots_AdLock_ProOnly_UndoOnClose()
	{
		OpenEditor();
		AddFigure();
		poserModelController figure = App.Figures()[0];
		poserShoePropPopupManager popup = M.shoePropPopupManager;
		int entries = M.myWorkHitoryList.Count;
		App.Tap(App.Part(1, "LeftFoot"));
		App.Click("poserMainManager.OnClickShoe");
		Assert.Equal(11, popup.myPropList.Count);
		for (int i = 0; i < 11; i++)
		{
			// Slots 0 and 1 are open, 2 to 10 are locked, and 9 and 10 are also Pro only.
			Assert.Equal(i > 1, popup.myPropList[i].isLock);
			Assert.Equal(i > 8, popup.myPropList[i].isProOnly);
		}
		Press(popup.myPropList[9]);                      // Pro only: nothing
		Assert.Equal(0, M.myAdManager.countRewardVideo);
		Press(popup.myPropList[4]);                      // ad-locked: a rewarded video is asked for
		Assert.Equal(1, M.myAdManager.countRewardVideo);
		Assert.Null(figure.myShoe);
		Press(popup.myPropList[1]);
		Assert.Equal("Shoe_01(Clone)", figure.myShoe.name);
		// The shoe is parented to the figure's root transform, not to a foot.
		Assert.Same(figure.transform, figure.myShoe.transform.parent);
		App.Click("poserShoePropPopupManager.onClickClose");
		// Only one history entry is added, on close.
		Assert.Equal(entries + 1, M.myWorkHitoryList.Count);
		App.Click("poserMainManager.OnClickUndo");
		// Undo sets myShoeIndex back to 0 and removes the shoe object.
		Assert.Equal(0, figure.myShoeIndex);
		Assert.Null(figure.myShoe);

		BecomePro();                                     // the reopened popup has every shoe open
		App.Tap(App.Part(1, "LeftFoot"));
		App.Click("poserMainManager.OnClickShoe");
		Assert.DoesNotContain(popup.myPropList, s => s.isLock || s.isProOnly);
		Press(popup.myPropList[10]);
		// Slot 10 gives Shoe_10, so shoe slot n maps to prefab n.
		Assert.Equal("Shoe_10(Clone)", figure.myShoe.name);
	}

	[Fact]
	public void Job18_Colours_EachTabRecoloursItsPart_AndTheSceneProp()
	{
		OpenEditor();
		AddFigure();
		poserModelController figure = App.Figures()[0];
		poserModelHeadController head = figure.myHeadController;
		App.Tap(App.Part(1, "Head"));
		App.Click("poserMainManager.OnClickHeadProps");
		// Item 1 is equipped in each of the three head tabs, so hair, glasses and hair accessory
		// all have renderers to recolour.
		for (int t = 0; t < 3; t++)
		{
			Press(M.headPropPopupManager.myTapList[t]);
			Press(M.headPropPopupManager.myPropList[1]);
		}
		App.Click("poserHeadPropPopupManager.onClickClose");
		App.Tap(App.Part(1, "LeftFoot"));
		App.Click("poserMainManager.OnClickShoe");
		Press(M.shoePropPopupManager.myPropList[1]);
		App.Click("poserShoePropPopupManager.onClickClose");
		foreach (string side in new[] { "LeftHand", "RightHand" })
		{
			App.Tap(App.Part(1, side));
			App.Click("poserMainManager.OnClickOpenHandPosePopup");
			Press(M.handPoseAndPropPopupManager.myTapList[1]);
			Press(M.handPoseAndPropPopupManager.myPropList[1]);
			App.Click("PoserHandPoseAndPropPopupManager.onClickClose");
		}

		// Tabs: skin, hair, left and right hand prop, glasses, left and right eye, hair accessory, shoes.
		Func<Renderer>[] part = {
			() => figure.myBodyMesh, () => head.myHair.GetComponent<Renderer>(),
			() => figure.myLeftHandController.myProp.GetComponent<Renderer>(), () => figure.myRightHandController.myProp.GetComponent<Renderer>(),
			() => head.myFaceAcce1.GetComponent<Renderer>(), () => figure.leftEye.GetComponent<Renderer>(),
			() => figure.rightEye.GetComponent<Renderer>(), () => head.myHairAcce1.GetComponent<Renderer>() };
		// part holds one getter for each of tabs 0 to 7, so each renderer is looked up only when
		// checked; tab 8, shoes, has none and is checked through myShoeMaterialIndex.
		PoserColorPickPopup popup = M.myColorPopup_skin;
		int entries = M.myWorkHitoryList.Count;
		ObjectMenu("OpenColorPopup_Skin");
		for (int t = 0; t < 9; t++)
		{
			Press(popup.tapList[t]);
			// Child 1 is the swatch pressed in each tab; the grid holds 12 swatches for skin, 16
			// for tabs 1 to 4, 15 for tabs 5 to 7 and 2 for shoes.
			PoserColorPick swatch = popup.pickerGrid.transform.GetChild(1).GetComponent<PoserColorPick>();
			Assert.Equal(t == 0 ? 12 : t == 8 ? 2 : t >= 5 ? 15 : 16, popup.pickerGrid.transform.childCount);
			Press(swatch);
			if (t < 8) Assert.Equal(swatch.colockPick.color, part[t]().material.color);
		}
		Assert.Equal(1, figure.myShoeMaterialIndex);   // shoe colour 1, not grey
		// Each of the nine swatch presses adds one history entry.
		Assert.Equal(entries + 9, M.myWorkHitoryList.Count);
		App.Click("PoserColorPickPopup.ClosePopup");
		ObjectMenu("OpenColorPopup_Skin");                    // skin 3, then undone: reopened, no swatch is marked
		Press(popup.pickerGrid.transform.GetChild(3).GetComponent<PoserColorPick>());
		App.Click("PoserColorPickPopup.ClosePopup");
		App.Click("poserMainManager.OnClickUndo");
		ObjectMenu("OpenColorPopup_Skin");
		// seletedObj is the mark on a chosen swatch, and after the undo none may be active.
		Assert.DoesNotContain(popup.pickerGrid.GetComponentsInChildren<PoserColorPick>(), c => c.seletedObj.activeSelf);
		App.Click("PoserColorPickPopup.ClosePopup");

		App.Click("PoserMainPropPopupManager.OpenPopup");
		Press(M.myMainPropPopup.myPropList[0]);
		App.Click("PoserMainPropPopupManager.onClickAccept");
		App.Click("PoserMainPropPopupManager.onClickClose");
		poserPropController prop = M.myLoadedPropList[0];
		App.Tap(prop.GetComponent<Collider>());
		ObjectMenu("OpenColorPopup_Prop");
		// Child 5 of the prop grid is pressed, and the prop's renderer must take its colour.
		PoserColorPick pick = M.myColorPopup_prop.pickerGrid.transform.GetChild(5).GetComponent<PoserColorPick>();
		Press(pick);
		Assert.Equal(pick.colockPick.color, prop.myRenderer.material.color);
		App.Click("PoserColorPickPopup.ClosePopup");
		ObjectMenu("OnClickPropMenu_CopyPaste");              // the copy keeps the colour
		Assert.Equal(pick.colockPick.color, M.myLoadedPropList[1].myRenderer.material.color);
		App.Click("poserMainManager.OnClickUndo");            // the copy goes and comes back in its colour
		App.Click("poserMainManager.OnClickRedo");
		Assert.Equal(pick.colockPick.color, M.myLoadedPropList[1].myRenderer.material.color);
		App.Click("poserMainManager.OnClickUndo");            // the copy, then the colour
		App.Click("poserMainManager.OnClickUndo");
		// After both undos the prop's colour matches the default material for prop 0.
		Assert.Equal(M.GetPropMaterial(0).color, prop.myRenderer.material.color);
	}

	[Fact]
	public void Job19_EyeDirection_GridTurnsBothEyesOrOne()
	{
		OpenEditor();
		AddFigure();
		poserModelController figure = App.Figures()[0];
		App.Tap(App.Part(1, "Head"));
		App.Click("objSwitchButtonEyeOrHead");           // head rotation -> eye grid
		int entries = M.myWorkHitoryList.Count;
		// While the eyes are linked, EyeDir_2 sets both to direction 2 and adds two history
		// entries.
		App.Click("EyeDir_2");
		Assert.Equal(2, figure.GetEyeDirection(0));
		Assert.Equal(2, figure.GetEyeDirection(1));
		// The right eye must take the stored rotation for this model, eye index 1 and direction 2.
		Assert.Equal(M.GetEyeTransform(figure.modelID, 1, 2).transform.localRotation, figure.rightEye.transform.localRotation);
		Assert.Equal(entries + 2, M.myWorkHitoryList.Count);

		App.Click("PoserJointSliderController.onClickEyeControl_Same");   // unlink the eyes
		App.Click("tapRightEye");                         // right eye tab
		App.Click("EyeDir_6");
		// After unlinking, the grid turns only the right eye, and the left stays at 2.
		Assert.Equal(2, figure.GetEyeDirection(0));
		Assert.Equal(6, figure.GetEyeDirection(1));
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(2, figure.GetEyeDirection(1));
		// Reset sets both eyes to direction 4, and the two undos that follow bring both back to 2.
		App.Click("PoserJointSliderController.OnClickResetJoint");   // both eyes to 4, undoable
		Assert.Equal(4, figure.GetEyeDirection(0));
		App.Click("poserMainManager.OnClickUndo");
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(new[] { 2, 2 }, new[] { figure.GetEyeDirection(0), figure.GetEyeDirection(1) });
	}

	[Fact]
	public void Rule_RewardedFreeTimeCountsDown_LockedPropsLockAgainAfter2400SecondsOfGameTime()
	{
		OpenEditor();
		PoserMainPropPopupManager popup = M.myMainPropPopup;
		App.Click("PoserMainPropPopupManager.OpenPopup");
		Press(popup.myPropList[2]);                      // a locked prop asks for a video (StartVideoAds)
		M.myAdManager.OnRewardedVideoCompleted();        // the ad service delivers the reward
		// One frame lets the label refresh; it shows a countdown from just under 40 minutes, the
		// 2400 seconds of free time.
		App.Frames(1);
		Assert.StartsWith("39:5", popup.labelWatchAds.text);
		App.Click("PoserMainPropPopupManager.OnClickVideoAds");   // the countdown: no new ad
		Assert.Equal(1, M.myAdManager.countRewardVideo);

		// After 2390 seconds about 10 remain, so slot 2 is still open and the label reads 00:0x;
		// 11 more seconds pass the limit and the slot locks again.
		EngineHost.RunSeconds(2390);
		// Tab 0 is pressed again so the slot flags are read after the time has passed.
		Press(popup.myTapList[0]);
		Assert.False(popup.myPropList[2].isLock);
		Assert.StartsWith("00:0", popup.labelWatchAds.text);
		EngineHost.RunSeconds(11);
		Press(popup.myTapList[0]);
		Assert.True(popup.myPropList[2].isLock);
		// Once the free time ends, the label shows text 146 instead of a countdown.
		Assert.Equal(M.GetXmlString(146), popup.labelWatchAds.text);
	}
}
