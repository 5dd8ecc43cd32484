// Stand-in for the engine's inner workings: the objects in the world, the lifecycle messages
// (Awake, OnEnable, Start, OnDisable, OnDestroy), messages by name, destruction and scene loading.
// Driven by EngineHost, the stand-in for the engine's player.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	internal static class World {

		internal static List<GameObject> objects = new List<GameObject>();	// in creation order
		internal static List<Object> pendingDestroys = new List<Object>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int suspend;		// > 0: Awake/OnEnable wait (a scene or a copy being built)

		internal static List<string> scenes = new List<string>();
		internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static int pendingLevel = -1;

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Every object not destroyed, prefabs included; a copy, so the loop may create and destroy.
		internal static List<GameObject> LiveObjects () {
			List<GameObject> live = new List<GameObject>(objects.Count);
			foreach (GameObject go in objects) {
				if (!go.destroyed) {
					live.Add(go);
				}
			}
			return live;
		}

		// The scripts that get a frame message: active, enabled, having the method.
		internal static List<MonoBehaviour> Receivers (string methodName) {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabledValue && (methodName == null || Method(mb.GetType(), methodName) != null)) {
						list.Add(mb);
					}
				}
			}
			return list;
		}

		internal static bool Live (MonoBehaviour mb) {
			return !mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy;
		}

		// ---- lifecycle ----

		// Brings one component in line with its object's state: Awake and OnEnable when it first
		// becomes active and enabled, OnDisable when it stops being so (and its coroutines stop).
		internal static void Sync (Component c) {
			if (suspend > 0 || c.destroyed) {
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (c.gameObject.activeInHierarchy) {
				if (!c.awoken) {
					c.awoken = true;
					try {
						c.EngineAwake();
					} catch (Exception e) {
						Debug.Log("Exception: " + e);
					}
					if (mb != null) {
						Send(mb, "Awake", null);
					}
				}
				if (mb != null && !mb.onEnabled && mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) {
					mb.onEnabled = true;
					Send(mb, "OnEnable", null);
				}
			} else if (mb != null) {
				StopRoutines(mb);
			}
			if (mb != null && mb.onEnabled && !Live(mb)) {
				mb.onEnabled = false;
				Send(mb, "OnDisable", null);
			}
		}

		// The object's components, then its children's, depth first.
		internal static void SyncTree (GameObject go) {
			if (suspend > 0) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				Sync(c);
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				SyncTree(child.gameObject);
			}
		}

		internal static void SyncAll () {
			foreach (GameObject go in LiveObjects()) {
				foreach (Component c in go.components.ToArray()) {
					Sync(c);
				}
			}
		}

		internal static void StopRoutines (MonoBehaviour mb) {
			foreach (Routine r in mb.routines) {
				r.done = true;
			}
			mb.routines.Clear();
		}

		// Start for every live script that has not had it yet.
		internal static void RunStarts () {
			foreach (MonoBehaviour mb in Receivers(null)) {
				StartOnce(mb);
			}
		}

		internal static void StartOnce (MonoBehaviour mb) {
			if (!mb.started && mb.awoken && Live(mb)) {
				mb.started = true;
				Send(mb, "Start", null);
			}
		}

		// One frame message to every live script that has it (Start first where due).
		internal static void Broadcast (string methodName) {
			foreach (MonoBehaviour mb in Receivers(methodName)) {
				StartOnce(mb);
				if (Live(mb)) {
					Send(mb, methodName, null);
				}
			}
		}

		// ---- messages ----

		// The method by name on the script's class or a base script class, private ones too;
		// with one parameter or none.
		internal static MethodInfo Method (Type type, string name) {
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found)) {
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) {
						found = m;
						break;
					}
				}
				if (found != null) {
					break;
				}
			}
			methods[(type, name)] = found;
			return found;
		}

		// Calls the method if the script has it; an exception is logged and the caller goes on.
		internal static void Send (MonoBehaviour mb, string name, object arg) {
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) {
				return;
			}
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				object value = arg;
				if (value == null && pt.IsValueType) {
					value = Activator.CreateInstance(pt);
				} else if (value != null && !pt.IsInstanceOfType(value)) {
					value = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				}
				args = new object[] { value };
			}
			try {
				m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				Debug.Log("Exception: " + (e.InnerException ?? e));
			} catch (Exception e) {
				Debug.Log("Exception: " + e);
			}
		}

		// ---- destruction ----

		internal static void RunDestroys () {
			while (pendingDestroys.Count > 0) {
				List<Object> batch = new List<Object>(pendingDestroys);
				pendingDestroys.Clear();
				foreach (Object obj in batch) {
					if (!obj.destroyed) {
						DestroyNow(obj, true);
					}
				}
			}
			objects.RemoveAll(go => go.destroyed);
		}

		// OnDisable and OnDestroy (with messages), then gone: off its parent, equal to null.
		internal static void DestroyNow (Object obj, bool messages) {
			GameObject go = obj as GameObject;
			if (go != null) {
				if (go.transform.parent != null) {
					go.transform.parent.children.Remove(go.transform);
				}
				DestroyTree(go, messages);
				return;
			}
			Component c = obj as Component;
			if (c != null && !(c is Transform)) {
				Finish(c, messages);
				c.gameObject.components.Remove(c);
				return;
			}
			if (c == null) {
				obj.destroyed = true;
			}
		}

		static void DestroyTree (GameObject go, bool messages) {
			foreach (Transform child in go.transform.children.ToArray()) {
				DestroyTree(child.gameObject, messages);
			}
			foreach (Component c in go.components.ToArray()) {
				Finish(c, messages);
			}
			go.destroyed = true;
		}

		static void Finish (Component c, bool messages) {
			if (c.destroyed) {
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				StopRoutines(mb);
				if (messages && mb.onEnabled) {
					mb.onEnabled = false;
					Send(mb, "OnDisable", null);
				}
				if (messages && mb.awoken) {
					Send(mb, "OnDestroy", null);
				}
			}
			c.destroyed = true;
		}

		// ---- scenes ----

		// Everything not kept goes, the scene is built, Awake/OnEnable run, kept objects hear of it.
		internal static void Load (int index) {
			pendingLevel = -1;
			string name = scenes[index];
			foreach (GameObject go in LiveObjects()) {
				if (!go.destroyed && go.transform.parent == null && !go.keep) {
					DestroyNow(go, true);
				}
			}
			objects.RemoveAll(go => go.destroyed);
			pendingDestroys.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			List<GameObject> kept = LiveObjects();
			suspend++;
			try {
				builders[name]();
			} catch (Exception e) {
				Debug.Log("Exception: " + e);
			} finally {
				suspend--;
			}
			SyncAll();
			foreach (GameObject go in kept) {
				if (!go.destroyed && go.transform.parent == null) {
					SendTree(go, "OnLevelWasLoaded", index);
				}
			}
		}

		static void SendTree (GameObject go, string name, object arg) {
			go.SendMessage(name, arg);
			foreach (Transform child in go.transform.children.ToArray()) {
				SendTree(child.gameObject, name, arg);
			}
		}

		internal static int SceneIndex (string name) {
			return scenes.IndexOf(name);
		}
	}
}
