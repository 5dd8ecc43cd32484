// Stand-in for the engine's physics: Rigidbody, Collider, BoxCollider, RigidbodyConstraints, Physics
// (the fixed-step simulation and ray casts), RaycastHit and ContactPoint.
// Bodies fall and take forces; colliders are boxes lined up with the world axes.
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = FreezePositionX | FreezePositionY | FreezePositionZ
	}

	/// <summary>
	/// A body moved by the physics step. Rotation is never simulated, so the rotation freezes only
	/// record the wish.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		// Forces added since the last step.
		Vector3 force;
		// Asleep: left still until something gives it a velocity or a force.
		bool sleeping;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		// The force acts over the next physics step (velocity change = force / mass x step time).
		public void AddForce(Vector3 f)
		{
			force = force + f;
		}

		public void Sleep()
		{
			sleeping = true;
			velocity = Vector3.zero;
		}

		// Frozen axes keep no velocity.
		internal void ApplyConstraints()
		{
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) {
				velocity.x = 0;
			}
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) {
				velocity.y = 0;
			}
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) {
				velocity.z = 0;
			}
		}

		internal void Integrate(float dt)
		{
			if (isKinematic) {
				force = Vector3.zero;
				return;
			}
			if (sleeping) {
				if (velocity.sqrMagnitude == 0 && force.sqrMagnitude == 0) {
					return;
				}
				sleeping = false;
			}
			if (useGravity) {
				velocity.y += Physics.gravityY * dt;
			}
			velocity = velocity + force * (dt / (mass > 0 ? mass : 1));
			force = Vector3.zero;
			ApplyConstraints();
			if (velocity.sqrMagnitude > 0) {
				position = position + velocity * dt;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The nearest Rigidbody on this object or above it, or null.
		internal Rigidbody Body()
		{
			Transform t = transform;
			while (t != null) {
				Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
				if (body != null) {
					return body;
				}
				t = t.parent;
			}
			return null;
		}

		// World-space box lined up with the axes; false when the collider has no shape.
		internal virtual bool Bounds(out Vector3 min, out Vector3 max)
		{
			min = Vector3.zero;
			max = Vector3.zero;
			return false;
		}

		internal bool IsLive()
		{
			return this != null && enabled && gameObject.activeInHierarchy;
		}
	}

	/// <summary>
	/// A box of size around center, both in the object's own space. A rotated box counts as the
	/// axis-aligned box around it.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint(center);
			Vector3 s = t.lossyScale;
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(size.x * s.x * 0.5f, 0, 0);
			Vector3 ay = r * new Vector3(0, size.y * s.y * 0.5f, 0);
			Vector3 az = r * new Vector3(0, 0, size.z * s.z * 0.5f);
			Vector3 half = new Vector3(
				Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			min = c - half;
			max = c + half;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public static class Physics
	{
		internal const float gravityY = -9.81f;

		// Unless a mask says otherwise, rays skip layer 2 ("Ignore Raycast").
		const int defaultMask = ~(1 << 2);

		// Trigger pairs that overlapped after the last step; a pair sends OnTriggerEnter only when new.
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// A live collider in one step: its body and world box.
		class Shape
		{
			public Collider collider;
			public Rigidbody body;
			public Vector3 min;
			public Vector3 max;
		}

		/// <summary>
		/// One fixed step, run by the frame loop after FixedUpdate: bodies move, bodies that run into
		/// fixed solid colliders go back and stop, faster bodies push slower ones, and new trigger
		/// overlaps send OnTriggerEnter to both sides.
		/// </summary>
		internal static void Simulate(float dt)
		{
			Dictionary<Rigidbody, Vector3> before = new Dictionary<Rigidbody, Vector3>();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) {
				before[body] = body.position;
				body.Integrate(dt);
			}

			List<Shape> shapes = new List<Shape>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				Shape s = new Shape();
				s.collider = c;
				if (c.enabled && c.Bounds(out s.min, out s.max)) {
					s.body = c.Body();
					shapes.Add(s);
				}
			}

			StopAtWalls(shapes, before);

			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < shapes.Count; i++) {
				for (int j = i + 1; j < shapes.Count; j++) {
					Shape a = shapes[i];
					Shape b = shapes[j];
					// Two fixed colliders, or two of one body, never meet.
					if (a.body == b.body) {
						continue;
					}
					// Messages sent earlier in this step may have switched either one off.
					if (!a.collider.IsLive() || !b.collider.IsLive()) {
						continue;
					}
					if (!Overlap(a.min, a.max, b.min, b.max)) {
						continue;
					}
					if (a.collider.isTrigger || b.collider.isTrigger) {
						(Collider, Collider) pair = (a.collider, b.collider);
						now.Add(pair);
						if (!touching.Contains(pair) && !touching.Contains((b.collider, a.collider))) {
							Enter(a, b);
							Enter(b, a);
						}
					} else if (a.body != null && b.body != null) {
						Push(a.body, b.body);
					}
				}
			}
			touching = now;
		}

		// A body that moved into a solid collider with no body goes back to where it was and stops.
		// One that was already inside at its old place is let through, so it can get out.
		static void StopAtWalls(List<Shape> shapes, Dictionary<Rigidbody, Vector3> before)
		{
			foreach (Shape s in shapes) {
				if (s.body == null || s.collider.isTrigger || !before.ContainsKey(s.body)) {
					continue;
				}
				Vector3 moved = s.body.position - before[s.body];
				if (moved.sqrMagnitude == 0) {
					continue;
				}
				foreach (Shape wall in shapes) {
					if (wall.body != null || wall.collider.isTrigger) {
						continue;
					}
					if (Overlap(s.min, s.max, wall.min, wall.max)
						&& !Overlap(s.min - moved, s.max - moved, wall.min, wall.max)) {
						s.body.position = before[s.body];
						s.body.velocity = Vector3.zero;
						MoveShapesOf(s.body, shapes, moved);
						break;
					}
				}
			}
		}

		// Keeps the boxes of a body that was put back in step with it.
		static void MoveShapesOf(Rigidbody body, List<Shape> shapes, Vector3 moved)
		{
			foreach (Shape s in shapes) {
				if (s.body == body) {
					s.min = s.min - moved;
					s.max = s.max - moved;
				}
			}
		}

		// The slower body takes the faster one's velocity, as far as its constraints let it.
		static void Push(Rigidbody a, Rigidbody b)
		{
			Rigidbody slow = a.velocity.sqrMagnitude < b.velocity.sqrMagnitude ? a : b;
			Rigidbody fast = slow == a ? b : a;
			if (slow.isKinematic || slow.velocity.sqrMagnitude == fast.velocity.sqrMagnitude) {
				return;
			}
			slow.velocity = fast.velocity;
			slow.ApplyConstraints();
		}

		// OnTriggerEnter(other) to the scripts on self's object and, if elsewhere, on its body's object.
		static void Enter(Shape self, Shape other)
		{
			if (!self.collider.IsLive()) {
				return;
			}
			GameObject go = self.collider.gameObject;
			go.SendMessage("OnTriggerEnter", other.collider);
			if (self.body != null && self.body.gameObject != go && self.body.gameObject.activeInHierarchy) {
				self.body.gameObject.SendMessage("OnTriggerEnter", other.collider);
			}
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return amin.x < bmax.x && amax.x > bmin.x
				&& amin.y < bmax.y && amax.y > bmin.y
				&& amin.z < bmax.z && amax.z > bmin.z;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, defaultMask);
		}

		// The nearest hit within distance on the layers in layerMask (bit 1 << layer).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			if (hits.Length == 0) {
				hitInfo = new RaycastHit();
				return false;
			}
			hitInfo = hits[0];
			return true;
		}

		// Every collider the ray enters within distance on the layers in layerMask, nearest first.
		// A ray starting inside a box does not hit that box.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) {
					continue;
				}
				Vector3 min, max;
				float t;
				if (c.Bounds(out min, out max) && Enters(ray, min, max, out t) && t <= distance) {
					RaycastHit hit = new RaycastHit();
					hit.collider = c;
					hit.distance = t;
					hits.Add(hit);
				}
			}
			hits.Sort((p, q) => p.distance.CompareTo(q.distance));
			return hits.ToArray();
		}

		// Slab test: the distance at which the ray enters the box, if it does.
		static bool Enters(Ray ray, Vector3 min, Vector3 max, out float distance)
		{
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			distance = 0;
			for (int i = 0; i < 3; i++) {
				if (System.Math.Abs(d[i]) < 1e-9f) {
					if (o[i] < lo[i] || o[i] > hi[i]) {
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i];
				float t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) {
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				near = System.Math.Max(near, t1);
				far = System.Math.Min(far, t2);
				if (near > far) {
					return false;
				}
			}
			if (near < 0 || float.IsInfinity(near)) {
				return false;
			}
			distance = near;
			return true;
		}
	}
}
