// Plain stand-in of the Unity engine (not Unity itself): PlayerPrefs kept in a text file, one "key=value" a line,
// PlayerPrefs.txt in the working folder or the path in the environment variable PLAYERPREFS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs;
		static string path;

		static Dictionary<string, string> load () {
			if (prefs == null) {
				path = Environment.GetEnvironmentVariable ("PLAYERPREFS") ?? "PlayerPrefs.txt";
				prefs = File.Exists (path) ? File.ReadLines (path).Select (line => line.Split ('=', 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
			}
			return prefs;
		}

		public static int GetInt (string key, int defaultValue = 0) => load ().TryGetValue (key, out string value) ? int.Parse (value, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat (string key, float defaultValue = 0) => load ().TryGetValue (key, out string value) ? float.Parse (value, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetInt (string key, int value) => load () [key] = value.ToString (CultureInfo.InvariantCulture);
		public static void SetFloat (string key, float value) => load () [key] = value.ToString ("R", CultureInfo.InvariantCulture);
		public static void DeleteAll () => load ().Clear ();

		public static void Save () {
			var all = load ();
			File.WriteAllLines (path, all.Select (p => p.Key + "=" + p.Value));
		}
	}
}
