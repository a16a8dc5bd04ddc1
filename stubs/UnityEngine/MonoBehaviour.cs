// Stand-in for Unity's MonoBehaviour: a script whose methods the engine loop calls by name.
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) {
			EngineLoop.Wait (this, methodName, null, Time.time + time);
		}

		/// <summary>
		/// Runs the coroutine to its first yield now; the engine loop resumes it when it is due.
		/// </summary>
		public void StartCoroutine (string methodName, object value) {
			EngineLoop.Resume (this, (IEnumerator)Call (methodName, value));
		}

		internal object Call (string methodName, params object[] args) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method == null ? null : method.Invoke (this, args);
		}
	}
}
