// Stand-in for the engine's Camera: a pinhole (perspective) or a plain box (orthographic) view.
// The camera sits at its transform's position and looks along its forward (+z at no rotation), y up;
// screen pixels come from Screen, (0, 0) at the bottom left of the camera's rect.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Vertical view angle in degrees (perspective).
		public float fieldOfView = 60;
		public bool orthographic;
		// Half the view height in world units (orthographic).
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		// The part of the screen drawn to, as fractions of it.
		public Rect rect = new Rect(0, 0, 1, 1);

		// The first active, enabled camera on an object tagged MainCamera, or null.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) {
					if (c.enabled && c.gameObject.tag == "MainCamera") {
						return c;
					}
				}
				return null;
			}
		}

		public float pixelWidth { get { return Screen.width * rect.width; } }

		float pixelHeight { get { return Screen.height * rect.height; } }

		// Half the view's width and height: at distance 1 for perspective, in world units for orthographic.
		void HalfView(out float halfWidth, out float halfHeight)
		{
			halfHeight = orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float aspect = pixelHeight > 0 ? pixelWidth / pixelHeight : 1;
			halfWidth = halfHeight * aspect;
		}

		// Screen pixel to -1..1 across the camera's rect.
		void ToView(Vector3 screen, out float nx, out float ny)
		{
			float w = pixelWidth;
			float h = pixelHeight;
			nx = w > 0 ? (screen.x - rect.x * Screen.width) / w * 2 - 1 : 0;
			ny = h > 0 ? (screen.y - rect.y * Screen.height) / h * 2 - 1 : 0;
		}

		Vector3 ToWorld(Vector3 local)
		{
			return transform.position + transform.rotation * local;
		}

		// The ray from the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx, ny, hw, hh;
			ToView(position, out nx, out ny);
			HalfView(out hw, out hh);
			if (orthographic) {
				Vector3 start = new Vector3(nx * hw, ny * hh, nearClipPlane);
				return new Ray(ToWorld(start), transform.rotation * Vector3.forward);
			}
			Vector3 dir = new Vector3(nx * hw, ny * hh, 1);
			return new Ray(ToWorld(dir * nearClipPlane), transform.rotation * dir);
		}

		// The world point under the screen point (x, y), position.z units in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float nx, ny, hw, hh;
			ToView(position, out nx, out ny);
			HalfView(out hw, out hh);
			float z = position.z;
			if (orthographic) {
				return ToWorld(new Vector3(nx * hw, ny * hh, z));
			}
			return ToWorld(new Vector3(nx * hw * z, ny * hh * z, z));
		}

		// Screen pixel (x, y) of a world point, and z its distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hw, hh;
			HalfView(out hw, out hh);
			float nx, ny;
			if (orthographic) {
				nx = hw != 0 ? local.x / hw : 0;
				ny = hh != 0 ? local.y / hh : 0;
			} else {
				float z = local.z != 0 ? local.z : 1e-6f;
				nx = hw != 0 ? local.x / (z * hw) : 0;
				ny = hh != 0 ? local.y / (z * hh) : 0;
			}
			return new Vector3(
				rect.x * Screen.width + (nx + 1) / 2 * pixelWidth,
				rect.y * Screen.height + (ny + 1) / 2 * pixelHeight,
				local.z);
		}
	}
}
