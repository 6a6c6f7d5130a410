/*
 * Checks the vehicle selection carousel and the menu camera. The carousel test builds three car
 * children with only the first active, sets UnlockedLevel, and steps Right and Left to see which
 * car, stat bars and lock are shown and when SelectedCar is written; the camera test traces its
 * easing toward a turned target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class VehicleSelectionTests : Host
{
	[Fact]
	public void J6_The_carousel_shows_one_car_with_its_stats_and_stores_only_unlocked_cars()
	{
		var o = Make("Cars");
		o.AddComponent<AudioSource>();
		Path(o, 2);
		Child(o, 0).SetActive(true);
		var cars = o.AddComponent<VehicleSelection>();
		cars.right = Make("Right"); cars.left = Make("Left"); cars.loading = Make("Loading", null, false);
		cars.lok = Make("Lock"); cars.next = Make("Next");
		cars.accleration = Make("Acceleration"); cars.speed = Make("Speed"); cars.handling = Make("Handling");
		foreach (var bar in new[] { cars.accleration, cars.speed, cars.handling })
			bar.AddComponent<RectTransform>();
		cars.instruction = Make("Instruction").AddComponent<Text>();
		// With UnlockedLevel 10 the first car is free, so SelectedCar is 1 and Left is hidden, and
		// four frames turn the holder by 1 degree.
		PlayerPrefs.SetInt("UnlockedLevel", 10);
		Frame(4);
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedCar"));
		Assert.True(!On(cars.lok) && On(cars.next) && !On(cars.left));
		Assert.Equal(1f, o.transform.eulerAngles.y, 3);

		// The second car needs level 11, so the lock and its text show and SelectedCar stays 1.
		cars.Right();
		Frame();
		Assert.True(On(Child(o, 1)) && !On(Child(o, 0)));
		Assert.Equal(100f, cars.speed.GetComponent<RectTransform>().sizeDelta.x);
		Assert.True(On(cars.lok) && !On(cars.next));
		Assert.Equal("The car will be unlocked at Level 11", cars.instruction.text);
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedCar"));

		// With UnlockedLevel 16 the third car is stored as 3 and Right is hidden; Left then stores
		// 2.
		PlayerPrefs.SetInt("UnlockedLevel", 16);
		cars.Right();
		Frame();
		Assert.Equal(3, PlayerPrefs.GetInt("SelectedCar"));
		Assert.True(!On(cars.lok) && On(cars.next) && !On(cars.right));
		Assert.Equal(130f, cars.accleration.GetComponent<RectTransform>().sizeDelta.x);
		cars.Left();
		Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedCar"));
		cars.Next();
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		cars.Back();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// With timeScale 0 a frame leaves the yaw unchanged, so the turn scales with time.
		Time.timeScale = 0;
		float before = o.transform.eulerAngles.y;
		Frame();
		Assert.Equal(before, o.transform.eulerAngles.y);
	}

	[Fact]
	public void J7_The_menu_camera_eases_behind_and_above_its_target_and_looks_at_it()
	{
		var target = Make("Car");
		target.transform.position = new Vector3(0, 1, 0);
		target.transform.Rotate(0, 90, 0);
		var cam = Make("Camera").AddComponent<MainMenuCarCamera>();
		Set(cam, "target", target.transform);
		Set(cam, "rotationDamping", 6f);
		Set(cam, "heightDamping", 6f);
		Frame();
		// One frame eases a tenth of the way: yaw 9 of 90, height 0.6 of 6.
		Assert.Equal(9f, cam.transform.eulerAngles.y, 2);
		Assert.Equal(0.6f, cam.transform.position.y, 3);
		// After 600 frames the camera settles at x -10, behind the target that faces +x, and at y
		// 6.
		Frame(600);
		Near(new Vector3(-10, 6, 0), cam.transform.position);
		Near((target.transform.position - cam.transform.position).normalized, cam.transform.forward);
	}
}
