// Stand-in for PartaGames' Android permission granter (the device's runtime-permission prompt).
// As on a fresh install nothing is granted until asked; when asked, the user answers as the host
// set (GrantsWhenAsked, default yes). The answer reaches the app on the main thread.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PartaGames.Android
{
	public static class PermissionGranterUnity
	{
		static readonly HashSet<string> granted = new HashSet<string>();

		// Host/tests: what the user answers at the next prompts.
		public static bool GrantsWhenAsked { get; set; } = true;

		// Host/tests: a fresh install, nothing granted.
		public static void ClearGrants()
		{
			granted.Clear();
		}

		public static bool IsPermissionGranted(string permission)
		{
			return granted.Contains(permission);
		}

		public static void GrantPermission(string permission, Action<string, bool> callback)
		{
			if (GrantsWhenAsked)
				granted.Add(permission);
			bool isGranted = granted.Contains(permission);
			EngineHost.Post(() =>
			{
				if (callback != null)
					callback(permission, isGranted);
			});
		}
	}
}
