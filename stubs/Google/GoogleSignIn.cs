// Stand-in for Google Sign-In for Unity (namespace Google): signs in only the account the host or a
// test set with GoogleSignIn.SetUser; otherwise the sign-in faults with SignInException (cancelled).
// The task completes on the main thread (EngineHost.Post); continuations run where the caller says.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Google
{
	public class GoogleSignInConfiguration
	{
		public string WebClientId { get; set; }
		public bool RequestEmail { get; set; }
		public bool UseGameSignIn { get; set; }
	}

	public class GoogleSignInUser
	{
		public string Email { get; private set; }

		internal GoogleSignInUser(string email)
		{
			Email = email;
		}
	}

	public class GoogleSignIn
	{
		static string accountEmail;

		public static GoogleSignInConfiguration Configuration { get; set; }
		public static GoogleSignIn DefaultInstance { get; } = new GoogleSignIn();

		// Host/tests: the e-mail of the Google account on the device (null: none).
		public static void SetUser(string email)
		{
			accountEmail = email;
		}

		public Task<GoogleSignInUser> SignIn()
		{
			var completion = new TaskCompletionSource<GoogleSignInUser>();
			string email = accountEmail;
			bool requestEmail = Configuration != null && Configuration.RequestEmail;
			EngineHost.Post(() =>
			{
				if (email != null)
					completion.SetResult(new GoogleSignInUser(requestEmail ? email : null));
				else
					completion.SetException(new SignInException("Canceled"));
			});
			return completion.Task;
		}

		// Ends the session; the account stays on the device.
		public void SignOut()
		{
		}

		public class SignInException : Exception
		{
			public SignInException(string message) : base(message)
			{
			}
		}
	}
}
