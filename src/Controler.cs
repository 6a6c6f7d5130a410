/*
 * Drives the player soldier. The Speed animator parameter is set from the keyboard axis and then
 * from the xaxis and yaxis preferences, and OnAnimatorMove turns it into translation using
 * animator float values. Firing follows the Jump button and the FireButton preference, and the
 * public fire methods spawn muzzle flashes that are removed 0.15 seconds later. life is compared
 * against thirds of the Life preference: crossing each third hides a bar segment, flashes blood
 * and swaps support units once, and reaching zero replaces the player with a ragdoll and loads the
 * GameOver scene.
 */
using UnityEngine;

public class Controler : MonoBehaviour {
	
	public Animator anim;
	public AudioSource aud;
	public AudioClip fire;
	public AudioClip run;
	public AudioClip hit;
	public GameObject lifeBar;
	public GameObject blood;
	
	private float x;
	private float y;
	public float limitX;
	public float limitY;
	public float speedRotateAngle;
	public float speedRotateAngleA;
	private float lifeRatio;
	private float thresholdOneShown;
	private float thresholdTwoShown;
	private float lifeGoneShown;
	public float life;
	private int deathCount;
	private int xchild;
	
	private GameObject muzzlePosition;
	private GameObject canvas;
	private GameObject support;
	
	void Start () {
		
		support = GameObject.Find("Support");
		// Zeroing the stick preferences makes the player start with no steering input until new
		// values are written.
		PlayerPrefs.SetFloat("xaxis", 0);
		PlayerPrefs.SetFloat("yaxis", 0);
		hit = Resources.Load("hit3") as AudioClip;
		
		// Each third of the starting life is one bar segment. For Life 9, lifeRatio is 3 and the
		// checks below fire below 9, below 6 and at 0 or less.
		lifeRatio = PlayerPrefs.GetInt("Life")/3;
		
		anim = gameObject.GetComponent<Animator>();
		aud = gameObject.AddComponent<AudioSource>();
		fire = Resources.Load("AK47") as AudioClip;
		run = Resources.Load("run") as AudioClip;
		aud.clip = run;
		muzzlePosition = GameObject.FindGameObjectWithTag("Fire Muzzle Point");
		canvas = GameObject.Find("Canvas");

	}
	
	// Update is called once per frame
	void Update () {

		anim.SetFloat("Speed" , Input.GetAxis("Vertical"));
		if(Input.GetButtonDown("Jump")){
			anim.SetBool("Fire", true);
		}
		if(Input.GetButtonUp("Jump")){
			anim.SetBool("Fire", false);
		}
		
		x = PlayerPrefs.GetFloat("xaxis");
		y = PlayerPrefs.GetFloat("yaxis");
		
		// Only the first matching branch runs. Take limitX 0.3 and limitY 0.5 with x 0.6 and y
		// 0.8: the front test fails because x is outside ±0.3, the side tests fail because y is
		// outside ±0.3, and front right applies, setting Speed to 1 and turning positively.
		if(y > limitY && (x <= limitX && x >= -limitX)){ //front
			 anim.SetFloat("Speed", 1);
			 print("front");
		}
		else if(y < -limitY && (x <= limitX && x >= -limitX)){ // back
			anim.SetFloat("Speed", -1);
			print("back");
		}
		else if(x > limitY && (y <= limitX && y >= -limitX)){ // right
			transform.Rotate(Vector3.up, speedRotateAngleA * Time.deltaTime);
			print("right");
		}
		else if(x < -limitY && (y <= limitX && y >= -limitX)){ //left
			transform.Rotate(Vector3.up, -speedRotateAngleA * Time.deltaTime);
			print("left");
		}
		else if(y > limitY && x > limitX && x > -limitX){ //front right
			anim.SetFloat("Speed", 1);
			transform.Rotate(Vector3.up, speedRotateAngle * Time.deltaTime);
			print("front Right");
		}
		else if(y > limitY && x < -limitX && x < limitX){ //front left
			anim.SetFloat("Speed", 1);
			transform.Rotate(Vector3.up, -speedRotateAngle * Time.deltaTime);
			print("front left");
		}
		else if(y < -limitY && x > limitX && x > -limitX){ //back right
			anim.SetFloat("Speed", -1);
			transform.Rotate(Vector3.up, -speedRotateAngle * Time.deltaTime);
			print("back right");
		}
		else if(y < -limitY && x < -limitX && x < limitX){ //back left
			anim.SetFloat("Speed", -1);
			transform.Rotate(Vector3.up, speedRotateAngle * Time.deltaTime);
			print("back left");
		}
		
		// This runs after the Jump checks and writes Fire in every frame, so its value is the one
		// the animator ends up with.
		if(PlayerPrefs.GetInt("FireButton") == 1)
			anim.SetBool("Fire", true);
		else
			anim.SetBool("Fire", false);
		
		
		// deathCount keeps the death ragdoll and game over from being triggered more than once.
		if(life <= 0 && deathCount == 0){
			aud.PlayOneShot(hit);
			gameObject.SetActive(false);
			Instantiate(Resources.Load("Marine_troop Ragdoll"), transform.position, transform.rotation);
			canvas.transform.GetChild (5).gameObject.SetActive(false);
			deathCount ++;
			print ("Police life 0 Game Object");
			Invoke("LoadGameOverPower", 2.5f);
		}
		
		if(life < lifeRatio + lifeRatio + lifeRatio){
			lifeBar.transform.GetChild(2).gameObject.SetActive(false);
			// thresholdOneShown makes the blood, sound and ally swap happen once per threshold
			// instead of every frame.
			if(thresholdOneShown == 0){
				blood.SetActive(true);
				Invoke ("StopBlood", 0.5f);
				aud.PlayOneShot(hit);
				xchild = Random.Range(0,3);
				// Within each pair of support groups (children 0 and 1, then 2 and 3), the first
				// group whose child 0 is active has that child switched off and its child 1
				// switched on. Each threshold therefore swaps at most one unit per pair.
				if(support.transform.GetChild(0).transform.GetChild(0).gameObject.activeInHierarchy){
					support.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
					support.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
				}else if(support.transform.GetChild(1).transform.GetChild(0).gameObject.activeInHierarchy){
					support.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
					support.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
				}
				if(support.transform.GetChild(2).transform.GetChild(0).gameObject.activeInHierarchy){
					support.transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(false);
					support.transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(true);
				}else if(support.transform.GetChild(3).transform.GetChild(0).gameObject.activeInHierarchy){
					support.transform.GetChild(3).transform.GetChild(0).gameObject.SetActive(false);
					support.transform.GetChild(3).transform.GetChild(1).gameObject.SetActive(true);
				}
				
				thresholdOneShown = 1;
			}
		}
		// This is checked independently of the first threshold, so a single drop below both lines
		// runs both effect blocks in the same frame, and each schedules StopBlood.
		if(life < lifeRatio + lifeRatio){
			lifeBar.transform.GetChild(1).gameObject.SetActive(false);
			if(thresholdTwoShown == 0){
				blood.SetActive(true);
				Invoke ("StopBlood", 0.5f);
				aud.PlayOneShot(hit);
				if(support.transform.GetChild(0).transform.GetChild(0).gameObject.activeInHierarchy){
					support.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
					support.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
				}else if(support.transform.GetChild(1).transform.GetChild(0).gameObject.activeInHierarchy){
					support.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
					support.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
				}
				if(support.transform.GetChild(2).transform.GetChild(0).gameObject.activeInHierarchy){
					support.transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(false);
					support.transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(true);
				}else if(support.transform.GetChild(3).transform.GetChild(0).gameObject.activeInHierarchy){
					support.transform.GetChild(3).transform.GetChild(0).gameObject.SetActive(false);
					support.transform.GetChild(3).transform.GetChild(1).gameObject.SetActive(true);
				}
				thresholdTwoShown = 1;
			}
		}
		// Unlike the thresholds above, this block leaves the support groups alone, and its blood
		// flash lasts only 0.25 seconds.
		if(life <= 0){
			lifeBar.transform.GetChild(0).gameObject.SetActive(false);
			if(lifeGoneShown == 0){
				blood.SetActive(true);
				Invoke ("StopBlood", 0.25f);
				aud.PlayOneShot(hit);
				lifeGoneShown = 1;
			}
		}
	}
	
	void OnAnimatorMove(){
			
		// Forward motion applies Run and, while firing, adds Run Fire on top. Both are scaled by
		// deltaTime, so they act as per-second distances along the local forward axis.
		if(anim.GetFloat("Speed") > 0){
			transform.Translate(Vector3.forward * Time.deltaTime * anim.GetFloat("Run"), Space.Self);
			if(anim.GetBool("Fire")){
				transform.Translate(Vector3.forward * Time.deltaTime * anim.GetFloat("Run Fire"), Space.Self);
			}
		}else if(anim.GetFloat("Speed") < 0){
			transform.Translate(Vector3.forward * Time.deltaTime * anim.GetFloat("Run Back"), Space.Self);
			if(anim.GetBool("Fire")){
				transform.Translate(Vector3.forward * Time.deltaTime * anim.GetFloat("Run Fire Back"), Space.Self);
			}
		}
		if(anim.GetFloat("Speed") == 0){
		}
	}
	
	
	/// <summary>
	/// Parents a new Rifle instance at the muzzle point's origin, rotated 270 degrees on z, and
	/// schedules its removal. FireMomentRunning does the same with a different log line.
	/// </summary>
	public void FireMoment(){
		print("FireMoment");
		aud.PlayOneShot(fire);
		GameObject obj = Instantiate(Resources.Load("Rifle"), new Vector3(0,0,0), Quaternion.identity) as GameObject;
		obj.transform.parent = muzzlePosition.transform;
		obj.transform.localPosition = new Vector3(0,0,0);
		obj.transform.localEulerAngles = new Vector3(0,0,270);
		
		Invoke("MuzzleDestroy", 0.15f);
	}
	public void FireMomentRunning(){
		print("FireMomentRunning");
		aud.PlayOneShot(fire);
		GameObject obj = Instantiate(Resources.Load("Rifle"), new Vector3(0,0,0), Quaternion.identity) as GameObject;
		obj.transform.parent = muzzlePosition.transform;
		obj.transform.localPosition = new Vector3(0,0,0);
		obj.transform.localEulerAngles = new Vector3(0,0,270);
		
		Invoke("MuzzleDestroy", 0.15f);
	}
	public void RunningSoundMoment(){
		print("RunningSoundMoment");
		aud.PlayOneShot(run);
	}
	
	void MuzzleDestroy(){
		print("Muzzle Destroy");
		// Find returns a single object named Rifle(Clone), so each scheduled call removes at most
		// one flash even when several overlap.
		Destroy(GameObject.Find("Rifle(Clone)"));
	}
	
	void LoadGameOverPower(){
		PlayerPrefs.SetInt("Condition", 2);
		Application.LoadLevel("GameOver");
	}
	
	void StopBlood(){
		blood.SetActive(false);
	}
}
