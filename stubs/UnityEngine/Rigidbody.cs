// Stand-in for Unity's Rigidbody: the engine loop moves it by its velocity and pulls it down while useGravity is on.
namespace UnityEngine {
	public class Rigidbody : Component {
		public float mass = 1f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;

		public void AddForce (Vector3 force, ForceMode mode) {
			velocity += Change (force, mode);
		}

		public void AddTorque (Vector3 torque, ForceMode mode) {
			angularVelocity += Change (torque, mode);
		}

		Vector3 Change (Vector3 amount, ForceMode mode) {
			return amount * ((mode == ForceMode.Impulse ? 1f : Time.deltaTime) / mass);
		}
	}
}
