// Stand-in for Unity's Random: an int range leaves out its upper bound, a float range takes it in.
namespace UnityEngine {
	public static class Random {
		internal static System.Random generator = new System.Random (0);

		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}

		public static float Range (float min, float max) {
			return min + (float)generator.NextDouble () * (max - min);
		}
	}
}
