// Stand-in for the engine's Debug: Log goes to the host's log (the console by default); drawing is a no-op.
namespace UnityEngine {

	public static class Debug {

		public static void Log (object message) {
			EngineHost.WriteLog(message == null ? "Null" : message.ToString());
		}

		public static void DrawRay (Vector3 start, Vector3 dir) {
		}
	}
}
