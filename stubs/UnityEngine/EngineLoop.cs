// Stand-in for Unity's player loop: plays the scene in frames of 0.02 s, with gravity and a ground plane at y = 0.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class EngineLoop {
		internal static List<GameObject> objects = new List<GameObject> ();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();
		static List<(MonoBehaviour owner, string methodName, IEnumerator routine, float time)> waiting = new List<(MonoBehaviour, string, IEnumerator, float)> ();
		static int frames;

		/// <summary>
		/// Empties the scene and sets the clock to 0 and the random numbers to their first seed.
		/// </summary>
		public static void Reset () {
			objects.Clear ();
			started.Clear ();
			waiting.Clear ();
			frames = 0;
			Time.time = 0f;
			Random.generator = new System.Random (0);
		}

		/// <summary>
		/// Makes the object a prefab: it stays out of play and Instantiate clones it into the scene.
		/// </summary>
		public static GameObject Prefab (GameObject gameObject) {
			gameObject.isPrefab = true;
			return gameObject;
		}

		public static void Run (float seconds) {
			for (int frame = Mathf.RoundToInt (seconds / Time.deltaTime); frame > 0; frame--) {
				MonoBehaviour[] fresh = Behaviours ().Where (b => !started.Contains (b)).ToArray ();
				started.UnionWith (fresh);
				Call (fresh, "Awake");
				Call (fresh, "Start");
				Call (Behaviours (), "FixedUpdate");
				Simulate ();
				Call (Behaviours (), "Update");
				foreach (var due in waiting.Where (w => w.time < Time.time + Time.deltaTime / 2f && w.owner.gameObject.activeInHierarchy && w.owner.enabled).ToArray ()) {
					waiting.Remove (due);
					if (due.routine == null) {
						due.owner.Call (due.methodName);
					} else {
						Resume (due.owner, due.routine);
					}
				}
				Call (Behaviours (), "LateUpdate");
				Time.time = ++frames * Time.deltaTime;
			}
		}

		internal static void Wait (MonoBehaviour owner, string methodName, IEnumerator routine, float time) {
			waiting.Add ((owner, methodName, routine, time));
		}

		internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				Wait (owner, null, routine, Time.time + (wait == null ? Time.deltaTime : wait.seconds));
			}
		}

		static MonoBehaviour[] Behaviours () {
			return Object.FindObjectsOfType<MonoBehaviour> ().Where (b => b.enabled).ToArray ();
		}

		static void Call (MonoBehaviour[] behaviours, string methodName) {
			foreach (MonoBehaviour behaviour in behaviours) {
				behaviour.Call (methodName);
			}
		}

		static void Simulate () {
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody> ()) {
				if (body.useGravity) {
					body.velocity.y -= 9.81f * Time.deltaTime;
				}
				Vector3 position = body.transform.position + body.velocity * Time.deltaTime;
				if (position.y < 0f) {
					position.y = 0f;
					body.velocity.y = 0f;
				}
				body.transform.position = position;
			}
		}
	}
}
