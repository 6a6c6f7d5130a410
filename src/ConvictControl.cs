/*
 * Controls the escaping convict: OnAnimatorMove moves it forward by walk or run animator values
 * depending on Convict Speed, and collisions decide what happens to it. Touching one of the three
 * named cars hides the convict and unpauses that car's rigidbody. Touching Marine_troop while
 * Actions.deadCounter is 0 stops and turns it, swaps its child objects, hides parts of the canvas
 * and starts StartCar. StartCar waits two seconds, activates the car matching SelectedCar, sets up
 * the controls that the UIController mode asks for, and then destroys the convict and the police
 * object.
 */
using UnityEngine;
using System.Collections;

public class ConvictControl : MonoBehaviour {
	
	public GameObject cars;
	public GameObject carCamera;
	public GameObject steeringCamera;
	
	public Animator anim;
	private GameObject police;
	private GameObject canvas;
	private GameObject before;
	private GameObject cncamera;
	
	
	
	
	// Use this for initialization
	void Start () {
		
		anim = gameObject.GetComponent<Animator>();
		canvas = GameObject.Find("Canvas");
		cncamera = GameObject.Find("CNControlCamera");
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnAnimatorMove(){
		if(anim.GetFloat("Convict Speed") > 0){
			// Speeds between 0.1 and 0.5 use the walk value and those between 0.5 and 1.1 use the
			// run value. A speed of exactly 0.5, 0.1 or below, or 1.1 or above moves nothing.
			if(anim.GetFloat("Convict Speed") > 0.1f && anim.GetFloat("Convict Speed") < .5f)
				transform.Translate(Vector3.forward * Time.deltaTime * anim.GetFloat("Escape W Speed"), Space.Self);
			if(anim.GetFloat("Convict Speed") > .5f && anim.GetFloat("Convict Speed") < 1.1f)
				transform.Translate(Vector3.forward * Time.deltaTime * anim.GetFloat("Escape R Speed"), Space.Self);
		}
	}

	void OnCollisionEnter(Collision col){
		if(col.gameObject.name == "White She" || col.gameObject.name == "Black She" || col.gameObject.name == "Hummer She"){
			gameObject.SetActive(false);
			col.gameObject.GetComponent<EVP.RigidbodyPause>().pause = false;
		}
		if(col.gameObject.name == "Marine_troop"){
			print("Taker");
			print(Actions.deadCounter);
			if(Actions.deadCounter == 0){
				anim.SetFloat("Convict Speed", 0);
				transform.LookAt(GameObject.Find("Marine_troop").transform);
				transform.GetChild(2).gameObject.SetActive(true);
				transform.GetChild(3).gameObject.SetActive(true);
				transform.GetChild(0).gameObject.SetActive(false);
				transform.GetChild(1).gameObject.SetActive(false);
				canvas.transform.GetChild(5).gameObject.SetActive(false);
				police = col.gameObject;
				police.transform.GetChild(2).gameObject.SetActive(false);
				StartCoroutine("StartCar");
				canvas.transform.GetChild(10).gameObject.SetActive(false);
				Destroy(cncamera);
				// Zeroing the shared stick, Break and Race preferences keeps values set on foot
				// from affecting the car when it starts.
				PlayerPrefs.SetFloat("xaxis", 0);
				PlayerPrefs.SetFloat("yaxis", 0);
				PlayerPrefs.SetFloat("Break", 0);
				PlayerPrefs.SetFloat("Race", 0);
				Invoke("ReturnControl", 2f);
			}
		}
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject.name == "surrender"){
			anim.SetFloat("Convict Speed", 0);
			transform.LookAt(GameObject.Find("Marine_troop").transform);
		}
	}
	
	IEnumerator StartCar(){
		
		yield return new WaitForSeconds(2);
		Destroy(GameObject.Find("Ware House"));
		// SelectedCar 1 maps to car child 0, 2 to child 2 and 3 to child 1. Any other value
		// activates no car, but the UI steps below still run.
		if(PlayerPrefs.GetInt("SelectedCar") == 1){
			PlayerPrefs.SetFloat("Break", 0);
			PlayerPrefs.SetFloat("Race", 0);
			Invoke("ReturnControl", 2f);
			cars.transform.GetChild(0).gameObject.GetComponent<EVP.RigidbodyPause>().pause = false;
			cars.transform.GetChild(0).gameObject.SetActive(true);
			cars.transform.GetChild(0).transform.GetChild(5).gameObject.SetActive(true);
		}
		else if (PlayerPrefs.GetInt("SelectedCar") == 2){
			PlayerPrefs.SetFloat("Break", 0);
			PlayerPrefs.SetFloat("Race", 0);
			Invoke("ReturnControl", 2f);
			cars.transform.GetChild(2).gameObject.GetComponent<EVP.RigidbodyPause>().pause = false;
			cars.transform.GetChild(2).gameObject.SetActive(true);
			cars.transform.GetChild(2).transform.GetChild(5).gameObject.SetActive(true);
		}else if (PlayerPrefs.GetInt("SelectedCar") == 3){
			PlayerPrefs.SetFloat("Break", 0);
			PlayerPrefs.SetFloat("Race", 0);
			Invoke("ReturnControl", 2f);
			cars.transform.GetChild(1).gameObject.GetComponent<EVP.RigidbodyPause>().pause = false;
			cars.transform.GetChild(1).gameObject.SetActive(true);
			cars.transform.GetChild(1).transform.GetChild(5).gameObject.SetActive(true);
		}
		
		// Only one control scheme applies: button mode shows canvas children 3 and 4, steering
		// mode enables the steering camera, and tilt adds nothing here.
		if(canvas.GetComponent<UIController>().button){
			canvas.transform.GetChild(3).gameObject.SetActive(true);
			canvas.transform.GetChild(4).gameObject.SetActive(true);
		}else if(canvas.GetComponent<UIController>().steering){
			steeringCamera.SetActive(true);
		}else if(canvas.GetComponent<UIController>().tilt){
		}
		
		canvas.transform.GetChild(0).gameObject.SetActive(true);
		canvas.transform.GetChild(1).gameObject.SetActive(true);
		canvas.transform.GetChild(2).gameObject.SetActive(true);
		canvas.GetComponent<UIController>().drive = true;
		carCamera.SetActive(true);
		Destroy(gameObject);
		// police is the soldier stored in OnCollisionEnter, which is the only place this coroutine
		// is started, so it is already set here.
		Destroy(police);

	}
	
	void ReturnControl(){
	}

}
