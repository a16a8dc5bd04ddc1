// Stand-in for Unity's BoxCollider: its centre and size.
namespace UnityEngine {
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size;
	}
}
