using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens the app through the start's scene in a fresh data folder, with no device accounts,
/// no purchase and no pending native alert; each test drives it as a user would.
/// </summary>
public abstract class AppTest : IDisposable
{
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "poser-test-" + Guid.NewGuid().ToString("N"));
	protected PoserScene App;

	protected poserMainManager M { get { return App.Manager; } }

	/// <summary>Opens (or reopens, keeping the data folder) the app.</summary>
	protected PoserScene Open()
	{
		if (App != null) App.Close();
		VoxelBusters.NativePlugins.LocalUser.SetUser(null);
		VoxelBusters.NativePlugins.Billing.SetNextPurchaseResult(null);
		Google.GoogleSignIn.SetUser(null);
		Facebook.Unity.FB.SetUser(null, null);
		PartaGames.Android.PermissionGranterUnity.ClearGrants();
		PartaGames.Android.PermissionGranterUnity.GrantsWhenAsked = true;
		PoserUserAccountManager.userKey = string.Empty;   // a new process: the app's static key is empty
		App = PoserScene.Open(Folder);
		return App;
	}

	/// <summary>Adds a figure as a user does: the main-menu button, a figure type, a start pose (0: none).</summary>
	protected void AddFigure(int type = 0, int pose = 1)
	{
		App.Click("poserMainManager.OnClickMainMenuButton", "0");
		App.Click("Model_" + type.ToString("00"));
		App.Click("StartPose_" + pose.ToString("00"));
	}

	/// <summary>Opens the main menu with its top button and presses an item on it.</summary>
	protected bool MainMenu(string item, string arg = null)
	{
		App.Click("poserMainManager.OnClickOpenMenu");
		return App.Click(item, arg);
	}

	/// <summary>Opens the selection's menu from its name tag, presses an item, closes the menu if it stays open.</summary>
	protected bool ObjectMenu(string item)
	{
		App.Click("poserMainManager.OnClickOpenModelMenu");
		bool pressed = App.Click("poserMainManager." + item);
		App.Click("PoserObjectSelecterSubPopupManager.onClickCloseSubMenu");
		return pressed;
	}

	/// <summary>A click on that object (a slot, tab or swatch of an open popup), as NGUI sends it.</summary>
	protected void Press(Component c)
	{
		Assert.True(App.Click(c.gameObject));
	}

	/// <summary>The angle between two rotations in degrees, as Unity's Quaternion.Angle gives it.</summary>
	protected static float Angle(Quaternion a, Quaternion b)
	{
		float d = Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w);
		return d > 0.999999f ? 0f : (float)(Math.Acos(Math.Min(d, 1f)) * 360 / Math.PI);
	}

	/// <summary>Opens past the privacy policy and the sign-in popup, with the start menu shown.</summary>
	protected void OpenStartMenu()
	{
		Open();
		App.Click("checkAgreeButton");
		App.Click("privacyPolicyButton");
		App.Click("PoserLoginPopup.ClosePopup");
	}

	/// <summary>Opens the app past the privacy policy and the sign-in popup, into the editor.</summary>
	protected PoserScene OpenEditor()
	{
		OpenStartMenu();
		App.Click("PoserStartMenu.CloseMenu");
		return App;
	}

	/// <summary>
	/// Makes the current user Pro as a user buys it: the buy-Pro button (signing in with a Google
	/// account first when not signed in), a store purchase the test sets as paid, frames until the
	/// server has checked it, then the success alert's button.
	/// </summary>
	protected void BecomePro()
	{
		Google.GoogleSignIn.SetUser("buyer@example.com");
		VoxelBusters.NativePlugins.Billing.SetNextPurchaseResult("GPA.0000-0000-0000");
		MainMenu("poserMainManager.onClickPurchasePro");
		if (!M.myOfflineCertification.isSuccessCertification)
		{
			VoxelBusters.NativePlugins.UI.PressAlertButton();
			App.Click("LoginGoogle");
		}
		for (int i = 0; i < 1000 && VoxelBusters.NativePlugins.UI.PendingAlert == null; i++) App.Frames(1);
		VoxelBusters.NativePlugins.UI.PressAlertButton();
		App.Frames(2);
		Assert.True(M.IsPurchaseUser());
	}

	/// <summary>
	/// Buys pack 1 or 2 as a Pro user does: the shop, the pack's buy button, a store purchase the
	/// test sets as paid, frames until the server has checked it, then the success alert's button.
	/// </summary>
	protected void BuyDLC(int pack)
	{
		VoxelBusters.NativePlugins.Billing.SetNextPurchaseResult("GPA.0000-0000-000" + pack);
		App.Click("shopButton");
		App.Click("DLC_0" + pack + "/purchaseButton");
		for (int i = 0; i < 1000 && VoxelBusters.NativePlugins.UI.PendingAlert == null; i++) App.Frames(1);
		VoxelBusters.NativePlugins.UI.PressAlertButton();
		App.Frames(2);
		Assert.True(M.IsPurchaseDLC(pack));
	}

	public void Dispose()
	{
		if (App != null) App.Close();
		try { Directory.Delete(Folder, true); } catch (IOException) { }
	}
}
