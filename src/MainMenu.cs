/*
 * Runs the main menu. Start restores the mute state from "Sound" and opens settings on the first
 * visit after launch. The handlers toggle sound, store the control scheme as "CarControl", confirm
 * quitting on Escape, or load vehicle selection.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	void Start()
	{
		// Writing 100 keeps the panel closed on later visits until Loading resets the key to 0 at
		// the next launch.
		if(PlayerPrefs.GetInt("Setting") == 0)
		{
			PlayerPrefs.SetInt ("Setting",100);
			transform.GetChild(2).gameObject.SetActive(true);
		}
		aud = GetComponent<AudioSource>(); 
		click = Resources.Load ("Click") as AudioClip;
		// Sound 0 means audible and 1 means muted, so the unset default of 0 starts with sound on.
		if(PlayerPrefs.GetInt("Sound") == 0)
		{
			sou.gameObject.SetActive(true);
			AudioListener.pause = false;
			AudioListener.volume = 1f;
		}
		else 
		{
			mut.gameObject.SetActive(true);
			AudioListener.pause = true;
			AudioListener.volume = 0f;

		}
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PlayClick ();
			quit.SetActive(true);
		}
	}
	public void Play()
	{
		// The first Play after each launch, with ACU reset by Loading, shows the ads object. Later
		// presses call the interstitial and show the loading object.
		if(PlayerPrefs.GetInt("ACU") == 0)
		{
			ads.SetActive(true);
			PlayerPrefs.SetInt("ACU",1);
		}
		else
		{
			AdMediator.showInterstitial();
			loading.SetActive(true);
		}
		PlayClick ();
		Application.LoadLevel ("Vehicle Selection");
	}
	public void MoreGames()
	{
		PlayClick ();
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Games");
	}
	public void Sound()
	{
		if(PlayerPrefs.GetInt("Sound") == 0)
		{
			PlayerPrefs.SetInt("Sound",1);
			sou.SetActive(false);
			mut.SetActive(true);
			AudioListener.pause = true;
			AudioListener.volume = 0f;
		}
		else
		{
			// The click plays only when unmuting, since the muting branch pauses the listener.
			PlayClick ();
			PlayerPrefs.SetInt("Sound",0);
			sou.SetActive(true);
			mut.SetActive(false);
			AudioListener.pause = false;
			AudioListener.volume = 1f;
		}
	}
	public void Setting()
	{
		PlayClick ();
		transform.GetChild(2).gameObject.SetActive(true);
	}
	public void SettingClose()
	{
		PlayClick ();
		transform.GetChild(2).gameObject.SetActive(false);
	}
	public void Steering()
	{
		PlayClick ();
		// CarControl 0, 1 and 2 select steering, tilt and buttons, and each handler leaves exactly
		// one of the three indicators active.
		PlayerPrefs.SetInt("CarControl",0);
		steering.SetActive(true);
		tilt.SetActive(false);
		button.SetActive(false);
	}
	public void Telt()
	{
		PlayClick ();
		PlayerPrefs.SetInt("CarControl",1);
		steering.SetActive(false);
		tilt.SetActive(true);
		button.SetActive(false);
	}
	public void ButtonContol()
	{
		PlayClick ();
		PlayerPrefs.SetInt("CarControl",2);
		steering.SetActive(false);
		tilt.SetActive(false);
		button.SetActive(true);
	}
	public void Yes()
	{
		PlayClick ();
		Application.Quit();
	}
	public void No()
	{
		PlayClick ();
		quit.SetActive(false);
	}
	public void PlayClick()
	{
		aud.PlayOneShot (click);
	}
	public GameObject sou;
	public GameObject mut;
	public GameObject loading;
	public GameObject steering;
	public GameObject tilt;
	public GameObject button;
	public GameObject quit;
	public GameObject ads;
	AudioSource aud;
	AudioClip click;
}
