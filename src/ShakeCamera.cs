using UnityEngine;
using System.Collections;

public class ShakeCamera : MonoBehaviour {

	public float shakeTime = 0.5f;
	public float shakeAmount = 0.2f;

	public void ShakeCameraMine () {
		StartCoroutine ("Shake", transform.position);
	}

	/// <summary>
	/// Moves the camera by random offsets around where it was each frame, then puts it back.
	/// </summary>
	IEnumerator Shake (Vector3 startPosition) {
		float endTime = Time.time + shakeTime;
		while (Time.time < endTime) {
			transform.position = startPosition + new Vector3 (Random.Range (-shakeAmount, shakeAmount), Random.Range (-shakeAmount, shakeAmount), 0f);
			yield return null;
		}
		transform.position = startPosition;
	}
}
