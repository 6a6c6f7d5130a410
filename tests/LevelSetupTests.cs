/*
 * Checks the level setup scripts: the enemy controller's gunmen, police life and delayed car tier
 * per level, the chosen car and its follow camera, and the in-level UI controller's control modes,
 * held buttons, tilt steering, pause, menu buttons and skip to the fight. Each helper builds a
 * scene from fresh objects, writes the PlayerPrefs keys the scripts read and runs one frame before
 * returning, so the asserts see what the scripts did on start-up. Tests that build a second scene
 * call EngineHost.Clear first, so objects from the first part don't stay in the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class LevelSetupTests : Host
{
	/// <summary>
	/// Builds an Enemies object with inactive children 0 to 7, four inactive companies and an
	/// inactive police troop, stores the level under LevelCondition, then runs one frame.
	/// </summary>
	static EnemyControl Enemies(int level)
	{
		PlayerPrefs.SetInt("LevelCondition", level);
		var o = Make("Enemies");
		Path(o, 7);
		var control = o.AddComponent<EnemyControl>();
		control.policeControler = Make("Marine_troop", null, false).AddComponent<Controler>();
		control.company1 = Make("Company 1", null, false); control.company2 = Make("Company 2", null, false);
		control.company3 = Make("Company 3", null, false); control.company4 = Make("Company 4", null, false);
		Frame();
		return control;
	}

	/// <summary>
	/// Lists the indices of the active Enemies children, so one assert can check the whole set that
	/// a level shows.
	/// </summary>
	static int[] Shown(EnemyControl control) => Enumerable.Range(0, 8).Where(i => On(Child(control.gameObject, i))).ToArray();

	[Fact]
	public void J8_Each_level_sets_the_police_life_the_gunmen_and_later_its_tier_of_cars()
	{
		// Level 1 at start shows only child 6, sets police life to 30, stores it as Life and sets
		// Actions.deadCounter to 1; after just over 3 seconds child 0 and company 1 are on, while
		// company 3 stays off.
		var control = Enemies(1);
		Assert.Equal(new[] { 6 }, Shown(control));
		Assert.Equal(30, control.policeControler.life);
		Assert.Equal(30, PlayerPrefs.GetInt("Life"));
		Assert.Equal(1, Actions.deadCounter);
		Seconds(3.1f);
		Assert.Equal(new[] { 0, 6 }, Shown(control));
		Assert.True(On(control.company1) && !On(control.company3));

		EngineHost.Clear();
		// Level 16 starts with children 6 and 7, life 60 and deadCounter 6; after the same delay
		// all eight children and companies 2 and 4 are on.
		control = Enemies(16);
		Assert.Equal(new[] { 6, 7 }, Shown(control));
		Assert.Equal(60, control.policeControler.life);
		Assert.Equal(6, Actions.deadCounter);
		Seconds(3.1f);
		Assert.Equal(Enumerable.Range(0, 8), Shown(control));
		Assert.True(On(control.company2) && On(control.company4));

		EngineHost.Clear();
		// deadCounter is preset to 9 so the assert below shows that level 21 leaves it as it is;
		// at that level no child is shown, even after the delay.
		Actions.deadCounter = 9;
		control = Enemies(21);
		Seconds(3.1f);
		Assert.Empty(Shown(control));
		Assert.Equal(9, Actions.deadCounter);
	}

	[Fact]
	public void J9_The_chosen_car_is_shown_and_followed()
	{
		// SelectedCar 2 picks the second car, the one placed at x 20; the camera should end 5
		// above and 10 behind it, so its forward is (0,0,0)+(20,0,0) minus (20,5,-10), which is
		// (0,-5,10) normalized.
		PlayerPrefs.SetInt("SelectedCar", 2);
		var cars = new[] { Make("White", null, false), Make("Hummer", null, false), Make("Black", null, false) };
		cars[1].transform.position = new Vector3(20, 0, 0);
		var chooser = Make("Cars").AddComponent<SelectedCar>();
		chooser.car1 = cars[0]; chooser.car2 = cars[1]; chooser.car3 = cars[2];
		var follow = Make("Car Camera").AddComponent<SmoothFollow>();
		Set(follow, "carWhite", cars[0].transform); Set(follow, "carHummer", cars[1].transform); Set(follow, "carBlack", cars[2].transform);
		// Height damping is set high so that the two frames below are enough for the camera to
		// reach the asserted height.
		Set(follow, "heightDamping", 60f);
		Frame(2);
		Assert.Equal(new[] { cars[1] }, cars.Where(On));
		Near(new Vector3(20, 5, -10), follow.transform.position);
		Near(new Vector3(0, -5, 10).normalized, follow.transform.forward);
	}

	/// <summary>
	/// Holds the steering camera made by the last Controls call, so a test can check whether the
	/// control mode turned it on.
	/// </summary>
	static GameObject steeringCamera;

	/// <summary>
	/// Builds a UI controller on a level Canvas with the objects it uses, writes CarControl and
	/// LevelCondition (level 5 unless given), then runs one frame.
	/// </summary>
	static UIController Controls(int carControl, int level = 5)
	{
		PlayerPrefs.SetInt("CarControl", carControl);
		PlayerPrefs.SetInt("LevelCondition", level);
		steeringCamera = Make("Steering Camera");
		var ui = Canvas().AddComponent<UIController>();
		ui.roadBarriers = Make("Road Barriers");
		ui.gateOpeningTrigger = Make("Gate Opening Trigger");
		ui.pauseBluer = Make("Blur", null, false);
		ui.pausePannel = Make("Pause Panel");
		ui.pausePannel.AddComponent<Animation>();
		ui.loading = Make("Loading", null, false);
		ui.pau = new Sprite(); ui.pla = new Sprite();
		Frame();
		return ui;
	}

	[Fact]
	public void J10_Level_one_opens_the_road_and_the_control_mode_picks_its_controls()
	{
		// FireButton and Race are preset to non-zero so the asserts show that level 1 resets both
		// to 0.
		PlayerPrefs.SetInt("FireButton", 1);
		PlayerPrefs.SetFloat("Race", 1);
		var ui = Controls(2, 1);
		Assert.False(On(ui.roadBarriers));
		Near(new Vector3(63, 15.41f, 55), ui.gateOpeningTrigger.transform.localScale);
		Assert.Equal(0, PlayerPrefs.GetInt("FireButton"));
		Assert.Equal(0, PlayerPrefs.GetFloat("Race"));
		Assert.True(On(Child(ui.gameObject, 3)) && On(Child(ui.gameObject, 4)) && !On(steeringCamera));

		EngineHost.Clear();
		// Mode 0 at level 5 keeps the barriers, turns the steering camera on, leaves canvas child
		// 3 off and leaves the gate trigger at scale one.
		ui = Controls(0);
		Assert.True(On(ui.roadBarriers) && On(steeringCamera) && !On(Child(ui.gameObject, 3)));
		Near(Vector3.one, ui.gateOpeningTrigger.transform.localScale);
	}

	[Fact]
	public void J11_Held_buttons_write_the_driving_keys_and_tilt_steers_beyond_its_dead_zone()
	{
		var ui = Controls(2);
		// A held button is written on the next frame, so a Frame runs between press and assert; a
		// release writes 0 at once, as the asserts after the OnPointerUp calls with no frame show.
		ui.OnPointerDown_Up();
		Frame();
		Assert.Equal(1, PlayerPrefs.GetFloat("Race"));
		ui.OnPointerUp_Up();
		ui.OnPointerDown_Down();
		Frame();
		Assert.Equal(-1, PlayerPrefs.GetFloat("Race"));
		ui.OnPointerUp_Down();
		Assert.Equal(0, PlayerPrefs.GetFloat("Race"));
		// With left and right both held steer reads 1, and it stays 1 until right is released too.
		ui.OnPointerDown_Left();
		ui.OnPointerDown_Right();
		Frame();
		Assert.Equal(1, PlayerPrefs.GetFloat("steer"));
		ui.OnPointerUp_Left();
		Assert.Equal(1, PlayerPrefs.GetFloat("steer"));
		ui.OnPointerUp_Right();
		Assert.Equal(0, PlayerPrefs.GetFloat("steer"));
		ui.OnPointerDown_Up();
		ui.OnPointerDown_Break();
		ui.OnPointerDown_Boost();
		Frame();
		// Up, Break and Boost held together leave Race at 0, while Break and Boost read 1.
		Assert.Equal(new[] { 0f, 1f, 1f }, new[] { "Race", "Break", "Boost" }.Select(PlayerPrefs.GetFloat));
		ui.OnPointerUp_Up();
		ui.OnPointerUp_Break();
		ui.OnPointerUp_Boost();
		Assert.Equal(new[] { 0f, 0f }, new[] { "Break", "Boost" }.Select(PlayerPrefs.GetFloat));
		ui.OnPointerDown_Fire();
		Assert.Equal(1, PlayerPrefs.GetInt("FireButton"));
		ui.OnPointerUp_Fire();
		Assert.Equal(0, PlayerPrefs.GetInt("FireButton"));

		EngineHost.Clear();
		Controls(1);
		// In tilt mode, x 0.35 and -0.5 pass straight through to steer, while 0.05 falls inside
		// the dead zone and gives 0.
		foreach (var (tilt, steer) in new[] { (0.35f, 0.35f), (0.05f, 0f), (-0.5f, -0.5f) })
		{
			EngineHost.Tilt(new Vector3(tilt, 0, 0));
			Frame();
			Assert.Equal(steer, PlayerPrefs.GetFloat("steer"));
		}
	}

	[Fact]
	public void J12_Open_pauses_and_resumes_and_the_menu_buttons_restore_time_and_sound()
	{
		var ui = Controls(2);
		// Canvas child 16 carries the pause button's Image; its sprite is pla while paused and pau
		// while running.
		var pauseButton = Child(ui.gameObject, 16).GetComponent<Image>();
		// The first Open mutes sound and writes u to Pause but keeps timeScale 1; time stops and
		// the blur shows only after 0.9 seconds, while a second Open resumes everything at once.
		ui.Open();
		Assert.Same(ui.pla, pauseButton.sprite);
		Assert.Equal("u", PlayerPrefs.GetString("Pause"));
		Assert.True(AudioListener.pause && AudioListener.volume == 0 && Time.timeScale == 1);
		Seconds(0.9f);
		Assert.True(Time.timeScale == 0 && On(ui.pauseBluer));
		ui.Open();
		Assert.Same(ui.pau, pauseButton.sprite);
		Assert.True(Time.timeScale == 1 && !On(ui.pauseBluer) && !AudioListener.pause && AudioListener.volume == 1);

		EngineHost.Clear();
		// With Pause already ac and level 1000, Open leaves that key unchanged.
		PlayerPrefs.SetString("Pause", "ac");
		ui = Controls(2, 1000);
		ui.Open();
		Assert.Equal("ac", PlayerPrefs.GetString("Pause"));
		Seconds(0.9f);
		// MainMenu restores time and sound and shows loading; Restart, run with time stopped,
		// loads Level1 and sets timeScale back to 1.
		ui.MainMenu();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Time.timeScale == 1 && !AudioListener.pause && On(ui.loading));
		Time.timeScale = 0;
		ui.Restart();
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void J14_Skip_puts_the_van_at_the_fight_place_and_sets_up_the_fight()
	{
		var ui = Controls(2);
		ui.directionalLight = Make("Directional Light");
		ui.directionalLight.AddComponent<Light>();
		ui.police = Make("Marine_troop", null, false); ui.enemyCar = Make("Enemy Car", null, false);
		ui.cnCamera = Make("CNControlCamera", null, false); ui.convict = Make("fatguy", null, false);
		ui.convict.AddComponent<Animator>();
		ui.dummyCarCamera = Make("Dummy Car Camera");
		var place = Make("Fight Place");
		place.transform.position = new Vector3(5, 0, 7);
		place.transform.Rotate(0, 45, 0);
		// Skip gets no reference to the van; the van carries the Dummy Car tag.
		var van = Make("Van", null, true, "Dummy Car");
		var route = van.AddComponent<Traffic>();
		van.AddComponent<Rigidbody>();
		ui.Skip();
		// The van takes the place's position (5,0,7) and its 45 degree yaw, its route is disabled,
		// its body is frozen and the dummy car camera is destroyed.
		Near(place.transform.position, van.transform.position);
		Assert.Equal(45, van.transform.eulerAngles.y, 2);
		Assert.False(route.enabled);
		Assert.Equal(RigidbodyConstraints.FreezeAll, van.GetComponent<Rigidbody>().constraints);
		Assert.False(ui.dummyCarCamera);
		Assert.True(On(ui.police) && On(ui.enemyCar) && On(ui.cnCamera) && On(ui.convict));
		// Canvas children 3 and 4 are already on in mode 2, so they are left out; beyond those,
		// Skip turns on only 5, 7 and 12.
		Assert.Equal(new[] { 5, 7, 12 }, Enumerable.Range(0, 17).Where(i => On(Child(ui.gameObject, i))).Except(new[] { 3, 4 }));
		Assert.Equal(0.49f, ui.convict.GetComponent<Animator>().GetFloat("Convict Speed"));
		Assert.Equal(2, ui.directionalLight.GetComponent<Light>().intensity);
	}
}
