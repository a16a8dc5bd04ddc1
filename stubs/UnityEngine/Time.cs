// Stand-in for Unity's Time: the clock of the engine loop.
namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }

		public static float deltaTime {
			get { return 0.02f; }
		}
	}
}
