// Stand-in for the engine's audio: AudioSource (plays until stopped, paused or given another clip;
// nothing is heard), AudioClip (a blank named placeholder) and AudioListener (the master volume).
namespace UnityEngine {

	public class AudioSource : Behaviour {

		AudioClip current;

		// a different clip stops the source
		public AudioClip clip {
			get { return current; }
			set {
				if (value != current) {
					playing = false;
				}
				current = value;
			}
		}

		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool playOnAwake;

		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play () {
			playing = true;
		}

		public void Stop () {
			playing = false;
		}

		public void Pause () {
			playing = false;
		}

		internal override void CopyExtra (Component source) {
			current = ((AudioSource)source).current;
		}

		internal override void EngineAwake () {
			if (playOnAwake && enabled) {
				Play();
			}
		}
	}

	public class AudioClip : Object {

		public AudioClip (string name) {
			this.name = name;
		}
	}

	public class AudioListener : Behaviour {

		public static float volume = 1;
	}
}
