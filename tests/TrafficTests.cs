/*
 * Adds a traffic controller of the tests' own to the shared game, puts one car in lane 0 and steps
 * the game frame by frame to watch it. The guard's cones must stop that car short of them and
 * release it. Explosions are counted through the static car events, with each handler removed
 * before the asserts. The camera moves between the statue and gameplay views through the menu
 * buttons.
 */
using UnityEngine;
using Xunit;

/// <summary>The cars and the camera in the shared game at its main menu: a traffic controller of the tests' own
/// adds cars in the outer lane as the game's does, the guard's own cones and the menu's Play and quit.</summary>
[Collection ("Game")]
public class TrafficTests
{
	/// <summary>
	/// The controller is tagged and given speed and acceleration before a frame runs, then one car
	/// is added in the outer lane.
	/// </summary>
	static TrafficController NewTraffic ()
	{
		GameObject go = new GameObject ("TestTraffic");
		go.tag = "TrafficController";
		TrafficController traffic = go.AddComponent<TrafficController> ();
		traffic.carSpeed = 14f;
		traffic.carAcceleration = 10f;
		Engine.Frame ();
		traffic.addCarInLane (0);
		return traffic;
	}

	[Fact]
	public void CarStopsShortOfActiveConesAndDrivesOnWhenTheyGo ()
	{
		TrafficController traffic = NewTraffic ();
		GameObject car = traffic.getCars ()[0];
		TrafficBarrierController cones = GameObject.FindGameObjectWithTag ("TrafficBarrier").GetComponent<TrafficBarrierController> ();
		// The car must halt before the cones' position minus their stopping distance: cones at z
		// 20 with distance 5 give a stop line at 15.
		float stopLine = cones.transform.position.z - cones.stoppingDistance;
		int passed = 0;
		CarController.CarEvent count = c => passed++;
		CarController.CarDidPassPlayer += count;

		while (car.transform.position.z < stopLine - 10f) Engine.Frame ();
		GameObject.FindGameObjectWithTag ("CrossGuard").GetComponent<PlayerController> ().ActivateTrafficBarrier ();
		float furthest = float.MinValue;
		bool stopped = false;
		// While the cones stay active, the car's furthest front edge is tracked along with whether
		// its speed ever reached zero.
		while (cones.TrafficBarrierActive ()) {
			Engine.Frame ();
			furthest = Mathf.Max (furthest, car.GetComponent<Collider> ().bounds.max.z);
			stopped |= car.GetComponent<CarController> ().currentVelocity.magnitude == 0f;
		}
		Assert.True (stopped);
		// A thousandth of a unit is allowed for float error.
		Assert.True (furthest <= stopLine + 0.001f, "the car's front reached " + furthest);

		Program.Wait (3f);
		// After three seconds the car has passed z 0 and the pass event fired once.
		Assert.True (car.transform.position.z > 0f);
		Assert.Equal (1, passed);
		Program.Wait (2.5f);
		CarController.CarDidPassPlayer -= count;
		// Unity's equality reports the destroyed car as null.
		Assert.True (car == null);
		Object.Destroy (traffic.gameObject);
	}

	[Fact]
	public void ExplodeWorksOnceAndRaisesOnCarExplodedOnce ()
	{
		TrafficController traffic = NewTraffic ();
		CarController car = traffic.getCars ()[0].GetComponent<CarController> ();
		int explosions = 0;
		CarController.CarEvent count = c => explosions++;
		CarController.OnCarExploded += count;
		// A second Explode and an Abduct after the first must not raise the event again.
		car.Explode ();
		car.Explode ();
		car.Abduct ();
		Engine.Frame ();
		CarController.OnCarExploded -= count;

		Assert.Equal (1, explosions);
		Assert.True (car.IsExploding ());
		Assert.True (car == null);
		// The exploded car is removed from the controller's list.
		Assert.Empty (traffic.getCars ());
		Object.Destroy (traffic.gameObject);
	}

	[Fact]
	public void CameraMovesToTheGameplayViewOnPlayAndBackOnQuit ()
	{
		// With the tutorial marked done, Play must lead straight to the pause button, not the
		// tutorial.
		PersistenceController.SetHasCompletedIntroTutorial (true);
		CameraController camera = Camera.main.GetComponent<CameraController> ();
		GameFixture.Run ("tap playButton", "wait 3");
		Assert.Equal (camera.gameplayView.position, camera.transform.position);
		Assert.Contains ("[pauseButton]", GameFixture.Screen ());

		GameFixture.Run ("tap pauseButton", "wait 1", "tap homeButton", "wait 3");
		// Home from the pause screen returns the camera to the statue view.
		Assert.Equal (camera.statueView.position, camera.transform.position);
		Assert.Contains ("[playButton]", GameFixture.Screen ());
	}
}
