// Stand-in for Unity's Quaternion: a rotation kept as Euler angles.
namespace UnityEngine {
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion identity {
			get { return new Quaternion (); }
		}

		public static Quaternion Euler (Vector3 euler) {
			return new Quaternion { eulerAngles = euler };
		}
	}
}
