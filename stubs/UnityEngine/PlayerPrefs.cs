// Stand-in for the engine's PlayerPrefs: saved whole-number settings, kept in a text file at
// EngineHost.PrefsPath, one `key=value` a line. Every change is written at once, so the file
// survives however the program ends.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {

	public static class PlayerPrefs {

		static Dictionary<string, int> values = new Dictionary<string, int>();
		static string path;

		// 0 for a key not saved.
		public static int GetInt (string key) {
			int v;
			return values.TryGetValue(key, out v) ? v : 0;
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
			Save();
		}

		public static void DeleteAll () {
			values.Clear();
			Save();
		}

		public static void Save () {
			if (string.IsNullOrEmpty(path)) {
				return;
			}
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, int> pair in values) {
				text.Append(pair.Key).Append('=').Append(pair.Value).Append('\n');
			}
			File.WriteAllText(path, text.ToString());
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
				int eq = line.IndexOf('=');
				int v;
				if (eq > 0 && int.TryParse(line.Substring(eq + 1), out v)) {
					values[line.Substring(0, eq)] = v;
				}
			}
		}

		internal static List<KeyValuePair<string, int>> All () {
			List<KeyValuePair<string, int>> all = new List<KeyValuePair<string, int>>(values);
			all.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
			return all;
		}
	}
}
