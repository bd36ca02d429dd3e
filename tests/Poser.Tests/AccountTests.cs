using System;
using Facebook.Unity;
using Google;
using PartaGames.Android;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class AccountTests : AppTest
{
	/// <summary>
	/// The game-services account popup can be closed unused. A refused permission leaves a guest. A
	/// granted one registers a user whose ID is found again by the next sign-in and survives a
	/// restart, still on the free tier.
	/// </summary>
	[Fact]
	public void Job28_GameServicesSignInRegistersTheUser_NextStartIsCertifiedButFree()
	{
		Open();
		App.Click("checkAgreeButton");
		App.Click("privacyPolicyButton");
		// Set before the login button is pressed, because Authenticate reads the device account
		// when it is called.
		LocalUser.SetUser("player-7");

		App.Click("PoserLoginPopup.OpenAccountPopup");
		App.Click("PoserSelectAccount.CloseAccountPopup");
		Assert.False(M.selectAccountPopup.gameObject.activeSelf);

		// Account access refused: back to the start menu as a guest.
		App.Click("PoserLoginPopup.OpenAccountPopup");
		App.Click("LoginGameServices");
		Assert.Equal(M.GetXmlString(296), UI.PendingAlert.Message);
		// The permission request comes after the alert's button, so its answer must be set before
		// PressAlertButton.
		PermissionGranterUnity.GrantsWhenAsked = false;
		UI.PressAlertButton();
		// Two frames let the posted sign-in and permission callbacks run before the guest state is
		// read.
		App.Frames(2);
		AssertGuest();

		PermissionGranterUnity.GrantsWhenAsked = true;
		App.Click("PoserStartMenu.OpenAccountPopup");
		App.Click("LoginGameServices");
		UI.PressAlertButton();
		AwaitSignIn();
		// A registered user has a non-empty ID, shown as "ID: <id>" in the token label and
		// appended to string 299 in the login label.
		string id = M.myOfflineCertification.userID;
		Assert.NotEqual("", id);
		Assert.Equal("ID: " + id, M.startMenu.tokenLabel.text);
		Assert.Equal(M.GetXmlString(299) + "\n(ID: " + id + ")", M.startMenu.loginLabel.text);
		Assert.Equal(M.GetXmlString(72), M.startMenu.labelMyTier.text);

		// Registered: the next sign-in finds the same user record.
		SignIn("PoserStartMenu", "LoginGameServices");
		Assert.Equal(id, M.myOfflineCertification.userID);

		// Open keeps the data folder but clears the stubs' device account, so this session comes
		// from the app's saved data: no account popup, the same ID, and no Pro.
		Open();
		Assert.False(M.userAccountManager.popup.gameObject.activeSelf);
		Assert.True(M.startMenu.gameObject.activeSelf);
		Assert.Equal("ID: " + id, M.startMenu.tokenLabel.text);
		Assert.Equal(M.GetXmlString(72), M.startMenu.labelMyTier.text);
		Assert.False(M.IsPurchaseUser());
	}

	/// <summary>
	/// With no Facebook account the login is cancelled. An account without an e-mail stays open
	/// until its cancel button appears. Google sign-in replaces the Facebook user with a different
	/// one, and the login button's sprite shows the provider.
	/// </summary>
	[Fact]
	public void Job28_FacebookAndGoogleSignIn_CancelledSignInLeavesAGuest()
	{
		Open();
		App.Click("checkAgreeButton");
		App.Click("privacyPolicyButton");

		SignIn("PoserLoginPopup", "LoginFacebook");     // no Facebook account: the login is cancelled
		AssertGuest();
		FB.SetUser("fb-200", null);                     // an account that gives no e-mail: stuck until cancelled
		App.Click("PoserStartMenu.OpenAccountPopup");
		App.Click("LoginFacebook");
		// Click gives false because the cancel button can't be pressed yet. After three seconds of
		// engine time it can.
		Assert.False(App.Click("cancelButton"));
		EngineHost.RunSeconds(3);
		Assert.True(App.Click("cancelButton"));
		AssertGuest();
		FB.SetUser("fb-100", "bob@example.com");
		SignIn("PoserStartMenu", "LoginFacebook");
		string fbId = M.myOfflineCertification.userID;
		Assert.Equal("ID: " + fbId, M.startMenu.tokenLabel.text);
		Assert.Equal("Img_PoserUI_Icon_StartingIcon_Facebook01", M.startMenu.loginButton.activityThis.GetComponent<UISprite>().spriteName);

		SignIn("PoserStartMenu", "LoginGoogle");        // no Google account: cancelled, signed out
		AssertGuest();
		GoogleSignIn.SetUser("carol@example.com");
		SignIn("PoserStartMenu", "LoginGoogle");
		Assert.NotEqual(fbId, M.myOfflineCertification.userID);
		Assert.Equal("ID: " + M.myOfflineCertification.userID, M.startMenu.tokenLabel.text);
		Assert.Equal("Img_PoserUI_Icon_StartingIcon_GoogleLogin01", M.startMenu.loginButton.activityThis.GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void Job29_BuyPro_UnpaidGrantsNothing_PaidPassesServerChecksAndSurvivesRestart()
	{
		OpenEditor();
		MainMenu("poserMainManager.onClickPurchasePro");
		Assert.Equal(M.GetXmlString(285), UI.PendingAlert.Message);   // sign in before buying
		UI.PressAlertButton();
		GoogleSignIn.SetUser("dave@example.com");
		App.Click("LoginGoogle");
		AwaitSignIn();
		// The purchase goes on after the sign-in; the store answers unpaid.
		Until(() => NPSettings.Billing.Products[0].DeveloperPayload != null);
		App.Frames(10);
		// An unpaid answer shows no alert and grants neither Pro nor ad removal.
		Assert.Null(UI.PendingAlert);
		Assert.False(M.IsPurchaseUser());
		Assert.False(M.myAdManager.isRemovedAds);

		Billing.SetNextPurchaseResult("GPA.1234-5678-9012");
		MainMenu("poserMainManager.onClickPurchasePro");
		Until(() => UI.PendingAlert != null);
		Assert.Equal(M.GetXmlString(26), UI.PendingAlert.Message);
		// Pro is still off while the success alert (string 26) waits, so the grant runs in the
		// alert's completion.
		Assert.False(M.IsPurchaseUser());
		UI.PressAlertButton();
		Assert.True(M.IsPurchaseUser());
		Assert.True(M.myAdManager.isRemovedAds);
		Assert.False(PoserBillingManager.instance.pleaseWaitObject.activeSelf);

		// After a restart Pro is read back from saved data, and the tier label switches from
		// string 72 to 73.
		Open();
		Assert.True(M.IsPurchaseUser());
		Assert.Equal(M.GetXmlString(73), M.startMenu.labelMyTier.text);
	}

	[Fact]
	public void Job29_ShopForProOnly_DlcPack_RestoreWithNothingBoughtGrantsNothing()
	{
		OpenEditor();
		// A free user can't press the shop button, so Click gives false.
		Assert.False(App.Click("shopButton"));
		// The stub restores an empty list. Five frames let its posted callback run, and nothing is
		// granted.
		MainMenu("poserMainManager.onClickRestore");
		App.Frames(5);
		Assert.False(M.IsPurchaseUser());
		Assert.False(M.IsPurchaseDLC(1));
		Assert.False(M.IsPurchaseDLC(2));

		BecomePro();
		Assert.True(App.Click("shopButton"));
		Assert.True(M.myShop.gameObject.activeSelf);
		Billing.SetNextPurchaseResult("GPA.2222-3333-4444");
		App.Click("DLC_01/purchaseButton");
		Until(() => UI.PendingAlert != null);
		Assert.Equal(M.GetXmlString(298), UI.PendingAlert.Message);
		UI.PressAlertButton();
		Assert.True(M.IsPurchaseDLC(1));
		Assert.False(M.IsPurchaseDLC(2));
		// Item 0 is pack 1: its completed mark shows and its buy button is disabled, while pack
		// 2's stays enabled.
		Assert.True(M.myShop.items[0].purchaseComplete.activeSelf);
		Assert.False(M.myShop.items[0].purchaseButton.isEnabled);
		Assert.True(M.myShop.items[1].purchaseButton.isEnabled);

		// Signing in again reads Pro and the pack back from the server's item list.
		App.Click("PoserShop.Close");
		MainMenu("poserMainPopupController.OnClickExit");
		App.Click("poserPopupController.OnClickYes");
		// GoogleSignIn still holds the account BecomePro set, so this sign-in reaches the same
		// server record.
		SignIn("PoserStartMenu", "LoginGoogle");
		Assert.True(M.IsPurchaseDLC(1));
		// Open clears the device accounts, yet Pro and pack 1 come back from saved data.
		Open();
		Assert.True(M.IsPurchaseUser());
		Assert.True(M.IsPurchaseDLC(1));
		Assert.False(M.IsPurchaseDLC(2));
	}

	[Fact]
	public void Job29_GuestWhoOwnsProOnTheServer_BuyingAgainSignsInAndSaysAlreadyOwned()
	{
		OpenEditor();
		BecomePro();
		MainMenu("poserMainPopupController.OnClickExit");
		App.Click("poserPopupController.OnClickYes");
		// The cleared account cancels the sign-in, so the app falls back to a free guest while the
		// server still holds Pro for the buyer's account.
		GoogleSignIn.SetUser(null);
		SignIn("PoserStartMenu", "LoginGoogle");        // cancelled: signed out, Free
		Assert.False(M.IsPurchaseUser());

		GoogleSignIn.SetUser("buyer@example.com");
		App.Click("PoserStartMenu.CloseMenu");
		// No paid store result is set after BecomePro used its own, so Pro here can only come from
		// the server's record, found once the sign-in prompt is passed.
		MainMenu("poserMainManager.onClickPurchasePro");
		UI.PressAlertButton();
		App.Click("LoginGoogle");
		Until(() => UI.PendingAlert != null);
		Assert.Equal(M.GetXmlString(24), UI.PendingAlert.Message);
		Assert.True(M.IsPurchaseUser());
	}

	[Fact]
	public void Job30_RewardedVideoGivesFreeTimeThatCountsDown_AdsForFreeUsersRemovedWithPro()
	{
		OpenStartMenu();
		// Banner 0 shows with the start menu and banner 1 in the editor.
		Assert.True(M.myAdManager.isShowBanner[0]);
		App.Click("PoserStartMenu.CloseMenu");
		Assert.False(M.myAdManager.isShowBanner[0]);
		Assert.True(M.myAdManager.isShowBanner[1]);
		MainMenu("poserMainPopupController.OnClickNewProject");
		App.Click("poserPopupController.OnClickYes");
		Assert.Equal(1, M.myAdManager.countInterstitial);

		App.Click("poserMainManager.OnClickMainMenuButton", "0");
		PoserUIButtonController_ModelSelect locked = M.myPopupUI_ModelSelector.myChildren[5];
		Assert.True(locked.isLock);
		App.Click("poserLoadModelPopupController.OnClickWatchAds");
		Assert.Equal(1, M.myAdManager.countRewardVideo);
		Assert.True(locked.isLock);
		M.myAdManager.OnRewardedVideoCompleted();       // the ad service: the video was watched
		Assert.False(locked.isLock);
		EngineHost.RunSeconds(10);
		// The pattern accepts 39:40 to 39:59: ten seconds after about forty minutes of free time
		// began, with slack for frame timing.
		Assert.Matches("^39:[45][0-9]$", M.myPopupUI_ModelSelector.labelWatchAds.text);
		App.Click("poserLoadModelPopupController.closePopup");

		BecomePro();
		Assert.True(M.myAdManager.isRemovedAds);
		Assert.False(M.myAdManager.isShowBanner[0] || M.myAdManager.isShowBanner[1]);
		MainMenu("poserMainPopupController.OnClickNewProject");
		App.Click("poserPopupController.OnClickYes");
		// The count stays at one from before BecomePro, so a Pro user's new project shows no
		// interstitial.
		Assert.Equal(1, M.myAdManager.countInterstitial);
		App.Click("poserMainManager.OnClickMainMenuButton", "0");
		Assert.False(M.myPopupUI_ModelSelector.labelWatchAds.gameObject.activeSelf);
	}

	/// <summary>
	/// A guest: start menu shown, not certified, token "ID: Guest", and a login label without the
	/// signed-in string 299.
	/// </summary>
	void AssertGuest()
	{
		Assert.True(M.startMenu.gameObject.activeSelf);
		Assert.False(M.myOfflineCertification.isSuccessCertification);
		Assert.Equal("ID: Guest", M.startMenu.tokenLabel.text);
		Assert.DoesNotContain(M.GetXmlString(299), M.startMenu.loginLabel.text);
	}

	/// <summary>The popup's account button, then a provider, then frames until the server answers.</summary>
	void SignIn(string popup, string provider)
	{
		App.Click(popup + ".OpenAccountPopup");
		App.Click(provider);
		AwaitSignIn();
	}

	void AwaitSignIn()
	{
		// The account popup closes whether the sign-in succeeds or is cancelled, so this marks the
		// end of either.
		Until(() => !M.userAccountManager.popup.gameObject.activeSelf);
	}

	void Until(Func<bool> done)
	{
		// Up to 1000 frames, then an assertion, so a condition that never holds fails instead of
		// hanging.
		for (int i = 0; i < 1000 && !done(); i++) App.Frames(1);
		Assert.True(done());
	}
}
