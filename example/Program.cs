/*
 * Drives the scene from standard input and prints the result of each line. The scene is built
 * once, and blank lines are skipped. After each command that succeeds, one status line sums up the
 * runner, UI, sound, colliders, ragdoll, camera, bends and moving cars. Any exception prints only
 * its message, and the loop goes on. Time advances only on run, so hit and runner calls act at the
 * current instant.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the scene in Unity's place: reads a command a line and prints the state after it.
/// run S plays S seconds; hit TAG delivers a collision with an object tagged TAG to the runner;
/// any other line calls the runner's public method of that name, two numbers making a Vector2.
/// </summary>
public class Program {

	/// <summary>
	/// Status lists the names from here that GetBool reports as true. A name that has never been
	/// set counts as false.
	/// </summary>
	static readonly string[] animatorParameters = { "startGame", "isJump", "isSlide0", "isSlide1", "isDie", "isStartFly", "isFlyingDive" };

	static void Main () {
		GameScene scene = new GameScene ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			// RemoveEmptyEntries keeps runs of spaces from making empty words.
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			try {
				if (words [0] == "run") {
					// The seconds are cut into 0.02 s frames, so run 0.1 plays 5 frames. A missing
					// number throws, and the error is printed.
					EngineLoop.Run (Number (words [1]));
				} else if (words [0] == "hit") {
					// The hit object gets the word as both its name and its tag, and it reaches
					// the runner through SendMessage the way an engine collision would.
					scene.player.gameObject.SendMessage ("OnCollisionEnter", new Collision (new GameObject (words [1]) { tag = words [1] }));
				} else {
					CallPlayer (scene.player, words);
				}
				Console.WriteLine (Status (scene));
			} catch (Exception e) {
				// Failures inside method.Invoke arrive wrapped in TargetInvocationException, so
				// the inner message is shown instead.
				Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	static void CallPlayer (SubWayPlayerController player, string[] words) {
		// Only public methods match. A name with several public overloads makes GetMethod throw
		// AmbiguousMatchException, which is then printed.
		MethodInfo method = typeof (SubWayPlayerController).GetMethod (words [0]);
		if (method == null) {
			throw new ArgumentException ("no command or runner method " + words [0]);
		}
		ParameterInfo[] parameters = method.GetParameters ();
		object[] args = new object[parameters.Length];
		// Arguments start at the word after the method name. Words left over are ignored, and too
		// few throw IndexOutOfRangeException.
		int next = 1;
		for (int i = 0; i < parameters.Length; i++) {
			Type type = parameters [i].ParameterType;
			// A Vector2 takes two words: "ShowDragBehaviour 1 0" passes (1, 0). Other types
			// convert one word each in the invariant culture, so "PlayerCurrentState true" passes
			// true.
			if (type == typeof (Vector2)) {
				args [i] = new Vector2 (Number (words [next]), Number (words [next + 1]));
				next += 2;
			} else {
				args [i] = Convert.ChangeType (words [next++], type, CultureInfo.InvariantCulture);
			}
		}
		method.Invoke (player, args);
	}

	static float Number (string word) {
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static string Box (BoxCollider box) {
		// Prints the vertical centre and height only: the default runner collider gives
		// "(0.90/1.80)".
		return string.Format (CultureInfo.InvariantCulture, "({0:F2}/{1:F2})", box.center.y, box.size.y);
	}

	static string Status (GameScene scene) {
		SubWayPlayerController player = scene.player;
		AudioSource audio = scene.soundHandler.audioSource;
		float runnerZ = player.transform.position.z;
		// Takes every Rigidbody found in play except the runner's own, which leaves the ragdoll's
		// limbs.
		Rigidbody[] limbs = UnityEngine.Object.FindObjectsOfType<Rigidbody> ().Where (r => r.gameObject != player.gameObject).ToArray ();
		// Each moving car prints as its signed z distance from the runner, then @ and its speed,
		// for example "+12.3@5".
		return string.Format (CultureInfo.InvariantCulture,
			"t={0:F2} pos={1} lane={2} dead={3} counting={4} stamina={5:F3} anim=[{6}] sound={7} gameOver={8} collider={9} trigger={10} model={11} ragdoll={12} mesh={13} smoke={14} follow={15} bend=({16:F2}, {17:F2}) cars=[{18}]",
			Time.time, player.transform.position, player.currentLane, player.isDied,
			scene.uiController.countingPanel.activeSelf ? scene.uiController.countingText.text : "off",
			scene.uiController.staminaBar.fillAmount,
			string.Join (",", animatorParameters.Where (player.playerAnimator.GetBool)),
			audio.isPlaying ? audio.clip.name : "none",
			scene.sceneController.gameOverPanel.activeSelf, Box (player.playerCollider),
			(player.playerTrigger.enabled ? "on" : "off") + Box (player.playerTrigger),
			(player.playerAnimator.gameObject.activeSelf ? "shown" : "hidden") + " tilt " + player.playerAnimator.transform.localRotation.eulerAngles.x.ToString ("F1", CultureInfo.InvariantCulture),
			limbs.Length + " limbs, " + limbs.Count (r => r.useGravity) + " with gravity",
			player.playerMeshRendrer.enabled, player.slidingSmoke.activeSelf, player.mainCamera.GetComponent<SmoothFollowingT> ().enabled,
			scene.curvedWorld._V_CW_X_Bend_Size_GLOBAL, scene.curvedWorld._V_CW_Y_Bend_Size_GLOBAL,
			string.Join (" ", UnityEngine.Object.FindObjectsOfType<Traffic_AI> ().Where (c => c.canMove).Select (c => (c.transform.position.z - runnerZ).ToString ("+0.0;-0.0", CultureInfo.InvariantCulture) + "@" + c.current_Speed)));
	}
}
