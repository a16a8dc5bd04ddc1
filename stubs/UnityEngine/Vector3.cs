// Stand-in for Unity's Vector3: a point or a direction in the world.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward {
			get { return new Vector3 (0f, 0f, 1f); }
		}

		public float magnitude {
			get { return (float)Math.Sqrt (x * x + y * y + z * z); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			if (distance <= maxDistanceDelta) {
				return target;
			}
			return current + toTarget * (maxDistanceDelta / distance);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Mathf.Clamp01 (t);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}
}
