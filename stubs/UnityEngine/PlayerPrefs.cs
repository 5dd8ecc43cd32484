// Stand-in for the engine's PlayerPrefs: saved key/value settings, kept in a text file at
// EngineHost.PrefsPath, one `key=type:value` a line (type int, float or string). Every change is
// written at once, so the file survives however the program ends.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {

	public static class PlayerPrefs {

		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		public static int GetInt (string key) {
			return GetInt(key, 0);
		}

		public static int GetInt (string key, int defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat (string key) {
			return GetFloat(key, 0);
		}

		public static float GetFloat (string key, float defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString (string key) {
			return GetString(key, "");
		}

		public static string GetString (string key, string defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Set(key, value);
		}

		public static void SetFloat (string key, float value) {
			Set(key, value);
		}

		public static void SetString (string key, string value) {
			Set(key, value ?? "");
		}

		public static bool HasKey (string key) {
			return values.ContainsKey(key);
		}

		public static void DeleteKey (string key) {
			values.Remove(key);
			Save();
		}

		public static void DeleteAll () {
			values.Clear();
			Save();
		}

		static void Set (string key, object value) {
			values[key] = value;
			Save();
		}

		public static void Save () {
			if (string.IsNullOrEmpty(path)) {
				return;
			}
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values) {
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
					: pair.Value is int ? ((int)pair.Value).ToString(CultureInfo.InvariantCulture)
					: (string)pair.Value;
				text.Append(Escape(pair.Key, true)).Append('=').Append(type).Append(':').Append(Escape(value, false)).Append('\n');
			}
			try {
				File.WriteAllText(path, text.ToString());
			} catch (IOException e) {
				Debug.Log("PlayerPrefs not saved: " + e.Message);
			}
		}

		// ---- host side ----

		// Forgets the values held and reads the file at the new path, if there is one.
		internal static void Open (string newPath) {
			path = newPath;
			values.Clear();
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) {
				return;
			}
			foreach (string line in File.ReadAllLines(path)) {
				int eq = KeyEnd(line);
				int colon = eq < 0 ? -1 : line.IndexOf(':', eq);
				if (colon < 0) {
					continue;
				}
				string key = Unescape(line.Substring(0, eq));
				string type = line.Substring(eq + 1, colon - eq - 1);
				string value = Unescape(line.Substring(colon + 1));
				if (type == "int") {
					int i;
					if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) {
						values[key] = i;
					}
				} else if (type == "float") {
					float f;
					if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) {
						values[key] = f;
					}
				} else {
					values[key] = value;
				}
			}
		}

		internal static List<KeyValuePair<string, object>> All () {
			List<KeyValuePair<string, object>> all = new List<KeyValuePair<string, object>>(values);
			all.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
			return all;
		}

		// The first '=' not escaped.
		static int KeyEnd (string line) {
			for (int i = 0; i < line.Length; i++) {
				if (line[i] == '\\') {
					i++;
				} else if (line[i] == '=') {
					return i;
				}
			}
			return -1;
		}

		static string Escape (string s, bool isKey) {
			StringBuilder b = new StringBuilder();
			foreach (char c in s) {
				if (c == '\\') {
					b.Append("\\\\");
				} else if (c == '\n') {
					b.Append("\\n");
				} else if (c == '\r') {
					b.Append("\\r");
				} else if (c == '=' && isKey) {
					b.Append("\\=");
				} else {
					b.Append(c);
				}
			}
			return b.ToString();
		}

		static string Unescape (string s) {
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					i++;
					b.Append(s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				} else {
					b.Append(s[i]);
				}
			}
			return b.ToString();
		}
	}
}
