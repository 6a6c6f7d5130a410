/*
 * Sets the police difficulty for the level stored in PlayerPrefs "LevelCondition". Start picks one
 * of twenty branches that sets policeControler.life, the static Actions.deadCounter and a matching
 * PlayerPrefs "Life", activates child 6 (and child 7 from level 10), then starts WaitAndStartCar.
 * After three seconds that coroutine re-reads the level and switches on more of this object's
 * children and company objects as the level rises. A level outside 1 to 20 matches no branch, so
 * nothing is set and the coroutine never starts.
 */
using UnityEngine;
using System.Collections;

public class EnemyControl : MonoBehaviour {

	public GameObject police; 
	public Controler policeControler;
	/// <summary>
	/// company1 to company4 are activated only by WaitAndStartCar, by level tier, with company3
	/// appearing before company2.
	/// </summary>
	public GameObject company1;
	public GameObject company2;
	public GameObject company3;
	public GameObject company4;

	void Awake () {
	}

	void Start () {
		// Levels map to life and deadCounter as: 1 gives 30 and 1; 2–3 give 25 and 1; 4–6 give 20
		// and 2; 7–8 give 15 and 3; 9 gives 13 and 3; 10–12 give 45 and 4; 13–15 give 40 and 5;
		// 16–17 give 60 and 6; 18 gives 55, 19 gives 50, 20 gives 40, all with 6.
		if (PlayerPrefs.GetInt ("LevelCondition") == 1) {
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			transform.GetChild (6).gameObject.SetActive (true);
			// PlayerPrefs Life is written with the same value in every branch, so the stored value
			// and policeControler.life start equal.
			policeControler.life = 30;
			// deadCounter is static on Actions, so this value is visible to every reader of that
			// class, not just this instance.
			Actions.deadCounter = 1;
			PlayerPrefs.SetInt ("Life", 30);
			// Started by name, which lets it be stopped by name; each branch starts it exactly
			// once.
			StartCoroutine ("WaitAndStartCar");
		} 
		else if (PlayerPrefs.GetInt ("LevelCondition") == 2)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			transform.GetChild(6).gameObject.SetActive(true);
			policeControler.life = 25;
			Actions.deadCounter = 1;
			PlayerPrefs.SetInt("Life",25);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 3)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			transform.GetChild(6).gameObject.SetActive(true);
			policeControler.life = 25;
			Actions.deadCounter = 1;
			PlayerPrefs.SetInt("Life",25);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 4)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			transform.GetChild(6).gameObject.SetActive(true);
			policeControler.life = 20;
			Actions.deadCounter = 2;
			PlayerPrefs.SetInt("Life",20);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 5)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			transform.GetChild(6).gameObject.SetActive(true);
			policeControler.life = 20;
			Actions.deadCounter = 2;
			PlayerPrefs.SetInt("Life",20);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 6)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 20;
			transform.GetChild(6).gameObject.SetActive(true);
			Actions.deadCounter = 2;
			PlayerPrefs.SetInt("Life",20);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 7)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 15;
			transform.GetChild(6).gameObject.SetActive(true);
			Actions.deadCounter=3;
			PlayerPrefs.SetInt("Life",15);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 8)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 15;
			transform.GetChild(6).gameObject.SetActive(true);
			Actions.deadCounter=3;
			PlayerPrefs.SetInt("Life",15);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 9)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 13;
			transform.GetChild(6).gameObject.SetActive(true);
			Actions.deadCounter=3;
			PlayerPrefs.SetInt("Life",13);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 10)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			// Level 10 raises life from 13 to 45 while deadCounter goes to 4.
			policeControler.life = 45;
			transform.GetChild(6).gameObject.SetActive(true);
			// From level 10 on, child 7 is activated alongside child 6 in every branch.
			transform.GetChild(7).gameObject.SetActive(true);
			Actions.deadCounter=4;
			PlayerPrefs.SetInt("Life",45);
		
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 11)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 45;
			transform.GetChild(6).gameObject.SetActive(true);
			transform.GetChild(7).gameObject.SetActive(true);
			Actions.deadCounter=4;
			PlayerPrefs.SetInt("Life",45);
		
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 12)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 45;
			transform.GetChild(6).gameObject.SetActive(true);
			transform.GetChild(7).gameObject.SetActive(true);
			Actions.deadCounter=4;
			PlayerPrefs.SetInt("Life",45);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 13)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 40;
			transform.GetChild(6).gameObject.SetActive(true);
			transform.GetChild(7).gameObject.SetActive(true);
			Actions.deadCounter=5;
			PlayerPrefs.SetInt("Life",40);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 14)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 40;
			transform.GetChild(6).gameObject.SetActive(true);
			transform.GetChild(7).gameObject.SetActive(true);
			Actions.deadCounter=5;
			PlayerPrefs.SetInt("Life",40);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 15)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 40;
			transform.GetChild(6).gameObject.SetActive(true);
			transform.GetChild(7).gameObject.SetActive(true);
			Actions.deadCounter=5;
			PlayerPrefs.SetInt("Life",40);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 16)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 60;
			transform.GetChild(6).gameObject.SetActive(true);
			transform.GetChild(7).gameObject.SetActive(true);
			// Levels 16 to 20 share deadCounter 6 while life falls from 60 to 40.
			Actions.deadCounter=6;
			PlayerPrefs.SetInt("Life",60);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 17)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 60;
			transform.GetChild(6).gameObject.SetActive(true);
			transform.GetChild(7).gameObject.SetActive(true);
			Actions.deadCounter=6;
			PlayerPrefs.SetInt("Life",60);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 18)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 55;
			transform.GetChild(6).gameObject.SetActive(true);
			transform.GetChild(7).gameObject.SetActive(true);
			Actions.deadCounter=6;
			PlayerPrefs.SetInt("Life",55);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 19)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 50;
			transform.GetChild(6).gameObject.SetActive(true);
			transform.GetChild(7).gameObject.SetActive(true);
			Actions.deadCounter=6;
			PlayerPrefs.SetInt("Life",50);
			StartCoroutine ("WaitAndStartCar");
		}
		else if (PlayerPrefs.GetInt ("LevelCondition") == 20)
		{
			print ("Level " + PlayerPrefs.GetInt ("LevelCondition"));
			policeControler.life = 40;
			transform.GetChild(6).gameObject.SetActive(true);
			transform.GetChild(7).gameObject.SetActive(true);
			Actions.deadCounter=6;
			PlayerPrefs.SetInt("Life",40);
			StartCoroutine ("WaitAndStartCar");
		}
	}

	/// <summary>
	/// Spawns in tiers after a 3 s delay, reading LevelCondition again rather than a value saved in
	/// Start.
	/// </summary>
	IEnumerator WaitAndStartCar ()
	{
		yield return new WaitForSeconds (3);
		// Tiers: below 4 gives child 0 and company1; 4–6 add child 1; 7–9 add child 4 and
		// company3; 10–12 add child 2; 13–15 add child 3 and company2; 16 and up add child 5 and
		// company4.
		if (PlayerPrefs.GetInt ("LevelCondition") < 4) {
			transform.GetChild (0).gameObject.SetActive (true);
			company1.SetActive (true);
		} 
		else if (PlayerPrefs.GetInt ("LevelCondition") < 7) {
			// Each tier repeats all earlier activations itself, since only one branch runs.
			transform.GetChild (0).gameObject.SetActive (true);
			transform.GetChild (1).gameObject.SetActive (true);
			company1.SetActive (true);
		} 
		else if (PlayerPrefs.GetInt ("LevelCondition") < 10) {
			// For example level 8 fails the first two tests and lands here, activating children 0,
			// 1 and 4 with company1 and company3.
			transform.GetChild (0).gameObject.SetActive (true);
			transform.GetChild (1).gameObject.SetActive (true);
			transform.GetChild (4).gameObject.SetActive (true);
			company1.SetActive (true);
			company3.SetActive (true);
		} 
		else if (PlayerPrefs.GetInt ("LevelCondition") < 13) {
			transform.GetChild (0).gameObject.SetActive (true);
			transform.GetChild (1).gameObject.SetActive (true);
			transform.GetChild (2).gameObject.SetActive (true);
			transform.GetChild (4).gameObject.SetActive (true);
			company1.SetActive (true);
			company3.SetActive (true);
		} 
		else if (PlayerPrefs.GetInt ("LevelCondition") < 16) {
			transform.GetChild (0).gameObject.SetActive (true);
			transform.GetChild (1).gameObject.SetActive (true);
			transform.GetChild (2).gameObject.SetActive (true);
			transform.GetChild (3).gameObject.SetActive (true);
			transform.GetChild (4).gameObject.SetActive (true);
			company1.SetActive (true);
			company2.SetActive (true);
			company3.SetActive (true);
		} 
		else if (PlayerPrefs.GetInt ("LevelCondition") >= 16) {
			// Reaching this branch already implies a level of 16 or more, so its test always holds
			// when checked.
			transform.GetChild (0).gameObject.SetActive (true);
			transform.GetChild (1).gameObject.SetActive (true);
			transform.GetChild (2).gameObject.SetActive (true);
			transform.GetChild (3).gameObject.SetActive (true);
			transform.GetChild (4).gameObject.SetActive (true);
			transform.GetChild (5).gameObject.SetActive (true);
			company1.SetActive (true);
			company2.SetActive (true);
			company3.SetActive (true);
			company4.SetActive (true);
		}
	}
}
