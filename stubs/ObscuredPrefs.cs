// Stand-in for the anti-cheat library's saved values (ObscuredPrefs): kept in PlayerPrefs as they
// are, with no obscuring of its own.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static bool HasKey(string key){ return PlayerPrefs.HasKey(key); }
		public static string GetString(string key){ return PlayerPrefs.GetString(key); }
		public static void SetString(string key, string value){ PlayerPrefs.SetString(key, value); }
	}
}
