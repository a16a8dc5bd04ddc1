// Stand-in for Unity's WaitForSeconds: a coroutine yields it to wait that long.
namespace UnityEngine {
	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
