/*
 * Tests the van component Crash by building a scene around it and driving it with collisions,
 * trigger enters and exits and elapsed seconds. Van assembles the objects Crash reads, fills its
 * camera, gate, convict and barrier fields, runs a frame and returns the component. Results are
 * read back from active flags, animation and animator state, the rigidbody, the light intensity,
 * the loaded level name and PlayerPrefs. PlayerPrefs such as SelectedCar are set before Van, and
 * the static canvas is replaced on every Van call. The last test checks ArrowPositionMap against
 * three disabled Crash cars.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DriveTests : Host
{
	/// <summary>
	/// Set by Van and read by the tests that check which canvas entries Crash leaves switched on.
	/// </summary>
	static GameObject canvas;

	static Crash Van()
	{
		canvas = Canvas();
		// Entries 0 to 4 start on, so the later checks show what the van switches: J23 ends with
		// only 5 and 12 on, and the finish leaves none of 0 to 16 on.
		for (int i = 0; i < 5; i++)
			Child(canvas, i).SetActive(true);
		Make("Directional light").AddComponent<Light>();
		Make("Ware House");
		var o = Make("White She");
		o.AddComponent<Rigidbody>();
		o.AddComponent<EVP.RigidbodyPause>();
		// Index 8 is the emitter the smoke test reads, and index 5 is the child that a failed run
		// is expected to switch off.
		Path(o, 8).AddComponent<ParticleSystem>();
		Child(o, 5).SetActive(true);
		var van = o.AddComponent<Crash>();
		// Makes a named field object, active or not, and adds an Animation when a test checks
		// which clip plays on it.
		GameObject Part(string name, bool active = false, bool animated = false)
		{
			var part = Make(name, null, active);
			if (animated)
				part.AddComponent<Animation>();
			return part;
		}
		van.courtCamera = Part("Court Camera"); van.courtCamera2 = Part("Court Camera 2");
		van.steeringCamera = Part("Steering Camera", true); van.carCamera = Part("Car Camera", true);
		van.RightWoodenGate = Part("Right Gate", true, true); van.LeftWoodenGate = Part("Left Gate", true, true);
		van.Naka1 = Part("Naka 1", true, true); van.Naka2 = Part("Naka 2", true, true);
		van.convict = Part("Convict"); van.convitFatguy = Part("fatguy");
		van.convict.AddComponent<Animator>(); van.convitFatguy.AddComponent<Animator>();
		van.enemyCar = Part("Enemy Car"); van.police = Part("Marine_troop"); van.cnCamera = Part("CNControlCamera");
		van.arrow = Part("Arrow", true);
		// The arrow map is disabled, so the finish test's own courtPath value is the one Crash
		// sees.
		van.arrow.AddComponent<ArrowPositionMap>().enabled = false;
		van.patches = Part("Patches", true); van.roadBarriers = Part("Road Barriers"); van.barriers = new[] { Part("Barrier", true) };
		Frame();
		return van;
	}

	/// <summary>
	/// A kinematic rigidbody is the sign of a paused van.
	/// </summary>
	static bool Paused(Crash van) => van.GetComponent<Rigidbody>().isKinematic;
	static float Light() => GameObject.Find("Directional light").GetComponent<Light>().intensity;

	[Fact]
	public void J23_The_van_marks_its_path_works_the_gates_hands_over_the_prisoner_and_is_ambushed()
	{
		// Car 1 is why the last check expects a White clone under the warehouse.
		PlayerPrefs.SetInt("SelectedCar", 1);
		var van = Van();
		// Terrain at 50 and a wall at 5 must leave damage at 0.
		Hit(van, Make("terrain"), 50);
		Hit(van, Make("Wall"), 5);
		Assert.Equal(0, van.damage);
		// Hitting the guard child of the post swaps it for child 1, and 2.1 seconds later the run
		// ends as GameOver with Condition 2.
		var guard = Make("Guard Post");
		Make("Chokidar", guard, true, "Chokidar");
		Path(guard, 1);
		Hit(van, Child(guard, 0), 1);
		Assert.True(!On(Child(guard, 0)) && On(Child(guard, 1)));
		Seconds(2.1f);
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("Condition"));

		var court = Trigger("Neon Parking Path Court");
		var court1 = Trigger("Neon Parking Path Court 1");
		Path(court, 4); Path(court1, 4);
		// The van leaves court path 1 and enters the main court path, so after 3.1 seconds only
		// the main path's marker is on.
		Touch(van, "OnTriggerEnter", court1);
		Seconds(1);
		Touch(van, "OnTriggerExit", court1);
		Touch(van, "OnTriggerEnter", court);
		Seconds(3.1f);
		Assert.True(On(Child(court, 4)) && !On(Child(court1, 4)));

		var gate = Trigger("Gate Opening Trigger");
		Touch(van, "OnTriggerEnter", gate);
		Touch(van, "OnTriggerExit", gate);
		Assert.True(van.RightWoodenGate.GetComponent<Animation>().IsPlaying("Wooden Door Opening 2"));
		Assert.True(van.LeftWoodenGate.GetComponent<Animation>().IsPlaying("Wooden Door Opening"));
		// Light stays at 1 while the gates open; it only reaches 3 after the jail pickup and the
		// second gate exit.
		Assert.Equal(1, Light());
		Touch(van, "OnTriggerEnter", Trigger("Naka 1 Trigger"));
		Touch(van, "OnTriggerEnter", Trigger("Naka 2 Trigger"));
		Assert.True(van.Naka1.GetComponent<Animation>().IsPlaying("Barrier Door") && van.Naka2.GetComponent<Animation>().IsPlaying("Barrier Door 2"));

		var jail = Trigger("Neon Parking Path Jail");
		Touch(van, "OnTriggerEnter", jail);
		Touch(van, "OnTriggerEnter", Trigger("Jail", "End Point Jail"));
		// Unity's bool conversion of a destroyed object is false, so !jail asserts the jail path
		// trigger was destroyed.
		Assert.True(van.flag && Paused(van) && On(van.convict) && !jail);
		Assert.Equal(0.499f, van.convict.GetComponent<Animator>().GetFloat("Convict Speed"));
		Assert.True(!On(van.patches) && On(van.roadBarriers) && !On(van.barriers[0]));
		Touch(van, "OnTriggerExit", gate);
		Assert.True(van.LeftWoodenGate.GetComponent<Animation>().IsPlaying("Wooden Door Closing 2"));
		Assert.Equal(3, Light());

		// Unpausing first makes the Paused check after the stance prove that the stance pauses the
		// van again.
		van.GetComponent<EVP.RigidbodyPause>().pause = false;
		var stance = Trigger("Stance Position");
		Touch(van, "OnTriggerEnter", stance);
		Assert.True(On(van.enemyCar) && Paused(van) && !stance);
		Seconds(2.1f);
		Assert.True(On(van.police) && On(van.convitFatguy) && On(van.cnCamera) && !On(van.carCamera) && !On(van.gameObject));
		// Of canvas entries 0 to 16, only 5 and 12 stay on after the ambush.
		Assert.Equal(new[] { 5, 12 }, Enumerable.Range(0, 17).Where(i => On(Child(canvas, i))));
		Assert.Equal("White(Clone)", GameObject.Find("Ware House").transform.GetChild(0).name);
	}

	[Fact]
	public void Hard_hits_smoke_at_three_recolour_at_five_and_eight_and_fail_the_run_at_ten()
	{
		var van = Van();
		var smoke = Child(van.gameObject, 8);
		var colours = new System.Collections.Generic.List<Color>();
		// The loop below numbers its own hits from 1 to 10, and every expectation is keyed to that
		// count.
		Hit(van, Make("Wall"), 10);
		for (int hit = 1; hit <= 10; hit++)
		{
			Hit(van, Make("Wall"));
			Assert.Equal(hit >= 3, On(smoke));
			colours.Add(smoke.GetComponent<ParticleSystem>().startColor);
		}
		Assert.Equal(4, colours.Distinct().Count(c => c.a == 1));
		// Index i is hit i+1, so colour changes at indices 2, 4, 7 and 9 mean hits 3, 5, 8 and 10.
		Assert.Equal(new[] { 2, 4, 7, 9 }, Enumerable.Range(0, 10).Where(i => i > 0 && !colours[i].Equals(colours[i - 1])));
		Assert.Equal(0.93333334f, colours[9].r);
		Assert.True(Paused(van) && !On(Child(van.gameObject, 5)));
		Assert.Equal(2, PlayerPrefs.GetInt("Condition"));
		Seconds(2.1f);
		Assert.Equal("GameOver", Application.loadedLevelName);
	}

	[Fact]
	public void The_finish_shows_a_court_camera_and_gives_three_two_or_one_stars_by_time()
	{
		// Times 44, 45 and 65 give 3, 2 and 1 stars. courtPath is stars % 2: 1, 0, 1. Only the
		// 2-star pass expects the second court camera.
		foreach (var (waqt, stars) in new[] { (44, 3), (45, 2), (65, 1) })
		{
			// Clear runs before each pass, so each Van call starts from a fresh host.
			EngineHost.Clear();
			PlayerPrefs.SetInt("waqt", waqt);
			var van = Van();
			van.arrow.GetComponent<ArrowPositionMap>().courtPath = stars % 2;
			Touch(van, "OnTriggerEnter", Trigger("End", "EndPoint"));
			Assert.True(Paused(van) && !On(van.steeringCamera));
			Assert.Equal(stars % 2 == 0, On(van.courtCamera2) && !On(van.courtCamera));
			Assert.Equal(RigidbodyConstraints.FreezeAll, van.GetComponent<Rigidbody>().constraints);
			// None of the canvas entries 0 to 16 may stay on at the finish.
			Assert.DoesNotContain(Enumerable.Range(0, 17), i => On(Child(canvas, i)));
			Seconds(1.6f);
			Assert.Equal("GameOver", Application.loadedLevelName);
			Assert.Equal(1, PlayerPrefs.GetInt("Condition"));
			Assert.Equal(stars, PlayerPrefs.GetInt("StarCondition"));
		}
	}

	[Fact]
	public void J24_The_map_arrow_follows_the_chosen_car_and_reveals_one_court_path()
	{
		// Car 2 makes the arrow follow the Hummer, placed at (3, 1, 4) and turned 90 degrees.
		PlayerPrefs.SetInt("SelectedCar", 2);
		var paths = new[] { "Neon Parking Path Court", "Neon Parking Path Court 1", "Neon Parking Path Jail" }.Select(n => Make(n)).ToArray();
		var cars = new[] { "White", "Hummer", "Black" }.Select(n => Make(n).AddComponent<Crash>()).ToArray();
		foreach (var car in cars)
			car.enabled = false;
		cars[1].transform.position = new Vector3(3, 1, 4);
		cars[1].transform.Rotate(0, 90, 0);
		var arrow = Make("Arrow").AddComponent<ArrowPositionMap>();
		arrow.white = cars[0].transform; arrow.hummer = cars[1].transform; arrow.black = cars[2].transform;
		Frame(60);
		// Before any car has its flag set, only the jail path is shown.
		Assert.Equal(new[] { false, false, true }, paths.Select(On));
		// The arrow keeps the Hummer's x and z; the y value is pinned as it stands.
		Near(new Vector3(3, 345.5f, 4), arrow.transform.position);
		Near(cars[1].transform.forward, arrow.transform.forward);
		cars[1].flag = true;
		Frame();
		// Once the Hummer's flag is set, exactly one court path shows, chosen by courtPath, and
		// the jail path stays on.
		Assert.Equal(new[] { arrow.courtPath == 1, arrow.courtPath == 0, true }, paths.Select(On));
	}
}
