using UnityEngine;

public class Traffic_AI : MonoBehaviour {

	public GameObject ref_Car;
	public int currentIndex;
	public float current_Speed = 5f;
	public bool canMove;
	public bool is_Available = true;

	/// <summary>
	/// A car that may move is in use and drives along +z at current_Speed units a second.
	/// </summary>
	void Update () {
		if (canMove) {
			is_Available = false;
			transform.Translate (Vector3.forward * current_Speed * Time.deltaTime);
		}
	}

	public void resetCar () {
		canMove = false;
		is_Available = true;
		gameObject.SetActive (false);
	}
}
