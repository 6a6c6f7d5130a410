/*
 * Runs at startup. It zeroes the session counters and one-shot flags that other scenes read, keeps
 * the screen from sleeping, and LoadingBarMoment then loads the main menu.
 */
using UnityEngine;

public class Loading : MonoBehaviour 
{
	void Start () 
	{
		PlayerPrefs.SetInt("ACU",0);
		PlayerPrefs.SetInt("LevelCB",0);
		PlayerPrefs.SetInt("CBGameOver",0);
		PlayerPrefs.SetInt("ACGameOver",0);
		PlayerPrefs.SetInt("AdColony",0);
		PlayerPrefs.SetInt("ADAD",0);
		// A 0 here makes MainMenu open its settings panel once after each launch.
		PlayerPrefs.SetInt ("Setting",0);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	public void LoadingBarMoment()
	{
		Application.LoadLevel ("MainMenu");
		print ("Main Menu");
	}
}
