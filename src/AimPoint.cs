/*
 * Casts a ray each physics step from the first child of this object along its forward axis, and
 * turns the centered crosshair red when the ray hits a target within 29 units. Hits on objects
 * tagged ContractKiller record the enemy in PlayerPrefs and drain its life while the FireButton
 * preference is 1. Firing at the object named fatguy starts the game-over sequence. OnGUI draws
 * whichever texture active selects.
 */
using UnityEngine;

public class AimPoint : MonoBehaviour {

	public Texture2D aimWhite;
	public Texture2D aimRed;
	public GameObject currentEnemy;
	public GameObject convictKill;
	
	private Rect position;
	private GameObject cam;
	
	public bool active;
	public bool onceTemp;
	

	// Use this for initialization
	void Start () {
		
		cam = this.gameObject;
		// Computed once, so the crosshair stays centered for the screen size at start, and the
		// white texture's size is used for both textures.
		position = new Rect((Screen.width - aimWhite.width)/2, (Screen.height - aimWhite.height)/2, aimWhite.width, aimWhite.height);
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	
	void FixedUpdate(){
	
		RaycastHit hit;
		Vector3 fwd = cam.transform.GetChild(0).transform.TransformDirection(Vector3.forward);
		if(Physics.Raycast(cam.transform.GetChild(0).transform.position, fwd, out hit)){
			if(hit.collider.tag == "ContractKiller" || hit.collider.name == "fatguy"){
				// A matching hit at 29 units or farther changes nothing, so active and
				// currentEnemy keep their values from the previous step.
				if(hit.distance < 29f){
					active = true;
					if(hit.collider.tag == "ContractKiller"){
						PlayerPrefs.SetString("CurrentEnemy", hit.collider.gameObject.transform.parent.gameObject.name);
						currentEnemy = hit.collider.gameObject;
						if(PlayerPrefs.GetInt("FireButton") == 1 && currentEnemy.transform.parent.GetComponent<Actions>().isAliveE){
							// Life drops by one per physics step for as long as the button
							// preference stays 1, not once per press.
							currentEnemy.transform.parent.GetComponent<Actions>().life --;
						}
						else if(!currentEnemy.transform.parent.GetComponent<Actions>().isAliveE){
							active = false;
						}
					}else{
						// onceTemp makes the kill sequence run only once even if the button
						// preference stays 1 over later steps.
						if(PlayerPrefs.GetInt("FireButton") == 1 && !onceTemp){
							print("You kill the prisnor GAME OVER");
							Invoke("LoadGameOver", 2.5f);
							convictKill.SetActive(true);
							hit.collider.gameObject.GetComponent<Animator>().SetBool("Dead", true);
							hit.collider.gameObject.GetComponent<ConvictControl>().enabled = false;
							hit.collider.gameObject.GetComponent<BoxCollider>().enabled = false;
							hit.collider.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
							onceTemp = true;
						}
					}
				}
			}
			else{
				active = false;
				currentEnemy = null;
				PlayerPrefs.SetString("CurrentEnemy", null);
			}
		}
		else{
			active = false;
			currentEnemy = null;
			PlayerPrefs.SetString("CurrentEnemy", null);
		}
		Vector3 fwd2 = cam.transform.GetChild(0).transform.TransformDirection(Vector3.forward) * 29;
		Debug.DrawRay(cam.transform.GetChild(0).transform.position, fwd2, Color.red);
		if(hit.collider != null)
			print(hit.collider.gameObject.name);
	}
	
	
	void OnGUI(){
		if(!active)
			GUI.DrawTexture(position, aimWhite, ScaleMode.ScaleToFit, true);
		else if(active)
			GUI.DrawTexture(position, aimRed, ScaleMode.ScaleToFit, true);
		
		
	}
	
	void LoadGameOver(){
		PlayerPrefs.SetInt("Condition", 2);
		Application.LoadLevel("GameOver");
	}
}
