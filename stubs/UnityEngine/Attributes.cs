// Stand-in for the engine's script attributes: RequireComponent is honoured by AddComponent; the
// others only mark things for the editor.
using System;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute {

		public Type type;

		public RequireComponent (Type type) {
			this.type = type;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {

		public AddComponentMenu (string menuName) {
		}
	}
}
