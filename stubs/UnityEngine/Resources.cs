// Stand-in for the engine's Resources, TextAsset and TextMesh: Load reads the text file
// <DataPath>/Resources/<path>.txt copied beside the build into a TextAsset.
using System.IO;

namespace UnityEngine {

	public static class Resources {

		// Null when there is no such file.
		public static Object Load (string path) {
			string file = Path.Combine(EngineHost.DataPath, "Resources", path + ".txt");
			if (!File.Exists(file)) {
				return null;
			}
			TextAsset asset = new TextAsset(File.ReadAllText(file));
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}

	public class TextAsset : Object {

		string content;

		public TextAsset (string text) {
			content = text;
		}

		public string text { get { return content; } }
	}

	// A 3D text; only held by the scripts, never drawn here.
	public class TextMesh : Component {
	}
}
