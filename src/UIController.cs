/*
 * Handles the in-level HUD: on-screen driving buttons, tilt steering, fire, pause, scene changes
 * and a skip to the fight scene. Driving input is written into PlayerPrefs keys ("Race", "steer",
 * "Break", "Boost", "FireButton"), and Start zeroes these keys. Pointer-down handlers only set a
 * flag. Update rewrites the value every frame while the flag holds, and pointer-up handlers clear
 * it. Start picks steering wheel, tilt or buttons from the "CarControl" preference and shows the
 * matching UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Text;
using System.Resources;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIController : MonoBehaviour {

	private GameObject dummyCar;
	private GameObject canvas;
	public GameObject police;
	public GameObject enemyCar;
	public GameObject cnCamera;
	public GameObject convict;
	public GameObject dummyCarCamera;
	public GameObject pauseBluer;
	public GameObject pausePannel;
	public GameObject loading;
	public GameObject directionalLight;
	public GameObject steeringCamera;
	public GameObject roadBarriers;
	public GameObject gateOpeningTrigger;

	public GameObject[] barriers;

	private bool pointerUp;
	private bool pointerDown;
	private bool pointerLeft;
	private bool pointerRight;
	private bool pointerBreak;
	private bool pointerBoost;

	public AudioSource aud;
	private AudioClip click;

	public bool tilt;
	public bool button;
	public bool steering;
	public bool drive;

	public float turn;

	public Sprite pau;
	public Sprite pla;

	public int p ;

	void Awake()
	{
		if (PlayerPrefs.GetInt ("LevelCondition") == 1) {
			if (roadBarriers) {
				roadBarriers.SetActive (false);
			}

			gateOpeningTrigger.transform.localScale = new Vector3 (63.0f, 15.41f, 55.0f);
		}
	}

	void Start () 
	{

		 PlayerPrefs.SetInt ("FireButton", 0);
		gameObject.AddComponent<AudioSource> ();
		aud = GetComponent<AudioSource>();
		click = Resources.Load("Click") as AudioClip;
		// GameObject.Find only sees active objects, so this reference is cached before the button
		// or tilt branch deactivates the camera; MainMenu and Restart use it later.
		steeringCamera = GameObject.Find("Steering Camera");
		drive = true;

		PlayerPrefs.SetFloat("Race", 0);
		PlayerPrefs.SetFloat("steer", 0);
		PlayerPrefs.SetFloat("Break", 0);
		PlayerPrefs.SetFloat("Boost", 0);
		canvas = GameObject.Find ("Canvas");
		// 0 selects steering, 1 tilt and 2 buttons; any other value leaves all three false, and no
		// branch below changes the UI.
		if (PlayerPrefs.GetInt("CarControl") == 0) 
		{
			steering = true;
		}
		else if (PlayerPrefs.GetInt("CarControl") == 1) 
		{
			tilt = true;
		}
		else if (PlayerPrefs.GetInt("CarControl") == 2) 
		{
			button = true;
		}


		if (drive) {
		if (button) {
			// Children 3 and 4 are shown only in button mode.
			transform.GetChild (3).gameObject.SetActive (true);
			transform.GetChild (4).gameObject.SetActive (true);
			tilt = false;
			GameObject.Find ("Steering Camera").gameObject.SetActive (false);
		}	
	
			else if (steering) {
			GameObject.Find ("Steering Camera").gameObject.SetActive (true);
			transform.GetChild (3).gameObject.SetActive (false);
			transform.GetChild (4).gameObject.SetActive (false);
				tilt = false;
				button = false;
			}

		else if (tilt) {
			GameObject.Find ("Steering Camera").gameObject.SetActive (false);
			transform.GetChild (3).gameObject.SetActive (false);
			transform.GetChild (4).gameObject.SetActive (false);
			button = false;
		}
}

	}


	// Update is called once per frame
	void Update () 
	{
		// Calls run in this order each frame, so later writes win: holding Up and Down leaves Race
		// at -1, holding Left and Right leaves steer at 1, and Break resets Race to 0 after
		// either; tilt runs last and overrides button steering.
		if (pointerUp) 
		{
			Up ();
		}
		if (pointerDown) 
		{
			Down ();
		}
		if (pointerLeft) 
		{
			Left ();
		}
		if (pointerRight) 
		{
			Right ();
		}
		if (pointerBreak) 
		{
			Break ();
		}
		if (pointerBoost)
		{
			Boost ();
		}
		if (tilt) 
		{
			Accelerometer ();
		}
	}
	public void Up()
	{
			  PlayerPrefs.SetFloat("Race", 1);
	}
	public void Down()
	{
		PlayerPrefs.SetFloat("Race", -1);
	}
	public void Left()
	{
		PlayerPrefs.SetFloat("steer", -1);
	}
	public void Right()
	{	PlayerPrefs.SetFloat("steer", 1);
	}
	public void Break()
	{ 
		 PlayerPrefs.SetFloat("Race", 0);
		 PlayerPrefs.SetFloat("Break", 1);
	}
	public void Boost()
	{
		PlayerPrefs.SetFloat("Boost", 1);
	}
	public void OnPointerDown_Up()
	{
		pointerUp = true;
	}
	public void OnPointerUp_Up()
	{
		// Releasing throttle zeroes it even if the opposite throttle button is still held; Update
		// rewrites that button's value on the next frame.
		PlayerPrefs.SetFloat("Race", 0);
		pointerUp = false;
	}
	public void OnPointerDown_Down()
	{
		pointerDown = true;
	}
	public void OnPointerUp_Down()
	{
		PlayerPrefs.SetFloat("Race", 0);
		pointerDown = false;
	}
	public void OnPointerDown_Left()
	{
		pointerLeft = true;
	}
	public void OnPointerUp_Left()
	{
		// Steer is left alone if the opposite button is still down; Update writes that side's
		// value on the next frame.
		if (pointerRight == false) {
			PlayerPrefs.SetFloat ("steer", 0);
		}
		pointerLeft = false;
	}
	public void OnPointerDown_Right()
	{
		pointerRight = true;
	}
	public void OnPointerUp_Right()
	{
		if (pointerLeft == false) {
			PlayerPrefs.SetFloat ("steer", 0);
		}
		pointerRight = false;
	}
	public void OnPointerDown_Break()
	{
		pointerBreak = true;
	}
	public void OnPointerUp_Break()
	{
		PlayerPrefs.SetFloat("Break", 0);
		pointerBreak = false;
	}

	public void OnPointerDown_Boost()
	{
		pointerBoost = true;
	}
	public void OnPointerUp_Boost()
	{
		PlayerPrefs.SetFloat("Boost", 0);
		pointerBoost = false;
	}

	public void Accelerometer()

	{
		
		// Tilt inside ±0.1 is a dead zone and zeroes steering. Beyond it the reading is stored,
		// capped at ±1, e.g. 0.35 gives steer 0.35.
		if(Input.acceleration.x>0.1)
		{
			turn = Input.acceleration.x;
			turn = Mathf.Clamp(turn, 0.1f, 1f);
		PlayerPrefs.SetFloat("steer", turn);
		}
		else if(Input.acceleration.x< -0.1)
		{
			turn = Input.acceleration.x;
			turn = Mathf.Clamp(turn, -1f, -0.1f);
		PlayerPrefs.SetFloat("steer", turn);
		}
		
		else
		{
			PlayerPrefs.SetFloat("steer", 0);
		}
	}
	
	public void OnPointerUp_Fire()
	{
		PlayerPrefs.SetInt("FireButton", 0);
	}
	public void OnPointerDown_Fire()
	{
			PlayerPrefs.SetInt("FireButton", 1);
	}

	/// <summary>
	/// Jumps straight to the state Traffic reaches at its fourteenth waypoint: it moves the tagged
	/// dummy car to "Fight Place", disables its Traffic, freezes its Rigidbody and shows the
	/// police, convict and fight UI. It also shows the enemy car, which the scripted path does at
	/// waypoint 12.
	/// </summary>
	public void Skip()
	{
		directionalLight.GetComponent<Light>().intensity = 2.0f;

		dummyCar = GameObject.FindGameObjectWithTag("Dummy Car");

		dummyCar.transform.position = GameObject.Find("Fight Place").transform.position;
		dummyCar.transform.rotation = GameObject.Find("Fight Place").transform.rotation;
		dummyCar.GetComponent<Traffic>().enabled = false;
		 police.SetActive(true);
		 dummyCar.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;

		 Destroy(dummyCarCamera);
		canvas.transform.GetChild(11).gameObject.SetActive(false);
		 enemyCar.SetActive(true);
		 canvas.transform.GetChild(5).gameObject.SetActive(true);
		 canvas.transform.GetChild(12).gameObject.SetActive(true);

		 canvas.transform.GetChild(8).gameObject.SetActive(false);
		 canvas.transform.GetChild(7).gameObject.SetActive(true);
		 cnCamera.SetActive(true);
		 convict.SetActive(true);
		 convict.GetComponent<Animator> ().SetFloat ("Convict Speed", 0.49f);

		
	}
	
		public void Open()
		{
			AdMediator.showInterstitial ();
		PlayClick();
		// p is 0 while running and 1 while paused; each press flips it.
		if (p == 0) 
		{
			transform.GetChild (16).GetComponent<Image> ().sprite=pla;
		if (PlayerPrefs.GetInt("LevelCondition") == 1000 || PlayerPrefs.GetInt("LevelCondition") == 2000) 
		{
			
		}
	
		else
		{
			// Outside level conditions 1000 and 2000, each pause flips the "Pause" string between
			// "u" and "ac"; any other stored value becomes "u".
			if (PlayerPrefs.GetString ("Pause") == "u") 
			{
				PlayerPrefs.SetString ("Pause", "ac");
				print (PlayerPrefs.GetString ("Pause"));
			} 
			else 
			{
				PlayerPrefs.SetString ("Pause", "u");
				print (PlayerPrefs.GetString ("Pause"));
			}
		}

		// Time stops only after the 0.85 s wait in stop, which runs on scaled time, so the Pause
		// animation plays first; audio is muted at once.
		StartCoroutine ("stop");
			
			p = p + 1;
			pausePannel.GetComponent<Animation>().CrossFade("Pause");
			AudioListener.pause = true;
			AudioListener.volume = 0;
		}
		else 
		{
			// Cancels a pending freeze when resume comes within 0.85 s of pausing.
			StopCoroutine ("stop");
			transform.GetChild (16).GetComponent<Image> ().sprite=pau;
			p = 0;
			pauseBluer.SetActive(false);
			pausePannel.GetComponent<Animation>().CrossFade("Pause Go");
			// Audio returns only when the Sound preference is 0; otherwise it stays muted.
			if (PlayerPrefs.GetInt("Sound") == 0) 
			{
				AudioListener.pause = false;
				AudioListener.volume = 1;
			}
			Time.timeScale = 1f;
		}
		
	}
	
	public void MainMenu()
	{
		StopCoroutine ("stop");
		loading.SetActive(true);
		// Time.timeScale is global and survives a scene load, so it is reset before leaving a
		// paused game.
		Time.timeScale = 1f;
		if (PlayerPrefs.GetInt("Sound") == 0) 
		{
			AudioListener.pause = false;
			AudioListener.volume = 1;
		}
		steeringCamera.SetActive(false);
		Application.LoadLevel("MainMenu");
		
	}
	
	public void Restart()
	{
		StopCoroutine ("stop");
		loading.SetActive(true);
		Time.timeScale = 1f;
		if (PlayerPrefs.GetInt("Sound") == 0) 
		{
			AudioListener.pause = false;
			AudioListener.volume = 1;
		}
		steeringCamera.SetActive(false);
		Application.LoadLevel("Level1");

	}
	
	IEnumerator stop()
	{
		yield return new WaitForSeconds (0.85f);
		pauseBluer.SetActive(true);
		Time.timeScale = 0f;
	}

	public void PlayClick()
	{
		aud.PlayOneShot(click);
	}

}
