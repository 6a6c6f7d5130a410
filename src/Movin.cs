/*
 * Moves the object forward at a constant speed each frame, turns it toward the current waypoint
 * child, and spins four wheels in step with speed. Touching an object tagged "Traffic 1" hides
 * that object and advances to the next waypoint. After the last waypoint, the object stops and the
 * cam object is activated.
 */
using UnityEngine;

public class Movin : MonoBehaviour
{	
	public float speed;
	public Transform waypoints;
	public Transform cam;
	public int i;
	public float wheel_rotation_speed;

	public Transform[] wheels;
	bool flag;
	float rotation_speed = 1500.0f;
	static int count = 0;
	void Start()
	{
		print("waypoints childs count Traffic "+waypoints.childCount);
		i = 0;
	}
	void Update ()
	{
		transform.Translate (Vector3.forward * Time.deltaTime * speed);
		// Turn limit in radians per second; at 60 fps this is about 0.033 radians per frame, so
		// sharp turns take many frames.
		float step = 2 * Time.deltaTime;
		
		if(i < waypoints.childCount)
		{
			Vector3 direction = this.waypoints.GetChild(i).position - this.transform.position;
			Vector3 newDir = Vector3.RotateTowards(transform.forward, direction, step, 100.0f);
			transform.rotation = Quaternion.LookRotation(newDir);
		}

		// wheels must hold at least four transforms.
		wheels[0].transform.Rotate(speed*wheel_rotation_speed*Time.deltaTime,0.0f,0.0f);
		wheels[1].transform.Rotate(speed*wheel_rotation_speed*Time.deltaTime,0.0f,0.0f);
		wheels[2].transform.Rotate(speed*wheel_rotation_speed*Time.deltaTime,0.0f,0.0f);
		wheels[3].transform.Rotate(speed*wheel_rotation_speed*Time.deltaTime,0.0f,0.0f);
		
	}
	void OnTriggerEnter(Collider col)
	{
		
		if(col.gameObject.tag == "Traffic 1")
		{
			col.gameObject.SetActive(false);
			i+=1;
			print("traffic "+i);
			// Once i equals the waypoint count, steering above is skipped and both speed and wheel
			// spin drop to zero.
			if(waypoints.childCount  == i)
			{
				speed = 0.0f;
				wheel_rotation_speed = 0.0f;
				cam.gameObject.SetActive(true);
			}
		}
	}

}
