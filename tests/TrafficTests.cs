/*
 * Steps the engine loop for set seconds on a new GameScene, then checks the traffic handler's pool
 * and its waves of cars. Pool reads the handler's private pooledObjects by reflection. Driving
 * picks moving cars by speed: the tests expect 5 for the first wave and 10 for later ones. Ahead
 * gives a car's z distance in front of the player.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TrafficTests {

	/// <summary>
	/// xUnit builds a new test class instance for each test, so each test starts on its own scene.
	/// </summary>
	GameScene scene = new GameScene ();

	List<GameObject> Pool () {
		// This lookup breaks if the private field is renamed.
		return (List<GameObject>)typeof (Traffic_Handler).GetField ("pooledObjects", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (scene.traffic);
	}

	Traffic_AI[] Driving (float speed) {
		return Object.FindObjectsOfType<Traffic_AI> ().Where (c => c.canMove && c.current_Speed == speed).ToArray ();
	}

	float Ahead (Component car) {
		return car.transform.position.z - scene.player.transform.position.z;
	}

	[Fact]
	public void PoolTakesPrefabsInTurnAndTheFirstWaveDrivesInTheLanes () {
		EngineLoop.Run (0.1f);
		List<GameObject> pool = Pool ();
		Assert.Equal (20, pool.Count);
		Assert.All (pool, c => Assert.Equal (pool.IndexOf (c) % 2 == 0 ? "CarA(Clone)" : "CarB(Clone)", c.name));
		// Of the 20 pooled cars, only the 3 in the first wave are active.
		Assert.Equal (17, pool.Count (c => !c.activeSelf));
		Assert.Same (scene.traffic, Singleton<GameController>.Instance.ref_traffic);
		Traffic_AI[] cars = pool.Take (3).Select (c => c.GetComponent<Traffic_AI> ()).ToArray ();
		Assert.Equal (cars, Driving (5f));
		for (int i = 0; i < 3; i++) {
			Assert.Equal (i, cars [i].currentIndex);
			Assert.Equal (scene.traffic.ref_lanePOS [i].position.x, cars [i].ref_Car.transform.position.x);
		}
		Assert.InRange (Ahead (cars [0]), 20f - scene.traffic.offset, 20.5f - scene.traffic.offset);
		Assert.InRange (Ahead (cars [0]) - Ahead (cars [1]), 5f, 9.2f);
		Assert.InRange (Ahead (cars [1]) - Ahead (cars [2]), 5f, 9.2f);
	}

	[Fact]
	public void AWaveStartsAfterEachRegenValUnitsRunAheadOfTheRunner () {
		EngineLoop.Run (6.8f);
		Assert.Empty (Driving (10f));
		EngineLoop.Run (0.8f);
		Traffic_AI car = Assert.Single (Driving (10f));
		Assert.InRange (Ahead (car), 38f - scene.traffic.offset, 40f - scene.traffic.offset);
	}

	[Fact]
	public void TwoWavesRunningAtOnceGetCarsOfTheirOwn () {
		EngineLoop.Run (0.1f);
		// Both calls come before time advances, so 6 moving cars means each wave took 3 distinct
		// cars.
		scene.traffic.re_generate ();
		scene.traffic.re_generate ();
		EngineLoop.Run (1.6f);
		Assert.Equal (6, Driving (10f).Length);
	}

	[Fact]
	public void OvertakenCarsAreResetAndReusedAndAFullPoolGrows () {
		EngineLoop.Run (6.9f);
		Traffic_AI first = Pool () [0].GetComponent<Traffic_AI> ();
		Assert.False (first.gameObject.activeSelf);
		Assert.False (first.canMove);
		Assert.True (first.is_Available);
		EngineLoop.Run (0.7f);
		Assert.Equal (first, Assert.Single (Driving (10f)));
		scene = new GameScene ();
		// A pool of 2 cannot serve a 3-car wave, so the pool must grow to 3.
		scene.traffic.pooledAmount = 2;
		EngineLoop.Run (0.1f);
		Assert.Equal (3, Pool ().Count);
		Assert.Equal (3, Driving (5f).Length);
	}
}
