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
		App = PoserScene.Open(Folder);
		return App;
	}

	/// <summary>Opens the app past the privacy policy and the sign-in popup, into the editor.</summary>
	protected PoserScene OpenEditor()
	{
		Open();
		App.Click("checkAgreeButton");
		App.Click("privacyPolicyButton");
		App.Click("PoserLoginPopup.ClosePopup");
		App.Click("PoserStartMenu.CloseMenu");
		return App;
	}

	public void Dispose()
	{
		if (App != null) App.Close();
		try { Directory.Delete(Folder, true); } catch (IOException) { }
	}
}
