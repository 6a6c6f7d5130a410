/*
 * Checks the launch loading screen and the main menu: the keys loading resets, how the Sound key
 * drives the listener and icons, the three control modes, the settings panel, and the Play,
 * more-games and quit buttons. Menu builds the menu with inactive children 0 to 2, child 2 being
 * the settings panel, and runs one frame before the checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Host
{
	[Fact]
	public void J1_Loading_resets_the_launch_keys_and_asks_for_the_main_menu()
	{
		// Each launch key is preset to 5 so the assert shows that loading writes 0 to every one;
		// -1 is Unity's never-sleep timeout.
		string[] keys = { "ACU", "LevelCB", "CBGameOver", "ACGameOver", "AdColony", "ADAD", "Setting" };
		foreach (var key in keys)
			PlayerPrefs.SetInt(key, 5);
		var loading = Make("Loading").AddComponent<Loading>();
		Frame();
		Assert.All(keys, key => Assert.Equal(0, PlayerPrefs.GetInt(key)));
		Assert.Equal(-1, Screen.sleepTimeout);
		// LoadingBarMoment is sent by name and asks for MainMenu.
		loading.gameObject.SendMessage("LoadingBarMoment");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	static MainMenu Menu()
	{
		var o = Make("Main Menu");
		o.AddComponent<AudioSource>();
		Path(o, 2);
		var menu = o.AddComponent<MainMenu>();
		menu.sou = Make("Sound", null, false); menu.mut = Make("Mute", null, false);
		menu.loading = Make("Loading", null, false); menu.ads = Make("Ads", null, false); menu.quit = Make("Quit", null, false);
		menu.steering = Make("Steering"); menu.tilt = Make("Tilt"); menu.button = Make("Button");
		Frame();
		return menu;
	}

	[Fact]
	public void J2_The_first_visit_opens_the_settings_and_the_sound_key_sets_the_listener()
	{
		// With no Setting key the menu opens the settings panel and stores 100 in Setting; an
		// unset Sound key leaves sound on at volume 1.
		var menu = Menu();
		Assert.True(On(Child(menu.gameObject, 2)));
		Assert.Equal(100, PlayerPrefs.GetInt("Setting"));
		Assert.True(On(menu.sou) && !On(menu.mut) && !AudioListener.pause && AudioListener.volume == 1);

		EngineHost.Clear();
		// Sound 1 means muted: the panel stays shut, the mute icon shows and the listener is
		// paused at volume 0.
		PlayerPrefs.SetInt("Sound", 1);
		menu = Menu();
		Assert.False(On(Child(menu.gameObject, 2)));
		Assert.True(On(menu.mut) && !On(menu.sou) && AudioListener.pause && AudioListener.volume == 0);
	}

	[Fact]
	public void J3_Sound_flips_the_key_the_icons_and_the_listener()
	{
		var menu = Menu();
		menu.Sound();
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.True(On(menu.mut) && !On(menu.sou) && AudioListener.pause && AudioListener.volume == 0);
		menu.Sound();
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.True(On(menu.sou) && !On(menu.mut) && !AudioListener.pause && AudioListener.volume == 1);
	}

	[Fact]
	public void J4_Control_modes_leave_one_indicator_and_the_settings_panel_opens_and_closes()
	{
		var menu = Menu();
		// Telt, ButtonContol and Steering store 1, 2 and 0 in CarControl, which is (mode + 1) % 3,
		// and each one leaves only its own indicator on.
		var modes = new (System.Action pick, GameObject shown)[] { (menu.Telt, menu.tilt), (menu.ButtonContol, menu.button), (menu.Steering, menu.steering) };
		for (int mode = 0; mode < 3; mode++)
		{
			modes[mode].pick();
			Assert.Equal((mode + 1) % 3, PlayerPrefs.GetInt("CarControl"));
			Assert.Equal(new[] { modes[mode].shown }, new[] { menu.steering, menu.tilt, menu.button }.Where(On));
		}
		menu.SettingClose();
		Assert.False(On(Child(menu.gameObject, 2)));
		menu.Setting();
		Assert.True(On(Child(menu.gameObject, 2)));
	}

	[Fact]
	public void J5_Play_shows_ads_once_per_launch_and_the_quit_dialog_follows_escape()
	{
		var menu = Menu();
		// The first Play shows ads rather than loading, sets ACU to 1 and asks for Vehicle
		// Selection; the level name is then cleared so the second Play can be seen to load it
		// again, this time showing loading.
		menu.Play();
		Assert.True(On(menu.ads) && !On(menu.loading));
		Assert.Equal(1, PlayerPrefs.GetInt("ACU"));
		Assert.Equal("Vehicle Selection", Application.loadedLevelName);
		Application.LoadLevel("");
		menu.Play();
		Assert.True(On(menu.loading));
		Assert.Equal("Vehicle Selection", Application.loadedLevelName);

		// MoreGames and Yes run inside Console because the host writes OpenURL and Quit to
		// standard output.
		Assert.Contains("OpenURL: https://play.google.com/store/apps/developer", Console(menu.MoreGames));
		EngineHost.KeyDown(KeyCode.Escape);
		Frame();
		Assert.True(On(menu.quit));
		menu.No();
		Assert.False(On(menu.quit));
		Assert.Contains("Quit", Console(menu.Yes));
	}
}
