// Stand-in for Unity's Collider: there is no collision detection; the example delivers collisions.
namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
	}
}
