/*
 * Spawns traffic in waves from a pool of car objects placed round-robin across lanes. Awake fills
 * the pool, and Start registers the handler with GameController and launches the first wave.
 * Update starts another wave for each regen_val units the player runs along z. Once any car is
 * placed, Update also resets every active, unavailable car that has fallen more than 15 units
 * behind the player. Each wave places up to objetcs_to_Creat cars, waiting time seconds before
 * each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Traffic_Handler : MonoBehaviour {

	public GameObject[] ref_trafiic_Objects;
	public float traffic_starter_Time;
	public GameObject ref_player;
	public Transform[] ref_lanePOS;

	bool find_Diff = false;

	public int offset;
	/// <summary>
	/// Lane index for the next car; it advances only when a car is actually placed and wraps after
	/// the last lane.
	/// </summary>
	int curren_Lane = 0;
	public int objetcs_to_Creat;
	int object_index;
	int current_Trafic_count=0;

	public GameObject [] ref_prefeb_pooledObjects;
	List<GameObject> pooledObjects;
	/// <summary>
	/// Set once any car is placed, enabling the behind-player cleanup in Update.
	/// </summary>
	int amount=5;
	public int pooledAmount=20;
	public bool willGrow = true;
	bool canGenerate = true;

	int pool_object_Index;
	// Use this for initialization

	void Awake()
	{
		pooledObjects=new List<GameObject>();
		for (int i = 0; i < pooledAmount; i++)
		{
			// Prefabs are used in order and wrap: with 3 prefabs and pooledAmount 20 the pool
			// holds indices 0,1,2,0,1,…
			GameObject obj= (GameObject)Instantiate(ref_prefeb_pooledObjects[pool_object_Index]);
			obj.SetActive(false);
			pooledObjects.Add(obj);
			pool_object_Index++;
			if (pool_object_Index >= ref_prefeb_pooledObjects.Length) {
				pool_object_Index = 0;
			}
		}
	}

	void Start () {
		previous_dist = ref_player.transform.position.z;
		// Makes this handler reachable through GameController's singleton.
		Singleton<GameController>.Instance.ref_traffic = this;
		StartCoroutine ("first_Traffic",0f);
	}

	public void re_generate()
	{
		StartCoroutine ("addOn_Traffic",traffic_starter_Time);
	}

	IEnumerator first_Traffic(float time)
	{
		float off = getOffSet ();
		for (int i = 0; i < objetcs_to_Creat; i++) {
			yield return new WaitForSeconds (time);
			GameObject ref_car = GetPooledObject ();
			if (ref_car == null) {
				continue;
			}
			// Activates the whole hierarchy from the root, since the pooled object may sit below
			// another transform.
			ref_car.transform.root.gameObject.SetActive(true);
			// Cars that are not available stay active but are not positioned, and neither lane nor
			// offset advances for them.
			if (ref_car.GetComponent<Traffic_AI> ().is_Available) {
				ref_car.GetComponent<Traffic_AI> ().currentIndex = curren_Lane;
				// Each next car goes further back: with off 12 the first sits 8 units ahead of the
				// player, and a gap of 7 puts the next 1 unit ahead.
				ref_car.transform.position = new Vector3(ref_car.transform.position.x,ref_car.transform.position.y,(ref_player.transform.position.z+20f)-off);
				// The car body is moved to the lane's x at height 0 and the car's z.
				ref_car.GetComponent<Traffic_AI> ().ref_Car.transform.position = new Vector3 (ref_lanePOS [curren_Lane].transform.position.x, 0f,ref_car.transform.position.z);
				ref_car.transform.GetComponent<Traffic_AI> ().canMove = true;
				curren_Lane++;
				if (curren_Lane >= ref_lanePOS.Length) {
					curren_Lane = 0;
				}
				find_Diff = true;
				current_Trafic_count++;
				off += Random.Range (5, 10);
			}
		}
	}

	IEnumerator addOn_Traffic(float time)
	{
		// Each wave draws a fresh starting offset of 10 to 19.
		float off = getOffSet ();
		for (int i = 0; i < objetcs_to_Creat; i++) {
			yield return new WaitForSeconds (time);
			GameObject ref_car = GetPooledObject ();
			if (ref_car == null) {
				continue;
			}
			ref_car.transform.root.gameObject.SetActive (true);

			if (ref_car.GetComponent<Traffic_AI> ().is_Available) {
				ref_car.GetComponent<Traffic_AI> ().currentIndex = curren_Lane;
				ref_car.GetComponent<Traffic_AI> ().current_Speed=10f;
				// Later waves start 40 units ahead of the player's z, minus the offset, with gaps of
				// 10 to 19.
				ref_car.transform.position = new Vector3(ref_car.transform.position.x,ref_car.transform.position.y,(ref_player.transform.position.z+40f)-off);
				ref_car.GetComponent<Traffic_AI> ().ref_Car.transform.position = new Vector3 (ref_lanePOS [curren_Lane].transform.position.x, 0f,ref_car.transform.position.z);
				ref_car.transform.GetComponent<Traffic_AI> ().canMove = true;
				curren_Lane++;
				if (curren_Lane >= ref_lanePOS.Length) {
					curren_Lane = 0;
				}
				find_Diff = true;
				current_Trafic_count++;
				off += Random.Range (10, 20);
			}
		}
	}

	/// <summary>
	/// Returns the first inactive pooled car. When the pool is full it adds a random prefab if
	/// willGrow is set; otherwise it returns null, and the callers skip that car.
	/// </summary>
	public GameObject GetPooledObject()
	{
		for (int i = 0; i < pooledObjects.Count; i++) {
			if (!pooledObjects[i].activeInHierarchy)
			{
				return pooledObjects[i];
			}
		}

		if (willGrow)
		{
			GameObject obj = (GameObject)Instantiate (ref_prefeb_pooledObjects [Random.Range (0, ref_prefeb_pooledObjects.Length)]);
			pooledObjects.Add(obj);
			return obj;
		}
		return null;
	}

	int getOffSet()
	{
		// Also stores the value in the public offset field.
		offset = Random.Range (10,20);
		return offset;
	}

	float get_Distance(float position1,float position2)
	{
		// Positive when position1 is ahead of position2 along z.
		return position1 - position2;
	}

	float current_dist;
	float previous_dist;
	public float regen_val;
	void Update () {
		current_dist = ref_player.transform.position.z;
		// current minus previous grows as the player runs toward positive z, so a new wave is
		// started for each regen_val units run.
		float dist = current_dist - previous_dist;
		if (dist >= regen_val) {
			previous_dist = current_dist;
			dist = previous_dist - current_dist;
			Debug.Log ("shannn" + dist);
			re_generate ();
		}
		if (find_Diff) {
			for (int i = 0; i < pooledObjects.Count; i++) {
				if (pooledObjects[i].gameObject.activeInHierarchy) {
					// Player z minus car z above 15 means the car is more than 15 units behind the
					// player; its availability flag is read from the root object.
					if (get_Distance (ref_player.transform.position.z, pooledObjects[i].transform.position.z) > 15f&& !pooledObjects[i].transform.root.gameObject.GetComponent<Traffic_AI>().is_Available) {
						pooledObjects[i].transform.root.gameObject.GetComponent<Traffic_AI> ().resetCar ();
						current_Trafic_count--;
					}
				}
			}
		}
	}
}
