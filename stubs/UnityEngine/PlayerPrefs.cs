// Stand-in for UnityEngine.PlayerPrefs (Unity 3.x semantics), kept in a file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine {

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;
		static string dir;

		static string FilePath { get { return Path.Combine(dir, "PlayerPrefs.txt"); } }

		// Read on first use and whenever the folder changes; lines are "key\ti|s\tvalue", escaped.
		static Dictionary<string, object> Prefs {
			get {
				if (prefs != null && dir == Application.persistentDataPath) return prefs;
				dir = Application.persistentDataPath;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath)) {
						string[] p = line.Split('\t');
						prefs[Regex.Unescape(p[0])] = p[1] == "i" ? (object)int.Parse(p[2]) : Regex.Unescape(p[2]);
					}
				return prefs;
			}
		}

		static void Set(string key, object value) { Prefs[key] = value; Write(); }
		static void Write() {
			Directory.CreateDirectory(dir);
			File.WriteAllLines(FilePath, prefs.Select(e => Regex.Escape(e.Key) + (e.Value is int ? "\ti\t" : "\ts\t") + Regex.Escape(e.Value.ToString())));
		}
		// Forgets what was read, so the file is read again (Engine.Reset).
		internal static void Reset() { prefs = null; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static string GetString(string key) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteAll() { Prefs.Clear(); Write(); }
	}
}
