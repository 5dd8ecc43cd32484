// Stand-in for the engine's Component, Behaviour and MonoBehaviour: the parts of a GameObject,
// the base of every script, their shortcuts to sibling parts, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Component : Object {

		internal GameObject owner;
		internal bool awoken;		// Awake sent (engine parts: woken)
		internal bool onEnabled;	// OnEnable sent, OnDisable not yet
		internal bool started;		// Start sent

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T> () where T : Component {
			return owner.GetComponent<T>();
		}

		public Component GetComponent (Type type) {
			return owner.GetComponent(type);
		}

		public T GetComponentInChildren<T> () where T : Component {
			T[] all = owner.GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T> () where T : Component {
			return owner.GetComponentsInChildren<T>();
		}

		// To every script on this object, private methods too; a missing method is fine.
		public void SendMessage (string methodName) {
			owner.SendMessage(methodName);
		}

		// Called once when the part is first active in the scene (AudioSource.playOnAwake).
		internal virtual void EngineAwake () {
		}

		// Instantiate's hook for state that is not a public field (a renderer's material).
		internal virtual void CopyExtra (Component source) {
		}
	}

	public class Behaviour : Component {

		internal bool enabledValue = true;

		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue != value) {
					enabledValue = value;
					World.Sync(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {

		internal List<Routine> routines = new List<Routine>();

		// Runs the routine to its first yield at once, the rest in the frame loop.
		public void StartCoroutine (IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return;
			}
			Routine r = new Routine(this, routine);
			routines.Add(r);
			World.routines.Add(r);
			r.Resume();
		}

		public static void print (object message) {
			Debug.Log(message);
		}
	}
}
