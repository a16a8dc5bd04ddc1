// Stand-in for Unity's ForceMode: a force acts for one physics step, an impulse at once.
namespace UnityEngine {
	public enum ForceMode {
		Force,
		Impulse
	}
}
