/*
 * Keeps this object above the chosen car at a fixed height of 345.5 and eases its rotation toward
 * the car's. Once the car's Crash flag is true, it reveals one of two court paths picked at random
 * in Start. SelectedCar 1 picks white, 2 picks hummer and any other value picks black.
 */
using UnityEngine;

public class ArrowPositionMap : MonoBehaviour {

	private Transform currentcar;
	public Transform white;
	public Transform hummer;
	public Transform black;
	private Transform court;
	private Transform court2;
	private Transform jail;
	public bool flag;
	public int i;
	public int courtPath;
	// Use this for initialization
	void Start () {
		// Integer Random.Range excludes the upper bound, so courtPath is 0 or 1, choosing between
		// the two court paths.
		courtPath = Random.Range(0,2);
		i = 0;
		if(PlayerPrefs.GetInt("SelectedCar") == 1){
			currentcar = white;
		}else if (PlayerPrefs.GetInt("SelectedCar") ==2){
			currentcar = hummer;
		}
		else{
			currentcar = black;
		}
	court = GameObject.Find("Neon Parking Path Court").transform;
	court2 = GameObject.Find("Neon Parking Path Court 1").transform;
	jail = GameObject.Find("Neon Parking Path Jail").transform;
	court.gameObject.SetActive(false);
	court2.gameObject.SetActive(false);
	}
	
	
	// Update is called once per frame
	void Update () {
		flag = currentcar.gameObject.transform.GetComponent<Crash>().flag;
		transform.position = new Vector3(currentcar.position.x, 345.5f , currentcar.position.z);
		// Slerp by deltaTime*10 closes about a sixth of the remaining angle per frame at 60 frames
		// per second, so turns ease in.
		transform.rotation = Quaternion.Slerp(transform.rotation,currentcar.rotation,Time.deltaTime*10.0f);
		if(!flag)
			return;
		// i makes the path activation happen only once.
		if(i == 0){
			if(courtPath == 0)
				court2.gameObject.SetActive(true);
			else
				court.gameObject.SetActive(true);
			i++;
		}
	}
}
