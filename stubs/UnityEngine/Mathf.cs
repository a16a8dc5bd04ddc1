// Stand-in for Unity's Mathf: the float helpers that the scripts call.
using System;

namespace UnityEngine {
	public static class Mathf {
		public static float MoveTowards (float current, float target, float maxDelta) {
			if (Math.Abs (target - current) <= maxDelta) {
				return target;
			}
			return current + Math.Sign (target - current) * maxDelta;
		}

		public static int CeilToInt (float value) {
			return (int)Math.Ceiling (value);
		}

		public static int RoundToInt (float value) {
			return (int)Math.Round (value);
		}

		public static float Clamp01 (float value) {
			return Math.Clamp (value, 0f, 1f);
		}
	}
}
