// Stand-in for the engine's Application: scene loading by name or build index (at the end of the
// frame), the loaded scene's name and index, quitting, and calls out to a host page (logged).
namespace UnityEngine {

	public static class Application {

		internal static bool quitRequested;

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		static Application () {
			loadedLevel = -1;
			loadedLevelName = "";
		}

		public static void LoadLevel (string name) {
			int index = World.SceneIndex(name);
			if (index < 0) {
				Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			World.pendingLevel = index;
		}

		public static void LoadLevel (int index) {
			if (index < 0 || index >= World.scenes.Count) {
				Debug.Log("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			World.pendingLevel = index;
		}

		public static bool CanStreamedLevelBeLoaded (string name) {
			return World.SceneIndex(name) >= 0;
		}

		public static void Quit () {
			quitRequested = true;
		}

		// No host page here: the call is logged.
		public static void ExternalCall (string functionName, params object[] args) {
			Debug.Log("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
		}
	}
}
