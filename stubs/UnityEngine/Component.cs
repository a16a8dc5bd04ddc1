// Stand-in for Unity's Component: a part of a GameObject.
namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}
}
