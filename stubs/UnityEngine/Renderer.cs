// Stand-in for Unity's Renderer: nothing is drawn; it is only shown or hidden.
namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
	}
}
