using UnityEngine;

public class SceneController : MonoBehaviour {

	public bool isDiedPlayer;
	public bool stopcalling;
	public GameObject gameOverPanel;

	void Awake () {
		Singleton<GameController>.Instance.ref_sceneController = this;
	}

	/// <summary>
	/// The game-over panel is shown exactly while stopcalling is set, so a continue hides it.
	/// </summary>
	void Update () {
		gameOverPanel.SetActive (stopcalling);
	}

	public void gameOver () {
		stopcalling = true;
	}
}
