/*
 * xUnit tests that play the runner through the stub engine loop and check what it leaves behind in
 * the scene. Each test gets a fresh GameScene from the field initializer, which resets the static
 * engine loop. Because that state is shared, the assembly attribute turns off parallel test runs.
 * Time moves only inside EngineLoop.Run, in 0.02 s frames, so each Run length below can be counted
 * in frames.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class RunnerTests {

	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts from a reset scene.
	/// </summary>
	GameScene scene = new GameScene ();

	SubWayPlayerController player {
		get { return scene.player; }
	}

	Vector3 position {
		get { return player.transform.position; }
	}

	void CountDown () {
		// This covers the 3 s countdown with 0.1 s to spare (155 frames).
		EngineLoop.Run (3.1f);
	}

	void Drag (float x, float y) {
		player.ShowDragBehaviour (new Vector2 (x, y));
		// Half a second (25 frames) lets a lane change, slide or jump get under way before the
		// checks.
		EngineLoop.Run (0.5f);
	}

	void Hit (string tag) {
		player.gameObject.SendMessage ("OnCollisionEnter", new Collision (new GameObject (tag) { tag = tag }));
	}

	bool Animated (string parameter) {
		return player.playerAnimator.GetBool (parameter);
	}

	[Fact]
	public void CountdownShowsTheSecondsLeftThenStartsTheRun () {
		// With countingTime 3, 2.3 s are left here, and rounding up shows 3. After 1.7 s, 1.3 s
		// are left, which shows 2.
		EngineLoop.Run (0.7f);
		float z = position.z;
		Assert.Equal ("3", scene.uiController.countingText.text);
		EngineLoop.Run (1f);
		Assert.Equal ("2", scene.uiController.countingText.text);
		// The runner must not move forward during the countdown.
		Assert.Equal (z, position.z);
		Assert.False (Animated ("startGame"));
		EngineLoop.Run (1.4f);
		Assert.False (scene.uiController.countingPanel.activeSelf);
		Assert.True (Animated ("startGame"));
		Assert.Equal ("StartRun", scene.soundHandler.audioSource.clip.name);
		Assert.True (position.z > z);
	}

	[Fact]
	public void RunMovesRunSpeedATickAndDrainsStamina () {
		CountDown ();
		float z = position.z;
		float stamina = scene.uiController.staminaBar.fillAmount;
		float camera = player.mainCamera.transform.position.z;
		EngineLoop.Run (0.2f);
		// runSpeed counts per frame: 10 frames × 0.3 = 3 units. Stamina drops 0.2 s × 0.01 =
		// 0.002.
		Assert.Equal (z + 10 * player.runSpeed, position.z, 3);
		Assert.True (player.mainCamera.transform.position.z > camera);
		Assert.Equal (stamina - 0.2f * scene.uiController.runningStaminaDrop, scene.uiController.staminaBar.fillAmount, 5);
	}

	[Fact]
	public void LaneChangeMovesOneLaneAndNeverPastTheOuterOnes () {
		CountDown ();
		// A diagonal drag is expected to change nothing: the runner stays in the middle lane on
		// the ground.
		Drag (0.7f, -0.7f);
		Assert.Equal (new Vector3 (0f, 0f, position.z), position);
		Assert.Equal (0, player.currentLane);
		Drag (1f, 0f);
		// A second drag to the right is ignored at the outer lane, so x stops at 1.53.
		Drag (1f, 0f);
		Assert.Equal (1.53f, position.x);
		Assert.Equal (1, player.currentLane);
		Drag (-1f, 0f);
		Assert.Equal (0f, position.x);
		Drag (-1f, 0f);
		Drag (-1f, 0f);
		Assert.Equal (-1.53f, position.x);
		Assert.Equal (-1, player.currentLane);
		Assert.False (Animated ("isJump") || Animated ("isSlide0") || Animated ("isSlide1"));
	}

	[Fact]
	public void JumpLeavesTheGroundWithTheJumpColliderAndComesBack () {
		CountDown ();
		player.ShowDragBehaviour (new Vector2 (0f, 1f));
		EngineLoop.Run (0.1f);
		Assert.True (Animated ("isJump"));
		Assert.True (position.y > 0.2f);
		Assert.Equal (player.jumpColliderCenterYValue, player.playerCollider.center.y);
		Assert.Equal (player.jumpColliderSizeYValue, player.playerCollider.size.y);
		EngineLoop.Run (1f);
		// The ground plane at y = 0 stops the fall.
		Assert.Equal (0f, position.y);
		// The collider keeps its jump values until RetriveCollider is called.
		player.RetriveCollider ();
		Assert.Equal (0.9f, player.playerCollider.center.y);
		Assert.Equal (1.8f, player.playerCollider.size.y);
	}

	[Fact]
	public void SlideTakesTheSideOfTheLaneAndTheSlideCollider () {
		CountDown ();
		Drag (-1f, 0f);
		Drag (0f, -1f);
		// A slide from the left lane sets isSlide0. A slide from the right lane sets isSlide1.
		Assert.True (Animated ("isSlide0"));
		Assert.False (Animated ("isSlide1"));
		Assert.Equal (player.slideColliderCenterYValue, player.playerCollider.center.y);
		Assert.Equal (player.slideColliderSizeYValue, player.playerCollider.size.y);
		Drag (1f, 0f);
		Drag (1f, 0f);
		Drag (0f, -1f);
		// The stub animator keeps isSlide0 set, so only isSlide1 is checked here.
		Assert.True (Animated ("isSlide1"));
		player.EnableSlidingSmokeEffect (true);
		Assert.True (player.slidingSmoke.activeSelf);
		player.EnableSlidingSmokeEffect (false);
		Assert.False (player.slidingSmoke.activeSelf);
	}

	[Fact]
	public void HurdleKillsTheRunnerAndGameOverShowsThreeSecondsLater () {
		CountDown ();
		// A Coin tag must not kill the runner.
		Hit ("Coin");
		Assert.False (player.isDied);
		Vector3 camera = player.mainCamera.transform.position;
		Hit ("Hurdle");
		float z = position.z;
		Assert.True (player.isDied);
		Assert.False (player.playerTrigger.enabled);
		Assert.False (player.playerAnimator.gameObject.activeSelf);
		Assert.Equal (4, player.rb.Length);
		// The limbs are cloned under the runner, so their root is the runner's transform.
		Assert.Same (player.transform, player.rb [0].transform.root);
		Assert.False (player.mainCamera.GetComponent<SmoothFollowingT> ().enabled);
		Assert.Equal ("Die", scene.soundHandler.audioSource.clip.name);
		Assert.True (Animated ("isDie"));
		Assert.True (scene.sceneController.isDiedPlayer);
		EngineLoop.Run (0.1f);
		Assert.NotEqual (camera, player.mainCamera.transform.position);
		// ragDollDirection has a negative z, so the limbs fly back behind where the runner died.
		Assert.True (player.rb [0].transform.position.z < z);
		EngineLoop.Run (2.8f);
		// At 2.9 s the 0.5 s shake is over and puts the camera back, and with follow off it stays
		// exactly where it was before the hit.
		Assert.Equal (camera, player.mainCamera.transform.position);
		Assert.False (scene.sceneController.gameOverPanel.activeSelf);
		Assert.Equal (z, position.z);
		EngineLoop.Run (0.2f);
		// The panel appears between 2.9 s and 3.1 s after the hit.
		Assert.True (scene.sceneController.gameOverPanel.activeSelf);
	}

	[Fact]
	public void GotHitLogsTheLevelFailForAHurdle () {
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter ();
		// The stub's Debug.LogError writes to Console.Error, so swapping it captures the log. The
		// original is restored before the assert so a failure cannot leak the swap.
		Console.SetError (log);
		player.GotHit ("Coin");
		player.GotHit ("Hurdle");
		Console.SetError (error);
		// Only the hurdle is logged.
		Assert.Equal ("Level Fail : Hurdle", log.ToString ().Trim ());
	}

	[Fact]
	public void ContinueMovesBackCountsDownAgainThenBlinksSevenSeconds () {
		CountDown ();
		Hit ("Hurdle");
		EngineLoop.Run (3.1f);
		float z = position.z;
		player.AgainContinueGame ();
		EngineLoop.Run (0.1f);
		// Continuing moves the runner back 5 units from where it died.
		Assert.Equal (z - 5f, position.z, 3);
		Assert.True (player.playerTrigger.enabled);
		Assert.True (player.playerAnimator.gameObject.activeSelf);
		Assert.True (player.mainCamera.GetComponent<SmoothFollowingT> ().enabled);
		// The ragdoll is gone, which leaves only the runner's own Rigidbody.
		Assert.Single (UnityEngine.Object.FindObjectsOfType<Rigidbody> ());
		Assert.False (scene.sceneController.gameOverPanel.activeSelf);
		Assert.Equal ("3", scene.uiController.countingText.text);
		EngineLoop.Run (3.1f);
		Assert.True (position.z > z - 5f);
		Hit ("Hurdle");
		// Right after the second countdown the runner cannot be hurt.
		Assert.False (player.isDied);
		int changes = 0;
		for (int frame = 0; frame < 50; frame++) {
			bool shown = player.playerMeshRendrer.enabled;
			EngineLoop.Run (0.02f);
			changes += shown != player.playerMeshRendrer.enabled ? 1 : 0;
		}
		// 50 frames make 1 s, and 8 to 10 toggles means a blink about every 5 or 6 frames.
		Assert.InRange (changes, 8, 10);
		EngineLoop.Run (3f);
		// By now 7.2 s have passed since the continue, so the blinking has ended and hits kill
		// again.
		Assert.True (player.playerMeshRendrer.enabled);
		Hit ("Hurdle");
		Assert.True (player.isDied);
	}

	[Fact]
	public void FlyingRisesTiltsAndDrainsThenDivesAndLandsBlinking () {
		CountDown ();
		float stamina = scene.uiController.staminaBar.fillAmount;
		float z = position.z;
		player.PlayerCurrentState (true);
		EngineLoop.Run (1f);
		Assert.Equal (3f, position.y);
		// In 1 s of flight the runner gains fowardThrust (15) in z, rises to 3 and tilts 35°, and
		// stamina falls by 0.05 × 1.
		Assert.Equal (z + player.fowardThrust, position.z, 3);
		Assert.True (Animated ("isStartFly"));
		Assert.Equal (35f, player.playerAnimator.transform.localRotation.eulerAngles.x, 3);
		Assert.Equal (stamina - scene.uiController.flyingStaminaDrop, scene.uiController.staminaBar.fillAmount, 5);
		player.PlayerCurrentState (false);
		// The dive starts on release and eases the tilt back below 35° while the runner is still
		// above 1.
		player.ButtonRelease ();
		EngineLoop.Run (0.2f);
		Assert.True (position.y > 1f);
		Assert.True (Animated ("isFlyingDive"));
		Assert.True (player.playerAnimator.transform.localRotation.eulerAngles.x < 35f);
		EngineLoop.Run (1f);
		Assert.False (Animated ("isFlyingDive"));
		Assert.True (position.y < 1f);
		Hit ("Hurdle");
		// After landing the runner blinks again and ignores hurdles until 3 s have passed.
		Assert.False (player.isDied);
		EngineLoop.Run (3f);
		Assert.True (player.playerMeshRendrer.enabled);
		Hit ("Hurdle");
		Assert.True (player.isDied);
		player.ChangeTrigger (player.triggerFlyingYCenter, player.triggerFlyingYSize);
		Assert.Equal (player.triggerFlyingYSize, player.playerTrigger.size.y);
		player.RetriveTrigger ();
		// RetriveTrigger gives back the trigger that GameScene set: centre 1, height 2.
		Assert.Equal (1f, player.playerTrigger.center.y);
		Assert.Equal (2f, player.playerTrigger.size.y);
	}

	[Fact]
	public void ChangePathEasesTheBendsTowardRandomTargets () {
		CountDown ();
		player.ChangePath ();
		EngineLoop.Run (0.1f);
		float x = scene.curvedWorld._V_CW_X_Bend_Size_GLOBAL;
		float y = scene.curvedWorld._V_CW_Y_Bend_Size_GLOBAL;
		EngineLoop.Run (10f);
		float targetX = scene.curvedWorld._V_CW_X_Bend_Size_GLOBAL;
		float targetY = scene.curvedWorld._V_CW_Y_Bend_Size_GLOBAL;
		Assert.InRange (targetX, -10, 4);
		Assert.InRange (targetY, -10, 9);
		// In 0.1 s (5 frames) each bend moves at most 0.25 toward its target, and a target nearer
		// than that is reached. After 10 s more the bends sit on their targets. The seed is reset,
		// so the targets are the same on every run.
		Assert.Equal (Math.Sign (targetX) * Math.Min (0.25f, Math.Abs (targetX)), x, 4);
		Assert.Equal (Math.Sign (targetY) * Math.Min (0.25f, Math.Abs (targetY)), y, 4);
	}

	[Fact]
	public void SoundsPlayTheirClips () {
		// No countdown is needed here: the sound calls work right after the scene is built.
		player.PlayHurdleSound ();
		Assert.Equal ("HurdleVoice", scene.soundHandler.audioSource.clip.name);
		player.PlayFlyStartSound ();
		Assert.Equal ("FlyStart", scene.soundHandler.audioSource.clip.name);
		Assert.True (scene.soundHandler.audioSource.isPlaying);
	}

	[Fact]
	public void RagdollGravityTurnsOffAndOn () {
		CountDown ();
		Hit ("Hurdle");
		// Each limb in rb follows the flag.
		player.EnableGravityOfRagDoll (false);
		Assert.All (player.rb, r => Assert.False (r.useGravity));
		player.EnableGravityOfRagDoll (true);
		Assert.All (player.rb, r => Assert.True (r.useGravity));
	}
}
