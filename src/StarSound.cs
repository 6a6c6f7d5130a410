/*
 * Twinkel plays the star clip and reveals stars according to "StarCondition": 2 shows star2, and 3
 * shows star2 and then star3 half a second later.
 */
using UnityEngine;

public class StarSound : MonoBehaviour 
{
	public AudioClip star;
	public GameObject star2;
	public GameObject star3;
	AudioSource aud;
	// Use this for initialization
	void Start () 
	{
		aud = GetComponent<AudioSource>(); 
	}
	public void Twinkel()
	{
		aud.PlayOneShot (star);
		print("Twinkel");
		if(PlayerPrefs.GetInt("StarCondition") == 2)
		{
			star2.SetActive(true);
		}
		else if(PlayerPrefs.GetInt("StarCondition") == 3)
		{
			star2.SetActive(true);
			// Invoke finds Star3 by name, so renaming that method silently stops the third star
			// from appearing.
			Invoke("Star3", 0.5f);
		}
	}
	void Star3()
	{
		star3.SetActive(true);
	}
}
