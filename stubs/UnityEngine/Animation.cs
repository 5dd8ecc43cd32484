// Stand-in for the engine's Animation: clips by name (an AnimationState each, made on first use);
// Play only reports success; nothing moves.
using System.Collections.Generic;

namespace UnityEngine {

	public class Animation : Behaviour {

		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				AnimationState state;
				if (!states.TryGetValue(name, out state)) {
					state = new AnimationState();
					states[name] = state;
				}
				return state;
			}
		}

		public bool Play (string animation) {
			return true;
		}
	}

	public class AnimationState {

		public float speed = 1;
	}
}
