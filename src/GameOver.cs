/*
 * Drives the end-of-level screen. Start reads PlayerPrefs keys ("Condition", "StarCondition",
 * "LevelCondition", "RateUs") to choose which child panels to show, and updates per-session
 * counters. Each button handler plays a click, hides any ad camera child, shows the loading object
 * and loads a scene. Restart and Next load the same "Level1" scene and differ only in the
 * PlayerPrefs values they leave behind.
 */
using UnityEngine;
using UnityEngine.UI; 

public class GameOver : MonoBehaviour 
{
	void Start () 
	{
		AdMediator.showInterstitial();
		click = Resources.Load ("Click") as AudioClip;
		aud = GetComponent<AudioSource>(); 

		// Level 20 is the highest value Next advances to. On it this nested child (child 5 of
		// child 0 of child 0) is hidden; on every other level it is shown.
		if(PlayerPrefs.GetInt("LevelCondition") == 20)
		{
			transform.GetChild(0).transform.GetChild(0).transform.GetChild(5).gameObject.SetActive(false);
		}
		else
		{
			transform.GetChild(0).transform.GetChild(0).transform.GetChild(5).gameObject.SetActive(true);
		}
		Debug.Log(PlayerPrefs.GetInt("LevelCondition") + " This is the LevelCondition in gameover");
		Debug.Log(PlayerPrefs.GetInt("UnlockedLevel") + " This is the UnlockedLevel in gameover");
		// Condition 1 shows the first panel with its star and rate-us prompt. Condition 2, checked
		// separately below, shows the second panel and plays the lose sound.
		if(PlayerPrefs.GetInt("Condition") == 1)
		{
			// RateUs stays 0 until the Facebook or GooglePlay handler sets it to 1, so the prompt
			// keeps appearing until one of them is used.
			if(PlayerPrefs.GetInt("RateUs") == 0)
			{
				rateUs.SetActive(true);
			}
			transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
			if(PlayerPrefs.GetInt("StarCondition") == 1)
			{
				transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
			}
			if(PlayerPrefs.GetInt("StarCondition") == 2)
			{
				transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
			}
			else if(PlayerPrefs.GetInt("StarCondition") == 3)
			{
				transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
			}
			// CBGameOver counts 1, 2, then resets to 0 on the third visit. Starting from 0, the
			// first and second visits set ADAD to 1 if it is still 0, and the third visit only
			// resets. Loading zeroes both keys at startup.
			PlayerPrefs.SetInt("CBGameOver",PlayerPrefs.GetInt("CBGameOver") + 1);
			if(PlayerPrefs.GetInt("CBGameOver") == 3)
			{
				PlayerPrefs.SetInt("CBGameOver",0);
			}
			else
			{
				if(PlayerPrefs.GetInt("ADAD") == 0)
				{
					PlayerPrefs.SetInt("ADAD",1);
				}
			}
			
		}
		if(PlayerPrefs.GetInt("Condition") == 2)
		{
			transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
			aud.PlayOneShot(gameLoseSound);
			// Same three-visit cycle as CBGameOver, but without touching any other key.
			PlayerPrefs.SetInt("ACGameOver",PlayerPrefs.GetInt("ACGameOver") + 1);
			if(PlayerPrefs.GetInt("ACGameOver") == 3)
			{
				PlayerPrefs.SetInt("ACGameOver",0);
			}
		}
	}
	public void MainMenu()
	{
		PlayClick ();
		// Any first child of the ad camera is hidden before the scene changes; with no children
		// nothing happens.
		if(adCamera.transform.childCount != 0)
		{
			adCamera.transform.GetChild(0).gameObject.SetActive(false);	
		}
		loading.SetActive(true);
		Application.LoadLevel("MainMenu");
	}
	public void Restart()
	{
		PlayClick ();
		loading.SetActive(true);
		if(adCamera.transform.childCount != 0)
		{
			adCamera.transform.GetChild(0).gameObject.SetActive(false);
		}
		Application.LoadLevel("Level1");
	}
	public void Next()
	{
		PlayClick ();
		if(PlayerPrefs.GetInt("AdColony") == 0)
		{
			PlayerPrefs.SetInt("AdColony",1);
		}
		if(adCamera.transform.childCount != 0)
		{
			adCamera.transform.GetChild(0).gameObject.SetActive(false);	
		}
		loading.SetActive(true);
		// Example: LevelCondition 5 with UnlockedLevel 5 makes both 6. LevelCondition 3 with
		// UnlockedLevel 5 becomes 4, and UnlockedLevel stays. At 20 and 20 neither changes, so the
		// same level is loaded again.
		if(PlayerPrefs.GetInt("LevelCondition") == PlayerPrefs.GetInt("UnlockedLevel"))
		{
			if(PlayerPrefs.GetInt("UnlockedLevel") < 20)
			{
				PlayerPrefs.SetInt("UnlockedLevel",PlayerPrefs.GetInt("UnlockedLevel") + 1);
				PlayerPrefs.SetInt("LevelCondition",PlayerPrefs.GetInt("LevelCondition") + 1);
			}
		}
		else if(PlayerPrefs.GetInt("LevelCondition") < PlayerPrefs.GetInt("UnlockedLevel"))
		{
			PlayerPrefs.SetInt("LevelCondition",PlayerPrefs.GetInt("LevelCondition") + 1);
		}
		// This runs after the increment, so reaching unlocked level 11 already switches the car.
		// At 16 or more both checks pass and 3 is the value kept. At 10 or below, SelectedCar is
		// left as it was.
		if(PlayerPrefs.GetInt("UnlockedLevel") > 10)
		{
			PlayerPrefs.SetInt("SelectedCar",2);
		}
		if(PlayerPrefs.GetInt("UnlockedLevel") > 15)
		{
			PlayerPrefs.SetInt("SelectedCar",3);
		}
		Debug.Log(PlayerPrefs.GetInt("LevelCondition") + " This is the Next in gameover");
		Application.LoadLevel("Level1");
	}
	public void Facebook()
	{
		PlayClick ();
		Application.OpenURL ("https://www.facebook.com/examplegamepage");
		// Plays the rate-us exit animation and marks the prompt as answered, so Start no longer
		// shows it.
		rateUs.GetComponent<Animation>().CrossFade("Rate Us Go");	
		PlayerPrefs.SetInt("RateUs",1);
	}
	public void GooglePlay()
	{
		PlayClick ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.CityJail.Break.CounterAttack");
		rateUs.GetComponent<Animation>().CrossFade("Rate Us Go");	
		PlayerPrefs.SetInt("RateUs",1);
	}
	public void Cross()
	{
		PlayClick ();
		// Closes the prompt without setting RateUs, so it appears again on the next visit to this
		// screen.
		rateUs.GetComponent<Animation>().CrossFade("Rate Us Go");
	}
	public void PlayClick()
	{
		aud.PlayOneShot (click);
	}
	public GameObject loading;
	public GameObject rateUs;
	public GameObject adCamera;
	public AudioClip gameLoseSound;
	/// <summary>
	/// Filled in Start; every handler relies on it through PlayClick.
	/// </summary>
	AudioSource aud;
	AudioClip click;
}
