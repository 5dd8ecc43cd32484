// Stand-in for the engine's GameObject: a named, tagged object in the scene holding a Transform and
// other components, switched on and off with SetActive, found by name or tag.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class GameObject : Object {

		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keep;			// DontDestroyOnLoad
		internal bool prefabRoot;	// EngineHost.Prefab
		Transform ownTransform;
		string ownTag = "Untagged";

		public GameObject (string name) {
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			World.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return ownTransform; } }
		public int layer { get; set; }

		public string tag {
			get { return ownTag; }
			set { ownTag = value; }
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public bool activeSelf { get { return activeSelfValue; } }

		// Active itself and every parent up, and part of the scene (not destroyed, not a prefab).
		public bool activeInHierarchy {
			get {
				if (destroyed || !activeSelfValue) {
					return false;
				}
				Transform parent = ownTransform.parent;
				return parent == null ? !prefabRoot : parent.gameObject.activeInHierarchy;
			}
		}

		public bool active {
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive (bool value) {
			if (activeSelfValue != value) {
				activeSelfValue = value;
				World.SyncTree(this);
			}
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponentNow(typeof(T), true);
		}

		// RequireComponent parts first; Awake and OnEnable at once when active at run time.
		internal Component AddComponentNow (Type type, bool addRequired) {
			if (addRequired) {
				foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
					if (req.type != null && GetComponent(req.type) == null) {
						AddComponentNow(req.type, true);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			World.Sync(c);
			return c;
		}

		public Component GetComponent (string type) {
			foreach (Component c in components) {
				if (c.GetType().Name == type) {
					return c;
				}
			}
			return null;
		}

		public Component GetComponent (Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T> () where T : Component {
			return (T)GetComponent(typeof(T));
		}

		// This object and its children, active ones only, depth first.
		public T[] GetComponentsInChildren<T> () where T : Component {
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T> (GameObject go, List<T> found) where T : Component {
			if (!go.activeSelfValue || go.destroyed) {
				return;
			}
			foreach (Component c in go.components) {
				if (c is T) {
					found.Add((T)c);
				}
			}
			foreach (Transform child in go.ownTransform.children) {
				Collect(child.gameObject, found);
			}
		}

		// Host helper: the message to every script on this object (none when it is inactive).
		public void SendMessage (string methodName, object value = null) {
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour) {
					World.Send((MonoBehaviour)c, methodName, value);
				}
			}
		}

		// Names or "a/b" paths (from any object; "/a/b" from a root), active scene objects only.
		public static GameObject Find (string name) {
			string[] parts = name.Split('/');
			bool fromRoot = name.StartsWith("/");
			foreach (GameObject go in World.LiveObjects()) {
				if (go.activeInHierarchy && go.name == parts[parts.Length - 1] && PathMatches(go, parts, fromRoot)) {
					return go;
				}
			}
			return null;
		}

		static bool PathMatches (GameObject go, string[] parts, bool fromRoot) {
			Transform t = go.transform;
			for (int i = parts.Length - 2; i >= 0; i--) {
				if (fromRoot && i == 0) {
					break;
				}
				t = t.parent;
				if (t == null || t.name != parts[i]) {
					return false;
				}
			}
			return !fromRoot || t.parent == null;
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			foreach (GameObject go in World.LiveObjects()) {
				if (go.activeInHierarchy && go.tag == tag) {
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in World.LiveObjects()) {
				if (go.activeInHierarchy && go.tag == tag) {
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
