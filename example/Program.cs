// Does the engine's part for the game's first screens: builds each scene's objects that the
// scripts look up, runs frames and hands in the clicks. The game's classes do the rest.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Creates a named object in the scene, puts it under parent when one is given and sets whether
	/// it starts active. Inactive objects get no Awake, Start or frame messages, and
	/// GameObject.Find does not return them.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		var o = new GameObject(name);
		o.transform.parent = parent;
		o.SetActive(active);
		return o;
	}

	/// <summary>
	/// Prints the name most recently passed to Application.LoadLevel. No scene is really loaded, so
	/// each scene below is built by hand.
	/// </summary>
	static void Asked() => Console.WriteLine($"== scene asked for: {Application.loadedLevelName}");

	static void Main()
	{
		Console.WriteLine("== scene: Loading");
		// Loading: the loading bar's animation ends with the LoadingBarMoment event.
		var loading = Make("Loading").AddComponent<Loading>();
		// One frame first, so the new behaviour has had Awake and Start before the event reaches
		// it.
		EngineHost.Frame();
		loading.gameObject.SendMessage("LoadingBarMoment");
		Asked();

		// Destroys every object and drops pending Invokes and coroutines, so nothing from the
		// previous scene runs on.
		EngineHost.Clear();
		var menuObject = Make("Main Menu");
		menuObject.AddComponent<AudioSource>();
		// Panels 0 to 2 go under the menu object and start inactive.
		for (int i = 0; i < 3; i++)
			Make("Panel " + i, menuObject.transform, false);
		var menu = menuObject.AddComponent<MainMenu>();
		menu.sou = Make("Sound"); menu.mut = Make("Mute", null, false);
		menu.loading = Make("Loading Overlay", null, false); menu.ads = Make("Ads", null, false);
		menu.steering = Make("Steering"); menu.tilt = Make("Tilt"); menu.button = Make("Buttons");
		menu.quit = Make("Quit", null, false);
		EngineHost.Frame();
		menu.Play();
		Asked();

		EngineHost.Clear();
		var carsObject = Make("Cars");
		carsObject.AddComponent<AudioSource>();
		// Only Car 1 starts active (i == 0), and Car 2 and Car 3 start hidden.
		for (int i = 0; i < 3; i++)
			Make("Car " + (i + 1), carsObject.transform, i == 0);
		var cars = carsObject.AddComponent<VehicleSelection>();
		cars.right = Make("Right"); cars.left = Make("Left"); cars.loading = Make("Loading Overlay", null, false);
		cars.lok = Make("Lock"); cars.next = Make("Next");
		cars.accleration = Make("Acceleration"); cars.speed = Make("Speed"); cars.handling = Make("Handling");
		foreach (var bar in new[] { cars.accleration, cars.speed, cars.handling })
			bar.AddComponent<RectTransform>();
		cars.instruction = Make("Instruction").AddComponent<Text>();
		EngineHost.Frame();
		cars.Right();
		// A frame after each click lets Update, Invokes and coroutines react to it before the next
		// step.
		EngineHost.Frame();
		Console.WriteLine(cars.instruction.text);
		cars.Left();
		EngineHost.Frame();
		cars.Next();
		Asked();
		// GetInt gives 0 for a key that was never set.
		Console.WriteLine($"ACU {PlayerPrefs.GetInt("ACU")}, SelectedCar {PlayerPrefs.GetInt("SelectedCar")}");
	}
}
