// Stand-in for Unity's GameObject: an object of the scene with a tag, a transform and components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool isPrefab;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			AddComponent (typeof (Transform));
			EngineLoop.objects.Add (this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy {
			get { return activeSelf && !isPrefab && EngineLoop.objects.Contains (this) && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Transform transform {
			get { return (Transform)components [0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		/// <summary>
		/// Only the flag changes; OnEnable and OnDisable are not called, unlike Unity.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type) {
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Inactive children are searched too, unlike Unity, whose default call skips them.
		/// </summary>
		public T[] GetComponentsInChildren<T> () {
			return components.OfType<T> ().Concat (transform.children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		/// <summary>
		/// Calls the method of that name, public or not, on each script of this object.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			// A missing method is silently skipped, unlike Unity, which logs an error when nothing
			// receives the message.
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToArray ()) {
				behaviour.Call (methodName, value);
			}
		}
	}
}
