// Stand-in for the engine's Transform: position, rotation and scale of an object, local to its
// parent, and the parent/child hierarchy (world values are worked out through the parents).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {

		Transform parentValue;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition = new Vector3(0, 0, 0);
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Re-parenting keeps the world position, rotation and scale (comment in Briefing).
		public Transform parent {
			get { return parentValue; }
			set {
				if (ReferenceEquals(value, parentValue)) {
					return;
				}
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				AttachTo(value);
				position = pos;
				rotation = rot;
				localScale = value == null ? scale : Divide(scale, value.lossyScale);
				World.SyncTree(gameObject);
			}
		}

		// Moves this under p (or to the root) without touching the local values.
		internal void AttachTo (Transform p) {
			if (parentValue != null) {
				parentValue.children.Remove(this);
			}
			parentValue = p;
			if (p != null) {
				p.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}

		public Vector3 forward {
			get { return rotation * new Vector3(0, 0, 1); }
		}

		public Vector3 TransformPoint (Vector3 point) {
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint (Vector3 point) {
			return Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
		}

		static Vector3 Divide (Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		// A child by name, or a path "a/b" down the children; inactive children count.
		public Transform Find (string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform child in t.children) {
					if (child.name == part) {
						next = child;
						break;
					}
				}
				if (next == null) {
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild (string name) {
			return Find(name);
		}

		// The children as they are now (changes during the loop do not disturb it).
		public IEnumerator GetEnumerator () {
			return new List<Transform>(children).GetEnumerator();
		}

		public void LookAt (Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.x != 0 || dir.y != 0 || dir.z != 0) {
				rotation = Quaternion.LookRotation(dir);
			}
		}

		// Euler degrees, about the object's own axes.
		public void Rotate (Vector3 eulerAngles) {
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}

		// Along the object's own axes.
		public void Translate (Vector3 translation) {
			position = position + rotation * translation;
		}

		public void Translate (float x, float y, float z) {
			Translate(new Vector3(x, y, z));
		}
	}
}
