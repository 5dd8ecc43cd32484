// Stand-in for the engine's Animation: clips by name (an AnimationState each, made on first use);
// Play records the clip played, nothing moves.
using System.Collections.Generic;

namespace UnityEngine {

	public class Animation : Behaviour {

		public string lastPlayed;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				AnimationState state;
				if (!states.TryGetValue(name, out state)) {
					state = new AnimationState(name);
					states[name] = state;
				}
				return state;
			}
		}

		public bool Play (string animation) {
			lastPlayed = animation;
			return true;
		}
	}

	public class AnimationState {

		public string name;
		public float speed = 1;

		public AnimationState (string name) {
			this.name = name;
		}
	}
}
