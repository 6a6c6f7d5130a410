/*
 * Reacts to the player vehicle's collisions and trigger zones. Hard impacts raise a damage count
 * that tints a particle child and, at ten, ends the run; a "Chokidar"-tagged hit ends it at once.
 * Trigger zones open gates and barriers once each and reveal a child of an entered parking path
 * after three seconds. The court end point freezes the vehicle, switches cameras and hides canvas
 * children before loading GameOver with results in PlayerPrefs. The path field links
 * OnTriggerEnter to the reveal coroutines, and flag, set at the jail end point, unlocks the Stance
 * Position trigger and gate closing.
 */
using UnityEngine;
using System.Collections;
using EVP;

public class Crash : MonoBehaviour {
	public AudioSource aud;
	public AudioClip crash;
	public GameObject courtCamera,courtCamera2;
	public GameObject steeringCamera;
	public GameObject convict;

	public GameObject RightWoodenGate;
	public GameObject LeftWoodenGate;
	public GameObject Naka1;
	public GameObject Naka2;
	public GameObject enemyCar;
	public GameObject police;
	public GameObject convitFatguy;
	public GameObject cnCamera;
	public GameObject carCamera;
	public GameObject arrow;
	public GameObject patches;
	public GameObject roadBarriers;
	public GameObject[] barriers;
	/// <summary>
	/// Last parking path entered; the reveal coroutines read it after their wait, and the jail end
	/// point destroys it.
	/// </summary>
	GameObject path;
	GameObject canvas;
	GameObject wareHouse;
	GameObject directionalLight;


	/// <summary>
	/// Counts impacts faster than 10; the checks below use exact equality, so each stage fires once
	/// as damage passes 3, 5, 8 and 10.
	/// </summary>
	public int damage;
	public bool flag;
	bool flag2;

	/// <summary>
	/// One-shot counters: each zone acts only while its counter is 0 and then increments it, so it
	/// fires once per scene load.
	/// </summary>
	int jailPathCount,gateOpenCount,naka1Count,naka2Count,gateCloseCount;

	// Use this for initialization
	void Start () {
		flag = false;
		directionalLight = GameObject.Find ("Directional light");
		wareHouse = GameObject.Find ("Ware House");
		gameObject.AddComponent<AudioSource>();
		aud = transform.GetComponent<AudioSource>();
		crash = Resources.Load("Crash") as AudioClip;
		canvas = GameObject.Find ("Canvas");
	}

	void OnCollisionEnter(Collision col)
	{
		// Terrain hits never count as damage, but the Chokidar check below still runs for every
		// collision.
		if(col.gameObject.name == "terrain" || col.gameObject.name == "polySurface7" )
		{

		}
		else if(col.relativeVelocity.magnitude > 10)
		{
			// For example a relative speed of 12 adds one damage and plays the clip; a hit at 9
			// does nothing here.
			aud.PlayOneShot(crash);
			print("Crash");
			damage++;
			if(damage == 3)
			{
				// Child 8 is switched on only at stage 3; later stages only change its start
				// color, and damage of 4, 6, 7, 9 or above 10 leaves the particles unchanged.
				transform.GetChild(8).gameObject.SetActive(true);
				transform.GetChild(8).gameObject.GetComponent<ParticleSystem>().startColor = new Color(0.10980392f, 0.105882354f, 0.105882354f, 1);
			}
			else if(damage == 5)
			{
				transform.GetChild(8).gameObject.GetComponent<ParticleSystem>().startColor = new Color(0.21176471f, 0.21176471f, 0.21176471f, 1);
			}
			else if(damage == 8)
			{
				transform.GetChild(8).gameObject.GetComponent<ParticleSystem>().startColor = new Color(0.2784314f, 0.27058825f, 0.23921569f, 1);
			}
			else if(damage == 10)
			{
				transform.GetChild(8).gameObject.GetComponent<ParticleSystem>().startColor = new Color(0.93333334f, 0.8980392f, 0.45882353f, 1);
				PlayerPrefs.SetInt("Condition", 2);
				Invoke ("LoadGameOver", 2);
				GetComponent<RigidbodyPause>().pause = true;
				transform.GetChild(5).gameObject.SetActive(false);
			}
		}





		if(col.gameObject.tag == "Chokidar")
		{
			// Any Chokidar contact ends the run regardless of speed, hiding the hit object and
			// showing its parent's child at index 1.
			col.gameObject.SetActive(false);
			col.gameObject.transform.parent.transform.GetChild(1).gameObject.SetActive(true);
			PlayerPrefs.SetInt("Condition",2);
			Invoke("LoadGameOver",2);
		}


	}


	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.name == "Neon Parking Path Court" || col.gameObject.name == "Neon Parking Path Court 1")
		{
			// The coroutine reads path only after its 3 s wait, so assigning path on the next line
			// is in time.
			StartCoroutine("ActiveTrigger");
			path=col.gameObject;
		}

		if (col.gameObject.tag == "EndPoint")
		{
			gameObject.GetComponent<RigidbodyPause> ().pause = true;
			// A courtPath of 0 on the arrow chooses the second court camera for the finish shot.
			if (arrow.transform.GetComponent<ArrowPositionMap> ().courtPath==0)
			{
				courtCamera2.SetActive(true);
			}
			else{
				courtCamera.SetActive(true);
			}
			transform.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
			steeringCamera.SetActive (false);
			canvas.transform.GetChild (0).gameObject.SetActive (false);
			canvas.transform.GetChild (1).gameObject.SetActive (false);
			canvas.transform.GetChild (2).gameObject.SetActive (false);
			canvas.transform.GetChild (3).gameObject.SetActive (false);
			canvas.transform.GetChild (4).gameObject.SetActive (false);
			Invoke ("LoadGameOverComplete", 1.5f);

		}


		if (col.gameObject.name == "Neon Parking Path Jail")
		{
			StartCoroutine("ActiveTriggerJail");
			path=col.gameObject;
		}
		if (col.gameObject.tag == "End Point Jail")
		{
			flag=true;
			gameObject.GetComponent<RigidbodyPause> ().pause = true;
			convict.SetActive (true);
			convict.GetComponent<Animator> ().SetFloat ("Convict Speed", 0.499f);
			StopCoroutine ("ActiveTriggerJail");
			// Destroys the saved jail path. If the van arrives without having touched that path,
			// path is null or still the court path.
			Destroy(path);
			patches.SetActive (false);
			// Barriers are swapped only when roadBarriers is not already active, so a second
			// arrival leaves the array untouched.
			if(!roadBarriers.activeInHierarchy)
			{
				roadBarriers.SetActive(true);
				foreach (var item in barriers) {
					item.gameObject.SetActive(false);
				}
			}
		}
		if (col.gameObject.name == "Gate Opening Trigger"&& gateOpenCount==0) {
			RightWoodenGate.GetComponent<Animation> ().CrossFade ("Wooden Door Opening 2");
			LeftWoodenGate.GetComponent<Animation> ().CrossFade ("Wooden Door Opening");
			directionalLight.GetComponent<Light>().intensity = 1.0f;
			gateOpenCount++;
		}
		if (col.gameObject.name == "Naka 1 Trigger"&& naka1Count==0) {
			Naka1.GetComponent<Animation> ().CrossFade ("Barrier Door");
			naka1Count++;
		}
		if (col.gameObject.name == "Naka 2 Trigger"&& naka2Count==0) {
			Naka2.GetComponent<Animation> ().CrossFade ("Barrier Door 2");
			naka2Count++;
		}
		if(flag && col.gameObject.name == "Stance Position")
		{
			enemyCar.SetActive(true);
			Invoke("WaitAndActivePolice",2);
			gameObject.GetComponent<RigidbodyPause> ().pause = true;
			Destroy(col.gameObject);
		}

	}
	void OnTriggerExit (Collider col)
	{
		// Leaving any trigger, not only a path, cancels both pending reveals, so a path child
		// appears only if 3 s pass without an exit.
		StopCoroutine ("ActiveTrigger");
		StopCoroutine ("ActiveTriggerJail");
		if (flag && col.gameObject.name == "Gate Opening Trigger" && gateCloseCount==0)
		{
			RightWoodenGate.GetComponent<Animation> ().CrossFade ("Wooden Door Closing");
			LeftWoodenGate.GetComponent<Animation> ().CrossFade ("Wooden Door Closing 2");
			directionalLight.GetComponent<Light>().intensity = 3.0f;
			gateCloseCount++;
		}
	}

	IEnumerator ActiveTrigger()
	{

		yield return new WaitForSeconds(3);
		path.transform.GetChild(4).gameObject.SetActive(true);
	}
	IEnumerator ActiveTriggerJail()
	{
		yield return new WaitForSeconds(3);
		// jailPathCount keeps the jail path's child from being revealed more than once per load.
		if(jailPathCount==0)
		{
			path.transform.GetChild(4).gameObject.SetActive(true);
			StopCoroutine("ActiveTriggerJail");
			jailPathCount++;
		}
	}
	void LoadGameOverComplete()
	{
		print ("Level Complete");
		// Stars come from waqt: below 45 gives 3, 45 to 64 gives 2, 65 or more gives 1; for
		// example 50 gives 2. Condition is 1 in every case.
		if(PlayerPrefs.GetInt("waqt")<45)
		{
			PlayerPrefs.SetInt("Condition",1);
			PlayerPrefs.SetInt("StarCondition",3);
		}
		else if (PlayerPrefs.GetInt("waqt")<65)
		{
			PlayerPrefs.SetInt("Condition",1);
			PlayerPrefs.SetInt("StarCondition",2);
		}
		else 
		{
			PlayerPrefs.SetInt("Condition",1);
			PlayerPrefs.SetInt("StarCondition",1);
		}
		print (PlayerPrefs.GetInt ("waqt")+" Time");
		Application.LoadLevel ("GameOver");
	}
	void WaitAndActivePolice()
	{
		// Runs 2 s after Stance Position: shows police, convitFatguy and cnCamera, hides the
		// driving UI and cameras, and shows canvas children 5 and 12.
		police.SetActive(true);
		convitFatguy.SetActive(true);
		convitFatguy.GetComponent<Animator> ().SetFloat ("Convict Speed", 0.2f);
		cnCamera.SetActive(true);
		transform.GetChild(5).gameObject.SetActive(false);
		canvas.transform.GetChild (0).gameObject.SetActive (false);
		canvas.transform.GetChild (1).gameObject.SetActive (false);
		canvas.transform.GetChild (2).gameObject.SetActive (false);
		canvas.transform.GetChild (3).gameObject.SetActive (false);
		canvas.transform.GetChild (4).gameObject.SetActive (false);
		canvas.transform.GetChild (5).gameObject.SetActive (true);
		canvas.transform.GetChild (12).gameObject.SetActive (true);
		steeringCamera.SetActive(false);
		carCamera.SetActive (false);
		// A copy of the selected model is left under wareHouse at the vehicle's pose; a
		// SelectedCar outside 1 to 3 leaves no copy.
		if(PlayerPrefs.GetInt("SelectedCar")==1)
		{
			GameObject deadCar1 = Instantiate(Resources.Load("White"), transform.position, transform.rotation) as GameObject;
			deadCar1.transform.parent=wareHouse.transform;
		}
		else if(PlayerPrefs.GetInt("SelectedCar")==2)
		{
			GameObject deadCar1 = Instantiate(Resources.Load("Hummer"), transform.position, transform.rotation) as GameObject;
			deadCar1.transform.parent=wareHouse.transform;
		}
		else if(PlayerPrefs.GetInt("SelectedCar")==3)
		{
			GameObject deadCar1 = Instantiate(Resources.Load("Blacek"), transform.position, transform.rotation) as GameObject;
			deadCar1.transform.parent=wareHouse.transform;
		}
		gameObject.SetActive (false);
	}
	void LoadGameOver()
	{
		Application.LoadLevel ("GameOver");
	}
}
