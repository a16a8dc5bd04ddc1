// Stand-in for Unity's Debug: messages go to the console, errors to standard error.
namespace UnityEngine {
	public static class Debug {
		public static void Log (object message) {
			System.Console.WriteLine (message);
		}

		public static void LogError (object message) {
			System.Console.Error.WriteLine (message);
		}
	}
}
