// Stand-in for the engine's Time: simulated time, 1/60 s of real time a frame (no wall clock),
// scaled by timeScale, with fixed steps of fixedDeltaTime.
namespace UnityEngine {

	public static class Time {

		internal const float frameTime = 1f / 60f;

		internal static int frame;				// frames stepped so far
		internal static double scaledTime;		// scaled seconds so far (WaitForSeconds)
		internal static double realTime;		// real seconds so far

		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; }
		public static float maximumDeltaTime { get; set; }
		public static float timeScale { get; set; }

		public static float realtimeSinceStartup {
			get { return (float)realTime; }
		}

		static Time () {
			Reset();
		}

		internal static void Reset () {
			frame = 0;
			scaledTime = 0;
			realTime = 0;
			deltaTime = 0;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 1f / 3f;
			timeScale = 1;
		}
	}
}
