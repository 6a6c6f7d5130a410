/*
 * Runs the car-selection screen: this object's children are the selectable cars, and index i marks
 * the one shown. Right and Left swap which child is active. Every frame, Update rotates the
 * display and redraws the stat bars, arrows and lock state for car i. It saves the car as
 * "SelectedCar" (1–3) only when the "UnlockedLevel" preference allows it, and Next then loads the
 * level-selection scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System.Xml.Serialization;
using System.Resources;

public class VehicleSelection : MonoBehaviour 
{
	public GameObject right;
	public GameObject left;
	public GameObject loading;
	public GameObject accleration;
	public GameObject speed;
	public GameObject handling;
	public GameObject lok;
	public GameObject next;
	public Text instruction;
	public int i;
	private GameObject cars;
	private AudioSource aud;
	private AudioClip click;
	// Use this for initialization
	void Start () 
	{
		aud = GetComponent<AudioSource>();
		click = Resources.Load("Click") as AudioClip;
		cars = gameObject;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Turns 0.25° per frame rather than per second; multiplying by timeScale halts the turn
		// while time is frozen.
		cars.transform.Rotate(new Vector3(0,0.25f*Time.timeScale,0));

		if (i == 0) 
		{
			left.SetActive(false);
			accleration.GetComponent<RectTransform>().sizeDelta = new Vector2(30f,10f);
			speed.GetComponent<RectTransform>().sizeDelta = new Vector2(45.0f,10f);
			handling.GetComponent<RectTransform>().sizeDelta = new Vector2(63f,10f);

			// Always true for the default of 0, so the first car is never locked.
			if (PlayerPrefs.GetInt("UnlockedLevel") >= 0) 
			{
				 // SelectedCar is stored as i + 1.
				 PlayerPrefs.SetInt ("SelectedCar", 1);
				 lok.gameObject.SetActive(false);
				 next.SetActive(true);
				instruction.text = " ";
			} 
			else 
			{
				lok.SetActive(true);
				next.SetActive(false);
			}
		} 
		else 
		{
			left.SetActive(true);
		}

		if (i == 1) 
		{
			accleration.GetComponent<RectTransform>().sizeDelta = new Vector2(63f,10f);
			speed.GetComponent<RectTransform>().sizeDelta = new Vector2(100f,10f);
			handling.GetComponent<RectTransform>().sizeDelta = new Vector2(70f,10f);

			// Needs UnlockedLevel 11 or more; a locked car leaves SelectedCar at its previous
			// value and hides Next.
			if (PlayerPrefs.GetInt("UnlockedLevel") > 10) 
			{
				 PlayerPrefs.SetInt ("SelectedCar", 2);
				lok.gameObject.SetActive(false);
				next.SetActive(true);
				instruction.text = " ";
			} 
			else 
			{
				instruction.text = "The car will be unlocked at Level 11";
				lok.SetActive(true);
				next.SetActive(false);
			}
		}

		if (i == 2) 
		{
			right.SetActive(false);
			accleration.GetComponent<RectTransform>().sizeDelta = new Vector2(130.0f,10f);
			speed.GetComponent<RectTransform>().sizeDelta = new Vector2(120f,10f);
			handling.GetComponent<RectTransform>().sizeDelta = new Vector2(119f,10f);

			if (PlayerPrefs.GetInt("UnlockedLevel") > 15) 
			{
				PlayerPrefs.SetInt ("SelectedCar", 3);
				lok.gameObject.SetActive(false);
				next.SetActive(true);
			} 
			else
 			{
				instruction.text = "The car will be unlocked at Level 16";
				lok.SetActive(true);
				next.SetActive(false);
			}
		} 
		else 
		{
			right.SetActive(true);
		}
	}
	
	public void Right()
	{
		// Keeps i within the three cars 0–2 and moves the single active child along with it.
		if (i < 2) 
		{
			PlayClick();
			transform.GetChild(i).gameObject.SetActive(false);
			 i++;
			transform.GetChild(i).gameObject.SetActive(true);
		} 
	}
	public void Left()
	{
		if (i > 0) 
		{
			PlayClick();
			transform.GetChild(i).gameObject.SetActive(false);
			i--;
			transform.GetChild(i).gameObject.SetActive(true);
		} 
		else 
		{
			left.SetActive(false);
		}
	}
	
	public void Next()
	{
		PlayClick();
		loading.SetActive(true);
		print (PlayerPrefs.GetInt ("SelectedCar")+" Car number");
		Application.LoadLevel("LevelSelection");
	}

	public void Back()
	{
		PlayClick();
		loading.SetActive(true);
		Application.LoadLevel("MainMenu");
	}

	public void PlayClick()
	{
		aud.PlayOneShot(click);
	}


}
