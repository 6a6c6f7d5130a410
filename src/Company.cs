using UnityEngine;

public class Company : MonoBehaviour {
	
	public Animator anim;
	private AudioSource aud;
	private AudioClip fire;
	public GameObject muzzlePosition;
	public int fired;
	public int shotsPerReload;
	public float firingDelay;
	
	void Start () {

		aud = GetComponent<AudioSource>();
		fire = Resources.Load("AK47") as AudioClip;
		// shotsPerReload is 3 to 6 shots before a reload and firingDelay is 6 to 12 seconds before
		// firing starts, both integers.
		shotsPerReload = Random.Range(3, 7);
		firingDelay = Random.Range(6, 13);
		Invoke ("StartFirning", firingDelay);
		
	}
	
	/// <summary>
	/// Called by an animation event; when no enemies remain it stops the firing loop instead of
	/// shooting.
	/// </summary>
	public void FireMoment(){
		if(Actions.deadCounter == 0)
			anim.SetBool("Firing", false);
		else{
			print("FireMoment");
			aud.PlayOneShot(fire);
			GameObject obj = Instantiate(Resources.Load("Rifle"), new Vector3(0,0,0), Quaternion.identity) as GameObject;
			obj.transform.parent = muzzlePosition.transform;
			obj.transform.localPosition = new Vector3(0,0,0);
			obj.transform.localEulerAngles = new Vector3(0,0,270);
			Invoke("MuzzleDestroy", 0.15f);
			fired++;
			// Resetting fired here makes the reload repeat every shotsPerReload shots.
			if(fired == shotsPerReload){
				fired = 0;
				anim.SetBool("Reload", true);
			}
		}
	}
	
	public void ReloadFalse(){
		anim.SetBool("Reload", false);
	}
	
	public void StartFirning(){
		anim.SetBool("Firing", true);
	}
	
	void MuzzleDestroy(){
		print("Muzzle Destroy");
		Destroy(muzzlePosition.transform.GetChild(0).gameObject);
	}
	
}
