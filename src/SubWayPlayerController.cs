/*
 * Runs a three-lane runner player. Update runs a countdown, during which isDied holds FixedUpdate
 * still. After the countdown, FixedUpdate moves the player forward, eases the curved-world bend
 * and carries out one pending lane change, jump or slide per step. Input arrives as flags set by
 * ShowDragBehaviour, and FalseBools clears them once the action ends. Flying mode is switched by
 * PlayerCurrentState and lifts and tilts the player in Update. After landing or a respawn, the
 * mesh blinks and hurdle hits are ignored; a hurdle hit otherwise spawns a ragdoll and reports
 * game over three seconds later.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;

public class SubWayPlayerController : MonoBehaviour {
	
	public float runSpeed = 10f;
	public float leftRightSpeed = 10f;
	public float upDownPathChangeSpeed = 0.001f;
	public float leftRightPathChangeSpeed = 0.001f;
	/// <summary>
	/// Holds -1, 0 or 1 for the lanes at x -1.53, 0 and 1.53; it changes only when a lane move
	/// lands exactly on the target x.
	/// </summary>
	public int currentLane;
	[HideInInspector]
	public bool isRight;
	[HideInInspector]
	public bool isLeft;
	[HideInInspector]
	public bool isCenter;
	[HideInInspector]
	public bool isJump;
	[HideInInspector]
	public bool isSlide;
	/// <summary>
	/// Set while an action is in progress so Jump and StartSlide apply their effect once per
	/// request; only FalseBools clears it.
	/// </summary>
	[HideInInspector]
	public bool onlyOnce;
	/// <summary>
	/// Also forced true by StartGame for the whole countdown, which keeps FixedUpdate from moving
	/// the player.
	/// </summary>
	[HideInInspector]
	public bool isDied;
	public Animator playerAnimator;
	Rigidbody rigidBodyPlayer;
	public CurvedWorld_GlobalController curvedWorld;
	/// <summary>
	/// While set, FixedUpdate eases the two global bend sizes toward xPathValue and yPathValue.
	/// </summary>
	bool isChangePath;
	bool isGetXAxisTouch;
	bool isGetYAxisTouch;
	int xPathValue;
	int yPathValue;
	public BoxCollider playerCollider;
	public float jumpColliderCenterYValue;
	public float jumpColliderSizeYValue;
	public float slideColliderCenterYValue;
	public float slideColliderSizeYValue;
	public float initYCenterValue;
	public float initYSizeValue;
	Rigidbody childRigidBody;
	BoxCollider childCollider;

	public GameObject playerRagDoll;
	public Vector3 ragDollDirection;
	public float ragDollForce = 10f;

	public GameObject mainCamera;
	public UIController uiController;

	/// <summary>
	/// Doubles as invulnerability: OnCollisionEnter ignores hurdles and Update skips flying while
	/// it is set.
	/// </summary>
	bool isStartBlinking;
	bool isEnablePlayerMesh;
	float currentTime;
	/// <summary>
	/// Seconds between mesh visibility toggles while blinking.
	/// </summary>
	private float nextTime = .1f;
	float countingCurrentTime;
	private float nextCountingStep = 1f;
	public float countingTime = 3f;

	public SkinnedMeshRenderer playerMeshRendrer;
	public BoxCollider playerTrigger;

	float triggerInitYCenter;
	float triggerInitYSize;

	public float triggerFlyingYCenter;
	public float triggerFlyingYSize;

	float remainingTime;
	bool isStartCounting;
	public InGameSoundHandling soundHandler;
	/// <summary>
	/// Filled from the spawned ragdoll in ShowGameOverEffects; EnableGravityOfRagDoll iterates it.
	/// </summary>
	public Rigidbody[] rb;
	GameObject ragdollObj;
	bool isStartFlying;
	public float upwardThrust = 10f;
	public float fowardThrust = 10f;
	bool isStartChecking;
	/// <summary>
	/// Tilt of the animated model about x, raised by SetRotation while flying and lowered by
	/// ResetPlayer.
	/// </summary>
	float xRotation;

	// Use this for initialization
	void Start () {
		currentTime = Time.time;
		countingCurrentTime = Time.time;
		rigidBodyPlayer = GetComponent<Rigidbody> ();
		initYCenterValue = playerCollider.center.y;
		initYSizeValue = playerCollider.size.y;
		childCollider = playerAnimator.gameObject.GetComponent<BoxCollider> ();

		triggerInitYCenter = playerTrigger.center.y;
		triggerInitYSize = playerTrigger.size.y;
	}

	public void StartGame(){
		isDied = true;
		// With countingTime 3 and the countdown begun at t=10, a call at t=11.2 shows 1.8. At
		// t=13.01 the value is negative and the run starts. Exactly 0 still shows the panel.
		remainingTime = countingCurrentTime + countingTime - Time.time;
		if (remainingTime < 0) {
			isStartCounting = true;
			isDied = false;
			uiController.OffCountingPanel ();
			playerAnimator.SetBool ("startGame", true);
			soundHandler.PlayStartRunSound ();
		} else {
			uiController.ShowCounting (remainingTime);
		}
	}
	bool onlyOnceFly;
	bool isInAir;

	public void AgainContinueGame(){
		isStartCounting = false;
		countingCurrentTime = Time.time;
		RestartPlayer ();
		playerAnimator.SetBool ("startGame", false);
	}

	void RestartPlayer(){
		// Moves the player 5 units back along world z before the countdown restarts.
		transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - 5f);
		playerTrigger.enabled = true;
		playerAnimator.gameObject.SetActive (true);
		SmoothFollowingT smoothFollowing = mainCamera.GetComponent <SmoothFollowingT>();
		if (smoothFollowing != null) {
			smoothFollowing.enabled = true;
		}
		Singleton<GameController>.Instance.ref_sceneController.isDiedPlayer = false;
		Destroy (ragdollObj);
		if (Singleton<GameController>.Instance.ref_sceneController != null) {
			Singleton<GameController>.Instance.ref_sceneController.stopcalling = false;
		}
		isStartBlinking = true;
		// A 7 second blink after a respawn, during which hurdles cannot kill the player.
		Invoke ("OffBlinking", 7f);
	}

	public void PlayFlyStartSound(){
		soundHandler.PlayFlyStartSound ();
	}

	public void PlayHurdleSound(){
		soundHandler.PlayHurdleVoice ();
	}

	void FixedUpdate () {
		// Returns early both after death and during the countdown.
		if (isDied) {
			return;
		}
		if (isChangePath) {
			// The bend size moves by a fixed amount per physics step until it reaches the integer
			// target picked in ChangePath.
			curvedWorld._V_CW_X_Bend_Size_GLOBAL = Mathf.MoveTowards (curvedWorld._V_CW_X_Bend_Size_GLOBAL, xPathValue, upDownPathChangeSpeed);
			curvedWorld._V_CW_Y_Bend_Size_GLOBAL = Mathf.MoveTowards (curvedWorld._V_CW_Y_Bend_Size_GLOBAL, yPathValue, leftRightPathChangeSpeed);
		}
		// Only the highest-priority pending action runs each step: right, then left, then jump,
		// then slide.
		if (isRight) {
			MoveRight ();
		} else if (isLeft) {
			MoveLeft ();
		} else if (isJump) {
			Jump ();
		} else if (isSlide) {
			StartSlide ();
		}
		if (!isStartFlying) {
			// Moves runSpeed units per fixed step in local space without scaling by time.
			transform.Translate (Vector3.forward * runSpeed);
		}
		// A height of 1 separates running from being airborne: below it on foot, stamina is
		// reported with false; above it, the tilt eases back.
		if (transform.position.y < 1f && !isStartFlying) {
			uiController.DecreaseStamina (false);
		} else if (transform.position.y > 1f && !isStartFlying) {
			ResetPlayer ();
		}

		// Landing is detected here: while above 1 the dive animation plays, and the first step
		// below 1 snaps y to ground height and starts a 3 second blink.
		if (isStartChecking && !isStartBlinking) {
			if (transform.position.y > 1f && !isStartFlying) {
				playerAnimator.SetBool ("isFlyingDive", true);
			} else if (transform.position.y < 1f && !isStartFlying) {
				playerAnimator.SetBool ("isFlyingDive", false);
				isStartChecking = false;
				transform.position = new Vector3 (transform.position.x, 0.1960942f, transform.position.z);
				isStartBlinking = true;
				Invoke ("OffBlinking", 3f);
			}
		}

		if (isStartBlinking) {
			// Toggles visibility once nextTime has passed, so the mesh flickers about every 0.1
			// seconds.
			if (Time.time > currentTime + nextTime) {
				currentTime = Time.time;
				isEnablePlayerMesh = !isEnablePlayerMesh;
				EnablePlayerMesh (isEnablePlayerMesh);
			}
		}
	}

	void OffBlinking(){
		isStartBlinking = false;
		EnablePlayerMesh (true);
	}

	void EnablePlayerMesh(bool isEnable){
		playerMeshRendrer.enabled = isEnable;
	}

	private void Update(){
		if (isStartFlying) {
			if (!isStartBlinking) {
				MoveUpAndForward ();
			}
		}
		if (!isStartCounting) {
			StartGame ();
		}
	}

	void MoveLeft(){
		// Vector3.MoveTowards returns the target exactly once it is within the step, so the
		// equality check below does end the move. A request from lane -1 falls to the else branch
		// and is cleared.
		if (transform.position.x >= -1.53f && currentLane == 0) {
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (-1.53f, transform.position.y, transform.position.z), Time.deltaTime * leftRightSpeed);
			if (transform.position.x == -1.53f) {
				FalseBools ();
				currentLane = -1;
			} else {
				PlayLeftRightAnim (true);
			}
		} else if (transform.position.x >= 0f && currentLane == 1) {
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (0f, transform.position.y, transform.position.z), Time.deltaTime * leftRightSpeed);
			if (transform.position.x == 0) {
				FalseBools ();
				currentLane = 0;
			} else {
				PlayLeftRightAnim (true);
			}
		} else {
			FalseBools ();
		}
	}

	void MoveRight(){
		// Mirror of MoveLeft. A request from lane 1 is cleared without moving.
		if (transform.position.x <= 1.53f && currentLane == 0) {
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (1.53f, transform.position.y, transform.position.z), Time.deltaTime * leftRightSpeed);
			if (transform.position.x == 1.53f) {
				FalseBools ();
				currentLane = 1;
			} else {
				PlayLeftRightAnim (false);
			}
		} else if (transform.position.x <= 0f && currentLane == -1) {
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (0f, transform.position.y, transform.position.z), Time.deltaTime * leftRightSpeed);
			if (transform.position.x == 0) {
				FalseBools ();
				currentLane = 0;
			} else {
				PlayLeftRightAnim (false);
			}
		} else {
			FalseBools ();
		}
	}

	void MoveAtCenter(){
		if (transform.position.x >= 0f && currentLane == 1) {
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (0f, transform.position.y, transform.position.z), Time.deltaTime * leftRightSpeed);
			if (transform.position.x == 0) {
				FalseBools ();
				currentLane = 0;
			} else {
				PlayLeftRightAnim (true);
			}
		} else if (transform.position.x <= 0f && currentLane == -1) {
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (0f, transform.position.y, transform.position.z), Time.deltaTime * leftRightSpeed);
			if (transform.position.x == 0) {
				FalseBools ();
				currentLane = 0;
			} else {
				PlayLeftRightAnim (false);
			}
		} else {
			FalseBools ();
		}
	}

	void Jump(){
		// isJump stays set for 0.2 seconds until FalseBools runs, so this guard stops the impulse
		// from repeating every physics step.
		if (!onlyOnce) {
			onlyOnce = true;
			if (rigidBodyPlayer != null) {
				playerAnimator.SetTrigger ("isJump");
				rigidBodyPlayer.AddForce (new Vector3 (0f, 3.5f, 0f), ForceMode.Impulse);
				rigidBodyPlayer.AddTorque (new Vector3 (0f, 3.5f, 0f), ForceMode.Impulse);
				Invoke ("FalseBools", 0.2f);
				// The collider stays at jump size until RetriveCollider is called.
				ChangePlayerCollider (jumpColliderCenterYValue, jumpColliderSizeYValue);
			}
		}
	}

	void StartSlide(){
		if (!onlyOnce) {
			onlyOnce = true;
			// Centered players pick trigger isSlide0 or isSlide1 at random (the integer range
			// excludes 2). Left of center always uses isSlide0 and right of center isSlide1.
			if (transform.position.x == 0) {
				playerAnimator.SetTrigger ("isSlide" + Random.Range (0, 2));
			} else if (transform.position.x < 0f) {
				playerAnimator.SetTrigger ("isSlide" + 0);
			} else if (transform.position.x > 0f) {
				playerAnimator.SetTrigger ("isSlide" + 1);
			}
			Invoke ("FalseBools", 0.2f);
			ChangePlayerCollider (slideColliderCenterYValue, slideColliderSizeYValue);
		}
	}

	void FalseBools(){
		isLeft = false;
		isRight = false;
		isCenter = false;
		isJump = false;
		isSlide = false;
		onlyOnce = false;
	}

	void PlayLeftRightAnim(bool isLeft){
		// Setting onlyOnce here also blocks Jump and StartSlide until the lane move finishes.
		if (!onlyOnce) {
			onlyOnce = true;
		}
	}

	void MoveUp(){
	}

	/// <summary>
	/// Handle when Player Gots Hit
	/// </summary>
	/// <param name="hitObj">Hit object.</param>
	public void GotHit (string hitObj) {
		if (hitObj.Equals ("Hurdle")) {
			Debug.LogError ("Level Fail : " + hitObj);
		}
	}

	/// <summary>
	/// Handles the Player Collison on Hurde
	/// </summary>
	/// <param name="hitObj">Hit object.</param>
	void OnCollisionEnter(Collision hitObj){
		
		if (hitObj.gameObject.tag.Equals ("Hurdle")) {
			// Hits while dead or blinking are ignored, which gives the respawn and landing blinks
			// their protection.
			if (isDied) {
				return;
			}
			if (isStartBlinking) {
				return;
			}
			// Stopping FixedUpdate and disabling the trigger ensures that further contacts during
			// the ragdoll fall do nothing.
			isDied = true;
			playerTrigger.enabled = false;
			ShowGameOverEffects ();
			Singleton<GameController>.Instance.ref_sceneController.isDiedPlayer = true;
			playerAnimator.SetTrigger("isDie");
			Debug.Log ("Level Fail : " + hitObj);
		}
	}

	/// <summary>
	/// Changes the bend of the Path
	/// </summary>
	public void ChangePath(){
		isChangePath = true;
		// Integer Random.Range excludes the upper bound, so x targets run from -10 to 4 and y
		// targets from -10 to 9.
		xPathValue = Random.Range (-10, 5);
		yPathValue = Random.Range (-10, 10);
	}

	void OffChangePath(){
		// Only stops easing; the bend stays wherever it had reached.
		isChangePath = false;
	}

	/// <summary>
	/// Restores the initial Size and Center of the Collider after changing.
	/// </summary>
	public void RetriveCollider(){
		ChangePlayerCollider (initYCenterValue, initYSizeValue);
	}

	public void RetriveTrigger(){
		ChangeTrigger (triggerInitYCenter, triggerInitYSize);
	}

	/// <summary>
	/// Changes the Player COllider Size
	/// </summary>
	/// <param name="centerValue">Center value.</param>
	/// <param name="sizeValue">Size value.</param>
	public void ChangePlayerCollider(float centerValue, float sizeValue){
		// Only the y components change; x and z of center and size are kept.
		playerCollider.center = new Vector3 (playerCollider.center.x, centerValue, playerCollider.center.z);
		playerCollider.size = new Vector3 (playerCollider.size.x, sizeValue, playerCollider.size.z);
	}

	public void ChangeTrigger(float centerValue, float sizeValue){
		playerTrigger.center = new Vector3 (playerTrigger.center.x, centerValue, playerTrigger.center.z);
		playerTrigger.size = new Vector3 (playerTrigger.size.x, sizeValue, playerTrigger.size.z);
	}

	/// <summary>
	/// Reads and changes the consequent Action for the respected Drag Direction.
	/// </summary>
	/// <param name="dragPosition">Drag position.</param>
	public void ShowDragBehaviour(Vector2 dragPosition){
		// Horizontal drags win over vertical ones: (0.8, 0.9) sets isRight, not isJump. Values
		// within ±0.75 on both axes set nothing.
		if (dragPosition.x > 0.75f) {
			isRight = true;
		} else if (dragPosition.x < -0.75f) {
			isLeft = true;
		} else if (dragPosition.y > 0.75f) {
			isJump = true;
		} else if (dragPosition.y < -0.75f) {
			isSlide = true;
		}
	}

	public void EnableGravityOfRagDoll(bool isEnable){
		foreach (Rigidbody r in rb) {
			r.useGravity = isEnable;
		}
	}

	public void ShowGameOverEffects(){
		// Does nothing if Start found no Rigidbody on this object.
		if (rigidBodyPlayer != null) {
			ragdollObj = Instantiate (playerRagDoll, transform.position, Quaternion.identity) as GameObject;
			// The ragdoll is parented to the player.
			ragdollObj.transform.SetParent (transform);
			playerAnimator.gameObject.SetActive (false);
			rb = ragdollObj.GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody r in rb) {
				// ForceMode.Force applies the push for a single physics step, so ragDollForce is
				// not part of it.
				r.AddForce (ragDollDirection, ForceMode.Force);
				r.AddTorque (ragDollDirection, ForceMode.Force);
			}
			SmoothFollowingT smoothFollowing = mainCamera.GetComponent <SmoothFollowingT>();
			if (smoothFollowing != null) {
				smoothFollowing.enabled = false;
			}
			ShakeCamera shakeCamera = mainCamera.GetComponent <ShakeCamera>();
			if (shakeCamera != null) {
				shakeCamera.ShakeCameraMine ();
			}
			// Game over is reported after three seconds.
			Invoke ("ShowGameOver", 3f);
			soundHandler.PlayDieSound ();
		}
	}

	void ShowGameOver(){
		if (Singleton<GameController>.Instance.ref_sceneController != null) {
			Singleton<GameController>.Instance.ref_sceneController.gameOver ();
		}
		
	}


	public void PlayerCurrentState(bool isFlying){
		// While true, FixedUpdate stops the running translation and height checks, and Update
		// drives MoveUpAndForward instead.
		isStartFlying = isFlying;
	}


	void MoveUpAndForward(){
		if (!onlyOnceFly) {
			onlyOnceFly = true;
			playerAnimator.SetBool ("isStartFly", true);
		}
		rigidBodyPlayer.useGravity = false;
		// Thrust ramps toward 15 at 15 per second, so from the default 10 it peaks after a third
		// of a second. Height then rises toward y 3 at that rate.
		upwardThrust = Mathf.MoveTowards (upwardThrust, 15f, 15f * Time.deltaTime);
		transform.position = new Vector3 (transform.position.x, Mathf.MoveTowards(transform.position.y, 3f, Time.deltaTime * upwardThrust), transform.position.z);
		transform.Translate (Vector3.forward * fowardThrust * Time.deltaTime);
		SetRotation ();
		uiController.DecreaseStamina (true);
	}

	public void ButtonRelease(){
		// Restores gravity and lets the fly-start animation trigger again on the next flight;
		// isStartFlying itself is left to PlayerCurrentState.
		rigidBodyPlayer.useGravity = true;
		onlyOnceFly = false;
	}

	void ResetPlayer(){
		// Called every fixed step while above 1 and not flying; from a full 60 degree tilt it
		// levels in 0.6 seconds.
		xRotation = Mathf.MoveTowards (xRotation, 0f, 100f * Time.deltaTime);
		playerAnimator.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (xRotation, 0f, 0f));
		isStartChecking = true;
	}

	void SetRotation(){
		// Tilts forward toward 60 degrees at 35 degrees per second, reaching it in about 1.7
		// seconds.
		xRotation = Mathf.MoveTowards (xRotation, 60f, 35f * Time.deltaTime);
		playerAnimator.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (xRotation, 0f, 0f));
	}

	public GameObject slidingSmoke;
	public void EnableSlidingSmokeEffect(bool isEnable){
		slidingSmoke.SetActive (isEnable);
	}
}
