// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs: the same keys and values, kept in
// UnityEngine.PlayerPrefs without obfuscation. bool is an int 0/1, Vector3 three floats
// (key_x, key_y, key_z), byte[] a Base64 string.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }

		public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
		public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }

		public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
		public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }

		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
		public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }

		public static void SetVector3(string key, Vector3 value)
		{
			PlayerPrefs.SetFloat(key + "_x", value.x);
			PlayerPrefs.SetFloat(key + "_y", value.y);
			PlayerPrefs.SetFloat(key + "_z", value.z);
		}
		public static Vector3 GetVector3(string key, Vector3 defaultValue)
		{
			if (!PlayerPrefs.HasKey(key + "_x"))
				return defaultValue;
			return new Vector3(PlayerPrefs.GetFloat(key + "_x", defaultValue.x), PlayerPrefs.GetFloat(key + "_y", defaultValue.y), PlayerPrefs.GetFloat(key + "_z", defaultValue.z));
		}

		public static void SetByteArray(string key, byte[] value) { PlayerPrefs.SetString(key, Convert.ToBase64String(value ?? new byte[0])); }
		// A missing key gives null.
		public static byte[] GetByteArray(string key, byte defaultValue = 0)
		{
			// defaultValue is never read here, while the toolkit's GetByteArray uses it to fill
			// the array it returns for a missing key.
			if (!PlayerPrefs.HasKey(key))
				return null;
			return Convert.FromBase64String(PlayerPrefs.GetString(key, string.Empty));
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
