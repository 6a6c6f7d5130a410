/*
 * Tests the GameOver results screen. Results writes the condition and level prefs, builds the
 * panel tree the component shows and hides, and runs a frame. The tests check which panels, stars
 * and popups are on, the ad and rate-us prefs it leaves, and what each button does to level prefs
 * and the loaded scene.
 */
using UnityEngine;
using Xunit;

public class GameOverTests : Host
{
	/// <summary>
	/// Builds panel 0 with a win branch holding paths 0, 0, 5 and 0, 0, 0, 0, plus a loss branch 0,
	/// 1. Only the root panel starts active.
	/// </summary>
	static GameOver Results(int condition, int level = 5, int unlocked = 5)
	{
		PlayerPrefs.SetInt("Condition", condition);
		PlayerPrefs.SetInt("LevelCondition", level);
		PlayerPrefs.SetInt("UnlockedLevel", unlocked);
		var o = Make("Game Over");
		o.AddComponent<AudioSource>();
		Path(o, 0, 0, 5);
		Path(o, 0, 0, 0, 0);
		Path(o, 0, 1);
		Child(o, 0).SetActive(true);
		var results = o.AddComponent<GameOver>();
		results.rateUs = Make("Rate Us", null, false);
		results.rateUs.AddComponent<Animation>();
		results.adCamera = Make("Ad Camera");
		Make("Ad", results.adCamera);
		results.loading = Make("Loading", null, false);
		results.gameLoseSound = new AudioClip();
		Frame();
		return results;
	}

	static bool Shown(GameOver results, params int[] path) => On(Child(results.gameObject, path));

	[Fact]
	public void J25_A_win_shows_its_panel_star_and_rate_us_and_a_loss_its_panel_and_sound()
	{
		PlayerPrefs.SetInt("StarCondition", 2);
		var results = Results(1);
		Assert.True(Shown(results, 0, 0) && Shown(results, 0, 0, 0, 0) && Shown(results, 0, 0, 5) && On(results.rateUs));
		Assert.False(Shown(results, 0, 1));
		// From unset, a win leaves CBGameOver and ADAD at 1; from 2 and 0 they end at 0.
		Assert.Equal(1, PlayerPrefs.GetInt("CBGameOver"));
		Assert.Equal(1, PlayerPrefs.GetInt("ADAD"));

		EngineHost.Clear();
		PlayerPrefs.SetInt("RateUs", 1);
		PlayerPrefs.SetInt("CBGameOver", 2);
		PlayerPrefs.SetInt("ADAD", 0);
		results = Results(1);
		// A RateUs pref of 1 keeps the popup hidden.
		Assert.False(On(results.rateUs));
		Assert.Equal(0, PlayerPrefs.GetInt("CBGameOver"));
		Assert.Equal(0, PlayerPrefs.GetInt("ADAD"));

		EngineHost.Clear();
		PlayerPrefs.SetInt("ACGameOver", 2);
		results = Results(2, 20, 20);
		Assert.True(Shown(results, 0, 1) && !Shown(results, 0, 0) && !Shown(results, 0, 0, 5));
		// A loss plays exactly one one-shot, the lose clip.
		Assert.Same(results.gameLoseSound, Assert.Single(results.GetComponent<AudioSource>().OneShots));
		Assert.Equal(0, PlayerPrefs.GetInt("ACGameOver"));
	}

	[Fact]
	public void J26_The_result_buttons_move_on_replay_leave_and_rate()
	{
		var results = Results(1);
		results.Next();
		Assert.Equal(6, PlayerPrefs.GetInt("LevelCondition"));
		Assert.Equal(6, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("AdColony"));
		Assert.True(On(results.loading) && !On(Child(results.adCamera, 0)));
		Assert.Equal("Level1", Application.loadedLevelName);
		results.MainMenu();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		results.Restart();
		Assert.Equal("Level1", Application.loadedLevelName);

		results.Cross();
		Assert.True(results.rateUs.GetComponent<Animation>().IsPlaying("Rate Us Go"));
		// Cross only plays the popup's exit clip; opening either store link is what sets RateUs to
		// 1.
		Assert.Equal(0, PlayerPrefs.GetInt("RateUs"));
		Assert.Contains("OpenURL: https://www.facebook.com/", Console(results.Facebook));
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
		PlayerPrefs.SetInt("RateUs", 0);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details", Console(results.GooglePlay));
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
	}

	[Fact]
	public void Next_moves_the_level_unlocks_at_the_front_stops_at_twenty_and_picks_the_unlocked_car()
	{
		// Rows are level, unlocked, then the expected level, unlocked and car. Unlocking moves
		// only when level equals unlocked, so 3 of 5 gives 4 and 5. Level 20 stays, and 12 of 10
		// is left as is. Unlocked 10 gives car 1, 11 gives 2, and 16 or 20 give 3.
		var cases = new (int level, int unlocked, int nextLevel, int nextUnlocked, int car)[]
		{
			(3, 5, 4, 5, 1), (10, 10, 11, 11, 2), (15, 15, 16, 16, 3), (20, 20, 20, 20, 3), (12, 10, 12, 10, 1),
		};
		foreach (var c in cases)
		{
			EngineHost.Clear();
			PlayerPrefs.SetInt("SelectedCar", 1);
			Results(1, c.level, c.unlocked).Next();
			Assert.Equal((c.nextLevel, c.nextUnlocked, c.car), (PlayerPrefs.GetInt("LevelCondition"), PlayerPrefs.GetInt("UnlockedLevel"), PlayerPrefs.GetInt("SelectedCar")));
		}
	}

	[Fact]
	public void J27_Twinkel_shows_the_second_star_and_for_three_the_third_half_a_second_later()
	{
		// Star 2 shows at once for 2 or 3 stars, and star 3 only after 0.6 seconds and only for 3.
		foreach (var stars in new[] { 1, 2, 3 })
		{
			EngineHost.Clear();
			PlayerPrefs.SetInt("StarCondition", stars);
			var o = Make("Stars");
			o.AddComponent<AudioSource>();
			var twinkle = o.AddComponent<StarSound>();
			twinkle.star2 = Make("Star 2", null, false);
			twinkle.star3 = Make("Star 3", null, false);
			Frame();
			o.SendMessage("Twinkel");
			Assert.Equal(stars > 1, On(twinkle.star2));
			Assert.False(On(twinkle.star3));
			Seconds(0.6f);
			Assert.Equal(stars == 3, On(twinkle.star3));
		}
	}
}
