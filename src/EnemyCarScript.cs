/*
 * Drives the object straight at destroyPoint at speed units per second, spinning four wheels by
 * speed times wheelSpeed, and halts and disables itself on entering destroyPoint.
 */
using UnityEngine;

public class EnemyCarScript : MonoBehaviour {
	public GameObject destroyPoint;
	public Transform[] wheels;
	public float speed;
	public float wheelSpeed;
	AudioSource aud;
	AudioClip skid;

	void Start () {
		aud = gameObject.AddComponent<AudioSource> ();
		skid = Resources.Load ("Skid") as AudioClip;
	}
	
	void Update () {
		transform.LookAt (destroyPoint.transform);
		transform.Translate (Vector3.forward*Time.deltaTime*speed);
		// wheels must hold at least four entries.
		wheels[0].transform.Rotate (speed*wheelSpeed*Time.deltaTime,0,0);
		wheels[1].transform.Rotate (speed*wheelSpeed*Time.deltaTime,0,0);
		wheels[2].transform.Rotate (speed*wheelSpeed*Time.deltaTime,0,0);
		wheels[3].transform.Rotate (speed*wheelSpeed*Time.deltaTime,0,0);
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject == destroyPoint)
		{
			speed=0;
			wheelSpeed=0;
			GetComponent<EnemyCarScript>().enabled=false;
		}
		if (col.gameObject.name == "Skid Sound Trigger")
		{
			// Deactivating the trigger makes each skid sound play once.
			aud.PlayOneShot(skid);
			col.gameObject.SetActive(false);
		}
	}
}
