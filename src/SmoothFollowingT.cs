/*
 * Each LateUpdate closes smoothing × deltaTime of the gap to target plus offset. With 5 × 0.02,
 * that is a tenth of the gap per frame.
 */
using UnityEngine;

public class SmoothFollowingT : MonoBehaviour {

	public Transform target;
	public Vector3 offset;
	public float smoothing = 5f;

	void LateUpdate () {
		transform.position = Vector3.Lerp (transform.position, target.position + offset, smoothing * Time.deltaTime);
	}
}
