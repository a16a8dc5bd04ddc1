/*
 * Builds a fresh, playable scene. It first resets the shared engine loop. Then it creates the
 * runner with its colliders, model, camera and ragdoll, plus the UI, sound, scene-controller,
 * curved-world and traffic objects, and wires each into the runner's fields as the inspector
 * would. The runner's colliders, counting time and speeds set here are the values the tests assert
 * against. No Awake or Start runs while building: the engine loop calls them at the start of the
 * first frame it plays.
 */
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;

/// <summary>
/// Builds the scene in a fresh engine loop and sets the values that the inspector would set.
/// </summary>
public class GameScene {

	/// <summary>
	/// The tests and Program read the scene's state through these handles, and the constructor sets
	/// every one of them.
	/// </summary>
	public SubWayPlayerController player;
	public Traffic_Handler traffic;
	public UIController uiController;
	public InGameSoundHandling soundHandler;
	public SceneController sceneController;
	public CurvedWorld_GlobalController curvedWorld;

	public GameScene () {
		// This must come first. It drops any earlier scene's objects and restarts the clock and
		// the random seed, so each new scene plays the same way.
		EngineLoop.Reset ();
		GameObject runner = new GameObject ("Player");
		runner.AddComponent<Rigidbody> ();
		player = runner.AddComponent<SubWayPlayerController> ();
		// The collider (centre 0.9, height 1.8) spans y 0 to 1.8, standing on the ground. The
		// trigger (centre 1, height 2) spans 0 to 2. The tests check that RetriveCollider and
		// RetriveTrigger give back exactly these values.
		player.playerCollider = Box (runner, 0.9f, 1.8f);
		player.playerTrigger = Box (runner, 1f, 2f);
		player.runSpeed = 0.3f;
		player.leftRightSpeed = 10f;
		player.upDownPathChangeSpeed = 0.05f;
		player.leftRightPathChangeSpeed = 0.05f;
		player.fowardThrust = 15f;
		player.countingTime = 3f;
		player.jumpColliderCenterYValue = 1.3f;
		player.jumpColliderSizeYValue = 1.2f;
		player.slideColliderCenterYValue = 0.4f;
		player.slideColliderSizeYValue = 0.8f;
		player.triggerFlyingYCenter = 1.5f;
		player.triggerFlyingYSize = 2.5f;
		player.ragDollDirection = new Vector3 (0f, 300f, -150f);
		// It starts empty. The tests expect it to hold the four ragdoll limbs after a hurdle hit.
		player.rb = new Rigidbody[0];

		GameObject model = Child ("Model", runner);
		player.playerAnimator = model.AddComponent<Animator> ();
		Box (model, 0.9f, 1.8f);
		player.playerMeshRendrer = model.AddComponent<SkinnedMeshRenderer> ();
		player.slidingSmoke = Child ("SlidingSmoke", runner);
		// The smoke starts hidden, and EnableSlidingSmokeEffect turns it on and off.
		player.slidingSmoke.SetActive (false);

		player.mainCamera = new GameObject ("Main Camera");
		// The camera starts exactly at the runner's origin plus the follow offset, so the first
		// LateUpdate does not pull it anywhere.
		player.mainCamera.transform.position = new Vector3 (0f, 3f, -6f);
		SmoothFollowingT smoothFollowing = player.mainCamera.AddComponent<SmoothFollowingT> ();
		smoothFollowing.target = runner.transform;
		smoothFollowing.offset = new Vector3 (0f, 3f, -6f);
		player.mainCamera.AddComponent<ShakeCamera> ();

		curvedWorld = player.curvedWorld = new GameObject ("CurvedWorld").AddComponent<CurvedWorld_GlobalController> ();

		uiController = player.uiController = new GameObject ("UI").AddComponent<UIController> ();
		uiController.countingPanel = Child ("CountingPanel", uiController.gameObject);
		uiController.countingText = uiController.countingPanel.AddComponent<Text> ();
		uiController.staminaBar = Child ("StaminaBar", uiController.gameObject).AddComponent<Image> ();

		soundHandler = player.soundHandler = new GameObject ("Sound").AddComponent<InGameSoundHandling> ();
		soundHandler.audioSource = soundHandler.gameObject.AddComponent<AudioSource> ();
		// A clip has only a name here, and the status line and tests tell which sound played by
		// that name.
		soundHandler.startRunSound = new AudioClip { name = "StartRun" };
		soundHandler.flyStartSound = new AudioClip { name = "FlyStart" };
		soundHandler.hurdleVoice = new AudioClip { name = "HurdleVoice" };
		soundHandler.dieSound = new AudioClip { name = "Die" };

		sceneController = new GameObject ("SceneController").AddComponent<SceneController> ();
		sceneController.gameOverPanel = Child ("GameOverPanel", sceneController.gameObject);
		// It starts hidden, and SceneController.Update then keeps it in step with stopcalling.
		sceneController.gameOverPanel.SetActive (false);

		player.playerRagDoll = EngineLoop.Prefab (new GameObject ("RagDoll"));
		// There are four limbs, each with a Rigidbody, which is the count the tests expect in the
		// runner's rb after a hit.
		foreach (string limb in new string[] { "Head", "Body", "LeftLeg", "RightLeg" }) {
			Child (limb, player.playerRagDoll).AddComponent<Rigidbody> ();
		}

		traffic = new GameObject ("Traffic").AddComponent<Traffic_Handler> ();
		traffic.ref_player = runner;
		traffic.ref_trafiic_Objects = new GameObject[0];
		traffic.ref_lanePOS = new Transform[3];
		for (int i = 0; i < 3; i++) {
			traffic.ref_lanePOS [i] = new GameObject ("Lane" + i).transform;
			// Lane i sits at x = 1.53 × (i − 1): lane 0 at −1.53, lane 1 at 0 and lane 2 at 1.53.
			// The tests see these as currentLane −1, 0 and 1.
			traffic.ref_lanePOS [i].position = new Vector3 (1.53f * (i - 1), 0f, 0f);
		}
		traffic.ref_prefeb_pooledObjects = new GameObject[] { Car ("CarA"), Car ("CarB") };
		traffic.objetcs_to_Creat = 3;
		traffic.traffic_starter_Time = 0.5f;
		traffic.regen_val = 60f;
		traffic.pooledAmount = 20;
		traffic.willGrow = true;
	}

	/// <summary>
	/// SetParent keeps the world position, and while the scene is being built every new object is
	/// at the origin.
	/// </summary>
	static GameObject Child (string name, GameObject parent) {
		GameObject child = new GameObject (name);
		child.transform.SetParent (parent.transform);
		return child;
	}

	/// <summary>
	/// Width and depth stay fixed at 0.8. Only the vertical centre and height vary, and those are
	/// what the runner changes and the status line prints.
	/// </summary>
	static BoxCollider Box (GameObject owner, float centerY, float sizeY) {
		BoxCollider box = owner.AddComponent<BoxCollider> ();
		box.center = new Vector3 (0f, centerY, 0f);
		box.size = new Vector3 (0.8f, sizeY, 0.8f);
		return box;
	}

	/// <summary>
	/// The car is a prefab, so it stays out of play until cloned. Its Body child carries the Hurdle
	/// tag, and on Instantiate the clone's ref_Car is remapped to the clone's own Body.
	/// </summary>
	static GameObject Car (string name) {
		GameObject car = EngineLoop.Prefab (new GameObject (name));
		Traffic_AI ai = car.AddComponent<Traffic_AI> ();
		ai.ref_Car = Child ("Body", car);
		ai.ref_Car.tag = "Hurdle";
		return car;
	}
}
