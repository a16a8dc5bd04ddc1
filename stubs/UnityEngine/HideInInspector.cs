// Stand-in for Unity's HideInInspector: marks a public field that the inspector does not show.
namespace UnityEngine {
	public class HideInInspector : System.Attribute {
	}
}
