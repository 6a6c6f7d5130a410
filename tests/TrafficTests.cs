/*
 * Checks the three driving scripts: the van's route through waypoint groups with gates and an
 * ambush, the traffic car following its waypoints, and the enemy car driving to its destroy point.
 * Each test gives the car four plain wheel objects, runs frames to see it turn toward its first
 * target, then sends OnTriggerEnter with trigger objects as the physics engine would.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests : Host
{
	static Transform[] Wheels() => Enumerable.Range(0, 4).Select(i => Make("Wheel " + i).transform).ToArray();

	[Fact]
	public void J13_The_van_follows_its_groups_opens_each_gate_and_is_ambushed_on_the_way()
	{
		var canvas = Canvas();
		Make("Directional Light").AddComponent<Light>();
		var van = Make("Dummy Car");
		van.AddComponent<AudioSource>();
		van.AddComponent<Rigidbody>();
		var route = van.AddComponent<Traffic>();
		route.speed = 9;
		route.wheels = Wheels();
		// Path makes child n - 1 of each group, so groups 0 to 4 get 1, 1, 1, 14 and 1 inactive
		// waypoints; its parent is the group itself.
		route.waypoints = new[] { 1, 1, 1, 14, 1 }.Select((n, g) => Path(Make("Group " + g), n - 1).transform.parent).ToArray();
		route.waypoints[4].gameObject.SetActive(false);
		// The first waypoint sits at x 10, so after ten frames the van faces toward +x while still
		// moving forward.
		route.waypoints[0].GetChild(0).position = new Vector3(10, 0, 0);
		// Doors 0 to 3 start active with animations, doors 4 and 5 start inactive; the gates open
		// on doors 0, 2 and 3.
		route.doors = Enumerable.Range(0, 6).Select(i => Make("Door " + i, null, i < 4)).ToArray();
		foreach (var door in route.doors.Take(4))
			door.AddComponent<Animation>();
		route.fatguy = Make("fatguy", null, false);
		route.fatguy.AddComponent<Animator>();
		route.police = Make("Marine_troop", null, false); route.enemyCar = Make("Enemy Car", null, false);
		route.cnCamera = Make("CNControlCamera", null, false); route.convict = Make("Convict", null, false);
		route.convict.AddComponent<Animator>();
		route.carCamera = Make("Car Camera");
		var waypoint = Trigger("Waypoint", "waypoints");
		Frame(10);
		Assert.True(van.transform.forward.x > 0.2f && van.transform.position.z > 0);

		string[] gates = { "Wooden Door Opening", "Barrier Door", "Barrier Door 2" };
		// Each of the first three waypoint hits stops the van and plays its group's gate
		// animation; just over 3 seconds later speed is back at 9 and Traffic.z has moved on to
		// the next group.
		for (int group = 0; group < 3; group++)
		{
			Touch(route, "OnTriggerEnter", waypoint);
			Assert.Equal(0, route.speed);
			Assert.True(route.doors[group + (group == 0 ? 0 : 1)].GetComponent<Animation>().IsPlaying(gates[group]));
			Seconds(3.1f);
			Assert.Equal(9, route.speed);
			Assert.Equal(group + 1, Traffic.z);
		}
		// Twelve hits along group 3 turn on the enemy car and canvas child 9, set the light to 2
		// and play four one-shot sounds; child 9 hides again after 6 seconds.
		for (int hit = 1; hit <= 12; hit++)
			Touch(route, "OnTriggerEnter", waypoint);
		Assert.True(On(route.enemyCar) && On(Child(canvas, 9)));
		Assert.Equal(2, GameObject.Find("Directional Light").GetComponent<Light>().intensity);
		Assert.Equal(4, van.GetComponent<AudioSource>().OneShots.Count);
		Seconds(6.1f);
		Assert.False(On(Child(canvas, 9)));

		// Two more hits end the route: Traffic disables itself, destroys the car camera, freezes
		// the van, and turns on the police, camera, convict, door 5 and canvas children 5, 7 and
		// 12.
		Touch(route, "OnTriggerEnter", waypoint);
		Touch(route, "OnTriggerEnter", waypoint);
		Assert.False(route.enabled);
		Assert.False(route.carCamera);
		Assert.True(On(route.police) && On(route.cnCamera) && On(route.convict) && On(route.doors[5]));
		Assert.True(On(Child(canvas, 5)) && On(Child(canvas, 7)) && On(Child(canvas, 12)));
		Assert.Equal(RigidbodyConstraints.FreezeAll, van.GetComponent<Rigidbody>().constraints);
		Seconds(3.1f);
		// About 3 seconds later only the last group is active and fatguy walks at Convict Speed
		// 0.49.
		Assert.Equal(new[] { false, false, false, false, true }, route.waypoints.Select(w => On(w.gameObject)));
		Assert.True(On(route.fatguy));
		Assert.Equal(0.49f, route.fatguy.GetComponent<Animator>().GetFloat("Convict Speed"));
	}

	[Fact]
	public void J15_The_traffic_car_steers_to_each_waypoint_and_stops_after_the_last()
	{
		var car = Make("Traffic Car").AddComponent<Movin>();
		car.speed = 5;
		car.wheels = Wheels();
		car.waypoints = Path(Make("Route"), 1).transform.parent;
		// The first waypoint is at x -10, so after ten frames the car faces toward -x.
		car.waypoints.GetChild(0).position = new Vector3(-10, 0, 0);
		car.cam = Make("Camera", null, false).transform;
		Frame(10);
		Assert.True(car.transform.forward.x < -0.2f);
		var first = Trigger("Traffic 1", "Traffic 1");
		// A Traffic 1 trigger moves i to 1 and is hidden, an untagged trigger changes nothing, and
		// a Traffic 1 hit after the last waypoint stops the car and shows cam.
		Touch(car, "OnTriggerEnter", first);
		Touch(car, "OnTriggerEnter", Trigger("Other"));
		Assert.Equal(1, car.i);
		Assert.False(On(first));
		Touch(car, "OnTriggerEnter", Trigger("Traffic 1", "Traffic 1"));
		Assert.Equal(0, car.speed);
		Assert.True(On(car.cam.gameObject));
	}

	[Fact]
	public void J16_The_enemy_car_drives_at_its_point_and_skids_once_per_trigger()
	{
		var car = Make("Enemy Car").AddComponent<EnemyCarScript>();
		car.destroyPoint = Make("Destroy Point");
		car.destroyPoint.transform.position = new Vector3(0, 0, 20);
		car.speed = 6;
		car.wheels = Wheels();
		// Sixty frames at speed 6 move the car 6 along z toward its point at z 20, so the sixty
		// frames add up to one second here.
		Frame(60);
		Assert.Equal(6, car.transform.position.z, 1);
		var skid = Trigger("Skid Sound Trigger");
		// The skid trigger plays one sound and is hidden; touching the destroy point disables the
		// car and zeroes its speed, so a further frame leaves z at 6.
		Touch(car, "OnTriggerEnter", skid);
		Assert.False(On(skid));
		Assert.Single(car.GetComponent<AudioSource>().OneShots);
		Touch(car, "OnTriggerEnter", car.destroyPoint);
		Assert.False(car.enabled);
		Assert.Equal(0, car.speed);
		Frame();
		Assert.Equal(6, car.transform.position.z, 1);
	}
}
