// Stand-in for Voxel Busters' GameServices.LocalUser (the device's game-services sign-in): signs in
// only the account the host or a test set with LocalUser.SetUser; otherwise it fails.
namespace VoxelBusters.NativePlugins
{
	public delegate void AuthenticationCompletion(bool _success, string _error);
	public delegate void SignOutCompletion(bool _success, string _error);

	public class GameServices
	{
		public LocalUser LocalUser { get; } = new LocalUser();
	}

	public class LocalUser
	{
		static string deviceAccount;

		// The signed-in account, null when signed out.
		public string Identifier { get; private set; }

		// Host/tests: the account signed in on the device (null: none). Ends any session.
		public static void SetUser(string _identifier)
		{
			deviceAccount = _identifier;
			NPBinding.GameServices.LocalUser.Identifier = null;
		}

		public void Authenticate(AuthenticationCompletion _onCompletion)
		{
			string account = deviceAccount;
			UnityEngine.EngineHost.Post(() =>
			{
				Identifier = account;
				if (_onCompletion != null)
					_onCompletion(account != null, account != null ? null : "The user is not signed in.");
			});
		}

		public void SignOut(SignOutCompletion _onCompletion)
		{
			Identifier = null;
			UnityEngine.EngineHost.Post(() =>
			{
				if (_onCompletion != null)
					_onCompletion(true, null);
			});
		}
	}
}
