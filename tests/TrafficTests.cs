using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TrafficTests {

	GameScene scene = new GameScene ();

	List<GameObject> Pool () {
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
}
