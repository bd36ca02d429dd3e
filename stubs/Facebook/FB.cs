// Stand-in for the Facebook SDK for Unity (Facebook.Unity): init, read-permission login and the
// "me" Graph call. Only the account the host or a test set with FB.SetUser can log in; otherwise
// the login is cancelled. Callbacks reach the app on the main thread through EngineHost.Post.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET
	}

	public static class FB
	{
		static string accountId;
		static string accountEmail;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		// Host/tests: the Facebook account on the device (null id: none), with its e-mail (null: the
		// account gives none). Ends any session.
		public static void SetUser(string userId, string email)
		{
			accountId = userId;
			accountEmail = email;
			AccessToken.CurrentAccessToken = null;
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
		{
			EngineHost.Post(() =>
			{
				IsInitialized = true;
				if (onInitComplete != null)
					onInitComplete();
			});
		}

		// App-event logging; nothing to record here.
		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			string id = accountId;
			EngineHost.Post(() =>
			{
				var result = new Result();
				if (id != null)
				{
					AccessToken.CurrentAccessToken = new AccessToken(id);
					result.ResultDictionary["user_id"] = id;
				}
				else
				{
					result.ResultDictionary["cancelled"] = true;
				}
				if (callback != null)
					callback(result);
			});
		}

		// Answers the app's "me?fields=email", asked right after a sign-in: the account's id and,
		// when the account has one, its e-mail.
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			EngineHost.Post(() =>
			{
				var result = new Result();
				result.ResultDictionary["id"] = AccessToken.CurrentAccessToken.UserId;
				if (accountEmail != null)
					result.ResultDictionary["email"] = accountEmail;
				if (callback != null)
					callback(result);
			});
		}

		class Result : ILoginResult, IGraphResult
		{
			public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
		}
	}

	public interface IResult
	{
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; private set; }

		internal AccessToken(string userId)
		{
			UserId = userId;
		}
	}
}
