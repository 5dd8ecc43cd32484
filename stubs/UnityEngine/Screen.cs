// Stand-in for the engine's Screen: the window size in pixels (set by the host) and the cursor flags.
namespace UnityEngine {

	public static class Screen {

		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static bool showCursor { get; set; }
		public static bool lockCursor { get; set; }

		static Screen () {
			Reset();
		}

		internal static void Reset () {
			width = 800;
			height = 600;
			showCursor = true;
			lockCursor = false;
		}
	}
}
