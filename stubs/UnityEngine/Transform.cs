// Stand-in for Unity's Transform: a position kept relative to the parent; rotations move no positions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation;

		public Transform parent { get; private set; }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform root {
			get { return parent == null ? this : parent.root; }
		}

		internal List<Transform> children {
			get { return EngineLoop.objects.Where (o => o.transform.parent == this).Select (o => o.transform).ToList (); }
		}

		public void SetParent (Transform newParent) {
			Vector3 worldPosition = position;
			parent = newParent;
			position = worldPosition;
		}

		/// <summary>
		/// This moves along world axes. Unity's one-argument Translate moves along the object's own
		/// rotated axes.
		/// </summary>
		public void Translate (Vector3 translation) {
			position += translation;
		}
	}
}
