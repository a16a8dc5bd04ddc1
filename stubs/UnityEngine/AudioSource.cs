// Stand-in for Unity's AudioSource: there is no sound output; a played clip counts as playing.
namespace UnityEngine {
	public class AudioSource : Behaviour {
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = clip != null;
		}
	}
}
