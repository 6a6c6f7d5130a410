/*
 * Tests the police Controler, gunman Actions, escort Company, AimPoint, ConvictControl and
 * CNTouchpad through built scenes, frames and elapsed seconds. Police builds a full controller
 * with support children, a muzzle and a life bar. Target builds a disabled one whose life the
 * gunmen lower. Stick writes the xaxis and yaxis prefs that steer Controler, and the touchpad test
 * shows the pad writing xaxis too. The static Actions.deadCounter decides whether gunmen remain,
 * so each test that depends on it sets it explicitly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : Host
{
	/// <summary>
	/// Overwritten by each Police or Target call; tests read whatever the last call built.
	/// </summary>
	static GameObject canvas, support, muzzle;

	/// <summary>
	/// The same life goes to both the Life pref and the controller field, so a test starts with
	/// them in agreement.
	/// </summary>
	static Controler Police(int life = 30)
	{
		PlayerPrefs.SetInt("Life", life);
		support = Make("Support");
		for (int i = 0; i < 4; i++)
		{
			// Each of the four support slots gets an active parent and an active child 0. Child 1
			// is the swapped-in entry that Swapped reads.
			Path(support, i, 1).transform.parent.gameObject.SetActive(true);
			Child(support, i, 0).SetActive(true);
		}
		// J17 expects the rifle flash to be parented to this object.
		muzzle = Make("Muzzle", null, true, "Fire Muzzle Point");
		canvas = Canvas();
		var o = Make("Marine_troop");
		o.AddComponent<Animator>();
		var police = o.AddComponent<Controler>();
		police.life = life;
		police.limitX = police.limitY = 0.5f;
		police.speedRotateAngle = 90;
		police.speedRotateAngleA = 60;
		police.lifeBar = Make("Life Bar");
		// Three life bar segments start on; the bar test reads them back in order 0 to 2.
		for (int i = 0; i < 3; i++)
			Path(police.lifeBar, i).SetActive(true);
		police.blood = Make("Blood", null, false);
		Frame();
		return police;
	}

	/// <summary>
	/// Controler reads its stick input from these two prefs, not from a parameter.
	/// </summary>
	static void Stick(float x, float y)
	{
		PlayerPrefs.SetFloat("xaxis", x);
		PlayerPrefs.SetFloat("yaxis", y);
	}

	[Fact]
	public void J17_The_police_runs_by_the_stick_fires_and_dies_into_a_ragdoll()
	{
		var police = Police();
		police.anim.SetFloat("Run", 6);
		Stick(0, 1);
		PlayerPrefs.SetInt("FireButton", 1);
		Frame(30);
		Assert.Equal(1, police.anim.GetFloat("Speed"));
		Assert.True(police.anim.GetBool("Fire"));
		// Stick (0, 1) for 30 frames is expected to move the police to z = 3, to two decimals.
		Assert.Equal(3, police.transform.position.z, 2);

		police.gameObject.SendMessage("FireMoment");
		var flash = GameObject.Find("Rifle(Clone)");
		Assert.Same(muzzle.transform, flash.transform.parent);
		Assert.Equal(270, flash.transform.localEulerAngles.z, 2);
		Seconds(0.2f);
		// Unity's bool conversion is false for a destroyed object, so the flash must be gone
		// within 0.2 seconds.
		Assert.False(flash);

		// Zero life disables the police, spawns a ragdoll clone, hides canvas entry 5 and, after
		// 2.6 seconds, loads GameOver with Condition 2.
		police.life = 0;
		Frame();
		Assert.False(On(police.gameObject));
		Assert.NotNull(GameObject.Find("Marine_troop Ragdoll(Clone)"));
		Assert.False(On(Child(canvas, 5)));
		Seconds(2.6f);
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("Condition"));
	}

	[Fact]
	public void Each_third_of_life_lost_hides_a_bar_segment_bleeds_and_swaps_the_support_once()
	{
		var police = Police();
		// The one-shot list is captured once and grows in place, so later counts are cumulative.
		var sounds = police.aud.OneShots;
		bool[] Bar() => Enumerable.Range(0, 3).Select(i => On(Child(police.lifeBar, i))).ToArray();
		int[] Swapped() => Enumerable.Range(0, 4).Where(i => On(Child(support, i, 1))).ToArray();
		// With life 30, 29 hides segment 2 and 20 keeps it that way. Segment 1 goes at 19, and 0
		// hides all three. The support swap follows the same steps: slots 0 and 2 swap first, then
		// all four.
		police.life = 29;
		Frame();
		Assert.Equal(new[] { true, true, false }, Bar());
		Assert.True(On(police.blood));
		Assert.Equal(new[] { 0, 2 }, Swapped());
		Seconds(0.6f);
		Assert.False(On(police.blood));
		police.life = 20;
		Frame();
		Assert.Equal(new[] { true, true, false }, Bar());
		police.life = 19;
		Frame(3);
		Assert.Equal(new[] { true, false, false }, Bar());
		Assert.Equal(new[] { 0, 1, 2, 3 }, Swapped());
		// Two sounds after two lost segments, and two more by the time life reaches 0.
		Assert.Equal(2, sounds.Count);
		police.life = 0;
		Frame();
		Assert.Equal(new[] { false, false, false }, Bar());
		Assert.Equal(4, sounds.Count);
	}

	[Fact]
	public void The_stick_picks_one_of_eight_directions_the_first_match_winning()
	{
		var police = Police();
		// Each row is stick x, y, then the expected Speed and yaw after one frame from identity
		// rotation. Diagonals turn by 1.5, straight sideways by 1.
		var moves = new (float x, float y, float speed, float turn)[]
		{
			(0, 1, 1, 0), (0, -1, -1, 0), (1, 0, 0, 1), (-1, 0, 0, -1),
			(1, 1, 1, 1.5f), (-1, 1, 1, -1.5f), (1, -1, -1, -1.5f), (-1, -1, -1, 1.5f),
		};
		foreach (var m in moves)
		{
			police.transform.rotation = Quaternion.identity;
			Stick(m.x, m.y);
			Frame();
			Assert.Equal(m.speed, police.anim.GetFloat("Speed"));
			// LerpAngle with t = 1 returns the signed shortest angle, so a yaw of 358.5 reads as
			// -1.5.
			Assert.Equal(m.turn, Mathf.LerpAngle(0, police.transform.eulerAngles.y, 1), 2);
		}
	}

	[Fact]
	public void J18_A_drag_on_the_touch_stick_moves_the_police_until_the_finger_lifts()
	{
		var police = Police();
		var cam = Make("CNControlCamera");
		cam.AddComponent<Camera>();
		var pad = Make("Touchpad", cam).AddComponent<CNTouchpad>();
		int moves = 0;
		pad.ControllerMovedEvent += (input, controller) => moves++;
		// After its first frame a Moved phase turns into Stationary, so Finger(10, 90, Moved)
		// sends one move and then a held finger.
		void Finger(float x, float y, TouchPhase phase, int frames = 2)
		{
			for (int i = 0; i < frames; i++)
			{
				EngineHost.Touches(new Touch(1, new Vector2(x, y), phase));
				Frame();
				phase = phase == TouchPhase.Moved ? TouchPhase.Stationary : phase;
			}
		}
		Finger(10, 10, TouchPhase.Began, 1);
		Finger(10, 90, TouchPhase.Moved);
		// The touch that begins at (10, 10) never raises a move event.
		Assert.Equal(0, moves);
		Finger(400, 240, TouchPhase.Began, 1);
		Finger(400, 300, TouchPhase.Moved);
		// A 60-pixel upward drag from (400, 240) yields axis (0, 1) and full forward speed.
		Assert.Equal(new Vector2(0, 1), pad.CurrentAxisValues);
		Assert.Equal(1, police.anim.GetFloat("Speed"));
		Finger(500, 300, TouchPhase.Moved);
		Assert.Equal(1, PlayerPrefs.GetFloat("xaxis"));
		Assert.True(police.transform.eulerAngles.y > 0);
		// Lifting the finger zeroes both axis prefs. The three events counted are the two drags
		// and the lift.
		Finger(500, 300, TouchPhase.Ended);
		Assert.Equal(new[] { 0f, 0f }, new[] { "xaxis", "yaxis" }.Select(PlayerPrefs.GetFloat));
		Assert.Equal(3, moves);
		// With the axes at 0, five more frames must leave Speed at 0 and the police in place.
		Vector3 at = police.transform.position;
		Frame(5);
		Assert.Equal(0, police.anim.GetFloat("Speed"));
		Near(at, police.transform.position);
	}

	[Fact]
	public void J19_The_crosshair_reddens_on_a_gunman_in_range_and_fire_takes_lives_or_kills_the_prisoner()
	{
		var cam = Make("Main Camera");
		Make("Eye", cam);
		var aim = cam.AddComponent<AimPoint>();
		aim.aimWhite = aim.aimRed = new Texture2D(32, 32);
		aim.convictKill = Make("Convict Killed", null, false);
		var gunman = Make("ContractKiller 1");
		var actions = gunman.AddComponent<Actions>();
		// The gunman's own Actions update is off, so only the aim changes its life.
		actions.enabled = false;
		actions.isAliveE = true;
		actions.life = 5;
		Make("Body", gunman, true, "ContractKiller").AddComponent<BoxCollider>();
		gunman.transform.position = new Vector3(0, 0, 10);
		Frame();
		Assert.True(aim.active);
		Assert.Equal("ContractKiller 1", PlayerPrefs.GetString("CurrentEnemy"));
		// This pref is never cleared, so the prisoner below is also shot.
		PlayerPrefs.SetInt("FireButton", 1);
		Frame(3);
		// Three frames of fire take 5 to 2, one life per frame.
		Assert.Equal(2, actions.life);
		// At z = 29.5 with active cleared by hand, a frame must not re-arm the aim or cost life.
		gunman.transform.position = new Vector3(0, 0, 29.5f);
		aim.active = false;
		Frame();
		Assert.False(aim.active);
		Assert.Equal(2, actions.life);

		gunman.SetActive(false);
		var prisoner = Make("fatguy");
		prisoner.transform.position = new Vector3(0, 0, 10);
		prisoner.AddComponent<BoxCollider>();
		prisoner.AddComponent<Rigidbody>();
		prisoner.AddComponent<Animator>();
		var convict = prisoner.AddComponent<ConvictControl>();
		Frame(2);
		// Two frames on a prisoner in the sights mark it Dead and show the convict-killed object.
		Assert.True(prisoner.GetComponent<Animator>().GetBool("Dead") && On(aim.convictKill));
		Assert.False(convict.enabled || prisoner.GetComponent<BoxCollider>().enabled);
		Assert.Equal(RigidbodyConstraints.FreezeAll, prisoner.GetComponent<Rigidbody>().constraints);
		Seconds(2.6f);
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("Condition"));
	}

	/// <summary>
	/// Builds a gunman with three lives already aimed at the given police.
	/// </summary>
	static Actions Gunman(string name, Controler police)
	{
		var o = Make(name);
		o.AddComponent<Animator>();
		// J20 reads this index chain back as the parent of the gun flashes.
		Path(o, 2, 2, 0, 0, 1, 0, 0, 0, 4, 0, 0);
		var gunman = o.AddComponent<Actions>();
		gunman.policeControler = police;
		gunman.police = police.gameObject;
		gunman.life = 3;
		gunman.isAliveE = true;
		return gunman;
	}

	/// <summary>
	/// The controller is disabled, so its own update cannot change the life the gunmen lower. At x
	/// = 10 it forces a shooter to turn toward +x.
	/// </summary>
	static Controler Target()
	{
		canvas = Canvas();
		var police = Make("Marine_troop").AddComponent<Controler>();
		police.enabled = false;
		police.life = 10;
		police.transform.position = new Vector3(10, 0, 0);
		return police;
	}

	static bool Firing(Actions gunman) => gunman.GetComponent<Animator>().GetBool("Firing");

	[Fact]
	public void J20_Gunmen_turn_and_fire_at_the_police_walkers_stop_at_their_stance_and_the_last_death_shows_victory()
	{
		var police = Target();
		var shooter = Gunman("ContractKiller 1", police);
		var walker = Gunman("ContractKiller 4", police);
		// Two for the two gunmen here; victory shows only once both deaths bring it to 0.
		Actions.deadCounter = 2;
		Frame();
		Assert.True(walker.GetComponent<Animator>().GetBool("walktorun"));
		var stance = Trigger("ContractKiller 4 Trigger");
		Touch(walker, "OnTriggerEnter", stance);
		// The stance trigger is destroyed once the walker reaches it.
		Assert.True(walker.triggerStance && !stance);
		Assert.True(walker.GetComponent<Animator>().GetBool("runtowalk"));

		Touch(shooter, "OnTriggerEnter", police.gameObject);
		Frame(30);
		Assert.True(shooter.transform.forward.x > 0.99f && Firing(shooter));
		shooter.gameObject.SendMessage("FireMoment");
		var flashes = Child(shooter.gameObject, 2, 2, 0, 0, 1, 0, 0, 0, 4, 0, 0);
		Assert.Equal("Gun(Clone)", flashes.transform.GetChild(0).name);
		Assert.Single(shooter.aud.OneShots);
		Assert.Equal(9, police.life);
		Seconds(0.2f);
		Assert.Equal(0, flashes.transform.childCount);
		Touch(shooter, "OnTriggerExit", police.gameObject);
		Frame();
		Assert.False(Firing(shooter));

		int last = -1;
		for (int i = 0; i < 20; i++)
		{
			shooter.Damage();
			// C# evaluates the first argument before the assignment in the second, so each call's
			// DamageID is compared with the previous one.
			Assert.NotEqual(last, last = shooter.GetComponent<Animator>().GetInteger("DamageID"));
		}

		Touch(shooter, "OnTriggerEnter", police.gameObject);
		shooter.life = 0;
		Frame(2);
		Assert.Equal(1, Actions.deadCounter);
		Assert.False(shooter.isAliveE || On(Child(canvas, 10)) || Firing(shooter));
		walker.life = 0;
		Frame();
		Assert.Equal(0, Actions.deadCounter);
		Assert.True(On(Child(canvas, 10)));
	}

	[Fact]
	public void A_gunman_fires_bursts_of_three_to_six_then_rests_five_seconds_and_stops_when_the_police_is_dead()
	{
		var police = Target();
		var shooter = Gunman("ContractKiller 1", police);
		Touch(shooter, "OnTriggerEnter", police.gameObject);
		for (int shot = 1; shot <= 7; shot++)
		{
			Frame();
			// Firing must hold before shots 1 to 4, and after seven shots it must be off.
			Assert.True(shot > 4 || Firing(shooter));
			shooter.FireMoment();
		}
		Frame();
		Assert.False(Firing(shooter));
		// The rest lasts between 4.9 and 5.1 seconds before firing starts again.
		Seconds(4.9f);
		Assert.False(Firing(shooter));
		Seconds(0.2f);
		Assert.True(Firing(shooter));
		police.life = 0;
		Frame();
		Assert.False(shooter.isAliveE);
	}

	[Fact]
	public void J21_Escorts_start_firing_later_reload_every_few_shots_and_stop_with_the_last_gunman()
	{
		// A count of 1 means one gunman is still alive, which keeps the escort in the fight.
		Actions.deadCounter = 1;
		var o = Make("Company 1");
		o.AddComponent<AudioSource>();
		var escort = o.AddComponent<Company>();
		escort.anim = o.AddComponent<Animator>();
		escort.muzzlePosition = Make("Muzzle");
		Frame();
		Assert.InRange(escort.shotsPerReload, 3, 6);
		Assert.InRange(escort.firingDelay, 6, 12);
		// Firing must still be off just before firingDelay and on just after it.
		Seconds(escort.firingDelay - 0.1f);
		Assert.False(escort.anim.GetBool("Firing"));
		Seconds(0.2f);
		Assert.True(escort.anim.GetBool("Firing"));
		for (int shot = 1; shot <= escort.shotsPerReload; shot++)
		{
			Assert.False(escort.anim.GetBool("Reload"));
			escort.FireMoment();
		}
		Assert.True(escort.anim.GetBool("Reload"));
		// One flash per shot sits under the muzzle until 0.2 seconds pass.
		Assert.Equal(escort.shotsPerReload, escort.muzzlePosition.transform.childCount);
		Assert.Equal("Rifle(Clone)", escort.muzzlePosition.transform.GetChild(0).name);
		Seconds(0.2f);
		Assert.Equal(0, escort.muzzlePosition.transform.childCount);
		// Police() adds its own muzzle; both FireMoment flashes must be gone within 0.2 seconds.
		var police = Police();
		escort.FireMoment();
		police.FireMoment();
		Seconds(0.2f);
		Assert.Null(GameObject.Find("Rifle(Clone)"));
		Actions.deadCounter = 0;
		escort.FireMoment();
		Assert.False(escort.anim.GetBool("Firing"));
		// The escort is fired shotsPerReload + 2 times but plays one sound fewer: with 4 it is 6
		// calls and 5 sounds. The call made once the count is 0 only clears Firing.
		Assert.Equal(escort.shotsPerReload + 1, o.GetComponent<AudioSource>().OneShots.Count);
	}

	[Fact]
	public void J22_The_prisoner_flees_surrenders_and_once_every_gunman_is_dead_is_arrested_and_the_drive_starts()
	{
		PlayerPrefs.SetInt("SelectedCar", 3);
		PlayerPrefs.SetInt("CarControl", 2);
		Make("Steering Camera");
		Make("CNControlCamera");
		Make("Ware House");
		canvas = Canvas();
		var ui = canvas.AddComponent<UIController>();
		var police = Make("Marine_troop");
		Path(police, 2).SetActive(true);
		var prisoner = Make("fatguy");
		var anim = prisoner.AddComponent<Animator>();
		for (int i = 0; i < 4; i++)
			Path(prisoner, i).SetActive(i < 2);
		var convict = prisoner.AddComponent<ConvictControl>();
		convict.cars = Make("Cars");
		for (int i = 0; i < 3; i++)
		{
			var car = Path(convict.cars, i, 5).transform.parent.gameObject;
			car.AddComponent<Rigidbody>().isKinematic = true;
			car.AddComponent<EVP.RigidbodyPause>();
		}
		convict.carCamera = Make("Car Camera", null, false);
		anim.SetFloat("Convict Speed", 0.3f);
		anim.SetFloat("Escape W Speed", 3);
		Frame(20);
		// The prisoner runs 1 unit along z in 20 frames at these speeds.
		Assert.Equal(1, prisoner.transform.position.z, 2);
		police.transform.position = new Vector3(5, 0, 1);
		Touch(convict, "OnTriggerEnter", Trigger("surrender"));
		Assert.Equal(0, anim.GetFloat("Convict Speed"));
		// The surrender trigger stops the prisoner and turns it toward the police at +x.
		Near(new Vector3(1, 0, 0), prisoner.transform.forward);

		var van = Make("White She");
		van.AddComponent<Rigidbody>().isKinematic = true;
		van.AddComponent<EVP.RigidbodyPause>();
		Hit(convict, van);
		// Touching the van hides the prisoner and unpauses the van; the prisoner is switched back
		// on for the arrest steps.
		Assert.False(On(prisoner) || van.GetComponent<Rigidbody>().isKinematic);
		prisoner.SetActive(true);

		Actions.deadCounter = 1;
		Hit(convict, police);
		// While one gunman is alive, touching the police does not arrest the prisoner.
		Assert.False(On(Child(prisoner, 2)));
		Actions.deadCounter = 0;
		PlayerPrefs.SetFloat("xaxis", 1);
		Hit(convict, police);
		Assert.Equal(new[] { false, false, true, true }, Enumerable.Range(0, 4).Select(i => On(Child(prisoner, i))));
		Assert.False(On(Child(police, 2)));
		Assert.Null(GameObject.Find("CNControlCamera"));
		// Arrest swaps children 0 and 1 for 2 and 3, hides the police's child 2, destroys the
		// touch camera and resets xaxis to 0.
		Assert.Equal(0, PlayerPrefs.GetFloat("xaxis"));
		Seconds(2.1f);
		var chosen = Child(convict.cars, 1);
		Assert.True(On(chosen) && On(Child(chosen, 5)) && !On(Child(convict.cars, 2)));
		Assert.False(chosen.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Enumerable.Range(0, 17).Where(i => On(Child(canvas, i))));
		Assert.True(ui.drive && On(convict.carCamera));
		// Both destroyed objects convert to false, as does the warehouse lookup.
		Assert.False(prisoner || police);
		Assert.Null(GameObject.Find("Ware House"));
	}
}
