/*
 * Drives a car along a series of waypoint paths and stages a scripted scene around it. Each frame,
 * Update moves the car forward, turns it toward waypoints[z].GetChild(i) and spins the wheels.
 * OnTriggerEnter advances i whenever the car touches a "waypoints"-tagged collider. When i reaches
 * a path's child count, the car halts, a path-specific door animation plays, and WaitAndFollowPath
 * resumes on path z+1 after three seconds. Fixed values of i (12 and 14) fire the enemy-car event
 * and the final stop, which hands the scene to the police, convict and fight UI.
 */
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Resources;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using UnityEngine.Events;

public class Traffic : MonoBehaviour {
	public float speed;
	public int i;
	/// <summary>
	/// Static, so every Traffic instance shares the current path index; Start resets it to 0.
	/// </summary>
	public static  int z;
	public float wheel_rotation_speed;
	public Transform[] wheels;
	public Transform[] waypoints;
	public GameObject[] doors;
	public GameObject[] cams;
	public GameObject fatguy;
	public GameObject police;
	public GameObject enemyCar;
	public GameObject cnCamera;
	public GameObject convict;
	public GameObject carCamera;
	public GameObject directionalLight;
	private AudioSource aud;
	private AudioClip skid;
	private AudioClip shooting;
	private GameObject canvas;
	private GameObject instruction;
	private int count;
	private bool look;
	private bool trigger;
	private float rotation_speed = 1500;

	void  Start (){
		directionalLight = GameObject.Find("Directional Light");
		shooting = Resources.Load("AK47") as AudioClip;
		z = 0;
		print("waypoints childs count Traffic "+waypoints[z].childCount);
		i=0;
		look = true;
		// Clears the flag Update polls, so a value left in PlayerPrefs from an earlier run does
		// not restart the car.
		PlayerPrefs.SetInt("trigger",0);
		StopCoroutine ("WaitAndFollowPath");
		aud = GetComponent<AudioSource>();
		skid = Resources.Load("Skid") as AudioClip;
		canvas = GameObject.Find("Canvas");
		// Canvas child 9 is the same panel Unactive hides again.
		instruction = canvas.transform.GetChild(9).gameObject;
	}

	void  Update (){
		transform.Translate (Vector3.forward * Time.deltaTime * speed);

		if (look) {
			
		// Turn limit in radians per frame: at 60 fps, 2 × 0.0167 ≈ 0.033 rad, about 1.9°, so the
		// heading bends gradually toward the waypoint.
		float step = 2 * Time.deltaTime;

		// Rotate our transform a step closer to the target's.
		var targetDir = waypoints[z].GetChild(i).position - transform.position;
		var newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 100);
		transform.rotation = Quaternion.LookRotation (newDir);
		
		}
		// Spins each wheel about its local x axis at speed × wheel_rotation_speed degrees per
		// second, e.g. 9 × 80 = 720.
		wheels[0].transform.Rotate (speed * wheel_rotation_speed * Time.deltaTime, 0, 0);
		wheels[1].transform.Rotate (speed * wheel_rotation_speed *Time.deltaTime, 0, 0);
		wheels[2].transform.Rotate (speed * wheel_rotation_speed *Time.deltaTime, 0, 0);
		wheels[3].transform.Rotate (speed * wheel_rotation_speed *Time.deltaTime, 0, 0);

		// Restarts motion at the same values WaitAndFollowPath uses; after the coroutine's end
		// branches, this is the only place in this class that sets the speed back above zero.
		if (PlayerPrefs.GetInt("trigger")==1)
		{
			speed = 9;
			wheel_rotation_speed = 80;
			look = true;
		}

	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "waypoints") {
			i++;
			print("traffic "+i);

			// i restarts at 0 on each path, so this fires at the twelfth waypoint of whichever
			// path has 12 or more children.
			if (i == 12)
			{
				directionalLight.GetComponent<Light>().intensity = 2.0f;
				aud.PlayOneShot(shooting);
				aud.PlayOneShot(skid);
				aud.PlayOneShot(shooting);
				aud.PlayOneShot(shooting);
				enemyCar.SetActive(true);
				instruction.SetActive(true);
				Invoke("Unactive",6);
			}

			if (i == 14) {

				speed = 0;
				rotation_speed=0;
				look = false;
				// Disabling the component stops Update, so the car no longer translates or turns.
				GetComponent<Traffic>().enabled = false;
				doors[4].SetActive(true);
				doors[5].SetActive(true);
				Destroy(carCamera);
				police.SetActive(true);
				transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
				canvas.transform.GetChild(5).gameObject.SetActive(true);
				canvas.transform.GetChild(8).gameObject.SetActive(false);
				canvas.transform.GetChild(7).gameObject.SetActive(true);
				canvas.transform.GetChild(12).gameObject.SetActive(true);
				cnCamera.SetActive(true);
				convict.SetActive(true);
				convict.GetComponent<Animator> ().SetFloat ("Convict Speed", 0.49f);
			
			}

			// Path end: e.g. with 5 children, the fifth hit makes i 5, which resets it and parks
			// the car while the coroutine waits.
			if(waypoints[z].childCount == i)
			{	
				i = 0;
				speed = 0;
				rotation_speed=0;
				look = false;
				StartCoroutine ("WaitAndFollowPath");

				if (z == 0) 
					{
						doors[0].GetComponent<Animation>().CrossFade("Wooden Door Opening");
						doors[1].GetComponent<Animation>().CrossFade("Wooden Door Opening 2");
					}		
				else if (z == 1) {
					doors[2].GetComponent<Animation> ().CrossFade ("Barrier Door");

				}
				else if (z == 2) {
					doors[3].GetComponent<Animation> ().CrossFade ("Barrier Door 2");

				}
			}

		}
	}

	IEnumerator WaitAndFollowPath (){
		yield return new WaitForSeconds (3);

		// With five entries, z advances up to 3; at the end of path 3 the other branches run
		// instead, and speed stays 0.
		if (z < waypoints.Length - 2) {
			speed = 9;
			wheel_rotation_speed = 80;
			z += 1;
			look = true;
		} 
		else if(!trigger) {
			print("End");
			waypoints[0].gameObject.SetActive(false);
			waypoints[1].gameObject.SetActive(false);
			waypoints[2].gameObject.SetActive(false);
			waypoints[3].gameObject.SetActive(false);
			waypoints[4].gameObject.SetActive(true);
			fatguy.SetActive(true);
			fatguy.GetComponent<Animator> ().SetFloat ("Convict Speed", 0.49f);
			trigger = true;
		}
		else {
			Destroy(fatguy);
			Destroy(waypoints[0].gameObject);
			Destroy(waypoints[1].gameObject);
			Destroy(waypoints[2].gameObject);
			Destroy(waypoints[3].gameObject);
			Destroy(waypoints[4].gameObject);
		}
	
	}


	public void Unactive()
	{
		canvas.transform.GetChild(9).gameObject.SetActive(false);
	}

}
