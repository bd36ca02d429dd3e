/*
 * Runs the app's title menu, language, options, save slots, camera mode and screenshot sharing
 * through `AppTest` helpers, and checks what each leaves in the app state or on the engine side.
 * Several tests call `Open()` a second time to restart the app, then check that options, language,
 * screen rotation, autosave and Pro status were written to storage and read back. Engine and
 * device effects are read from test hooks: `EngineHost` (opened URLs, quit requests),
 * `PermissionGranterUnity.GrantsWhenAsked`, `UI.PendingAlert` and `Sharing.SharedViews`.
 */
using System.IO;
using System.Linq;
using PartaGames.Android;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using VoxelBusters.NativePlugins;
using Xunit;

public class ProjectTests : AppTest
{
	[Fact]
	public void Job2_StartMenuPagesLinksMailAndExit()
	{
		OpenStartMenu();
		PoserStartMenu menu = M.startMenu;
		Assert.True(menu.gameObject.activeSelf);

		// Only one sub-page shows at a time, so opening Credit hides both Help and Contact.
		App.Click("PoserStartMenu.OnClickHelp");
		Assert.True(menu.subPopup.activeSelf && menu.depthHelp.activeSelf);
		App.Click("PoserStartMenu.OnClickContact");
		App.Click("PoserStartMenu.OnClickCredit");
		Assert.True(menu.depthCredit.activeSelf && !menu.depthContact.activeSelf && !menu.depthHelp.activeSelf);
		App.Click("PoserStartMenu.CloseSubPopup");       // from credit, back goes to contact
		Assert.True(menu.depthContact.activeSelf && !menu.depthCredit.activeSelf);
		// The contact mail goes out as a mailto URL recorded in EngineHost.OpenedUrls. The checks
		// use only its start and the "Guest" text.
		App.Click("PoserStartMenu.SendMailContact");
		string mail = EngineHost.OpenedUrls.Last();
		Assert.StartsWith("mailto:help@support.example?subject=", mail);
		Assert.Contains("Guest", mail);
		App.Click("PoserStartMenu.CloseSubPopup");
		Assert.False(menu.subPopup.activeSelf);

		App.Click("PoserStartMenu.OnClickCommunity");
		Assert.True(menu.depthCommunity.activeSelf);
		// OpenUrl takes the link index as its argument. The check compares the last URL opened.
		App.Click("PoserStartMenu.OpenUrl", "9");
		Assert.Equal("https://twitter.com/SampleAccount", EngineHost.OpenedUrls.Last());

		App.Click("PoserStartMenu.CloseMenu");
		Assert.False(menu.gameObject.activeSelf);
		AddFigure();
		// Exiting to the title screen autosaves the project. Escape on the title screen then asks
		// the engine to quit.
		MainMenu("poserMainPopupController.OnClickExit");  // exit to title: autosaved
		App.Click("poserPopupController.OnClickYes");
		Assert.True(menu.gameObject.activeSelf);
		App.Key(KeyCode.Escape);
		Assert.True(EngineHost.QuitRequested);

		// After the restart the login popup has to be closed before the start menu. For a Free
		// user no figure comes back.
		Open();                                                // a Free user's autosave is not loaded
		App.Click("PoserLoginPopup.ClosePopup");
		App.Click("PoserStartMenu.CloseMenu");
		Assert.Empty(App.Figures());
	}

	[Fact]
	public void Job3_LanguageFromStartOrMainMenuRelabelsAndIsSaved()
	{
		OpenStartMenu();
		UILabel tier = M.startMenu.labelMyTier;
		// Gives row 72 a Japanese text, so the relabel shows whether the tier label reads the
		// Japanese column.
		M.dbStringAll.First(r => r.index == 72).str_jp = "Free (jp)";   // as a translated table holds it
		App.Click("PoserStartMenu.OnClickChangeLanguage");
		App.Click("Language_Japanese");
		Assert.Equal(poserLanguage.Japanese, M.myOptionData.curLanguage);
		Assert.Equal("Free (jp)", tier.text);
		Assert.Equal("Font_Japanese", tier.trueTypeFont.name);

		App.Click("PoserStartMenu.CloseMenu");
		App.Click("poserMainManager.OnClickOpenMenu");
		App.Click("poserMainPopupController.OnClickChangeLanguage");
		App.Click("Language_German");
		Assert.Equal("Font_German", tier.trueTypeFont.name);

		// The restart shows that the German choice was saved. GetXmlString then answers from the
		// str_de column.
		Open();
		Assert.Equal(poserLanguage.German, M.myOptionData.curLanguage);
		Assert.Equal("Font_German", M.startMenu.labelMyTier.trueTypeFont.name);
		M.dbStringAll.First(r => r.index == 72).str_de = "Kostenlos";
		Assert.Equal("Kostenlos", M.GetXmlString(72));        // the table answers in the saved language
	}

	[Fact]
	public void Job4_OptionsAreSavedAndReadBackOnTheNextStart()
	{
		OpenEditor();
		App.Click("poserMainManager.OnClickOpenMenu");
		App.Click("poserMainPopupController.OnClickSetup");
		// The FOV slider at its top end sets the camera to 60.
		App.Slider("controlFOV/slider", 1f);
		Assert.Equal(60f, Camera.main.fieldOfView, 3);
		App.Slider("controlSliderForce/slider", 0f);
		App.Slider("controlSliderAcce/slider", 1f);
		// The two flags are stored before they are toggled, so the test works from either starting
		// value.
		bool shadow = M.myOptionData.bHasShadow, reverse = M.myOptionData.bReverseDragMode;
		App.Click("controlShadow");
		App.Click("controlReverseDrag");
		App.Click("controlUIMode");                         // forced to mode 1 here: locked
		App.Click("controlResolution");                     // anti-alias: Off -> 2X
		Assert.Equal("2X", M.mainPopupManager.controlResolution.labelText.text);
		Assert.Equal(!shadow, M.myOptionData.bHasShadow);
		Assert.Equal(!reverse, M.myOptionData.bReverseDragMode);
		Assert.Equal(1, M.myOptionData.DPI_Mode);
		// Closing the setup panel writes the options. The restart below must read each one back.
		App.Click("poserMainPopupController.CloseButton");  // back to the main panel: saved

		Open();                                             // LoadFile_Setup reads them back
		Assert.Equal(60f, M.myOptionData.FOV, 3);
		Assert.Equal(60f, Camera.main.fieldOfView, 3);
		// The values expected here are the ones the setup sliders' ends produced, read back after
		// the restart.
		Assert.Equal(3f, M.myOptionData.sliderPower, 3);
		Assert.Equal(2.4f, M.myOptionData.sliderAcce, 3);
		Assert.Equal(!shadow, M.myOptionData.bHasShadow);
		// The stored shadow flag also sets Unity's QualitySettings.shadows: All when on, Disable
		// when off.
		Assert.Equal(!shadow ? ShadowQuality.All : ShadowQuality.Disable, QualitySettings.shadows);
		Assert.Equal(!reverse, M.myOptionData.bReverseDragMode);
		Assert.Equal(2, M.myOptionData.AAStep);
		App.Click("PoserLoginPopup.ClosePopup");
		App.Click("PoserStartMenu.CloseMenu");
		App.Click("poserMainManager.OnClickOpenMenu");
		App.Click("poserMainPopupController.OnClickSetup");
		Assert.Equal("60.0", M.mainPopupManager.controlFOV.labelValue.text);   // at the top of its range
	}

	[Fact]
	public void Job24_DisplayModeVisibilityAndHiddenUI()
	{
		OpenEditor();
		AddFigure();
		poserModelController figure = App.Figures()[0];
		// One press sets mode 1 and changes the icon. The third press brings the mode back to 0.
		App.Click("poserMainManager.OnClickChangeMaterial");
		Assert.Equal(1, M.curModelVisibleMode);          // half grey
		Assert.Equal("Img_PoserUI_Icon_ChangeMaterial02", M.materialIcon.spriteName);
		App.Click("poserMainManager.OnClickChangeMaterial");
		App.Click("poserMainManager.OnClickChangeMaterial");
		Assert.Equal(0, M.curModelVisibleMode);

		App.Click("PoserUISelectorController.OnClickVisibleModel");
		Assert.False(figure.gameObject.activeSelf);
		App.Click("PoserUISelectorController.OnClickVisibleModel");
		Assert.True(figure.gameObject.activeSelf);

		// Hiding all UI turns off the UI camera, so no button click goes through. A tap on empty
		// space turns it back on.
		App.Click("poserMainManager.OnClickHideAllUI");
		Assert.False(App.Click("poserMainManager.OnClickOpenMenu"));   // no button can be touched
		Assert.False(UICamera.mainCamera.enabled);
		App.Tap(null);
		Assert.True(UICamera.mainCamera.enabled);
	}

	[Fact]
	public void Job25_SaveLoadAndDeleteASlot_FreeUsesSlots0And1()
	{
		OpenEditor();
		App.Click("poserMainManager.OnClickCameraMode");
		// Panning moves the camera's orbit target. The 30 frames let the pan take effect before
		// the target is read.
		App.Click("poserMainManager.OnClickControlCamera");   // pan the camera: its orbit target moves
		App.Slider("sliderWAxis", 0.9f, 10);
		App.Frames(30);
		App.Click("poserMainManager.OnClickCancelCameraMode");
		Vector3 target = M.gestureCameraConroller.OrbitTarget.transform.position;
		Assert.True(target.magnitude > 1f);
		PoserSaveLoadPopupManager popup = M.mySaveLoadPopup;
		App.Click("PoserSaveLoadPopupManager.InitPopup", "false");
		App.Click("Slot_01");
		// An empty slot is written without a confirmation popup.
		App.Click("PoserSaveLoadPopupManager.OnClickSaveSelectedSlot");   // empty: saved at once
		App.Click("PoserSaveLoadPopupManager.OnClickClose");

		AddFigure();
		App.Click("PoserSaveLoadPopupManager.InitPopup", "false");
		App.Click("Slot_02");
		// For a Free user, slot 2 shows the purchase label instead of a save label. Slots 0 and 1
		// are the ones that can be saved.
		Assert.True(popup.labelPurchase.gameObject.activeSelf);
		Assert.False(popup.labelSaveCurrent.gameObject.activeSelf);
		App.Click("Slot_00");
		Assert.True(popup.labelSaveCurrent.gameObject.activeSelf);
		App.Click("PoserSaveLoadPopupManager.OnClickSaveSelectedSlot");
		poserSaveSlotElementController slot = popup.myChildren[0];
		Assert.True(slot.isSaveData());
		// The slot's description is its save time, and its thumbnail is 170 pixels wide.
		Assert.Matches(@"^\d{4}-\d\d-\d\d\. \d\d:\d\d:\d\d$", slot.myDesc);
		Assert.Equal(170, slot.myThumbnail.mainTexture.width);
		Assert.False(slot.labelNodata.gameObject.activeSelf);
		App.Click("PoserSaveLoadPopupManager.OnClickSaveSelectedSlot");   // occupied: asks first
		Assert.True(M.popupManager.gameObject.activeSelf);
		App.Click("poserPopupController.OnClickYes");
		App.Click("PoserSaveLoadPopupManager.OnClickClose");

		MainMenu("poserMainPopupController.OnClickNewProject");
		App.Click("poserPopupController.OnClickYes");
		// A new project puts the orbit target back at the origin. Loading slot 1 must restore the
		// panned target.
		Assert.Equal(Vector3.zero, M.gestureCameraConroller.OrbitTarget.transform.position);
		App.Click("PoserSaveLoadPopupManager.InitPopup", "true");
		App.Click("Slot_01");                                  // the camera comes back with its target
		App.Click("PoserSaveLoadPopupManager.OnClickLoadSelectedSlot");
		App.Click("poserPopupController.OnClickYes");
		Assert.True((M.gestureCameraConroller.OrbitTarget.transform.position - target).magnitude < 0.01f);

		App.Click("PoserSaveLoadPopupManager.InitPopup", "true");
		App.Click("Slot_00");
		Assert.True(popup.labelLoadCurrent.gameObject.activeSelf && popup.labelDeleteCurrent.gameObject.activeSelf);
		// Selecting an occupied slot shows its description plus load and delete labels.
		Assert.Equal(slot.myDesc, popup.labelDescription.text);
		App.Click("PoserSaveLoadPopupManager.OnClickLoadSelectedSlot");
		App.Click("poserPopupController.OnClickYes");
		Assert.False(popup.gameObject.activeSelf);
		Assert.Single(App.Figures());
		// The load closes the popup, leaves one figure and shows the toast from string 15.
		Assert.Equal(M.GetXmlString(15), M.toastMessageController.labelDesc.text);
		// Loading a slot over the same project and then deleting its figure must leave no icon
		// behind, so the reload does not stack icons.
		App.Click("PoserSaveLoadPopupManager.InitPopup", "true");   // loaded over itself, then deleted: no icon stays
		App.Click("Slot_00");
		App.Click("PoserSaveLoadPopupManager.OnClickLoadSelectedSlot");
		App.Click("poserPopupController.OnClickYes");
		ObjectMenu("OnClickModelMenu_DeleteModel");
		App.Click("poserPopupController.OnClickYes");
		Assert.Empty(M.myModels_UISelector.myGrid.GetComponentsInChildren<poserTabElementController>());

		App.Click("PoserSaveLoadPopupManager.InitPopup", "true");
		App.Click("Slot_00");
		// Deleting the slot clears its data and hides the load label.
		App.Click("PoserSaveLoadPopupManager.OnClickDeleteSelectSlot");
		App.Click("poserPopupController.OnClickYes");
		Assert.False(slot.isSaveData());
		Assert.True(slot.labelNodata.gameObject.activeSelf);
		Assert.False(popup.labelLoadCurrent.gameObject.activeSelf);
	}

	[Fact]
	public void Job2_Job25_ProUserGetsAllSlotsAndTheAutosaveOnTheFirstMenuClose()
	{
		OpenEditor();
		BecomePro();
		App.Click("PoserSaveLoadPopupManager.InitPopup", "false");
		// A Pro user can save to slots beyond 0 and 1.
		App.Click("Slot_05");
		Assert.True(M.mySaveLoadPopup.labelSaveCurrent.gameObject.activeSelf);
		App.Click("PoserSaveLoadPopupManager.OnClickClose");
		AddFigure();
		MainMenu("poserMainPopupController.OnClickExit");  // autosave
		App.Click("poserPopupController.OnClickYes");

		// After the restart Pro status is still set. The autosave is loaded only when the start
		// menu closes, not while it is showing.
		Open();
		Assert.True(M.IsPurchaseUser());
		Assert.True(M.startMenu.gameObject.activeSelf);
		Assert.Empty(App.Figures());
		App.Click("PoserStartMenu.CloseMenu");
		Assert.Single(App.Figures());
	}

	[Fact]
	public void Job26_CameraModeKeepsItsOwnShadowAndAA_LightsTurnWithUndo()
	{
		OpenEditor();
		AddFigure();
		App.Click("poserMainManager.OnClickCameraMode");
		Assert.True(M.groupLayer2.activeSelf && !M.groupLayer1.activeSelf);
		// The camera-mode FOV slider at its bottom end gives 25. The fisheye slider at its top
		// sets strength 1 and turns the effect on.
		App.Slider("sliderLayer2_FOV/slider", 0f);
		Assert.Equal(25f, Camera.main.fieldOfView, 3);
		App.Slider("sliderLayer2_FishEYE/slider", 1f);
		Fisheye fishEye = Camera.main.GetComponent<Fisheye>();
		Assert.True(fishEye.enabled && fishEye.strengthX == 1f);
		App.Click("poserMainManager.OnClickToggleLayer2Shadow");
		App.Click("poserMainManager.OnClickToggleLayer2AA");
		Assert.Equal(ShadowQuality.All, QualitySettings.shadows);
		Assert.Equal(2, QualitySettings.antiAliasing);
		// Leaving camera mode restores the editor's own settings, with shadows off and no fisheye.
		// Going back in restores the camera-mode settings.
		App.Click("poserMainManager.OnClickCancelCameraMode");
		Assert.True(M.groupLayer1.activeSelf && !M.groupLayer2.activeSelf);
		Assert.False(M.myOptionData.bHasShadow);
		Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
		Assert.False(fishEye.enabled);
		App.Click("poserMainManager.OnClickCameraMode");           // the camera-mode choices come back
		Assert.Equal(ShadowQuality.All, QualitySettings.shadows);
		Assert.Equal(1f, M.sliderLayer2_FishEYE.slider.value, 3);

		App.Click("poserMainManager.OnClickControlLight");
		Vector3 main = M.lightDirection.transform.eulerAngles, back = M.lightBack.transform.eulerAngles;
		App.Slider("sliderXAxis", 0.8f, 10);
		Vector3 mainTurned = M.lightDirection.transform.eulerAngles;
		Assert.NotEqual(main, mainTurned);
		// The switch moves the sliders from the main light to the back light, so the main light's
		// angles stay as they were.
		App.Click("objSwitchButtonLight");                          // to the back light
		App.Slider("sliderXAxis", 0.8f, 10);
		Assert.NotEqual(back, M.lightBack.transform.eulerAngles);
		Assert.Equal(mainTurned, M.lightDirection.transform.eulerAngles);
		App.Click("poserMainManager.OnClickCancelCameraMode");
		// Each light drag is one history entry. The undos run in reverse: back light first, then
		// main light.
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(back, M.lightBack.transform.eulerAngles);
		App.Click("poserMainManager.OnClickUndo");
		Assert.Equal(main, M.lightDirection.transform.eulerAngles);
	}

	[Fact]
	public void Job26_ScreenRotationIsForProAndSurvivesARestart()
	{
		OpenEditor();
		// For a Free user the rotate button does not take the click.
		Assert.False(App.Click("screen_rotButton"));
		BecomePro();
		Assert.True(App.Click("screen_rotButton"));
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		App.Click("poserMainManager.OnClickOpenMenu");
		// Closing the menu saves the options, so the restart reads back screen_rot as 2 with the
		// same orientation.
		App.Click("poserMainPopupController.CloseButton");

		Open();
		Assert.Equal(2f, M.myOptionData.screen_rot);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
	}

	[Fact]
	public void Job27_ScreenshotAsksForStorageFirst_ShareSendsTheScreen()
	{
		OpenEditor();
		AddFigure();
		// With GrantsWhenAsked false, the device refuses the first storage request. The alert with
		// string 243 comes before the device prompt.
		PermissionGranterUnity.GrantsWhenAsked = false;
		App.Click("poserMainManager.OnClickCameraMode");
		App.Click("poserMainManager.OnclickTakeScreenShotNormal");
		Assert.Equal(M.GetXmlString(243), UI.PendingAlert.Message);
		UI.PressAlertButton();                                   // the device asks; the user denies
		// The frames let the permission result arrive before the check that no file was written.
		App.Frames(3);
		PermissionGranterUnity.GrantsWhenAsked = true;
		Assert.Empty(Shots());
		App.Click("poserMainManager.OnclickTakeScreenShotNormal");
		UI.PressAlertButton();                                   // asked again; granted
		App.Frames(3);
		Assert.Single(Shots());
		// The shot is written, the toast uses string 20, and the app stays in camera mode.
		Assert.Equal(M.GetXmlString(20), M.toastMessageController.labelDesc.text);
		Assert.True(M.groupLayer2.activeSelf);

		// With permission already granted there is no alert. The transparent shot uses RGBA, and
		// the floor object is active again afterwards.
		App.Click("poserMainManager.OnClickTakeScreenShotTransparent");   // granted: no prompt
		Assert.Null(UI.PendingAlert);
		Assert.Equal(2, Shots().Length);
		Assert.Equal(AlmostEngine.Screenshot.ScreenshotTaker.ColorFormat.RGBA, M.screenshotManager.m_Config.m_ColorFormat);
		Assert.True(M.floorObject.activeSelf);

		// Sharing.SharedViews is cleared first, so indexes 0 and 1 are the native sheet and the
		// social post, in click order.
		Sharing.SharedViews.Clear();
		App.Click("poserMainManager.NativeShare");
		App.Click("poserMainManager.TwitterShare");
		Assert.IsType<ShareSheet>(Sharing.SharedViews[0]);
		Assert.IsType<TwitterShareComposer>(Sharing.SharedViews[1]);
		Assert.Equal(M.GetXmlString(133), Sharing.SharedViews[1].Text);
		Assert.NotNull(Sharing.SharedViews[1].ImageData);
		// After sharing, the camera-mode UI is back on and the logo group is hidden again.
		Assert.True(M.UIlayer2Group.activeSelf);
		Assert.False(M.GroupLogo.activeSelf);
	}

	/// <summary>
	/// Lists the screenshot PNG files written to the test's Folder.
	/// </summary>
	string[] Shots()
	{
		return Directory.GetFiles(Folder, "Screenshot_*.png");
	}
}
