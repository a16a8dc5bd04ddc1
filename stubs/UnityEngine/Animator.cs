// Stand-in for Unity's Animator: it keeps its parameters; no clip plays, so a set trigger stays set.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		Dictionary<string, bool> parameters = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			parameters [name] = value;
		}

		public void SetTrigger (string name) {
			parameters [name] = true;
		}

		public bool GetBool (string name) {
			return parameters.GetValueOrDefault (name);
		}
	}
}
