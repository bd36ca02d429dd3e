// The start's scene content: the objects of the app's scene and the inspector data the filler
// cannot guess (figure names, materials, fonts, preset and animation packs, hand presets, eye
// positions, the popups' fixed children).
using System;
using System.Collections.Generic;
using UnityEngine;
using TheNext;

public partial class PoserScene
{
	/// <summary>
	/// Enum.GetNames lists the language names in the order of their values, so a position in this
	/// array is the language index. Fonts, the start menu's OnClickSetLanguage argument and every
	/// language button's myIndex all use that same position.
	/// </summary>
	public static readonly string[] LanguageNames = Enum.GetNames(typeof(poserLanguage));

	/// <summary>
	/// Open calls this between BeginScene and EndScene. The order matters: Inspector sets the
	/// manager's data before Fill(Manager). Popup and Panels then read manager fields that Build
	/// never assigns itself, so they have to run after Fill.
	/// </summary>
	void Build()
	{
		// The Fisheye effect is attached but switched off; the camera-mode slider for it is wired
		// up in Panels.
		GameObject camera = Child("Main Camera", null, typeof(Camera), typeof(UnityStandardAssets.ImageEffects.Fisheye));
		camera.GetComponent<UnityStandardAssets.ImageEffects.Fisheye>().enabled = false;
		// Unity's Camera.main finds the camera by this tag.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 1, -5);
		// The manager starts first: a Pro restart knows the purchase when the rotation checker starts.
		GameObject main = Child("poserMainManager", null);
		// The UI Root is created after the manager object, and the manager is only moved under it
		// afterwards. That way the creation order the comment above relies on is kept.
		GameObject uiRoot = Child("UI Root", null, typeof(PoserRotationChecker));
		main.transform.parent = uiRoot.transform;
		// Reachable treats the interface as drawn while UICamera.mainCamera is null or enabled.
		// Disabling this camera therefore makes every button unclickable.
		Child("UICamera", uiRoot.transform, typeof(Camera), typeof(UICamera));
		GameObject light = Child("Directional Light", null, typeof(Light));
		GameObject back = Child("Back Light", null, typeof(Light));
		GameObject floor = Child("Floor", null, typeof(PhysicalBoneCollider));

		// The manager object is created bare, so the manager component is added here before
		// anything assigns its fields.
		Manager = Add<poserMainManager>(main);
		Manager.lightDirection = light;
		Manager.lightBack = back;
		Manager.floorObject = floor;
		Manager.rotaionChecker = uiRoot.GetComponent<PoserRotationChecker>();
		// The labels manager sits under the manager object and is pointed back at the UI root.
		PoserUILabels labels = Child("myLabelsManager", main.transform, typeof(PoserUILabels)).GetComponent<PoserUILabels>();
		labels.rootUI = uiRoot;
		Manager.myLabelsManager = labels;
		Inspector();
		Fill(Manager);
		Fill(Child("PoserBillingManager", null, typeof(PoserBillingManager)).GetComponent<PoserBillingManager>());
		Popup();
		Panels();

		// Popups, layers and sub pages start closed; the code opens them.
		PoserStartMenu menu = Manager.startMenu;
		poserMainPopupController mainPopup = Manager.mainPopupManager;
		// Find is not used here: Popups keeps direct references to each object that opens and
		// closes, so callers can test or reset them as a group.
		Popups.AddRange(new[] {
			Manager.privacyPolicyPopup.gameObject, menu.gameObject, Manager.userAccountManager.popup.gameObject, Manager.selectAccountPopup.gameObject,
			Manager.modelPosePopupManager.gameObject, Manager.myMainPropPopup.gameObject, Manager.myPopupUI_ModelSelector.gameObject,
			Manager.handPoseAndPropPopupManager.gameObject, Manager.headPropPopupManager.gameObject, Manager.shoePropPopupManager.gameObject,
			Manager.mySaveLoadPopup.gameObject, Manager.StartPoseManager.gameObject, Manager.popupManager.gameObject, Manager.myShop.gameObject,
			Manager.myColorPopup_skin.gameObject, Manager.myColorPopup_prop.gameObject, mainPopup.gameObject, Manager.FingerEditManager.gameObject,
			Manager.myAnimPopup.gameObject, Manager.modelSubMenuManager.menuForModel, Manager.modelSubMenuManager.menuForProp, Manager.mainJointController.gameObject,
			Manager.groupLayer2, Manager.groupLayer3, Manager.popupsBG, Manager.popupsBG2 });
		// The rename lets Find("signInPopup") reach the account manager's popup by name.
		Manager.userAccountManager.popup.gameObject.name = "signInPopup";
		// A closed popup is not activeInHierarchy, so Reachable refuses every button under it
		// until the app opens it.
		foreach (GameObject go in Popups) go.SetActive(false);
		foreach (GameObject page in new[] { menu.subPopup, menu.depthHelp, menu.depthCommunity, menu.depthContact, menu.depthLanguage,
		                                    menu.depthCredit, mainPopup.depthSetup, mainPopup.depthCompare, mainPopup.depthLanguage })
			page.SetActive(false);

		// The scene's button wiring that the code's gating rests on (a disabled button ignores clicks).
		PoserPrivacyPolicyPopup policy = Manager.privacyPolicyPopup;
		// The agree button must carry a UIButton for PoserScene.Click to honour its disabled
		// state. The check box is a new child with its own UIButton.
		ClickWire.Wire(policy.privacyPolicyButton.gameObject, policy, "OnClickAgree", null);
		ClickWire.Wire(Child("checkAgreeButton", policy.transform, typeof(UIButton)), policy, "OnClickCheckAgree", null);

		// The scene's slider wiring: each option slider reports its value changes.
		foreach (GameObject go in EngineHost.SceneObjects)
			foreach (PoserOptionSliderController s in go.GetComponents<PoserOptionSliderController>())
				s.slider.onChange.Add(new EventDelegate(s.OnValueChange));
	}

	/// <summary>The manager's inspector data.</summary>
	void Inspector()
	{
		// SceneData holds the objects that exist only as inspector data: top buttons, hair
		// anchors, preset groups, animation and hand packs.
		Transform data = Child("SceneData", Manager.transform).transform;
		// This is the same array as PoserAssets.FigureNames, not a copy, so figure index i names
		// the same type in both places.
		Manager.prefabModelsName = PoserAssets.FigureNames;
		// Counts are 12 body, 15 eye and 16 prop materials, named like "Body_00" to "Body_11".
		// Each material's colour comes from Colors with the same count.
		Manager.bodyMaterials = Materials("Body", 12);
		Manager.eyeMaterials = Materials("Eye", 15);
		Manager.propMaterials = Materials("Prop", 16);
		// With a count of 1, Colors gives (0,0,0,1), so the selection material is black.
		Manager.material_Selected = Materials("Selected", 1)[0];
		Font[] fonts = new Font[LanguageNames.Length];
		// There is one font per language, named "Font_" plus the language name, in language-index
		// order.
		for (int i = 0; i < fonts.Length; i++) fonts[i] = new Font { name = "Font_" + LanguageNames[i] };
		Manager.languageFonts = fonts;
		// In Panels, top button 0 opens the menu and 1 enters camera mode. Button 2 gets two
		// wires, OnClickChangeMaterial and OnClickHideAllUI.
		Manager.GroupTopButtons = new[] { Child("TopButton_00", data), Child("TopButton_01", data), Child("TopButton_02", data) };

		GameObject[] hairAcce = new GameObject[8];
		for (int i = 0; i < hairAcce.Length; i++)
		{
			hairAcce[i] = Child("HairAcceTransform_" + i.ToString("00"), data);
			// The eight hair anchors share x and y and step along z by 0.02. For example, anchor 3
			// sits at z 0.06.
			hairAcce[i].transform.localPosition = new Vector3(0, 0.1f, 0.02f * i);
		}
		Manager.DB_hairAcceTransform = hairAcce;

		// Start poses: one group per figure body type (GetModelStartPoseIndex 0..7), three each.
		GameObject[] start = new GameObject[8];
		// Start groups use category 0 and title 0 without props. Figure index i stays within the
		// 12 types, so PresetGroup's clamp leaves it unchanged.
		for (int i = 0; i < start.Length; i++)
			start[i] = PresetGroup("StartPoseGroup_" + i.ToString("00"), data, i, 3, 0, 0, false);
		Manager.StartPoseCategory = start;

		// Body presets: packs 1..8 (7 and 8 are the DLC packs), one tab each.
		int[] packTitle = { 288, 289, 290, 291, 292, 293, 209, 280 };
		GameObject[] body = new GameObject[8];
		// Pack 1 holds 14 presets and packs 2 to 8 hold 4 each. The category runs 1 to 8, and
		// packs 7 and 8 (i of 6 and 7) get a weapon in each preset's right hand.
		for (int i = 0; i < body.Length; i++)
			body[i] = PresetGroup("BodyPresetGroup_" + (i + 1).ToString("00"), data, i, i == 0 ? 14 : 4, i + 1, packTitle[i], i >= 6);
		Manager.BodyPresetCategory = body;

		// Animation packs, one tab each.
		string[] packs = { "FemaleBasic", "B_Boying" };
		GameObject[] anims = new GameObject[packs.Length];
		for (int i = 0; i < packs.Length; i++)
		{
			// Each animation pack is a SceneData child. Its icon name keeps a "{0}" placeholder
			// for a format call to fill.
			anims[i] = Child("AnimPack_" + packs[i], data);
			PoserAnimationGroupController g = Add<PoserAnimationGroupController>(anims[i]);
			// Pack 0 takes string index 288 and pack 1 takes 291.
			g.categoryStringIndex = i == 0 ? 288 : 291;
			g.iconName = "Img_PoserUI_Icon_AnimationPack01_" + packs[i] + "_{0}";
			g.anim = new RuntimeAnimatorController { name = packs[i] };
			// Six clips per pack are added, each child named after its clip. For example, the last
			// B_Boying child and its animName are both "B_Boying_05".
			for (int j = 0; j < 6; j++)
				Add<PoserAnimController>(Child(packs[i] + "_" + j.ToString("00"), anims[i].transform)).animName = packs[i] + "_" + j.ToString("00");
		}
		Manager.animPresetCategory = anims;

		// Hand presets: one holder per figure body group (9), each with its poses as hand rigs.
		poserHandPresetGroupController[] hands = new poserHandPresetGroupController[9];
		// There are nine holders of 24 poses each. Every pose's Rot_Hip is the transform that
		// PoserRig.Hand returns for that pose's index j.
		for (int i = 0; i < hands.Length; i++)
		{
			GameObject g = Child("HandPreset_" + i.ToString("00"), data);
			hands[i] = Add<poserHandPresetGroupController>(g);
			for (int j = 0; j < 24; j++)
			{
				poserFingerPresetController pose = Add<poserFingerPresetController>(Child("HandPose_" + j.ToString("00"), g.transform));
				pose.Rot_Hip = PoserRig.Hand(pose.transform, j);
			}
		}
		Manager.ModelHandsPosePreset = hands;

		PoserRig.EyePositions(Manager, data);
	}

	/// <summary>The popups' fixed children and data.</summary>
	void Popup()
	{
		poserLoadModelPopupController models = Manager.myPopupUI_ModelSelector;
		List<PoserUIButtonController_ModelSelect> buttons = new List<PoserUIButtonController_ModelSelect>();
		for (int i = 0; i < PoserAssets.FigureNames.Length; i++)
		{
			// The model selector gets one button per figure type. Its labelModelName is read right
			// after Button, so Fill inside Button has to have set it.
			PoserUIButtonController_ModelSelect b = Button<PoserUIButtonController_ModelSelect>(models, "Model_" + i.ToString("00"), "onClickThis");
			b.myIndex = i;
			b.myParent = models;
			Add<PoserFixedString>(b.labelModelName.gameObject).textIndex = Manager.GetModelNameIndex(i);
			buttons.Add(b);
		}
		models.myChildren = buttons.ToArray();

		poserPopupStartPoseManager startPose = Manager.StartPoseManager;
		// Four start-pose elements are created, each wired to its own OnClickThis.
		for (int i = 0; i < 4; i++)
			Button<StartPoseElementController>(startPose, "StartPose_" + i.ToString("00"), "OnClickThis");

		PoserSaveLoadPopupManager save = Manager.mySaveLoadPopup;
		// Six save slots are created under the popup's rootGrid rather than the popup itself, each
		// wired to OnClickSelected.
		for (int i = 0; i < 6; i++)
			Button<poserSaveSlotElementController>(save.rootGrid, "Slot_" + i.ToString("00"), "OnClickSelected");

		PoserShop shop = Manager.myShop;
		// The shop items are passed a null handler, so Button leaves them unwired. Each item's
		// purchaseButton object gets the PurchaseDLC wire instead, with dlcIndex 1 and 2.
		shop.items = new[] { Button<PoserShopItem>(shop, "DLC_01", null), Button<PoserShopItem>(shop, "DLC_02", null) };
		shop.items[0].dlcIndex = 1;
		shop.items[1].dlcIndex = 2;
		foreach (PoserShopItem item in shop.items)
			ClickWire.Wire(item.purchaseButton.gameObject, item, "PurchaseDLC", null);
		// The main menu's shop button (menu index 2), shown to Pro users only.
		Manager.shopButton.buttonIndex = 2;
		ClickWire.Wire(Manager.shopButton, "OnClickThis");
		// The store plug-in's settings asset: the app's products by name and store id.
		VoxelBusters.NativePlugins.NPSettings.Billing.Products = new[] {
			new VoxelBusters.NativePlugins.BillingProduct(PRODUCTS_NAME.ez_pro, PRODUCTS_ID.ez_pro, "$4.99"),
			new VoxelBusters.NativePlugins.BillingProduct(PRODUCTS_NAME.ez_fantasy, PRODUCTS_ID.ez_fantasy, "$1.99"),
			new VoxelBusters.NativePlugins.BillingProduct(PRODUCTS_NAME.ez_weapons, PRODUCTS_ID.ez_weapons, "$1.99") };

		PoserSelectAccount accounts = Manager.selectAccountPopup;
		// The account buttons are created without a handler and wired below. Object names and
		// handlers pair by position: button 0 calls Login_Google, 1 calls Login_FB and 2 calls
		// Login_GooglePlus.
		accounts.accountButtons = new[] {
			Button<PoserStartMenuButton>(accounts, "LoginGameServices", null), Button<PoserStartMenuButton>(accounts, "LoginFacebook", null),
			Button<PoserStartMenuButton>(accounts, "LoginGoogle", null) };
		ClickWire.Wire(accounts.accountButtons[0].gameObject, accounts, "Login_Google", null);
		ClickWire.Wire(accounts.accountButtons[1].gameObject, accounts, "Login_FB", null);
		ClickWire.Wire(accounts.accountButtons[2].gameObject, accounts, "Login_GooglePlus", null);
		Button(accounts.gameObject, accounts, "CloseAccountPopup");
		// The "connecting" popup's cancel button (shown after 3 s) gives up the sign-in.
		ClickWire.Wire(Manager.userAccountManager.popup.cancelButton, Manager.userAccountManager, "Abortconnect", null);
		// The cancel button starts hidden. Panels later moves it under the connecting popup.
		Manager.userAccountManager.popup.cancelButton.SetActive(false);

		// The figure's colour popup has a tab per part; the prop's has none.
		for (int i = 0; i < 9; i++)
			Manager.myColorPopup_skin.tapList.Add(Button<PoserTapElementController>(Manager.myColorPopup_skin, "ColorTab_" + i, "OnClickThis"));
		// Both colour popups get the same 15 eye colours and 2 shoe colours. Only the skin popup
		// has the nine part tabs.
		foreach (PoserColorPickPopup colors in new[] { Manager.myColorPopup_skin, Manager.myColorPopup_prop })
		{
			colors.eyeColors = Colors(15);
			colors.shoeColors = Colors(2);
		}

		PoserJointSliderController joints = Manager.mainJointController;
		List<toggleEyeElementController> eyes = new List<toggleEyeElementController>();
		// Nine eye-direction buttons are created under the joint panel. Panels then moves them
		// into the eye group.
		for (int i = 0; i < 9; i++)
			eyes.Add(Button<toggleEyeElementController>(joints, "EyeDir_" + i, "OnClickThis"));
		joints.dirEyeControllers = eyes.ToArray();
		// Icon names and caption indexes pair by position and must have equal lengths. Move pairs
		// with 198, Scale with 172, and Rotate with 200.
		Switch(joints.objSwitchButton, new[] { "Move", "Scale", "Rotate" }, new[] { 198, 172, 200 });
		Switch(joints.objSwitchButtonLight, new[] { "MainLight", "BackLight" }, new[] { 16, 17 });
		Switch(joints.objSwitchFoot, new[] { "Rotate", "Scale" }, new[] { 200, 199 });
		Switch(joints.objSwitchButtonEyeOrHead, new[] { "Head", "Eye" }, new[] { 200, 259 });

		PoserUISelectorController selector = Manager.myModels_UISelector;
		// The object-list icon is a prefab rather than a scene child. It is built with a fresh
		// PoserScene's Fill as PoserAssets does, and registered under "(scene) ObjectIcon" for the
		// selector to instantiate.
		GameObject icon = new GameObject("ObjectIcon");
		ClickWire.Wire(Add<poserTabElementController>(icon), "OnClickThis");
		new PoserScene().Fill(icon.GetComponent<poserTabElementController>(), false);
		EngineHost.RegisterAsset("(scene) ObjectIcon", icon);
		selector.prefabElement = icon;

		PoserStartMenu menu = Manager.startMenu;
		poserMainPopupController mainPopup = Manager.mainPopupManager;
		for (int i = 0; i < LanguageNames.Length; i++)
		{
			// The start-menu language button has no handler from Button. Its wire passes the
			// language index as an int, so Click("PoserStartMenu.OnClickSetLanguage", "2") matches
			// the third language through ToString.
			PoserLanguageElement a = Button<PoserLanguageElement>(menu.depthLanguage.transform, "Language_" + LanguageNames[i], null);
			ClickWire.Wire(a.gameObject, menu, "OnClickSetLanguage", i);
			a.myIndex = i;
			menu.myLanguageButtons.Add(a);
			// This caption is the only label given text here; it shows the language's enum name.
			UILabel name = Child("Label", a.transform, typeof(UILabel)).GetComponent<UILabel>();
			name.text = LanguageNames[i];
			menu.str_lang.Add(name);
			// The main popup's button has the same name as the start-menu one. Find ranks active
			// matches first, and a path step or "#1" picks the other button.
			PoserLanguageElement b = Button<PoserLanguageElement>(mainPopup.depthLanguage.transform, "Language_" + LanguageNames[i], "OnClickThis");
			b.myIndex = i;
			b.myParent = mainPopup;
			mainPopup.myLanguageButtons.Add(b);
		}
		// The options panel's toggle buttons and the screen-rotation button (shown to Pro users).
		foreach (PoserOptionToggleController t in new[] { mainPopup.controlResolution, mainPopup.controlShadow, mainPopup.controlReverseDrag, mainPopup.controlUIMode })
			ClickWire.Wire(t, "OnClickThis");
		// The screen-rotation button calls the manager, not the rotation checker that holds it.
		ClickWire.Wire(Manager.rotaionChecker.screen_rotButton, Manager, "OnClickScreenRotate", null);
	}

	/// <summary>
	/// The interface's panels and their buttons: each button under the panel that shows it, wired
	/// to its handler (with the scene's argument); where the app holds the button, that object.
	/// </summary>
	void Panels()
	{
		poserMainManager m = Manager;
		// The editor layer, hidden in camera and animation mode: top and bottom menus, history,
		// the object list with the selection's name tag, the figure and prop menus.
		Under(m.groupLayer1, m.underMainMenu, m.uiGroupWorkHistory, m.myModels_UISelector.gameObject, m.modelSubMenuManager.gameObject);
		// The top buttons move from SceneData under layer 1. Hiding that layer then makes them
		// unreachable.
		Under(m.groupLayer1, m.GroupTopButtons);
		Button(m.GroupTopButtons[0], m, "OnClickOpenMenu");
		Button(m.GroupTopButtons[1], m, "OnClickCameraMode");
		Button(m.GroupTopButtons[2], m, "OnClickChangeMaterial");
		Button(m.GroupTopButtons[2], m, "OnClickHideAllUI");
		Under(m.underMainMenu, m.shopButton.gameObject);
		// An argument becomes part of the child's name, so this button is
		// "OnClickMainMenuButton_0".
		Button(m.underMainMenu, m, "OnClickMainMenuButton", 0);
		Button(m.underMainMenu, m.myMainPropPopup, "OpenPopup");
		// A bool argument's ToString gives "False" and "True". The children are therefore
		// "InitPopup_False" and "InitPopup_True", and Calls matches "false" or "true" in any case.
		Button(m.underMainMenu, m.mySaveLoadPopup, "InitPopup", false);
		Button(m.underMainMenu, m.mySaveLoadPopup, "InitPopup", true);
		Button(m.uiGroupWorkHistory, m, "OnClickUndo");
		Button(m.uiGroupWorkHistory, m, "OnClickRedo");
		PoserUISelectorController selector = m.myModels_UISelector;
		// These three toggles are moved under the selection's name tag, so they are only reachable
		// while it is shown.
		Under(selector.curSelectInfo, selector.toggleButtonVisible.gameObject, selector.toggleHairPhysics.gameObject, selector.toggleDressEquip.gameObject);
		ClickWire.Wire(selector.toggleButtonVisible.gameObject, selector, "OnClickVisibleModel", null);
		ClickWire.Wire(selector.toggleHairPhysics.gameObject, selector, "OnClickPhysicsHair", null);
		ClickWire.Wire(selector.toggleDressEquip.gameObject, selector, "OnClickModelUnderWear", null);
		Button(selector.curSelectInfo, m, "OnClickOpenModelMenu");
		PoserObjectSelecterSubPopupManager sub = m.modelSubMenuManager;
		// Every figure-menu and prop-menu button calls the manager except the close buttons. Those
		// two are both named "onClickCloseSubMenu" and call the sub-menu manager.
		foreach (string h in new[] { "OnClickModelMenu_ResetPose", "OnClickModelMenu_Symm", "OnClickModelMenu_CopyPaste", "OnClickModelMenu_DeleteModel",
		                             "OnClickModelMenu_ChangeModel", "OpenColorPopup_Skin", "OnClickOpenBodyPresetPopup", "OnClickOpenAnimationLayer" })
			Button(sub.menuForModel, m, h);
		foreach (string h in new[] { "OnClickPropMenu_CopyPaste", "OnClickPropMenu_Reset", "OnClickPropMenu_Delete", "OpenColorPopup_Prop" })
			Button(sub.menuForProp, m, h);
		Button(sub.menuForModel, sub, "onClickCloseSubMenu");
		Button(sub.menuForProp, sub, "onClickCloseSubMenu");

		// The joint panel: its own buttons, the mover's drop to the ground, the eye grid's page.
		PoserJointSliderController joints = m.mainJointController;
		// The hand-pose, head-prop and shoe buttons live on the joint panel, but their handlers
		// are on the manager.
		ClickWire.Wire(joints.buttonResetJoint.gameObject, joints, "OnClickResetJoint", null);
		ClickWire.Wire(joints.buttonMirrorJoint.gameObject, joints, "OnClickMirrorJoint", null);
		ClickWire.Wire(joints.buttonHandPose.gameObject, m, "OnClickOpenHandPosePopup", null);
		ClickWire.Wire(joints.buttonHeadProp.gameObject, m, "OnClickHeadProps", null);
		ClickWire.Wire(joints.buttonShoeProp.gameObject, m, "OnClickShoe", null);
		Button(joints.groupMainController, m, "OnClickFindGround");
		Under(joints.groupEyeDirController, joints.tapLeftEye, joints.tapRightEye, joints.toggleEyeControl_Same.gameObject);
		// The eye-direction buttons built in Popup are moved from the joint panel into the eye
		// group, together with the two eye tabs and the same-eye toggle.
		Under(joints.groupEyeDirController, Array.ConvertAll(joints.dirEyeControllers, e => e.gameObject));
		// These two wires call the SliderTapController on each eye tab object.
		ClickWire.Wire(joints.tapLeftEye.GetComponent<SliderTapController>(), "onClickThis");
		ClickWire.Wire(joints.tapRightEye.GetComponent<SliderTapController>(), "onClickThis");
		ClickWire.Wire(joints.toggleEyeControl_Same.gameObject, joints, "onClickEyeControl_Same", null);

		// Camera mode (layer 2) and the animation layer (layer 3).
		Under(m.groupLayer2, m.UIlayer2Group, m.UILayer2Group_Under);
		// All nine camera-mode buttons call the manager and sit under UIlayer2Group. The FOV and
		// fisheye sliders go under the lower group.
		foreach (string h in new[] { "OnClickCancelCameraMode", "OnclickTakeScreenShotNormal", "OnClickTakeScreenShotTransparent", "NativeShare", "TwitterShare",
		                             "OnClickControlLight", "OnClickControlCamera", "OnClickToggleLayer2Shadow", "OnClickToggleLayer2AA" })
			Button(m.UIlayer2Group, m, h);
		Under(m.UILayer2Group_Under, m.sliderLayer2_FOV.gameObject, m.sliderLayer2_FishEYE.gameObject);
		// The animation player is a component of layer 3, and its accept and cancel buttons go on
		// its control panel.
		PoserAnimationManager player = m.groupLayer3.GetComponent<PoserAnimationManager>();
		Button(player.controlPanel, player, "OnClickAccept");
		Button(player.controlPanel, player, "OnClickCancel");

		// The start menu, its sub pages, the sign-in popup.
		PoserStartMenu menu = m.startMenu;
		foreach (string h in new[] { "CloseMenu", "OpenAccountPopup", "OnClickHelp", "OnClickChangeLanguage", "OnClickCommunity", "OnClickContact", "OnClickExit" })
			Button(menu.gameObject, menu, h);
		Under(menu.subPopup, menu.depthHelp, menu.depthCommunity, menu.depthContact, menu.depthLanguage, menu.depthCredit);
		Button(menu.subPopup, menu, "CloseSubPopup");
		// Arguments 6 to 8 go under the help page and 9 to 11 under the community page. For
		// example, this creates "OpenUrl_9" under depthCommunity, passing 9 to OpenUrl.
		for (int i = 6; i <= 11; i++) Button(i < 9 ? menu.depthHelp : menu.depthCommunity, menu, "OpenUrl", i);
		Button(menu.depthContact, menu, "SendMailContact");
		Button(menu.depthContact, menu, "SendMainTranslate");
		Button(menu.depthContact, menu, "OnClickCredit");
		PoserLoginPopup login = m.userAccountManager.popup;
		Button(login.loginPopup, login, "ClosePopup");
		Button(login.loginPopup, login, "OpenAccountPopup");
		// The cancel button is hidden (see Popup) and shown only while the connecting page is.
		Under(login.connectingPopup, login.cancelButton);

		// The main menu: its pages, the purchase group (Free users), restore, the options' controls.
		poserMainPopupController main = m.mainPopupManager;
		Button(main.gameObject, main, "CloseButton");
		foreach (string h in new[] { "OnClickNewProject", "OnClickExit", "OnClickSetup", "OnClickChangeLanguage", "OnClickContact" })
			Button(main.depthMain, main, h);
		// The purchase group and the restore button are under the main page, so closing that page
		// hides them too.
		Under(main.depthMain, main.GroupPurchase, main.restoreButton);
		Button(main.GroupPurchase, m, "onClickPurchasePro");
		ClickWire.Wire(main.restoreButton, m, "onClickRestore", null);
		Under(main.depthSetup, Array.ConvertAll(new Component[] { main.controlResolution, main.controlShadow, main.controlFOV, main.controlSliderForce,
		                                                          main.controlSliderAcce, main.controlReverseDrag, main.controlUIMode }, c => c.gameObject));

		// The popups' buttons: where the app shows and hides a button by its label, that label.
		poserPopupController confirm = m.popupManager;
		// For these popups, the label's own object is the touch target. Hiding the label makes the
		// button unreachable.
		Label(confirm.labelYes, confirm, "OnClickYes");
		Label(confirm.labelNo, confirm, "OnClickNo");
		poserLoadModelPopupController models = m.myPopupUI_ModelSelector;
		Button(models.gameObject, models, "closePopup");
		Label(models.labelWatchAds, models, "OnClickWatchAds");
		Button(m.StartPoseManager.gameObject, m.StartPoseManager, "OnClickClose");
		PoserMainPropPopupManager props = m.myMainPropPopup;
		AcceptCloseAds(props, props.labelAccept, props.labelClosePopup, props.labelWatchAds, "OnClickVideoAds");
		PoserHandPoseAndPropPopupManager hand = m.handPoseAndPropPopupManager;
		AcceptCloseAds(hand, hand.labelAccept, hand.labelClosePopup, hand.labelWatchAds, "OnClickVideoAds");
		Label(hand.labelFingerEdit, hand, "onClickEditFinger");
		poserHeadPropPopupManager head = m.headPropPopupManager;
		AcceptCloseAds(head, head.labelAccept, head.labelClosePopup, head.labelWatchAds, "OnClickVideoAds");
		poserShoePropPopupManager shoe = m.shoePropPopupManager;
		AcceptCloseAds(shoe, shoe.labelAccept, shoe.labelClosePopup, shoe.labelWatchAds, "OnClickVideoAds");
		poserModelPresetLoadPopupManager body = m.modelPosePopupManager;
		AcceptCloseAds(body, body.labelAccept, body.labelClosePopup, body.labelWatchAds, "OnClickWatchAds");
		// The include-props toggle is wired on its own object.
		ClickWire.Wire(body.objToggleIncludeProps, body, "onClickAttachedProp", null);
		PoserAnimationPresetPopup anims = m.myAnimPopup;
		Label(anims.acceptLabel, anims, "OnClickAccept");
		Label(anims.closeLabel, anims, "OnClickClose");
		Label(anims.watchAdsLabel, anims, "OnClickWatchAds");
		PoserSaveLoadPopupManager save = m.mySaveLoadPopup;
		Label(save.labelClose, save, "OnClickClose");
		Label(save.labelSaveCurrent, save, "OnClickSaveSelectedSlot");
		Label(save.labelLoadCurrent, save, "OnClickLoadSelectedSlot");
		Label(save.labelDeleteCurrent, save, "OnClickDeleteSelectSlot");
		Label(save.labelLoadCurrent_FreeMode, save, "OnClickWatchAdsAfterLoad");
		Button(m.myShop.gameObject, m.myShop, "Close");
		Button(m.myColorPopup_skin.gameObject, m.myColorPopup_skin, "ClosePopup");
		Button(m.myColorPopup_prop.gameObject, m.myColorPopup_prop, "ClosePopup");
		Button(m.FingerEditManager.gameObject, m.FingerEditManager, "OnClickAccept");
		Button(m.FingerEditManager.gameObject, m.FingerEditManager, "OnClickCancel");
	}

	/// <summary>A button under the panel, named after its handler (and argument), wired to it.</summary>
	static void Button(GameObject panel, Component target, string handler, object argument = null)
	{
		// Without an argument, the child carries the handler's name; with one, the name is the
		// handler, "_" and the argument. Two handlers with the same name and no argument on one
		// panel would give two equal names.
		ClickWire.Wire(Child(argument == null ? handler : handler + "_" + argument, panel.transform, typeof(UIButton)), target, handler, argument);
	}

	/// <summary>A button that the app shows and hides by its label: the label's object.</summary>
	static void Label(UILabel label, Component target, string handler)
	{
		// A label with no collider or UIButton counts as reachable whenever it is active.
		ClickWire.Wire(label.gameObject, target, handler, null);
	}

	/// <summary>A slot popup's accept, close and watch-ads labels as its buttons.</summary>
	static void AcceptCloseAds(Component popup, UILabel accept, UILabel close, UILabel watchAds, string watchAdsHandler)
	{
		// GetMethod matches names by case. The slot popups expect lower-case "onClickAccept" and
		// "onClickClose", while the animation popup's handlers start with "On".
		Label(accept, popup, "onClickAccept");
		Label(close, popup, "onClickClose");
		Label(watchAds, popup, watchAdsHandler);
	}

	/// <summary>Moves the objects under the panel.</summary>
	static void Under(GameObject panel, params GameObject[] objects)
	{
		// Unity's parent setter keeps each object's world position.
		foreach (GameObject go in objects) go.transform.parent = panel.transform;
	}

	/// <summary>A child object with a component, its references filled, its click wired to the handler.</summary>
	T Button<T>(Component owner, string name, string handler) where T : Component
	{
		// The component is filled before wiring. A null handler leaves it unwired so the caller
		// can wire another object or target.
		T c = Add<T>(Child(name, owner.transform));
		Fill(c);
		if (handler != null) ClickWire.Wire(c, handler);
		return c;
	}

	/// <summary>A switch button's icons and captions, one per mode; a click switches to the next.</summary>
	static void Switch(GameObject button, string[] icons, int[] captions)
	{
		PoserSwitchButton b = button.GetComponent<PoserSwitchButton>();
		// Each icon becomes "Img_PoserUI_Icon_" plus its mode name.
		b.buttonNameList = Array.ConvertAll(icons, i => "Img_PoserUI_Icon_" + i);
		b.buttonDescIndex = captions;
		ClickWire.Wire(b, "OnClickThis");
	}

	/// <summary>
	/// Materials use the Standard shader, are named with a two-digit index, and are tinted by the
	/// matching swatch.
	/// </summary>
	static Material[] Materials(string name, int count)
	{
		Material[] m = new Material[count];
		Color[] colors = Colors(count);
		for (int i = 0; i < count; i++)
		{
			m[i] = new Material(Shader.Find("Standard")) { name = name + "_" + i.ToString("00") };
			m[i].color = colors[i];
		}
		return m;
	}

	/// <summary>A row of distinct colours (swatches).</summary>
	static Color[] Colors(int count)
	{
		Color[] c = new Color[count];
		// The blue channel i/count rises with i, so no two swatches are equal. For example, with a
		// count of 15, swatch 4 is about (0.33, 0.8, 0.27).
		for (int i = 0; i < count; i++) c[i] = new Color((i * 5 % count) / (float)count, (i * 3 % count) / (float)count, i / (float)count, 1f);
		return c;
	}

	/// <summary>
	/// A preset group: a poserBodyPresetGorupController whose children are figure rigs in the
	/// preset's pose (RenewalPoserPresetController takes its snapshot from them at Start).
	/// </summary>
	static GameObject PresetGroup(string name, Transform parent, int figure, int count, int category, int title, bool props)
	{
		GameObject g = Child(name, parent);
		poserBodyPresetGorupController group = Add<poserBodyPresetGorupController>(g);
		group.categoryName = name;
		group.category = category;
		group.categoryStringIndex = title;
		// The icon name ends in "_" so an index can be appended.
		group.iconName = "Img_PoserUI_Icon_Poseset_" + name + "_";
		group.isAttachedProps = props;
		for (int i = 0; i < count; i++)
		{
			// Each preset is a dressed figure rig named after the group with a two-digit index.
			// The figure index is clamped to the 12 types.
			GameObject rig = PoserRig.Figure(name + "_" + i.ToString("00"), Math.Min(figure, PoserAssets.FigureNames.Length - 1), true, false);
			rig.transform.parent = g.transform;
			// Pose numbers start at 1, so preset 0 takes pose 1.
			PoserRig.Pose(rig, i + 1);
			if (props)
			{
				// The packs' presets hold a weapon in the right hand (fantasy pack 7, modern pack 8).
				PoserModelHandController hand = rig.GetComponent<poserModelController>().myRightHandController;
				// Category 7 gives hand category 1 and category 8 gives 2. The prop index starts
				// at 1, matching the hand props' numbering, where 0 is none.
				hand.curCategory = category - 6;
				hand.curPropIndex = i + 1;
			}
			// The preset controller is added last, after the pose and held prop are set. Its
			// snapshot at Start, which comes in Open's frames after EndScene, sees them.
			Add<RenewalPoserPresetController>(rig);
		}
		return g;
	}
}
