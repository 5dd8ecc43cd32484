// Stand-in for the engine's coroutines: the yield values WaitForSeconds and WaitForEndOfFrame, and
// the running of a script's iterator, one step a frame (or after its wait).
using System;
using System.Collections;

namespace UnityEngine {

	public class WaitForSeconds {

		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	// One running coroutine. It waits for a later frame, for scaled time to reach wakeTime, or
	// for the end of the frame.
	internal class Routine {

		internal MonoBehaviour owner;
		internal IEnumerator steps;
		internal bool done;
		internal bool endOfFrame;
		internal double wakeTime;
		internal int lastFrame;

		internal Routine (MonoBehaviour owner, IEnumerator steps) {
			this.owner = owner;
			this.steps = steps;
		}

		// Due in this pass: not run yet this frame (end-of-frame ones only at the end of the frame).
		internal bool Due (bool atEndOfFrame) {
			if (done) {
				return false;
			}
			if (atEndOfFrame) {
				return endOfFrame;
			}
			return !endOfFrame && lastFrame != Time.frame && Time.scaledTime >= wakeTime;
		}

		internal void Resume () {
			lastFrame = Time.frame;
			endOfFrame = false;
			wakeTime = 0;
			bool more;
			try {
				more = steps.MoveNext();
			} catch (Exception e) {
				Debug.Log("Exception: " + e);
				more = false;
			}
			if (!more) {
				Stop();
				return;
			}
			object yielded = steps.Current;
			if (yielded is WaitForSeconds) {
				wakeTime = Time.scaledTime + ((WaitForSeconds)yielded).seconds;
			} else if (yielded is WaitForEndOfFrame) {
				endOfFrame = true;
			}
		}

		internal void Stop () {
			done = true;
			owner.routines.Remove(this);
		}

		// The coroutines due now, in the order they were started; dead ones are dropped.
		internal static void RunAll (bool atEndOfFrame) {
			foreach (Routine r in World.routines.ToArray()) {
				if (r.done) {
					continue;
				}
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) {
					r.Stop();
					continue;
				}
				if (r.Due(atEndOfFrame)) {
					r.Resume();
				}
			}
			World.routines.RemoveAll(r => r.done);
		}
	}
}
