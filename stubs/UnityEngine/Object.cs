// Stand-in for Unity's Object: a name; clones, destroys and finds the objects of the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public override string ToString () {
			return name;
		}

		/// <summary>
		/// Clones a GameObject with its children and components. References inside the clone to
		/// the original's own objects point at the clone's; a component's other inner state is
		/// its own.
		/// </summary>
		public static Object Instantiate (Object original) {
			Dictionary<Object, Object> clones = new Dictionary<Object, Object> ();
			GameObject copy = Clone ((GameObject)original, clones);
			copy.name += "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in clones) {
				if (pair.Key is Component) {
					CopyFields (pair.Key, pair.Value, clones);
				}
			}
			return copy;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate (original);
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			return copy;
		}

		static GameObject Clone (GameObject original, Dictionary<Object, Object> clones) {
			GameObject copy = new GameObject (original.name);
			copy.tag = original.tag;
			copy.SetActive (original.activeSelf);
			clones [original] = copy;
			foreach (Component component in original.components) {
				clones [component] = component is Transform ? copy.transform : copy.AddComponent (component.GetType ());
			}
			foreach (Transform child in original.transform.children) {
				Clone (child.gameObject, clones);
			}
			return copy;
		}

		static void CopyFields (Object original, Object copy, Dictionary<Object, Object> clones) {
			for (Type type = original.GetType (); type != typeof (Object); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = field.GetValue (original);
					if (value is Object[]) {
						value = ((Object[])value).Clone ();
						Object[] array = (Object[])value;
						for (int i = 0; i < array.Length; i++) {
							array [i] = Cloned (array [i], clones);
						}
					} else if (value is Object) {
						value = Cloned ((Object)value, clones);
					} else if (value != null && !field.FieldType.IsValueType && !(value is string)) {
						continue;
					}
					field.SetValue (copy, value);
				}
			}
		}

		static Object Cloned (Object original, Dictionary<Object, Object> clones) {
			return original != null && clones.ContainsKey (original) ? clones [original] : original;
		}

		/// <summary>
		/// Removes a GameObject and its children from the scene; null is ignored.
		/// </summary>
		public static void Destroy (Object target) {
			GameObject gameObject = target as GameObject;
			if (gameObject == null) {
				return;
			}
			foreach (Transform child in gameObject.transform.children) {
				Destroy (child.gameObject);
			}
			EngineLoop.objects.Remove (gameObject);
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return EngineLoop.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToArray ();
		}
	}
}
