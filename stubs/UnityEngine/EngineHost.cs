// Stands for the engine's player: the host entry points that start scenes, step frames, feed
// input and inspect the world. Not part of the engine's API; only the player program and the
// tests call these.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class EngineHost {

		static string dataPath = AppContext.BaseDirectory;
		static string prefsPath;
		static double fixedTime;	// scaled time not yet run in fixed steps

		public static event Action<string> Log;

		// Fresh world: every object gone (kept ones too) without messages, no scenes, time and
		// input back to their start, screen 800x600, no quit.
		public static void Reset () {
			foreach (GameObject go in World.objects) {
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
				go.destroyed = true;
			}
			World.objects.Clear();
			World.pendingDestroys.Clear();
			World.routines.Clear();
			World.scenes.Clear();
			World.builders.Clear();
			World.pendingLevel = -1;
			World.suspend = 0;
			Time.Reset();
			fixedTime = 0;
			Input.Reset();
			Screen.Reset();
			AudioListener.volume = 1;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Application.quitRequested = false;
		}

		// Build order = registration order (index 0 first).
		public static void RegisterScene (string name, Action build) {
			if (!World.builders.ContainsKey(name)) {
				World.scenes.Add(name);
			}
			World.builders[name] = build;
		}

		// Loads the scene at once: build, then Awake/OnEnable.
		public static void Start (string scene) {
			int index = World.SceneIndex(scene);
			if (index < 0) {
				Debug.Log("Level '" + scene + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			World.Load(index);
		}

		// One frame: fixed steps (FixedUpdate, physics), Update, coroutines, LateUpdate,
		// end-of-frame coroutines, pending Destroys, pending LoadLevel.
		public static void Step () {
			Time.frame++;
			Time.realTime += Time.frameTime;
			Input.BeginFrame();
			float dt = Math.Min(Time.frameTime * Time.timeScale, Time.maximumDeltaTime);
			if (dt < 0) {
				dt = 0;
			}

			World.RunStarts();
			fixedTime += dt;
			int steps = 0;
			while (Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime - 1e-7 && steps < 1000) {
				float fdt = Time.fixedDeltaTime;
				fixedTime -= fdt;
				steps++;
				Time.deltaTime = fdt;
				World.Broadcast("FixedUpdate");
				try {
					Physics.Simulate(fdt);
				} catch (Exception e) {
					Debug.Log("Exception: " + e);
				}
			}
			if (steps == 1000) {
				fixedTime = 0;
			}

			Time.deltaTime = dt;
			Time.scaledTime += dt;
			World.RunStarts();
			World.Broadcast("Update");
			Routine.RunAll(false);
			World.Broadcast("LateUpdate");
			Routine.RunAll(true);
			World.RunDestroys();
			if (World.pendingLevel >= 0) {
				World.Load(World.pendingLevel);
			}
		}

		public static void Frames (int n) {
			for (int i = 0; i < n; i++) {
				Step();
			}
		}

		public static bool QuitRequested {
			get { return Application.quitRequested; }
		}

		// The PlayerPrefs file; setting it reloads the prefs from that file.
		public static string PrefsPath {
			get { return prefsPath; }
			set {
				prefsPath = value;
				PlayerPrefs.Open(value);
			}
		}

		// The folder holding Resources/ and ProjectSettings/.
		public static string DataPath {
			get { return dataPath; }
		}

		// GetKeyDown on the frame it goes down, GetKeyUp on the frame it goes up.
		public static void SetKey (KeyCode key, bool held) {
			Input.SetKey(key, held);
		}

		// The mouse (and its left button as Mouse0); from now on mousePresent is true.
		public static void SetMouse (Vector3 position, bool leftHeld) {
			Input.SetMouse(position, leftHeld);
		}

		// Input.touches from the next frame on, until set again.
		public static void SetTouches (params Touch[] touches) {
			Input.SetTouches(touches);
		}

		public static void SetScreen (int width, int height) {
			Screen.width = width;
			Screen.height = height;
		}

		// Sends OnApplicationFocus(focused) to the active scripts.
		public static void SetFocus (bool focused) {
			foreach (MonoBehaviour mb in World.Receivers("OnApplicationFocus")) {
				if (World.Live(mb)) {
					World.Send(mb, "OnApplicationFocus", focused);
				}
			}
		}

		// Marks root as a prefab: out of the scene (no messages, not found) until Instantiate'd;
		// the copy is live.
		public static GameObject Prefab (GameObject root) {
			root.prefabRoot = true;
			World.SyncTree(root);
			return root;
		}

		// Every live, non-prefab object.
		public static List<GameObject> Objects {
			get {
				List<GameObject> list = new List<GameObject>();
				foreach (GameObject go in World.LiveObjects()) {
					if (!InPrefab(go)) {
						list.Add(go);
					}
				}
				return list;
			}
		}

		// Every component of the object, its Transform first (for inspect).
		public static Component[] Components (GameObject go) {
			return go.components.ToArray();
		}

		// Every PlayerPrefs key and value, by key.
		public static List<KeyValuePair<string, int>> Prefs {
			get { return PlayerPrefs.All(); }
		}

		static bool InPrefab (GameObject go) {
			Transform t = go.transform;
			while (t.parent != null) {
				t = t.parent;
			}
			return t.gameObject.prefabRoot;
		}

		public static void Seed (int seed) {
			Random.Seed(seed);
		}

		internal static void WriteLog (string message) {
			if (Log != null) {
				Log(message);
			} else {
				Console.Out.WriteLine(message);
			}
		}
	}
}
