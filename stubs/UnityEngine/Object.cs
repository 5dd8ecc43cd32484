// Stand-in for the engine's Object: the root of everything the scripts can hold, destroy or copy.
// A destroyed object compares equal to null and tests false, as the engine's do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Each engine object gets a name and a destroyed flag. Destroy queues the object for the world
	/// to handle, and DestroyImmediate hands it over at once. Instantiate clones the whole
	/// hierarchy first, then copies public fields with references remapped into the copy, with
	/// World.suspend raised the whole time.
	/// </summary>
	public class Object {

		string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString () {
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals (object other) {
			// This is the base class's reference equality, so a destroyed object does not Equals
			// null in this stub, unlike Unity, whose Equals treats it as null.
			return base.Equals(other);
		}

		public override int GetHashCode () {
			return base.GetHashCode();
		}

		static bool IsNull (Object o) {
			return (object)o == null || o.destroyed;
		}

		public static bool operator == (Object a, Object b) {
			if ((object)a == null || (object)b == null) {
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object o) {
			return !IsNull(o);
		}

		// Destruction happens at the end of the frame.
		public static void Destroy (Object obj) {
			if (!IsNull(obj)) {
				World.pendingDestroys.Add(obj);
			}
		}

		public static void DestroyImmediate (Object obj) {
			if (!IsNull(obj)) {
				World.DestroyNow(obj, true);
			}
		}

		public static void DontDestroyOnLoad (Object obj) {
			GameObject go = obj as GameObject;
			if (go == null && obj is Component) {
				go = ((Component)obj).gameObject;
			}
			if (go != null) {
				while (go.transform.parent != null) {
					go = go.transform.parent.gameObject;
				}
				go.keep = true;
			}
		}

		// Active scene objects only.
		public static T[] FindObjectsOfType<T> () where T : Object {
			List<T> found = new List<T>();
			foreach (GameObject go in World.LiveObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (go is T) {
					found.Add((T)(Object)go);
				}
				foreach (Component c in go.components) {
					if (c is T) {
						found.Add((T)(Object)c);
					}
				}
			}
			return found.ToArray();
		}

		public static Object Instantiate (Object original) {
			GameObject go = GameObjectOf(original);
			if (go == null) {
				return null;
			}
			GameObject copy = Copy(go, go.transform.position, go.transform.rotation);
			return original is Component ? (Object)copy.GetComponent(original.GetType()) : copy;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject go = GameObjectOf(original);
			if (go == null) {
				return null;
			}
			GameObject copy = Copy(go, position, rotation);
			return original is Component ? (Object)copy.GetComponent(original.GetType()) : copy;
		}

		static GameObject GameObjectOf (Object obj) {
			if (IsNull(obj)) {
				return null;
			}
			if (obj is Component) {
				return ((Component)obj).gameObject;
			}
			return obj as GameObject;
		}

		// Copies the hierarchy under original: objects, components and their public fields, with
		// references into the copied hierarchy pointing at the copy. Awake/OnEnable once it is whole.
		static GameObject Copy (GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			World.suspend++;
			GameObject root;
			try {
				root = CopyObject(original, null, map);
				root.name = original.name + "(Clone)";
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
				foreach (KeyValuePair<Object, Object> pair in map) {
					if (pair.Key is Component && !(pair.Key is Transform)) {
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
					}
				}
			} finally {
				World.suspend--;
			}
			World.SyncTree(root);
			return root;
		}

		static GameObject CopyObject (GameObject original, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(original.name);
			map[original] = copy;
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.activeSelfValue = original.activeSelf;
			Transform t = copy.transform;
			map[original.transform] = t;
			t.AttachTo(parent);
			t.localPosition = original.transform.localPosition;
			t.localRotation = original.transform.localRotation;
			t.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				if (!(c is Transform)) {
					map[c] = copy.AddComponentNow(c.GetType(), false);
				}
			}
			foreach (Transform child in original.transform.children) {
				CopyObject(child.gameObject, t, map);
			}
			return copy;
		}

		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map) {
			// Only public instance fields are read, so private fields marked SerializeField keep
			// the copy's initial value in this stub, unlike Unity, which copies them.
			foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), true) || !Copyable(f.FieldType)) {
					continue;
				}
				f.SetValue(to, Remap(f.GetValue(from), map));
			}
			if (from is Behaviour) {
				((Behaviour)to).enabledValue = ((Behaviour)from).enabledValue;
			}
			to.CopyExtra(from);
		}

		// Values, strings, Objects, arrays and Lists are copied; other classes (a Dictionary) are not
		// and keep the copy's own initial value.
		static bool Copyable (Type type) {
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsArray
				|| (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
		}

		static object Remap (object value, Dictionary<Object, Object> map) {
			Object obj = value as Object;
			if ((object)obj != null) {
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone();
				if (array.Rank == 1 && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
					for (int i = 0; i < copy.Length; i++) {
						copy.SetValue(Remap(copy.GetValue(i), map), i);
					}
				}
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType
				&& value.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) {
					list.Add(Remap(item, map));
				}
				return list;
			}
			return value;
		}
	}
}
